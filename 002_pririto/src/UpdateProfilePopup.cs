/*
 * On Awake, clears the "changeProfile" PlayerPrefs entry by storing an empty string in it.
 */
using UnityEngine;

public class UpdateProfilePopup : MonoBehaviour {

	void Awake () {
		PlayerPrefs.SetString("changeProfile", string.Empty);
	}
}
