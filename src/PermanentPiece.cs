/*
 * Copies the grandparent Location's layer into this Canvas's sortingOrder.
 */
using UnityEngine;

public class PermanentPiece : MonoBehaviour {

    void Start()
    {
        gameObject.GetComponent<Canvas>().sortingOrder = transform.parent.transform.parent.GetComponent<Location>().layer;
    }
}
