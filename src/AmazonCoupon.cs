/*
 * Plain data record pairing a coupon's dollar value with its gold cost; it has no behavior.
 */
using System;using System.Collections;using System.Collections.Generic;using UnityEngine;public class AmazonCoupon {
	public int ID;
	public string CouponType;
	public int CouponID;
	public double DollarValue;
	public int GoldCost;
}
