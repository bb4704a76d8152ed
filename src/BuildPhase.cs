using UnityEngine;
using UnityEngine.EventSystems;

public class BuildPhase : MonoBehaviour, IHasChanged
{
    // Use this for initialization
    void Start()
    {
        HasChanged();
    }

    /// <summary>
    /// Depends on the hierarchy. The slots are the children of child 1, then 0, then 0, and
    /// reordering those children breaks the lookup.
    /// </summary>
    public void HasChanged()   // check for ui things
    {

        // Find all slots in the Piece list
        Transform pieceWin = transform.GetChild(1).transform.GetChild(0).transform.GetChild(0).transform;

        // Each slot holding a Piece moves it to that slot's placement point. Such a slot must also
        // carry a Location component.
        foreach (Transform child in pieceWin)
        {
            //If  there are children that are objects and scripts
            if (child.GetComponent<DragSlot>() && child.GetComponent<DragSlot>().item && child.GetComponent<DragSlot>().item.gameObject.GetComponent<Piece>())
            {
                //Then update the last know position to the currect
                child.GetComponent<DragSlot>().item.gameObject.GetComponent<Piece>().MovePiece(child.GetComponent<Location>().WhereToPlacePiece());
                
            }  
        }

        // Clears hasBuilt so that the next StartRunning gathers the pieces again.
        GetComponent<BuildingUIScript>().ResetBuildingAnimation();
    }
}
