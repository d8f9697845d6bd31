/*
 * Deactivates its own GameObject in Awake or in Start, chosen by the exact doWhen text; any other
 * text leaves it active.
 */
using UnityEngine;

public class DisableOnAwake : MonoBehaviour {
	bool onStart = false;
	[Tooltip("On Start(), On Awake()")]
	[SerializeField] string doWhen = "On Awake()";

	void Awake() {
		if(doWhen == "On Awake()"){NGUITools.SetActive (this.gameObject, false);}
	}
	void Start() {
		if(doWhen == "On Start()"){NGUITools.SetActive (this.gameObject, false);}
	}
}
