using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Build-phase UI: pause menu, map raycasts, switching phases and level buttons. Needs
/// GameManager.managerInstance to exist.
/// </summary>
public class BuildingUIScript : MonoBehaviour {

    private bool hasBuilt;      // if the animation has played
    private bool pause;      // if the game is paused
    private bool pauspress;     // if the pause button was pressed
    private bool hasGottenCT;   // if the character controller script has been found
    private bool hasGottenUI;   // if the blood UI script has been found
    private bool hasGottenKids; // if THE KIDS (not just one) have been found
    private bool setup;         // if there is a setup
    private bool haveShowControls;  // if the controls have been shown

    private Canvas bloodCanvas;     // used for blood/highschore/countdown timer
    private bloodUITest bloodScript;    // blood scripts
    public GameObject bloodObject;  // blood/highschcore UI
    public Text piecesUsed; // text for peices used

    private CharTEST chartest;      // used for call full reset methd

    // Update is called once per frame
    void Update() {

        // if there is no setup, get all needed componenents 
        if (!setup) {

            // if not chacked for character controller
            if (!hasGottenCT)
            {
                // Setup runs in Update rather than Start. All three flags get set on the first
                // frame, so setup completes right away.
                GameManager.managerInstance.GetThePlayer();
                chartest = GameManager.managerInstance.GetPlayer().GetComponent<CharTEST>();
                hasGottenCT = true;
            }

            // if not checked for UI elements
            if (!hasGottenUI)
            {
                bloodCanvas = bloodObject.GetComponent<Canvas>();
                bloodScript = (bloodCanvas.GetComponent<bloodUITest>());
                hasGottenUI = true;
            }
            
            // if not got lights person
            if (!hasGottenKids)
            {
                // No lookup is done here; the flag is only set so that setup can complete.
                hasGottenKids = true;
            }

            // if gotten all components, set you are completed setupcompleted
            if (hasGottenCT && hasGottenUI && hasGottenKids)
            {
                setup = true;
                // The pause menu starts hidden once setup completes.
                UnPause();
            }
        }

        else
        {
            // show the amount of pices used
            piecesUsed.text = "Pieces used: " + GameManager.managerInstance.piecesUsed.ToString();
            // if cancel is pressed toggle pause
            if (Input.GetAxisRaw("Cancel") > 0f)
            {
                // if the pause as not been toggled with escape
                if (!pauspress)
                {
                    // lock out other presses
                    pauspress = true;

                    // if in the blud phase and not compelted and not adding a high scpre
                    if (GameManager.managerInstance.firstPerson && !GameManager.managerInstance.haveCompleted && !bloodScript.addNewHighScore)
                    {

                        // toggle pause, game time, visisble mouse
                        if (GameManager.managerInstance.pause)
                        {
                            // Holding Cancel toggles only once, because pauspress stays set until
                            // the axis reads 0 again.
                            UnPause();
                            Time.timeScale = 1;
                            GameManager.managerInstance.pause = false;
                            Cursor.visible = false;
                        }
                        else
                        {
                            Pause();
                            // A timeScale of 0 freezes physics, WaitForSeconds and any fade
                            // stepped by Time.deltaTime until unpause.
                            Time.timeScale = 0;
                            GameManager.managerInstance.pause = true;
                            Cursor.visible = true;
                        }
                    }
                    // if in teh running phase, completed level, and not adding a high score
                    if (GameManager.managerInstance.haveCompleted && !bloodScript.addNewHighScore)
                    {
                        // restart level
                        StartCoroutine(chartest.RRestart(0f));
                        // Exclusive with the pause toggle through haveCompleted, so one press
                        // either toggles pause or restarts. Blocked while a high score is being
                        // entered.
                        GameManager.managerInstance.haveCompleted = false;
                    }
                }
            }
            // if not toggling pause, set it can be pressed
            else { pauspress = false; }
        }
    }

    // used for the UI to toggle pause again
    public void ResumePlay()
    {
        // Same steps as the Cancel toggle. Does nothing when not paused.
        if (GameManager.managerInstance.pause == true)
        {
            UnPause();
            Time.timeScale = 1;
            GameManager.managerInstance.pause = false;
            Cursor.visible = false;
        }
    }
    // redesingn path button used on pause menu
    public void RedesignPath()
    {
        if (GameManager.managerInstance.pause == true)
        {
            // enables raycasts for the map
            GameObject[] uiElements = GameObject.FindGameObjectsWithTag("Map");
            // Every object tagged Map must carry a CanvasGroup.
            foreach (GameObject uiElement in uiElements)
            {
                uiElement.GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
            
            // restarts level
            {
                // RRestart waits in scaled time, so timeScale must be set back to 1 below for the
                // restart to finish.
                StartCoroutine(chartest.RRestart(0f));
                GameManager.managerInstance.haveCompleted = false;      // if completed sets to false
            }

            // timescale, pause bool off
            Time.timeScale = 1;
            GameManager.managerInstance.pause = false;
            UnPause();
        }
    }
    // disables the pause menu
    public void UnPause()
    {
        // Find every available pause menu thingy
        GameObject[] uiElements = GameObject.FindGameObjectsWithTag("Pause");
        //disable them all!!
        foreach (GameObject uiElement in uiElements)
        {
            // these disable raycasting
            uiElement.GetComponent<CanvasGroup>().alpha = 0;
            // Every object tagged Pause must carry a CanvasGroup, because it is used before the
            // checks below. Alpha 0 hides it, and no raycast blocking lets clicks pass through.
            uiElement.GetComponent<CanvasGroup>().blocksRaycasts = false;

            // Interactable and raycastTarget are cleared too, so hidden controls take no input.
            if (uiElement.GetComponent<Slider>())
            {
                uiElement.GetComponent<Slider>().interactable = false;
            }
            if (uiElement.GetComponent<CanvasGroup>())
            {
                uiElement.GetComponent<CanvasGroup>().interactable = false;
            }
            if (uiElement.GetComponent<Toggle>())
            {
                uiElement.GetComponent<Toggle>().interactable = false;
            }
            if (uiElement.GetComponent<Text>())
            {
                uiElement.GetComponent<Text>().raycastTarget = false;
            }
            if (uiElement.GetComponent<Image>())
            {
                uiElement.GetComponent<Image>().raycastTarget = false;
            }
        }
    }
    // enables the pause menu
    public void Pause()
    {
        // Find every available pause menu thingy
        GameObject[] uiElements = GameObject.FindGameObjectsWithTag("Pause");
        //enable them all!!
        foreach (GameObject uiElement in uiElements)
        {
            // these enable raycastings
            uiElement.GetComponent<CanvasGroup>().alpha = 1;
            // Mirror of UnPause; keep both lists of components in step.
            uiElement.GetComponent<CanvasGroup>().blocksRaycasts = true;

            if (uiElement.GetComponent<Slider>())
            {
                uiElement.GetComponent<Slider>().interactable = true;
            }
            if (uiElement.GetComponent<CanvasGroup>())
            {
                uiElement.GetComponent<CanvasGroup>().interactable = true;
            }
            if (uiElement.GetComponent<Toggle>())
            {
                uiElement.GetComponent<Toggle>().interactable = true;
            }
            if (uiElement.GetComponent<Text>())
            {
                uiElement.GetComponent<Text>().raycastTarget = true;
            }
            if (uiElement.GetComponent<Image>())
            {
                uiElement.GetComponent<Image>().raycastTarget = true;
            }
        }
    }
    // called when the lights person is hit by the play button
    public void StartRunning()
    {
        // Allowed from the build phase, or from the pause menu during a run.
        if (!GameManager.managerInstance.firstPerson || GameManager.managerInstance.pause)
        {
            // if not built
                if (!hasBuilt)
                {
                    //complete piece build once
                    GameManager.managerInstance.GetComponent<WorldBuilder>().GatherAllPieces();
                }
            
            // disable raycast associated with map
            GameObject[] uiElements = GameObject.FindGameObjectsWithTag("Map");

            // set music and cheer back up
            GameManager.managerInstance.musicPlayer.SetMusic(MusicPlayer.MusicClips.RunningMusic, 0.2f);
            // Started on crowdControl, so the coroutine's lifetime is tied to that object, not
            // this one.
            GameManager.managerInstance.crowdControl.StartCoroutine("Cheer");
            
            // The map is hidden and lets clicks through during the run.
            foreach (GameObject uiElement in uiElements)
            {
                uiElement.GetComponent<CanvasGroup>().alpha = 0;
                uiElement.GetComponent<CanvasGroup>().blocksRaycasts = false;
            }

            // switch to the running camera
            GameManager.managerInstance.GetComponent<CameraController>().ToggleCam();
            // Set after the camera switch. It blocks a second gather until ResetBuildingAnimation.
            hasBuilt = true;

            // show controls for tutorial 1
            if (!haveShowControls)
            {
                // Started by name. haveShowControls is never reset here, so the controls show once
                // per lifetime of this component.
                StartCoroutine("ShowAndFadeOutControls");
                haveShowControls = true;
            }
        }
    }

    // starts functions to show controls on tutorial 1
    IEnumerator ShowAndFadeOutControls()
    {
        bloodScript.ShowControls();
        // Scaled time, so pausing within this second delays hiding the controls.
        yield return new WaitForSeconds(1.0f);
        bloodScript.HideControls();
    }

    // used for the retart button
    public void Restart()
    {
        // Only in the build phase. Called from RRestart after the camera switch, to show the map
        // again.
        if(!GameManager.managerInstance.firstPerson)
        {
            // enable rayscastsing on the map
            GameObject[] uiElements = GameObject.FindGameObjectsWithTag("Map");
            foreach (GameObject uiElement in uiElements)
            {
                uiElement.GetComponent<CanvasGroup>().alpha = 1;
                uiElement.GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
        }
    }

    // called when going ot the main menu
    public void MainMenu()
    {
        // Allowed from the build phase, or from the pause menu during a run.
        if (!GameManager.managerInstance.firstPerson || GameManager.managerInstance.pause == true)
        {
            UnPause();
            // reset timescale, pause, campaign settings, cursor, and load the menu
            Time.timeScale = 1;
            GameManager.managerInstance.pause = false;
            GameManager.managerInstance.campaign = false;
            GameManager.managerInstance.currentcampaignlevel = 0;
            GameManager.managerInstance.SetNotFirstPerson();
            Cursor.visible = true;
            // LoadScene takes effect on a later frame, so the music calls below still run this
            // frame.
            SceneManager.LoadScene("Menu");

            // stop current music and play the menu music
            GameManager.managerInstance.crowdControl.StopMusic();
            GameManager.managerInstance.musicPlayer.SetMusic(MusicPlayer.MusicClips.MenuMusic, 1f);
        }
    }

    // used to call the next level button
    public void NextLevel()
    {
    // Level switching works only outside first person.
    if (!GameManager.managerInstance.firstPerson)
        {
            GameManager.managerInstance.NextLevel();
        }
    }

    // used to call the previou level button
    public void PrevLevel()
    {
        if (!GameManager.managerInstance.firstPerson)
        {
            GameManager.managerInstance.PrevLevel();
        }
    }

    // resets the building animation
    public void ResetBuildingAnimation()
    {
        hasBuilt = false;
    }

    // used for the refix building button on the should stop sc screen
    public void Rebuild()
    {
        // find all pieces in myGrid and call fix building on them
        Transform myGrid = transform.GetChild(1).transform.GetChild(0).transform.GetChild(0).transform.GetChild(108).transform;

        // Depends on the grid being child 108 of that chain; moving it breaks the lookup.
        foreach (Transform childer in myGrid)
        {
            if (childer.GetComponentInChildren<LPFactory>())
            {
                childer.GetComponentInChildren<LPFactory>().KidsComeHome();
            }
        }
        // Clears hasBuilt so that the next StartRunning gathers again.
        GetComponent<BuildingUIScript>().ResetBuildingAnimation();
    }
}
