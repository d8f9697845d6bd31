/*
 * Keeps this object active only while a saved game must be resumed.
 */
using UnityEngine;


public class GamePausedDisabledButton : MonoBehaviour
{ 
    public void OnEnable()
    {
        if (App.SavedGame.MustResume)
            gameObject.SetActive(true);
        else
            gameObject.SetActive(false);
    }
}
