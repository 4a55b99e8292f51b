// Stand-in for the Soomla store (in-app billing): only what this game uses, written from its callers.
// Billing always answers unpaid; only a test's PayNextPurchase makes one purchase paid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public class MarketItem
	{
		public enum Consumable { NONCONSUMABLE, CONSUMABLE, SUBSCRIPTION }
	}

	public class PurchasableVirtualItem
	{
		public string ID;

		public PurchasableVirtualItem(string id)
		{
			ID = id;
		}
	}

	public interface IStoreAssets
	{
		PurchasableVirtualItem[] GetGoods();
	}

	public static class SoomlaStore
	{
		internal static IStoreAssets assets;

		public static void Initialize(IStoreAssets storeAssets)
		{
			assets = storeAssets;
		}
	}

	public static class StoreEvents
	{
		/// <summary>Raised for a paid purchase: item, payload, extras.</summary>
		public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;

		internal static void RaiseMarketPurchase(PurchasableVirtualItem item)
		{
			if (OnMarketPurchase != null)
				OnMarketPurchase(item, "", new Dictionary<string, string>());
		}

		internal static void ClearSubscribers()
		{
			OnMarketPurchase = null;
		}
	}

	public static class StoreInventory
	{
		static bool payNext;

		/// <summary>
		/// Test hook: the next BuyItem of an item the store assets hold is paid and raises
		/// OnMarketPurchase; after it purchases are unpaid again.
		/// </summary>
		public static void PayNextPurchase()
		{
			payNext = true;
		}

		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem item = null;
			PurchasableVirtualItem[] goods = SoomlaStore.assets != null ? SoomlaStore.assets.GetGoods() : null;
			for (int i = 0; goods != null && i < goods.Length; i++)
			{
				if (goods[i] != null && goods[i].ID == itemId)
				{
					item = goods[i];
					break;
				}
			}
			if (item == null)
			{
				Debug.Log("Store: purchase refused, unknown item " + itemId);
				return;
			}
			if (!payNext)
			{
				Debug.Log("Store: billing answered unpaid for " + itemId + "; nothing credited");
				return;
			}
			payNext = false;
			StoreEvents.RaiseMarketPurchase(item);
		}

		// Clears the store assets, the purchase event's subscribers and the paid flag.
		internal static void Reset()
		{
			SoomlaStore.assets = null;
			StoreEvents.ClearSubscribers();
			payNext = false;
		}
	}
}
