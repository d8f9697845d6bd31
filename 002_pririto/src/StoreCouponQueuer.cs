/*
 * On enable, it awards a coupon if CouponsHandler has one and shows it in the store, then watches
 * the coupon window. It deactivates itself once that window is gone, or once the window is
 * inactive while the store camera is also inactive.
 */
using UnityEngine;
using pririto.storage.utils;

public class StoreCouponQueuer : MonoBehaviour {
	
    GameObject couponWindow;
	
	void OnEnable() {
		var coupon = CouponsHandler.Instance.AwardCoupon();
		if( coupon != null) {
			// show incoming coupon window
			MonoSingleton<StoreController>.Instance.ShowCoupon(coupon);	
		}
        couponWindow = MonoSingleton<StoreViewUI>.Instance.GetCouponWindow();
	}
	
    void Update() {
        if (couponWindow == null || ((!couponWindow.activeInHierarchy) && (!MonoSingleton<StoreViewUI>.Instance.StoreCameraActive()))) {
            NGUITools.SetActive(gameObject, false);
        }
    }
}
