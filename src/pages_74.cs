/*
 * Holds one lookup row made of a key, a display name, a relative path and two more fields.
 */
using UnityEngine;

[System.Serializable]
public class pages_74 : MonoBehaviour {
    public object[][] searchData = new object[][] {
        new object[] { "todo_20list", new object[] { "Todo List", new object[] { "../todo.html", 1, "" } } }
    };
}
