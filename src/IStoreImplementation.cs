using System.Collections;
using Soomla.Store;

/// <summary>
/// The store's assets handed to SoomlaStore.Initialize: one item for each product of the table.
/// </summary>
public class IStoreImplementation : IStoreAssets
{
	public static ArrayList table = new ArrayList();

	public PurchasableVirtualItem[] GetGoods()
	{
		PurchasableVirtualItem[] goods = new PurchasableVirtualItem[table.Count];
		for (int i = 0; i < table.Count; i++)
		{
			goods[i] = new PurchasableVirtualItem(((StoreProduct)table[i]).pid);
		}
		return goods;
	}
}
