/*
 * On click, opens the contacts plugin's selection with fixed invite texts that carry the
 * configured recommender URL; the last text also names the free Android app.
 */
using UnityEngine;

public class UIInviteFriendsSocialViralButton : MonoBehaviour
{
	private string URL { get { return App.Config.recommenderUrl; } }
	
	public void OnClick()
	{
	    pririto.plugins.ContactsPlugin.SelectContacts(
		    true,			
		    0,				
		    0,				
		    "Chips",			
		    string.Empty,	
		    "I think you'll like this game: " + URL,				
		    "I think you'll like this game.",				
		    "Here's the link if you'd like to try it: " + App.Config.Free_Android.appName + " " + URL				
		);
	}
}
