/*
 * Keeps a Facebook connect button visible only while the plugin's available task is login. It
 * rechecks when enabled, when the app pauses or resumes, and through OnCompleteLogin. A click with
 * login pending first hides the optional companion object, then starts the plugin's task.
 */
using UnityEngine;

public class ConnectToFacebook : MonoSingleton<ConnectToFacebook>
{
	[SerializeField] private GameObject disableBeforeConnectFB;

	private void OnEnable()
	{
		DisableButton();
	}

	private void OnApplicationPause( bool pause )
	{
		DisableButton();
	}

	private void OnClick()
	{
		if( FacebookPlugin.AvailableTask == "task_login" )
		{
			if( disableBeforeConnectFB )
			{
				NGUITools.SetActive( disableBeforeConnectFB, false );
			}
			
			FacebookPlugin.PerformTask();
		}
	}

	public void DisableButton()
	{
		if( FacebookPlugin.AvailableTask != "task_login" )
		{
			NGUITools.SetActive( this.gameObject, false );
		}
	}

	public static void OnCompleteLogin()
	{
		if( MonoSingleton<ConnectToFacebook>.Instance != null )
		{
			MonoSingleton<ConnectToFacebook>.Instance.DisableButton();
		}
	}
}
