using UnityEngine;

public class Location : MonoBehaviour
{
    public Transform location;
    public int layer;

    // returns placement information of owner
    public Vector3 WhereToPlacePiece()
    {
        // Returns the position of the assigned location transform, not this object's own position.
        return this.location.position;
    }

}
