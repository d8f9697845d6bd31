using UnityEngine;
/// <summary>
/// Has no behaviour; every method body is empty.
/// </summary>
public class CouponCheater : MonoBehaviour {
	// Use this for initialization
	void Start() {
	}
	
	// Update is called once per frame
	void Update() {
	
	}
	
	private void JustGiveMeACoupon() {

	}
}
