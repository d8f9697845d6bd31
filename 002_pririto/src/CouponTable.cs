/*
 * Unity component that holds inspector-assigned scene references and a private list of coupon
 * records; it declares no methods of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class CouponTable : MonoBehaviour
{

	public GameObject	couponContainer;
	public GameObject	couponPrefab;
	public GameObject	scoreContainer;
	public GameObject	couponsButton;
	public string		scoreUpdateFunction;
	public UICenterOnChild		centerOnChild;
	public UIGrid		couponGrid;
	
	public CouponTable	couponTable;
	public int			serverAmount = 4;
	
	/// <summary>
	/// Private, so Unity does not show it in the inspector; it starts empty with zero capacity.
	/// </summary>
	List<CouponInfo>	couponList = new List<CouponInfo>(0);
}
