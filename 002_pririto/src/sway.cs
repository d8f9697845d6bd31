using UnityEngine;

/// <summary>
/// Rocks between the left and right Euler angles at speed degrees per second.
/// </summary>
public class sway : MonoBehaviour {

	public float speed = 1F;
	public Vector3 left = Vector3.zero;
	public Vector3 right = Vector3.zero;

	public bool randomizeSeedAndDirection;
	public Vector2 randomSpeed = new Vector2(0.5F, 2.0F);

	bool playReverse;

	// Use this for initialization
	void Start () {

		if(randomizeSeedAndDirection)
		{
			int temp = Random.Range(0,2);
			// A coin flip negates left and right together, so the swing can start
			// either way.
			left = new Vector3(left.x * (temp<1?-1:1), left.y * (temp<1?-1:1), left.z * (temp<1?-1:1));
			right = new Vector3(right.x * (temp<1?-1:1), right.y * (temp<1?-1:1), right.z * (temp<1?-1:1));

			// Picks a speed between randomSpeed.x and randomSpeed.y, 0.5 to 2 by default.
			speed = Random.Range(randomSpeed.x, randomSpeed.y);
		}

	}
		
	// Update is called once per frame
	void Update () {

		if(playReverse == false)
		{
			transform.localRotation = Quaternion.RotateTowards(transform.localRotation, 
				Quaternion.Euler(right), 
				speed * Time.deltaTime);

			// RotateTowards lands exactly on the target, so this equality eventually holds and
			// flips direction.
			if(transform.localRotation == Quaternion.Euler(right))
			{
				playReverse = true;
			}
		}else
		{
			transform.localRotation = Quaternion.RotateTowards(transform.localRotation, 
				Quaternion.Euler(left), 
				speed * Time.deltaTime);

			if(transform.localRotation == Quaternion.Euler(left))
			{
				playReverse = false;
			}
		}		
	}
}
