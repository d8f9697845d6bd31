/*
 * Hides the listed objects on enable and disable, then a coroutine shows them one by one,
 * optionally hiding this object afterward.
 */
using UnityEngine;
using System.Collections;

public class ActivateSequence : MonoBehaviour {
	
	public GameObject[] gameObjects;
	public float delay = 0;
	public float interval = 0.3f;
	public bool deactivateSelfWhenFinished  = false;
	
	void OnEnable () {
		
		foreach (GameObject g in gameObjects) {
			NGUITools.SetActive(g,false);	
		}
		
		StopCoroutine("PlaySequence");
		StartCoroutine(PlaySequence());
	}

	void OnDisable() {
		foreach (GameObject g in gameObjects) {
			NGUITools.SetActive(g,false);	
		}
	}

	IEnumerator PlaySequence() {
		
		if (delay > 0) yield return new WaitForSeconds(delay);
		
		foreach (GameObject g in gameObjects) {
			// The wait comes before each object, so delay 1 and interval 0.3 show three objects at
			// 1.3, 1.6 and 1.9 seconds.
			yield return new WaitForSeconds(interval);
			NGUITools.SetActive(g,true);	
		}
		
		if (deactivateSelfWhenFinished) NGUITools.SetActive(this.gameObject,false);
	}
	
}
