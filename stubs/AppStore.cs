// Stand-in for the app store's restore service, not the store: it has no purchase on record, so a
// restore answers BuyFail to the select screen's object. Only a test's call to RecordPurchase gives it
// one to restore (then RestoreSuccess).
using UnityEngine;

public static class AppStore
{
	static bool purchaseOnRecord;

	/// <summary>For a test only: whether an unlock-all purchase is on record.</summary>
	public static void RecordPurchase(bool value)
	{
		purchaseOnRecord = value;
	}

	public static void RestoreBuy()
	{
		GameObject.Find("_SelectCenter").SendMessage(purchaseOnRecord ? "RestoreSuccess" : "BuyFail");
	}
}
