using System;

/// <summary>
/// A coupon the player claimed; couponNo is the number issued, ClaimDate in GMT.
/// </summary>
public class MyCoupon {
	public string CouponType;
	public int CouponID;
	public double DollarValue;
	public string couponNo;
	public DateTime ClaimDate;
}
