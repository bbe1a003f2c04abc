// Stands in for Unibill's PurchasableItem: a store item's id and its price as the store shows it.
public class PurchasableItem
{
	internal PurchasableItem(string id, string localizedPrice)
	{
		Id = id;
		localizedPriceString = localizedPrice;
	}

	public string Id { get; private set; }
	public string localizedPriceString { get; private set; }
}
