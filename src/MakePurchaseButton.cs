using UnityEngine;

/// <summary>
/// A purchase button of the store. Only referenced as a serialized field (OpenPauseGameMenu) so far.
/// </summary>
public class MakePurchaseButton : MonoBehaviour
{
}
