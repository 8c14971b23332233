// Stand-in of the platform's in-app billing service (the app store's purchase flow and price list).
// There is no store here: every purchase answers unpaid and no prices are known. Only a test's own
// call to AnswerPaid(true) makes purchases answer paid.
using System;
using System.Collections.Generic;

public static class Billing
{
	static bool paid;

	// For tests: whether the purchases that follow answer paid.
	public static void AnswerPaid(bool value)
	{
		paid = value;
	}

	// Buys the product; the callback gets the product id and whether it was paid.
	public static void Purchase(string productId, Action<string, bool> callback)
	{
		if (callback != null) callback(productId, paid);
	}

	// The store's formatted prices by product id: none here.
	public static void QueryPrices(string[] productIds, Action<Dictionary<string, string>> callback)
	{
		if (callback != null) callback(new Dictionary<string, string>());
	}
}
