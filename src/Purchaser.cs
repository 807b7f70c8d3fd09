/*
 * Maps each IAPItem to a product id and buys it through the billing store. A paid result grants
 * the item into the save data and saves, and every call reports success or failure to the caller.
 * Restore re-grants only remove-ads, and only when the store lists it as owned.
 */
using System;
using UnityEngine;
using Billing;

public class Purchaser : MonoBehaviour {
	public static Purchaser inst;

	public const int SMALL_PACK_VALUE = 100;
	public const int MEDIUM_PACK_VALUE = 300;
	public const int LARGE_PACK_VALUE = 1000;
	static readonly string[] productIds = { "remove_ads", "coins_small", "coins_medium", "coins_large" };	// indexed by (int)IAPItem

	void Awake() {
		inst = this;
	}

	public void BuyProduct(IAPItem item, Action<IAPResults, IAPItem> done) {
		// Items beyond the id table fail at once without contacting the store.
		if ((int)item >= productIds.Length) {
			done(IAPResults.FAILED, item);
			return;
		}
		BillingStore.Purchase(productIds[(int)item], paid => {
			if (paid) {
				Grant(item);
			}
			// The grant and the save finish before the caller hears the result.
			done(paid ? IAPResults.SUCCESS : IAPResults.FAILED, item);
		});
	}

	public void RestorePurchases() {
		BillingStore.Restore(owned => {
			if (Array.IndexOf(owned, productIds[(int)IAPItem.RemoveAds]) >= 0) {
				Grant(IAPItem.RemoveAds);
			}
		});
	}

	void Grant(IAPItem item) {
		SaveData d = GM.inst.currentSaveData;
		switch (item) {
		case IAPItem.RemoveAds: d.opt_removeAds = true; break;
		case IAPItem.CoinPackSmall: d.AddCoins(SMALL_PACK_VALUE); break;
		case IAPItem.CoinPackMedum: d.AddCoins(MEDIUM_PACK_VALUE); break;
		case IAPItem.CoinPackLarge: d.AddCoins(LARGE_PACK_VALUE); break;
		}
		GM.inst.SaveGame(true, true);
	}
}
