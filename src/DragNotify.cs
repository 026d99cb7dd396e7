/*
 * Runs the Inspector-assigned delegate list both when NGUI reports a drag and on press events, so
 * a press alone also triggers it.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragNotify : MonoBehaviour
{

    [SerializeField]
    private List<EventDelegate> onDrag = new List<EventDelegate>();

    void OnDrag() {
        EventDelegate.Execute(onDrag);
    }

    void OnPress() {
        EventDelegate.Execute(onDrag);
    }
}
