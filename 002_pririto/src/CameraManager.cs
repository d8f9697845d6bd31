/*
 * Hands the view between the scene's cameras. DisableCamerasExcept activates a window object,
 * snapshots every enabled camera with its DragRigidbody, waits the delay, then disables all but
 * one. EnableCamerasExcept re-enables that same snapshot, waits, and deactivates the window. The
 * snapshot and the current camera and object are shared by both coroutines, so a reverse restores
 * what the last forward captured. isRunning makes EnableCamerasExcept refuse while either
 * coroutine runs; DisableCamerasExcept does not check it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraManager : MonoBehaviour
{
	static CameraManager mInstance;
	
	Camera currentActiveCamera;
	GameObject currentActiveGameobject;
	
	DragRigidbody[] activeDragRigidbodies = new DragRigidbody[0];
	Camera[] activeCameras = new Camera[0];
	
	bool isRunning = false;
	
	public static CameraManager Instance
	{
		get {
			// Found in the scene on first use and cached; stays null when no CameraManager exists,
			// a case CameraOperator checks before each call.
			if (mInstance == null)  
		         mInstance = (CameraManager) FindObjectOfType(typeof(CameraManager));
		     return mInstance; 
		}
	}
			
	public Camera CurrentlyActiveCamera
	{
		get { return currentActiveCamera; }
	}
	
	public GameObject CurrentlyActiveGameObject
	{
		get { return currentActiveGameobject; }
	}
			
	public void DisableCamerasExcept( Camera camException, float delay, GameObject go )
	{
		StartCoroutine( YieldOperateForward( camException, delay, go ) );
	}
	
	public bool EnableCamerasExcept( Camera camException, float delay, GameObject go )
	{
		if( isRunning )
			return false;
		
		StartCoroutine( YieldOperateReverse( camException, delay, go ) );
		return true;
	}
	
	List<Camera> m_cameraList = new List<Camera>( );
	/// <summary>
	/// Returns the first camera in a depth-first walk that visits the transform itself before its
	/// children, or null if there is none. The shared list is cleared first so no result carries
	/// over between calls.
	/// </summary>
	public Camera GetCameraInTransform( Transform t )
	{
		m_cameraList.Clear( );
		RecursivelyAddCameras( t );
		Camera returnCamera = null;
		if( m_cameraList.Count > 0 )
		{
			returnCamera = m_cameraList[ 0 ];
		}
		
		return returnCamera;
	}
	
	void RecursivelyAddCameras( Transform t )
	{
		Camera cameraOnTransform = t.GetComponent< Camera >( );
		if( cameraOnTransform != null )
		{
			m_cameraList.Add( cameraOnTransform );
		}
		if( t.childCount > 0 )
		{
			foreach( Transform tChild in t )
			{
				RecursivelyAddCameras( tChild );
			}
		}
	}
	
	
	private IEnumerator YieldOperateForward( Camera cam, float delay, GameObject go )
	{
		isRunning = true;
		NGUITools.SetActive( go, true );
		
		GetAllActiveCameras();
		
		currentActiveCamera = cam;
		currentActiveGameobject = go;
		
		
		if( activeCameras == null || activeCameras.Length <= 0 )
		{
			yield return 0;
		}
		
		yield return new WaitForSeconds( delay );
		
		for( int i = 0; i < activeCameras.Length; ++i  )
		{
			if( activeCameras[i] != null && activeCameras[i] != cam ){
				activeCameras[i].enabled = false;
				
				if( activeDragRigidbodies[i] != null )
				{
					activeDragRigidbodies[i].enabled = false;
				}
			}
		}
		
		isRunning = false;
	}
	
	private IEnumerator YieldOperateReverse( Camera cam, float delay, GameObject go )
	{
		isRunning = true;
		
		if( activeCameras == null || activeCameras.Length <= 0 )
		{
			isRunning = false;
			yield return 0;
		}
		
		for( int i = 0; i < activeCameras.Length; ++i  )
		{
			if( activeCameras[i] != cam && activeCameras[i] != null ){
				activeCameras[i].enabled = true;
				
				if( activeDragRigidbodies[i] != null )
				{
					activeDragRigidbodies[i].enabled = true;
				}
			}
		}

		yield return new WaitForSeconds( delay );
		
		if( go != null )
		{
			NGUITools.SetActive( go, false );
		}
		
		currentActiveCamera = null;
		currentActiveGameobject = null;
		
		isRunning = false;
	}
	
	void GetAllActiveCameras()
	{
		activeCameras = Camera.allCameras;
		
		// Index-aligned with activeCameras, with null where a camera has no DragRigidbody, so both
		// loops enable or disable each pair by the same index.
		activeDragRigidbodies = new DragRigidbody[ activeCameras.Length ];
		
		for( int i = 0 ; i < activeDragRigidbodies.Length; i++ )
		{
			DragRigidbody dr = activeCameras[i].gameObject.GetComponent<DragRigidbody>();
			activeDragRigidbodies[i] = dr;
		}
	}
}
