/*
 * EnableTarget activates target immediately, or after delay seconds through Invoke when delay is
 * positive.
 */
using UnityEngine;

public class EnableWhenTold : MonoBehaviour {
    public GameObject target;
    public float delay = 0f;

	public void EnableTarget()
	{
        if (delay > 0f)
            Invoke("Activate", delay);
        else
            Activate();
	}

    void Activate()
    {
        NGUITools.SetActive(target, true);
    }
}
