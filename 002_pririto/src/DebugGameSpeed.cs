/*
 * Switches the ball spawn delay between a normal and a fast value on a CompanyDevice. The choice
 * is kept in a static flag that Start reapplies to new instances.
 */
using UnityEngine;

public class DebugGameSpeed : MonoBehaviour {
	private static bool fastSpeed = false;
	
	public int normalBallSpawnSpeed = 5000;
	public int fastBallSpawnSpeed = 350;
	
	// Use this for initialization
	void Start () {
		if (AllowedDevices.CompanyDevice() && fastSpeed) {
			Balls.getInstance().Delay = fastBallSpawnSpeed;
		}
	}
	
	void OnClick() {
		if (AllowedDevices.CompanyDevice()) {
			ChangeSpeed();
		}
	}

	private void ChangeSpeed() {
		if (fastSpeed) {
			Balls.getInstance().Delay = normalBallSpawnSpeed;
			fastSpeed = false;
		} else {
			Balls.getInstance().Delay = fastBallSpawnSpeed;
			fastSpeed = true;
		}
	}
}
