using UnityEngine;

public class ButtonActivateDeactivate : MonoBehaviour {
    public GameObject target;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void OnClick()
	{
		if (target != null)
		{
            // Flips the target's own active flag, so each click toggles it.
            bool trueFalse = !target.activeSelf;
            NGUITools.SetActive(target, trueFalse);
		}
	}
}
