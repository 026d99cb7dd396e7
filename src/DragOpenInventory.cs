/*
 * Forwards pointer input to InvOpenController. Drag start stores the current ElementSelector
 * position as the origin, and each drag step passes the current absolute position, ignoring the
 * drag delta.
 */
using UnityEngine;

public class DragOpenInventory : MonoBehaviour
{

    [SerializeField]
    private InvOpenController controlScript;

    void OnDragStart() {
        controlScript.dragStart = ElementSelector.instance.InputPosition;
    }

    void OnDrag(Vector2 drag) {
        controlScript.InventoryDrag(ElementSelector.instance.InputPosition);
    }
}
