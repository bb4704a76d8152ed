/*
 * Lets a UI piece be dragged onto slots or sent home. OnBeginDrag records where the piece sat and
 * publishes it in the static itemBeingDragged, which a slot's drop handler reads to reparent it.
 * OnEndDrag then checks whether the parent changed, animates the piece back to its recorded spot
 * if it did not, and clears the static. A right click returns the piece to its original tray.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
    /// <summary>
    /// Shared with DragSlot, and non-null only between the start and end of a drag.
    /// </summary>
    public static GameObject itemBeingDragged;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Middle)
        {
            // Ignore
        }
        else if (eventData.button == PointerEventData.InputButton.Right)
        {
            // Right click sends the piece back to its starting tray, animating to the tray's first
            // child position. A local, so a piece being dragged meanwhile stays the dragged one.
            GameObject itemBeingDragged = gameObject;

            GetComponent<CanvasGroup>().blocksRaycasts = true;

            itemBeingDragged.transform.SetParent(itemBeingDragged.GetComponent<Piece>().originalParent);

            itemBeingDragged.GetComponent<Piece>().currentLocation = itemBeingDragged.GetComponent<Piece>().transform.position;
            itemBeingDragged.GetComponent<Piece>().targetLocation = itemBeingDragged.GetComponent<Piece>().originalParent.transform.GetChild(0).transform.position;

            itemBeingDragged.GetComponent<Piece>().animate = true;

            itemBeingDragged.GetComponent<Piece>().ResetPrefabPiece();
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        itemBeingDragged = gameObject;
        // Makes the piece's first child image fully opaque while it is picked up.
        Color color = itemBeingDragged.transform.GetChild(0).GetComponent<Image>().color;
        color.a = 1f;
        itemBeingDragged.transform.GetChild(0).GetComponent<Image>().color = color;
        itemBeingDragged.GetComponent<Piece>().latestPosition = itemBeingDragged.GetComponent<Piece>().transform.position;
        itemBeingDragged.GetComponent<Piece>().latestParent = itemBeingDragged.GetComponent<Piece>().transform.parent;

        // With raycast blocking off, the pointer reaches the slot underneath, so the slot receives
        // the drop instead of the piece itself.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100f);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        GetComponent<CanvasGroup>().blocksRaycasts = true;

        // The EventSystem delivers the drop before end-drag, so an unchanged parent means no empty
        // slot accepted the piece.
        if (itemBeingDragged.GetComponent<Piece>().transform.parent == itemBeingDragged.GetComponent<Piece>().latestParent)
        {
            itemBeingDragged.GetComponent<Piece>().currentLocation = itemBeingDragged.GetComponent<Piece>().transform.position;
            itemBeingDragged.GetComponent<Piece>().targetLocation = itemBeingDragged.GetComponent<Piece>().latestPosition;

            itemBeingDragged.GetComponent<Piece>().animate = true;

            // A piece dragged out of its original tray and returned there is also reset.
            if (itemBeingDragged.GetComponent<Piece>().transform.parent == itemBeingDragged.GetComponent<Piece>().originalParent)
            {
                itemBeingDragged.GetComponent<Piece>().ResetPrefabPiece();
            }
        }
        itemBeingDragged = null;
    }
}
