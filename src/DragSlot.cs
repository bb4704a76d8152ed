/*
 * Accepts a dropped piece only when the slot has no child. It moves the dragged piece under the
 * slot, centres it, takes the slot's layer as its sorting order, plays the piece's sound and
 * notifies ancestors that implement IHasChanged.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragSlot : MonoBehaviour, IDropHandler
{
    /// <summary>
    /// The first child counts as the occupant, and no children means the slot is empty.
    /// </summary>
    public GameObject item
    {
        get
        {
            if (transform.childCount > 0)
            {
                return (transform.GetChild(0).gameObject);
            }

            return null;
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        if (!item)
        {
            DragHandler.itemBeingDragged.transform.SetParent(transform);
            DragHandler.itemBeingDragged.transform.position = transform.position;
            DragHandler.itemBeingDragged.transform.GetChild(0).gameObject.GetComponent<Canvas>().sortingOrder = GetComponent<Location>().layer;
            DragHandler.itemBeingDragged.GetComponent<Piece>().PieceSound();

            ExecuteEvents.ExecuteHierarchy<IHasChanged>(gameObject, null, (x, y) => x.HasChanged());
        }
    }
}
