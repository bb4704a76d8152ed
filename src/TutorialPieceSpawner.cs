/*
 * Spawns one piece at start, parented under the transform named by the parent's Location
 * component, and shifted by a world-space offset.
 */
using UnityEngine;

public class TutorialPieceSpawner : MonoBehaviour
{
    public GameObject piecePrefab;
    private Transform location;
    public float rotation;

    public Vector3 offset = new Vector3(0f, 0f, 0f);

    // Start is called before the first frame update
    void Start()
    {
        location = transform.parent.gameObject.GetComponent<Location>().location.transform;

        // Multiplying on the right adds the yaw about the location's own up axis.
        Quaternion pieceRotation = location.rotation * Quaternion.Euler(0f, rotation, 0f);
        Instantiate(piecePrefab, location.position + offset, pieceRotation, location);
    }
}
