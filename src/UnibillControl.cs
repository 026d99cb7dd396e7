using UnityEngine;
using Unibill;

/// <summary>
/// Please see the documentation provided by Unibill, for complete information on setting up in-app purchases.
/// Please see the prefab for the UnibillControl in the game scene for assigned prices, currency signs, and item names/ids.
/// The itemName and itemID should be the same for both the android and iphone inventory lists
/// </summary>

public class UnibillControl : MonoBehaviour 
{
    public delegate void UnibillReadyDelegate();

    private static UnibillControl instance;

	public UnibillReadyDelegate unibillReadyDelegate;
	
	public static UnibillControl Instance
	{
		get
		{
			// Logs but still returns null, so callers must handle a missing instance.
			if(instance == null)
			{
				Debug.LogError("Missing Unibill script");
			}
			return instance;
		}
	}
	
	public bool IsPurchased(string item)
	{
		// Any count above zero counts as owned.
		if(Unibiller.GetPurchaseCount(item) > 0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()  
	{
		// Without the inventory the object is disabled before any handlers are subscribed, so no
		// purchase events are received.
		if (Resources.Load("unibillInventory.json") == null) {
			Debug.LogError("You must define your purchasable inventory within the inventory editor!");
			gameObject.SetActive(false);
			return;
		}
		
		// Handlers are added before Initialise so the ready and restore events are not missed.
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent +=	onPurchased;
		Unibiller.onPurchaseDeferred += onDeferred;
		Unibiller.Initialise();
	}
	
	void onBillerReady(UnibillState state)  
	{
		Debug.Log("onBillerReady:" + state);
		// The branch is empty, so the state is only logged.
		if (UnibillState.CRITICAL_ERROR != state) {
		}
	}
	
	void onTransactionsRestored(bool success) 
	{
		/*  Called after a call to restoreTransactions().
		 *  Note that this will not be called with android - the way that purchases
		 * 	are stored on android stops the reconstruction of the transaction log */	
	}
	
	public void RestoreTransction()
	{
		Unibiller.restoreTransactions();
	}
	
	/// <summary>
	/// Purchase setup runs before the level unlock, and analytics is sent last.
	/// </summary>
	void onPurchased(PurchaseEvent e) 
	{ 
		/* Called when a purchase completes */ 
		CommandSetUpPurchases.SetUpPurchaseWithID(e.PurchasedItem.Id);
		LevelSelector.instance.WhenPurchased(e.PurchasedItem.Id);
		Analytics.gua.sendEventHit(Analytics.gua.clientID, "Pack Purchase",
                                   e.PurchasedItem.name, -1);
	}
	
	void onCancelled(PurchasableItem item) 
	{ 
		/* Called when an Android user cancels out of a purchase */ 	
	}
	
	void onDeferred(PurchasableItem item) 
	{ 
		/* Called when a user's intent to purchase is exposed (e.g. on Android, 
		 * the user can arrive at the store via an external promo code. */
	}
	
	void onFailed(PurchaseFailedEvent e) 
	{ 
		/* Called when a purchase is declined. 
		 */
		Debug.Log("Purchase failed: " +  e.PurchasedItem.Id);
		Debug.Log(e.Reason);
	}
	
	public void InitiateBuy(string item)
	{
		// Started with an empty payload string.
		Unibiller.initiatePurchase(item, string.Empty);	
	}
	
	public void ClearAllTransaction()
	{
		// Clears only the billing library's stored transactions; CommandSetUpPurchases state is
		// not touched here.
		Unibiller.clearTransactions();
	}
}
