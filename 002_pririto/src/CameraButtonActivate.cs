/*
 * A click with state set activates the operator's object, whose OnEnable calls TurnOn unless
 * ignoreOnEnable is set; otherwise the click calls TurnOff.
 */
using UnityEngine;

public class CameraButtonActivate : MonoBehaviour 
{
	public CameraOperator cameraOperator;
	public bool state;
		
	void OnClick () 
	{
		if(cameraOperator != null)
		{
			if(state)
				NGUITools.SetActive( cameraOperator.gameObject, true );
			else
				cameraOperator.TurnOff ();
		}
	}
}
