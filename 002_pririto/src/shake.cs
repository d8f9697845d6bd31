/*
 * An empty MonoBehaviour with only a parameterless constructor.
 */
using UnityEngine;

public class shake : MonoBehaviour {

	public shake() {
	}
}
