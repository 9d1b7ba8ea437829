/// <summary>
/// Mobile carriers whose billing NativeInterface.CarrierPayment can use, in the order of
/// UserInfoManager.CurrentCarrier's codes (0 SKT, 1 KT, 2 LG U+, 3 other).
/// </summary>
public enum Carrier
{
	SK,
	KT,
	LGU,
	GOOGLE
}
