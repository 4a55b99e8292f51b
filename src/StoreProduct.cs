using Soomla.Store;

/// <summary>
/// One product of the in-app store: its store id and the cash or gold it gives.
/// </summary>
public class StoreProduct
{
	public string pid;
	public MarketItem.Consumable type;
	public int points;

	public StoreProduct(string pid_, MarketItem.Consumable type_, int points_)
	{
		pid = pid_;
		type = type_;
		points = points_;
	}
}
