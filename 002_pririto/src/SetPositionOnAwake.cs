/*
 * Moves its transform to a fixed position in Awake, in local or world space per localPosition.
 */
using UnityEngine;

public class SetPositionOnAwake : MonoBehaviour {
	public bool localPosition = true;
	public Vector3 position = new Vector3(0,0,0);
	void Awake() {
		if(localPosition){
			this.transform.localPosition = position;
		} else {
			this.transform.position = position;
		}
	}
}
