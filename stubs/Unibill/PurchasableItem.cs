// Stand-in for the Unibill plugin's item and event types (in-app billing, not available here): filled from the inventory by Unibiller.
namespace Unibill
{
	/// <summary>
	/// Unibill also has a SUCCESS state, which this stub lacks, so it never reports a fully ready
	/// biller.
	/// </summary>
	public enum UnibillState { SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

	public class PurchaseEvent
	{
		internal PurchaseEvent(PurchasableItem item) { PurchasedItem = item; }
		public PurchasableItem PurchasedItem { get; private set; }
	}

	public class PurchaseFailedEvent
	{
		internal PurchaseFailedEvent(PurchasableItem item, string reason) { PurchasedItem = item; Reason = reason; }
		public PurchasableItem PurchasedItem { get; private set; }
		public string Reason { get; private set; }
	}
}

public enum PurchaseType { Consumable, NonConsumable }

public class PurchasableItem
{
	internal PurchasableItem(string id, string name, PurchaseType type, decimal price, string currency)
	{
		Id = id; this.name = name; PurchaseType = type; priceInLocalCurrency = price; isoCurrencySymbol = currency;
	}
	public string Id { get; private set; }
	public string name { get; private set; }
	public PurchaseType PurchaseType { get; private set; }
	public decimal priceInLocalCurrency { get; private set; }
	public string isoCurrencySymbol { get; private set; }
}
