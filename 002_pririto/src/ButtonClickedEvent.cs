/*
 * Offers a click event that other code subscribes to, and raises it with empty arguments.
 */
using System;
using UnityEngine;


public class ButtonClickedEvent : MonoBehaviour 
{	
	#region events
	
	public event EventHandler ButtonClicked;
	
	
	public void RaiseClicked()
	{
        // The local copy keeps the null check and the call on one delegate.
        EventHandler btnClickedHandler = ButtonClicked;
        if(btnClickedHandler != null)
		{
			btnClickedHandler(this, EventArgs.Empty);
		}
	}
	
	#endregion	
}
