// Stand-in for the app store's in-app purchase service (the device's store of paid products).
// No store on this device: every purchase answers at once, through its callback, Failed (unpaid).
// Only a test's own call may change that, by setting Store.answer (nothing in src/ or example/ sets it).
using System;
using System.Collections.Generic;

public static class Store
{
	public enum Result { Failed, Cancelled, Paid }
	
	// The answer to the next purchases of readied products. Tests only; set it back to Failed after.
	public static Result answer = Result.Failed;
	
	private static List<string> products = new List<string>();
	
	// Readies the store to sell these product ids.
	public static void Ready(string[] productIds)
	{
		products = new List<string>(productIds);
	}
	
	// Asks to buy a product; the answer comes through the callback before this returns.
	// A product that was never readied is never paid.
	public static void Buy(string productId, Action<Result> answered)
	{
		answered(products.Contains(productId) ? answer : Result.Failed);
	}
}
