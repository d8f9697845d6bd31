/*
 * Lets a UI object take over the view. TurnOn runs from OnEnable unless ignoreOnEnable is set; it
 * activates this object, keeps the first camera under it and has CameraManager disable the others
 * after openDelay. TurnOff hands that camera back with closeDelay and returns false when the
 * manager is missing or busy.
 */
using UnityEngine;

public class CameraOperator : MonoBehaviour
{
	Camera camera;
	
	public bool ignoreOnEnable = false;
	public float openDelay = 0.7f;
	public float closeDelay = 0.1f;
		
	void OnEnable()
	{
		if( !ignoreOnEnable )
			TurnOn();
	}
	
	public void TurnOn()
	{
		if(CameraManager.Instance == null)
		{	
			return;
		}
		
		NGUITools.SetActive(gameObject, true);
		
		camera = CameraManager.Instance.GetCameraInTransform( transform );
		CameraManager.Instance.DisableCamerasExcept(camera, openDelay, gameObject);
	}
	
	public bool TurnOff()
	{
		if(CameraManager.Instance == null)
		{				
			return false;
		}
		
		return CameraManager.Instance.EnableCamerasExcept(camera, closeDelay, gameObject);	
	}

	public void TurnOffImmediate()
	{
		if(CameraManager.Instance == null)
		{				
			return;
		}
		
		CameraManager.Instance.EnableCamerasExcept(camera, 0, gameObject);	
	}
}
