/*
 * Turns an in-app init status code into a result, where only 0 counts as success. Both product
 * properties read the purchase manager's current list.
 */
using System;
using System.Collections.Generic;

public class WP8_InAppsInitResult : WP8_Result
{
	public WP8_InAppsInitResult(int statusCode) : base(statusCode == 0)
	{
	}

	[Obsolete("This property is deprecated. Use 'Products' property instead")]
	public List<WP8ProductTemplate> products
	{
		get
		{
			return this.Products;
		}
	}

	public List<WP8ProductTemplate> Products
	{
		get
		{
			return WP8InAppPurchasesManager.Instance.Products;
		}
	}
}
