/*
 * Keeps one tab window active. Selecting an index hides all windows, then shows that one, and
 * Start selects the first. An index outside the array throws after every window is already hidden.
 */
using UnityEngine;

public class TabWindowManager : MonoBehaviour
{
	[SerializeField] private GameObject[] tabWindows;
	// Use this for initialization
	void Start ()
	{
		TabSelected( 0 );
	}
	
	public void TabSelected( int index )
	{
		foreach( var window in tabWindows )
			NGUITools.SetActive( window, false );
		
		NGUITools.SetActive( tabWindows[index], true );
	}
}
