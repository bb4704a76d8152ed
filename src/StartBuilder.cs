using UnityEngine;

public class StartBuilder : MonoBehaviour
{
    public GameObject wall0;
    public GameObject wall1;
    public GameObject wall3;

    bool isMoved;

    float count;
    float speed = .3f;

    // Update is called once per frame
    void Update()
    {
        // Sinks the opening walls once first person is on, and stops for good after 15 seconds.
        if(GameManager.managerInstance.firstPerson && !isMoved)
        {
            count += Time.deltaTime;
            // The step is scaled by deltaTime, so wall1 sinks 0.3 a second and the others 0.15,
            // whatever the frame rate.
            wall0.transform.position -= new Vector3(0, speed/2 * Time.deltaTime, 0);
            wall1.transform.position -= new Vector3(0, speed * Time.deltaTime, 0);
            wall3.transform.position -= new Vector3(0, speed/2 * Time.deltaTime, 0);

            if (count > 15f)
            {
                isMoved = true;
            }
        }
       


    }
}
