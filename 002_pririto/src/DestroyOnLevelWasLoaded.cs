/*
 * Destroys its own GameObject through NGUITools whenever a level finishes loading.
 */
using UnityEngine;

public class DestroyOnLevelWasLoaded : MonoBehaviour
{
    void OnLevelWasLoaded()
    {
        NGUITools.Destroy(this.gameObject);
    }
}
