/*
 * Shows one coupon at a time in a popup window. InitCoupons finds the CouponInfo children of
 * couponsRoot, indexes them by coupon type and hides them. Show(Coupon) parses the coupon's type
 * name, sets up the matching CouponInfo and activates only that one, then opens the window with
 * its tweens. Redeem hands the shown coupon to CouponsHandler and closes the window, while the
 * save and close buttons only close it. The initialized flag means only the first of Awake or
 * Show(Coupon) indexes the children.
 */
using System.Collections.Generic;
using UnityEngine;
using pririto.storage.utils;

public class CouponDisplay: MonoBehaviour
{
	private Coupon currentCoupon;
	private List<SerializedKeyValuePair<CouponType, CouponInfo>> coupons = new List<SerializedKeyValuePair<CouponType, CouponInfo>>();
	[SerializeField]
	private Transform couponsRoot;
	
	private UITweener couponsRootTweener;
	
	private CouponInfo couponInfo;
	
	[SerializeField]
	private UIPanel background;
	
	[SerializeField]
	private UIButton redeemButton;
	
	[SerializeField]
	private UIButton saveButton;
	
	[SerializeField]
	private UIButton closeButton;
	
	public bool testCouponSequence;
	public int testCouponNumber = -1;
	
	public bool initialized = false;
	
	public UIButtonTween closeTweens;
	public UIButtonTween openTweens;
	
	public void Awake()
	{
		if (!initialized)
			InitCoupons();
		
		testCouponSequence = true;
		
		UIEventListener.Get(redeemButton.gameObject).onClick += Redeem;
		UIEventListener.Get(closeButton.gameObject).onClick += CloseWindow;
		UIEventListener.Get(saveButton.gameObject).onClick += CloseWindow;
		couponsRootTweener = couponsRoot.gameObject.GetComponent<UITweener>();
	}
	
	public void InitCoupons()
	{
		initialized = true;
		// Only direct children are scanned and a child without CouponInfo is skipped; if two
		// children share a type, FindCouponType returns the earlier one in child order.
		for (int i=0; i<couponsRoot.childCount; i++)
		{
			CouponInfo ci = couponsRoot.GetChild(i).GetComponent<CouponInfo>();
			if (ci != null)
			{
				coupons.Add(new SerializedKeyValuePair<CouponType, CouponInfo>());
				coupons[coupons.Count-1].Key = ci.couponType;
				coupons[coupons.Count-1].Value = ci;
				NGUITools.SetActive(ci.gameObject, false);
			}
		}
	}
	
	public void Show()
	{
		PlayOpenTweens();
		StoreWindowManager.Instance.Add(this.gameObject);
	}
	
	public void Show(Coupon coup)
	{
		if (!initialized)
			InitCoupons();
			
		Show();
		
		// Hiding every registered coupon first leaves only the one activated below visible.
		HideAll();
		
		Debug.Log("Showing coupon " + coup.CouponType);
		// Enum.Parse throws ArgumentException when the stored type name matches no CouponType
		// member.
		CouponType couponType = (CouponType)System.Enum.Parse(typeof(CouponType),coup.CouponType);
		couponInfo = FindCouponType(couponType);
		currentCoupon = coup;
		couponInfo.Setup(coup, this);
		
		NGUITools.SetActive(couponsRoot.gameObject, true);
		if (couponsRootTweener)
		{
			// Reset then Play(true) replays the root tween forward from its start each time a
			// coupon is shown.
			couponsRootTweener.Reset();
			couponsRootTweener.Play(true);
		}
		
		
		
		NGUITools.SetActive(couponInfo.gameObject, true);
		NGUITools.SetActive(background.gameObject, true);
	}
	
	public CouponInfo FindCouponType(CouponType couponType)
	{
		foreach (SerializedKeyValuePair<CouponType, CouponInfo> ci in coupons)
		{
			if (ci.Key == couponType)
				return ci.Value;
		}
		// Returns null after logging, so Show(Coupon) needs a matching child under couponsRoot
		// before it calls Setup.
		Debug.LogError("Coupon not found: " + couponType);
		return null;
	}
	
	public void CloseWindow(GameObject sender=null)
	{
		PlayCloseTweens();
	}
	
	
	public void HideAll()
	{
		foreach (SerializedKeyValuePair<CouponType, CouponInfo> ci in coupons)
		{
			NGUITools.SetActive(ci.Value.gameObject, false);
		}
	}
	
	private void Redeem(GameObject sender)
	{
		// Uses the coupon stored by the most recent Show(Coupon) call.
		CouponsHandler.Instance.PurchaseCoupon(currentCoupon);
		CloseWindow(null);
	}
	
	public void ShowButtonsState(bool state)
	{
		// Redeem and save are shown together and close takes their place, so state picks one of
		// the two button sets.
		NGUITools.SetActive(redeemButton.gameObject, state);
		NGUITools.SetActive(saveButton.gameObject, state);
		NGUITools.SetActive(closeButton.gameObject, !state);
	}
	
	public void ShowTestCoupon()
	{
		
	}
	
	private void OnCloseTweenComplete()
	{
		NGUITools.SetActive(this.gameObject, false);
	}
	
	private void OnOpenTweenComplete()
	{
		
	}
	
	private void PlayOpenTweens()
	{
		// Plays every UIButtonTween on the openTweens object forward, not just the one referenced.
		UIButtonTween[] tweens = openTweens.GetComponents<UIButtonTween>();
		foreach (UIButtonTween uiButtonTween in tweens)
		{
			(uiButtonTween).Play(true);
		}
	}
	
	private void PlayCloseTweens()
	{
		UIButtonTween[] tweens = closeTweens.GetComponents<UIButtonTween>();
		foreach (UIButtonTween uiButtonTween in tweens)
		{
			(uiButtonTween).Play(true);
		}
	}
}
