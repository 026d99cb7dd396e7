using UnityEngine;

/// <summary>
/// A very simple script to destroy an object
/// </summary>
public class DestroyOb : MonoBehaviour
{
    /// <summary>
    /// Public so it can be called from an animation event or a UI callback.
    /// </summary>
    public void DestroyThis()
    {
        Destroy(gameObject);
    }
}
