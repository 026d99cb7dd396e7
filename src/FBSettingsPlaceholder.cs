/*
 * Exposes a static app identifier property that always returns an empty string.
 */
using UnityEngine;


public class FBSettingsPlaceholder {

    public static string AppId
    {
        get
        {
            return string.Empty;
        }
    }

}
