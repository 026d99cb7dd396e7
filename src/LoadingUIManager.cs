/*
 * Activates each object in stuffToTurnOn in array order, one per frame, beginning when the
 * component starts.
 */
using UnityEngine;
using System.Collections;

public class LoadingUIManager : MonoBehaviour {
    public GameObject[] stuffToTurnOn;

    void Start() {
        StartCoroutine("TurnStuffOn");
    }

    IEnumerator TurnStuffOn() {
        foreach (GameObject item in stuffToTurnOn) {
            item.SetActive(true);
            yield return null;
        }
    }
}
