/*
 * At Start, activates every object listed in activateGameObject through NGUITools.SetActive.
 */
using UnityEngine;

public class ActivateGameObjectOnStartup : MonoBehaviour
{
	public GameObject[] activateGameObject;
	
	void Start ()
	{
		foreach (GameObject go in activateGameObject)
		{
			NGUITools.SetActive(go, true);
		}
	}
	
	void Update () {
	
	}
}
