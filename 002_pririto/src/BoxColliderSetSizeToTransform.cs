using UnityEngine;

/// <summary>
/// Sets a box collider's size to match the scale of this object
/// </summary>
public class BoxColliderSetSizeToTransform : MonoBehaviour 
{
	[Tooltip("The box collider will match the local scale of this object")]
	[SerializeField]
	private  Transform transformToMatch;
	[Tooltip("True: only runs on start\nFalse: run every frame")]
	[SerializeField]
	private bool runOnce;

	private BoxCollider boxCollider;

	void Start()
	{
		boxCollider = GetComponent<BoxCollider>();
		if (boxCollider == null)
		{
			// Disabling stops Update, which would otherwise use a missing collider every frame.
			enabled = false;
		}
		else if (runOnce)
		{
			Resize();
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if (!runOnce)
		{
			Resize();
		}
	}

	private void Resize()
	{
		// A scale of (2, 1, 3) gives a size of (2, 1, 3).
		boxCollider.size = transformToMatch.localScale;
	}
}
