// A plain stand-in for the app store's in-app billing (a store service, not rebuilt): no store is reached, so every
// purchase answers "not paid". Only a test's own call (SetPaidForTest) may mark the next purchase of a product as
// paid; nothing else sets it.
using System;
using System.Collections.Generic;

public static class StoreBilling
{
	static readonly HashSet<string> paidForTest = new HashSet<string>();

	/// <summary>Asks the store to charge for a product; done(paid, receipt) is called. The receipt names the product
	/// and the game's transaction; it is empty when not paid.</summary>
	public static void Purchase(string productId, string transactionId, Action<bool, string> done)
	{
		bool paid = paidForTest.Remove(productId);
		done(paid, paid ? "receipt:" + productId + ":" + transactionId : string.Empty);
	}

	/// <summary>For a test only: the next purchase of this product answers paid.</summary>
	public static void SetPaidForTest(string productId)
	{
		paidForTest.Add(productId);
	}

	/// <summary>For a test only: no purchase answers paid any more.</summary>
	public static void ResetForTest()
	{
		paidForTest.Clear();
	}
}
