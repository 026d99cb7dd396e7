/*
 * Serializable holder for one AI power choice, picked from a fixed enumeration.
 */
using UnityEngine;

[System.Serializable]
public class AIPowers
{
    public enum PowerType
    {
        laser = 0,
        cannon = 1,
        berserker = 2,
        reinforcements = 3,
        shield = 4,
        none = 5
    }
    public PowerType powerType;
}
