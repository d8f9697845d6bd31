/*
 * Each frame counts this object's active children, skipping any listed in exceptions, and
 * deactivates this object's parent when none are counted.
 */
using UnityEngine;

public class DeactivateParentWhenAllChildrenAreInactive : MonoBehaviour
{
    public GameObject[] exceptions;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
        int activeChildCount = 0;

        for (int i = 0; i < this.transform.childCount; i++)
        {
            if (this.transform.GetChild(i).gameObject.activeSelf && !isException(this.transform.GetChild(i).gameObject))
            {
                activeChildCount++;
            }
        }
            // The count is also zero when there are no children or every active child is an
            // exception, so the parent is hidden then too.
            if (activeChildCount == 0)
            {
                NGUITools.SetActive(this.transform.parent.gameObject, false);
            }
	}
    private bool isException(GameObject g)
    {
        for (int i = 0; i < exceptions.Length; i++)
        {
            if (exceptions[i] == g)
            {
                return true;
            }
        }

        return false;
    }
}
