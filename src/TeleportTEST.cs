/*
 * Moves any collider tagged Player that enters this trigger to loc's position.
 */
using UnityEngine;

public class TeleportTEST : MonoBehaviour
{
    public GameObject loc;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            other.transform.position = loc.transform.position;
        }
    }


    


}
