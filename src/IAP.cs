using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Persistent singleton for the in-app purchases of the four premium koinz packages; reached
/// through IAP.Manager. A paid package's koinz are added to Game.Manager.totalkoinz here; the
/// handlers of the events below only show and save them.
/// </summary>
public class IAP : MonoBehaviour 
{
	private static IAP instance = null;
	private void Awake()
	{
		// As with Game, the last Awake wins Manager.
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	// Raised with the package number "1".."4" after its koinz were added.
	public static event Action<string> successfulPurchase;
	public static event Action cancelledPurchase;
	public static event Action failedPurchase;
	
	// Store product ids of the packages, by product index 0..3.
	public string[] productIds = { "premiumpackage1", "premiumpackage2", "premiumpackage3", "premiumpackage4" };
	
	public static IAP Manager
	{ 
		get
		{
			return instance; 
		}
	}
	
	public void InitializeIAP()
	{
		Store.Ready(productIds);
	}
	
	public void PurchaseProduct(int index)
	{
		Game.Manager.ispurchasing = true;
		Store.Buy(productIds[index], delegate(Store.Result result) { StoreAnswered(index, result); });
	}
	
	private void StoreAnswered(int index, Store.Result result)
	{
		Game.Manager.ispurchasing = false;
		
		if (result == Store.Result.Paid)
		{
			Game.Manager.totalkoinz += PackageKoinz(index);
			if (successfulPurchase != null)
				successfulPurchase((index+1).ToString());
		}
		else if (result == Store.Result.Cancelled)
		{
			if (cancelledPurchase != null)
				cancelledPurchase();
		}
		else if (failedPurchase != null)
		{
			failedPurchase();
		}
	}
	
	private int PackageKoinz(int index)
	{
		switch (index)
		{
			case 0: return Game.Manager.premium1;
			case 1: return Game.Manager.premium2;
			case 2: return Game.Manager.premium3;
			default: return Game.Manager.premium4;
		}
	}
}
