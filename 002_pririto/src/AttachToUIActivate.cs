/*
 * Each time the object is enabled, points the UIButtonActivate on the same object at the first
 * object tagged activateObjectTag. The component is cached once it is found, but the tag lookup
 * repeats on every enable.
 */
using UnityEngine;

public class AttachToUIActivate : MonoBehaviour
{
	public string activateObjectTag;
	private UIButtonActivate getUIBtnAct;
	
	void OnEnable()
	{
		if(getUIBtnAct == null)
		{
			getUIBtnAct = this.gameObject.GetComponent<UIButtonActivate>();
			if(getUIBtnAct != null)
			{
				getUIBtnAct.target = GameObject.FindGameObjectWithTag(activateObjectTag);
			}
		}
			else
			{
				getUIBtnAct.target = GameObject.FindGameObjectWithTag(activateObjectTag);
			}
	}
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
