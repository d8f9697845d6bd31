using UnityEngine;

/// <summary>
/// Spins the object around Z at rotateSpeed degrees per second without depending on frame rate.
/// </summary>
public class rotate : MonoBehaviour {

	public float rotateSpeed = 1;

	// Update is called once per frame
	void Update () {
		// At rotateSpeed 90 and a 60 fps frame, each frame turns 1.5 degrees.
		transform.Rotate(0f,0f,1f * Time.deltaTime * rotateSpeed);
	}
}
