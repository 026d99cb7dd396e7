// Stand-in for the Unibill plugin's Unibiller (in-app billing, not available here): products come from Resources/unibillInventory.json; billing is unpaid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using UnityEngine;
using Unibill;

/// <summary>
/// Reads the inventory {"items":[{"id","name","type","price","currency"}]} from the TextAsset
/// Resources.Load("unibillInventory.json"), the asset the game itself checks for. No store is reachable:
/// every purchase fails with a reason and counts stay 0, unless a test completes one with CompletePurchaseForTest.
/// </summary>
public static class Unibiller
{
	public const string BillingUnavailable = "billing is not available";

	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchaseFailedEvent> onPurchaseFailed;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem> onPurchaseDeferred;

	static Dictionary<string, PurchasableItem> items;
	static readonly Dictionary<string, int> counts = new Dictionary<string, int>();

	public static void Initialise()
	{
		var asset = Resources.Load("unibillInventory.json") as TextAsset;
		if (asset == null) {
			Debug.LogError("Unibill: no inventory (unibillInventory.json) in Resources");
			onBillerReady?.Invoke(UnibillState.CRITICAL_ERROR);
			return;
		}
		var read = new Dictionary<string, PurchasableItem>();
		try {
			using (var doc = JsonDocument.Parse(asset.text)) {
				foreach (var e in doc.RootElement.GetProperty("items").EnumerateArray()) {
					var item = new PurchasableItem(e.GetProperty("id").GetString(),
						e.TryGetProperty("name", out var n) ? n.GetString() : null,
						(PurchaseType)Enum.Parse(typeof(PurchaseType), e.GetProperty("type").GetString(), true),
						ReadPrice(e), e.TryGetProperty("currency", out var c) ? c.GetString() : null);
					read[item.Id] = item;
				}
			}
		} catch (Exception ex) when (ex is JsonException || ex is KeyNotFoundException || ex is ArgumentException || ex is FormatException || ex is InvalidOperationException) {
			Debug.LogError("Unibill: unreadable inventory: " + ex.Message);
			onBillerReady?.Invoke(UnibillState.CRITICAL_ERROR);
			return;
		}
		items = read;
		// The products are known, but no billing service answers here.
		Debug.Log("Unibill: " + BillingUnavailable);
		onBillerReady?.Invoke(UnibillState.SUCCESS_WITH_ERRORS);
	}

	static decimal ReadPrice(JsonElement e)
	{
		if (!e.TryGetProperty("price", out var p)) return 0m;
		return p.ValueKind == JsonValueKind.Number ? p.GetDecimal() : decimal.Parse(p.GetString(), NumberStyles.Number, CultureInfo.InvariantCulture);
	}

	public static PurchasableItem GetPurchasableItemById(string id)
	{
		if (items == null) { Debug.LogError("Unibill: not initialised"); return null; }
		items.TryGetValue(id, out var item);
		return item;
	}

	public static int GetPurchaseCount(string id)
	{
		counts.TryGetValue(id, out var n);
		return n;
	}

	public static void initiatePurchase(string id, string developerPayload = "")
	{
		var item = GetPurchasableItemById(id);
		if (item == null) { Debug.LogError("Unibill: unknown item " + id); return; }
		onPurchaseFailed?.Invoke(new PurchaseFailedEvent(item, BillingUnavailable));
	}

	public static void restoreTransactions()
	{
		// Nothing can be restored without a billing service.
		onTransactionsRestored?.Invoke(false);
	}

	public static void clearTransactions()
	{
		counts.Clear();
	}

	/// <summary>Test only (not Unibill): the store reports the purchase of id as completed.</summary>
	public static void CompletePurchaseForTest(string id)
	{
		var item = GetPurchasableItemById(id);
		if (item == null) throw new ArgumentException("Unibill: unknown item " + id);
		counts[id] = item.PurchaseType == PurchaseType.NonConsumable ? 1 : GetPurchaseCount(id) + 1;
		onPurchaseCompleteEvent?.Invoke(new PurchaseEvent(item));
	}

	/// <summary>Test only (not Unibill): forgets subscribers, inventory and purchases, as a fresh process would.</summary>
	public static void ResetForTest()
	{
		onBillerReady = null; onTransactionsRestored = null; onPurchaseFailed = null; onPurchaseCompleteEvent = null; onPurchaseDeferred = null;
		items = null;
		counts.Clear();
	}
}
