using UnityEngine;

/// <summary>
/// Class for Transfer Power
/// </summary>
class TransferInfo
{
	/// <summary>
	/// Holds a single transfer between two bases, the amount moved and the healGrow flag.
	/// </summary>
	public Base transferee;
	public Base transfered;
	public int amount;
	public bool healGrow;
}
