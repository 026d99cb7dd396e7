// Stand-in for the Unity Analytics integration component (Unity's analytics service, not available here): transactions are recorded and logged, nothing is sent.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class UnityAnalyticsIntegration : MonoBehaviour
{
	/// <summary>Every reported transaction, one line each, oldest first.</summary>
	public static readonly List<string> Transactions = new List<string>();

	public static UnityAnalyticsIntegration Instance;

	void Awake() { Instance = this; }

	public void ReportTransaction(string productId, decimal amount, string currency, string receipt, string signature)
	{
		string hit = "transaction product=" + productId + " amount=" + amount.ToString(CultureInfo.InvariantCulture) + " currency=" + currency;
		Transactions.Add(hit);
		Debug.Log("analytics hit: " + hit);
	}
}
