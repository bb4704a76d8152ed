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
            // Count grows every frame and the step is not scaled by deltaTime, so the walls speed
            // up and the total drop depends on frame rate. At count 1, wall1 drops 0.3 per frame
            // and the others drop 0.15.
            wall0.transform.position -= new Vector3(0, speed/2 * count, 0);
            wall1.transform.position -= new Vector3(0, speed * count, 0);
            wall3.transform.position -= new Vector3(0, speed/2 * count, 0);

            if (count > 15f)
            {
                isMoved = true;
            }
        }
       


    }
}
