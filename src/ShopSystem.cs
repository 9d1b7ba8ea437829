/*
 * Logs a sold item identifier and, for four known identifiers, awards a fixed number of points
 * through TapjoyPlugin.
 */
using UnityEngine;

public class ShopSystem : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Matching is exact and case-sensitive, so any other identifier is only logged and awards
	/// nothing.
	/// </summary>
	void ChargeGems(string szReturn)
	{
		Debug.Log(szReturn + " sold");
		if(szReturn == "coupon_forge_90_gems_1dollar")
		{
			TapjoyPlugin.AwardTapPoints ( 20 );
		}
		else if(szReturn == "coupon_forge_300_gems_3dollar")
		{
			TapjoyPlugin.AwardTapPoints ( 60 );
		}
		else if(szReturn == "coupon_forge_840_gems_7dollar")
		{
			TapjoyPlugin.AwardTapPoints ( 168 );
		}
		else if(szReturn == "coupon_forge_1500_gems_10dollar")
		{
			TapjoyPlugin.AwardTapPoints ( 300 );
		}
	}
}
