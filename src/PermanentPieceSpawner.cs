/*
 * On Start, spawns piecePrefab at the parent Location's location transform as its child, offset in
 * world space. A prefab named "P_Permanent" gets a random quarter-turn about y.
 */
using UnityEngine;

public class PermanentPieceSpawner : MonoBehaviour
{
    public GameObject piecePrefab;
    public Vector3 offset = new Vector3(0.0f, 0.0f, 0.0f);
    private Transform location;
    private float randomRotation;

    void Start() {
        location = transform.parent.gameObject.GetComponent<Location>().location.transform;

        if (piecePrefab.name.Equals("P_Permanent"))
        {
            // Splits Random.value into quarters: up to 0.25 gives 0, up to 0.5 gives 90, up to
            // 0.75 gives 180, and above that 270 degrees. Other prefabs keep 0.
            float value = UnityEngine.Random.value;
            if (value <= 0.25f)
            {
                randomRotation = 0.0f;
            }
            if (value <= 0.50f && value > 0.25f)
            {
                randomRotation = 90.0f;
            }
            if (value <= 0.75f && value > 0.50f)
            {
                randomRotation = 180.0f;
            }
            if (value > 0.75f)
            {
                randomRotation = 270.0f;
            }
        }

        Quaternion rot = location.rotation * Quaternion.Euler(0.0f, randomRotation, 0.0f);
        Instantiate(piecePrefab, location.position + offset, rot, location);
    }
}
