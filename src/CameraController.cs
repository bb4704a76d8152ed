using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Switches between the cameras under the player and every other camera in the scene.
/// </summary>
public class CameraController : MonoBehaviour {

     private Camera[] cameras;       // Camera Object in Unity
     private Camera fpc;             // If you have a 1st Person Camera
     private Camera tpc;             // If you have a 3rd Person Camera
     public GameObject player;             // If you have a 2nd Person player
     private List<Camera> camerasInScene = new List<Camera>();
     private int currentCameraIndex; // index for each player
     // Use this for initialization
     void Start () {
         // Resets timeScale when the scene starts, so a scene loaded while paused still runs.
         Time.timeScale = 1F;
     }

    // Update is called once per frame
    void Update()
    {
		if(Input.GetKeyDown(KeyCode.C)) {
		}
	}

    // used to change camera when the lights person is hit by the running button
    // changes instantly but gets rid of PlayerPrefab controller script
    // causes teh game to run almost identically for 1st and 3rd person
    public void ToggleCam() { 
        // Cameras under player are the first-person ones. GetAllCameras and player must be set
        // first. Each branch ends by flipping the first-person flag.
        if(GameManager.managerInstance.firstPerson) {
            // if first person cams are actvie, set third person cams to active 
            for (int i = 0; i < camerasInScene.Count; i++) {
                if (camerasInScene[i].gameObject.transform.IsChildOf(player.transform))
                {
                    camerasInScene[i].gameObject.SetActive(false);
                }
                else
                {
                    camerasInScene[i].gameObject.SetActive(true);
                }
            }
            GameManager.managerInstance.ToggleFirstPerson();
        } else {
            // if third person cams are actvie, set first person cams to active 
            for (int i = 0; i < camerasInScene.Count; i++)
            {
                if (camerasInScene[i].gameObject.transform.IsChildOf(player.transform))
                {
                    camerasInScene[i].gameObject.SetActive(true);
                }
                else
                {
                    camerasInScene[i].gameObject.SetActive(false);
                }
            }
            GameManager.managerInstance.ToggleFirstPerson();
        }
    }

    // Collect all the cameras in the scene into the array of cameras
    public void GetAllCameras()
    {
        camerasInScene.Clear();

        // FindObjectsOfType skips inactive objects, so a camera that is inactive at this point is
        // never switched.
        camerasInScene.AddRange(FindObjectsOfType(typeof(Camera)) as Camera[]);
    }

    // find the player (they are the ones who see KIDs)
    public void FindThePlayer()
    {
        GameObject[] PlayerInScene = GameObject.FindGameObjectsWithTag("Player");
        // Takes the first object tagged Player. With none, indexing throws.
        player = PlayerInScene[0].transform.gameObject;
    }
}
