using UnityEngine;

/// <summary>
/// The store's in-app products and purchases.
/// </summary>
public class InAppBase
{
	public class InAppProduct
	{
		public string name_id;
		public string price;
	}

	public static InAppBase GetInstance()
	{
		throw new System.NotImplementedException();
	}

	public InAppProduct getProductByID(int id)
	{
		throw new System.NotImplementedException();
	}

	public void RequestPurchase(int index)
	{
		throw new System.NotImplementedException();
	}

	public void RequestPurchase(string productId)
	{
		throw new System.NotImplementedException();
	}
}
