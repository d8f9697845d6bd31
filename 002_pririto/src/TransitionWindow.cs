/*
 * Serves as the overlay SceneTransitionManager instantiates during a scene change.
 * AddObjectToDisplay moves extra objects under it and makes them inert, StartTransition fades it
 * in, and when the next level loads it clears two SceneTransitionManager flags, fades out and
 * destroys itself.
 */
using UnityEngine;

/// <summary>
/// Created this script to solve the AddWindowToDisplay issue.
/// Just attach this script to the TransitionWindowPrefab
/// </summary>
public class TransitionWindow : MonoBehaviour
{
    [SerializeField]
    private Transform additionalObjectsParent;

    public void AddObjectToDisplay(GameObject obj)
    {
        obj.transform.parent = additionalObjectsParent;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        NGUITools.SetLayer(obj, additionalObjectsParent.gameObject.layer);
        // Colliders in the added object and its children are disabled so it takes no clicks, and
        // its UIPanels are destroyed so its widgets are drawn by the overlay's panel.
        Collider[] collider = obj.GetComponentsInChildren<Collider>();
        for (int i = 0; i < collider.Length; i++)
        {
            collider[i].enabled = false;
        }
        UIPanel[] panel = obj.GetComponentsInChildren<UIPanel>();
        for (int i = 0; i < panel.Length; i++)
        {
            NGUITools.Destroy(panel[i]);
        }
    }

    public void StartTransition()
    {
        NGUITools.SetActive(this.gameObject, true);
        TweenAlpha.Begin(this.gameObject, 0.3f, 1);
    }

    public void EndTransition()
    {
        ResetBool();
        TweenAlpha.Begin(this.gameObject, 0.6f, 0);
        // Destruction waits 0.7 seconds, just past the 0.6 second fade, so the fade completes
        // first.
        Invoke("DestroyMe", 0.7f);
    }

    private void DestroyMe()
    {
        NGUITools.Destroy(gameObject);
    }

    public void OnLevelWasLoaded(int level)
    {
        EndTransition();
    }

    private void ResetBool()
    {
        SceneTransitionManager.isSpecialRooms = false;
        SceneTransitionManager.isPlayFromGameScene = false;
    }

    public Transform getObjectsParent() { return additionalObjectsParent; }
}
