using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Player side of the run phase: damage, death, restarts and the return to building.
/// </summary>
public class CharTEST : MonoBehaviour {

    /// <summary>
    /// Each Damage trigger takes 1. The hit that reaches 0 also runs the death branch in the same
    /// call, so the second hit kills. Changes are whole units from 2, so the == 0 test is exact.
    /// </summary>
    public float life = 2.0f;   // life before reddish red happens
    private Canvas bloodCanvas;     // UI elements for blood, high score, timer and countdown
    private Canvas buildCanvas;     // UI elements for build menu, pause menu, and other related things
    private bloodUITest bloodScript;    // blood UI scripts
    public GameObject bloodObject;      // holding object for UI elements, for setup
    public GameObject buildObject;      // holding object for UI elements, for setup
    private RheaSounds sounder;     // sound effects used during deaths and other running events

    private Quaternion startRot;        // for resetting rotation back for buildingu    
    private Vector3 startPos;       // for resetting position back for building

    // if it has taken damage before, used for lambo script
    public bool hasTakendamage;

    // prevents pressing and holding of pause
    private bool pauspress;
    // if the setup for pause and late canvases has been done
    bool setup;

    /// <summary>
    /// Start pose is captured once, and every restart returns to it.
    /// </summary>
    void Start () {
        sounder = GetComponent<RheaSounds>();       // call for first script
        startRot = transform.rotation;      // set staring transform rotaion to startRot
        startPos = transform.position;      // set starting transform position to startPos

    }

    // Update is called once per frame
    void Update () {
        // Setup runs on the first Update rather than in Start.
        if (!setup)     // if no setup, find needed things
            {
                bloodCanvas = bloodObject.GetComponent<Canvas>();       // get blood UI canvas
                bloodScript = (bloodCanvas.GetComponent<bloodUITest>());    // get blood UI script from it
                buildCanvas = buildObject.GetComponent<Canvas>();       // get building UI canvas
                setup = true;       // set up is complete
            }

        else    // when there is setup
        {
            // testing inputs
            if (Input.GetKeyDown(KeyCode.Return))
            {
                // if a level is completed and new high score, save it
                if (GameManager.managerInstance.haveCompleted && bloodScript.addNewHighScore)
                {
                    // save high score and update
                    bloodScript.SaveScoreAndUpdateLeaderboard();
                }
                // if a level is completed and not new high score, go to next level
                if (GameManager.managerInstance.haveCompleted && !bloodScript.addNewHighScore)
                {
                    // go to next level
                    GoToNextMap();
                }
            }

            // used for testing to immedieatly restart level(s)
            if (Input.GetButtonDown("QuickRestart") && !bloodScript.addNewHighScore && GameManager.managerInstance.firstPerson)
            {
                // A short wait of 0.01 s. Blocked while a high score is being entered, and only
                // during a run.
                StartCoroutine(QuickRestart(0.01f));
                GameManager.managerInstance.haveCompleted = false;
            }

            // used for reseitng high scores in editor
            // press left ctrl, left alt, and  B
            if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.B))
            {
                // Left Ctrl + Left Alt + B.
                GameManager.managerInstance.ResetScores();
            }
        }
       
    }

    // this script is used to determine character being hit by killbeox or damage triggers
    void OnTriggerEnter(Collider other)
    {
        // if other hits killbox trigger
        if (other.tag == "Killbox")
        {
            // play scream, camera shake, update UI
            sounder.PlayDeathSound();
            // Killbox kills at any life value. Life is left alone here, and QuickRestart sets it
            // back to 2.
            bloodScript.StartCoroutine("DoubleFade");
            transform.GetChild(0).GetComponent<ShakeCamera>().DoShake();
            // stop pulsating blood
            bloodScript.bloodActive = false;
            bloodScript.StopCoroutine("BloodPulsating");
            // quick restart level
            StartCoroutine(QuickRestart(2f));
        }
        // if other hits damage trigger and life is not 0
        if (other.tag == "Damage" && life > 0)
        {
            // has taken damage set to true
            hasTakendamage = true;
            // lower life by one
            life -= 1;

            // vibrate camera
            transform.GetChild(0).GetComponent<ShakeCamera>().DoShake();

            // musci and crwod music fade
            GameManager.managerInstance.musicPlayer.StartCoroutine(GameManager.managerInstance.musicPlayer.FadeVolume(1f, 0.2f));
            // The crowd fade runs on musicPlayer, so its lifetime is tied to that object.
            GameManager.managerInstance.musicPlayer.StartCoroutine(GameManager.managerInstance.crowdControl.CrowdFade(1f, 0.1f));

            // play scream, heartbeat and start pulsating blood
            sounder.PlayScreamSound();
            sounder.PlayHeartSound();
            // wait a for heartbeat
            StartCoroutine(WaitForHeartbeat());
            
            bloodScript.bloodActive = true;
            bloodScript.StartCoroutine("BloodPulsating");
        }

        // if  life is already 0
        if (life == 0)
        {
            // remove life
            life -= 1;
            //make the screen red (quickly)
            bloodScript.StartCoroutine("FastDoubleFade");
            //make the screen shake
            transform.GetChild(0).GetComponent<ShakeCamera>().DoShake();

            // stop pulsating blood
            bloodScript.bloodActive = false;
            // Life is now -1, so later triggers skip both branches until QuickRestart sets it back
            // to 2 after 1.3 s.
            bloodScript.StopCoroutine("BloodPulsating");

            // restart level
            StartCoroutine(QuickRestart(1.3f));
        }
    }

    // this is the full restart used when transitioning to the build phase 
    public IEnumerator RRestart(float waitTime)
    {
        // The fade and the wait share waitTime.
        GameManager.managerInstance.musicPlayer.StartCoroutine(GameManager.managerInstance.musicPlayer.FadeVolume(waitTime, 0f));

        // Scaled time, so this never finishes while timeScale is 0.
        yield return new WaitForSeconds(waitTime);

        // stop level complete text, set life to default, hide high score text
        bloodScript.CloseText();
        life = 2.0f;
        bloodScript.HideScores();

        // reset user input, reset position and rotaions to starting 
        Input.ResetInputAxes();
        transform.position = startPos;
        transform.rotation = startRot;
        // Both children take the root's start rotation, not rotations of their own.
        transform.GetChild(0).rotation = startRot;
        transform.GetChild(1).rotation = startRot;

        // Must come before Restart below, which reshows the map only when firstPerson is false.
        GameManager.managerInstance.GetComponent<CameraController>().ToggleCam();

        // activeate all camera script and disable the running camera controller
        GameManager.managerInstance.SetNotFirstPerson();
        buildCanvas.GetComponent<BuildingUIScript>().Restart();

        // set music for the build phase
        GameManager.managerInstance.musicPlayer.SetMusic(MusicPlayer.MusicClips.BuildingMusic, 1f);
        GameManager.managerInstance.crowdControl.StopMusic();
        GameManager.managerInstance.crowdControl.PlayMusic(0.3f);

        // destro then add simpsooth script, not sure why but they threw character controller issues
        Destroy(transform.GetChild(0).GetComponent<SimpleSmoothMouseLook>());
        Destroy(transform.GetChild(1).GetComponent<SimpleSmoothMouseLook>());
        // Destroy waits until the end of the frame, so old and new components exist together for
        // the rest of this frame. The new ones start with fresh state.
        transform.GetChild(0).gameObject.AddComponent<SimpleSmoothMouseLook>();
        transform.GetChild(1).gameObject.AddComponent<SimpleSmoothMouseLook>();

        
        // full restart reset blood/high school screens
        bloodScript.StopCoroutine("DoubleFade");
        bloodScript.StopCoroutine("FastDoubleFade");
        bloodScript.bloodActive = false;
        bloodScript.StopCoroutine("BloodPulsating");
        bloodScript.RemoveFades();
    }

    /// <summary>
    /// Like RRestart but stays in the run phase: no camera switch, no map, running music.
    /// </summary>
    public IEnumerator TutorialRestart(float waitTime)
    {
        GameManager.managerInstance.musicPlayer.StartCoroutine(GameManager.managerInstance.musicPlayer.FadeVolume(waitTime, 0f));

        yield return new WaitForSeconds(waitTime);

        // stop level complete text, set life to default, hide high score text
        bloodScript.CloseText();
        life = 2.0f;
        bloodScript.HideScores();

        // reset user input, reset position and rotaions to starting 
        Input.ResetInputAxes();
        transform.position = startPos;
        transform.rotation = startRot;
        transform.GetChild(0).rotation = startRot;
        transform.GetChild(1).rotation = startRot;
        
        // set music for the running phase
        GameManager.managerInstance.musicPlayer.SetMusic(MusicPlayer.MusicClips.RunningMusic, 0.2f);
        GameManager.managerInstance.crowdControl.StopMusic();
        GameManager.managerInstance.crowdControl.PlayMusic(0.3f);

        // destro then add simpsooth script, not sure why but they threw character controller issues
        Destroy(transform.GetChild(0).GetComponent<SimpleSmoothMouseLook>());
        Destroy(transform.GetChild(1).GetComponent<SimpleSmoothMouseLook>());
        transform.GetChild(0).gameObject.AddComponent<SimpleSmoothMouseLook>();
        transform.GetChild(1).gameObject.AddComponent<SimpleSmoothMouseLook>();

        bloodScript.StopCoroutine("DoubleFade");
        bloodScript.StopCoroutine("FastDoubleFade");
        bloodScript.bloodActive = false;
        bloodScript.StopCoroutine("BloodPulsating");
        bloodScript.RemoveFades();
    }

    // this is a waiter for heartbeats
    IEnumerator WaitForHeartbeat()
    {
        // Scaled time, so pausing stretches this wait. Each hit starts its own waiter.
        yield return new WaitForSeconds(3);
        // fades running and crowd musics
        GameManager.managerInstance.musicPlayer.StartCoroutine(GameManager.managerInstance.musicPlayer.FadeVolume(1f, 1f));
        GameManager.managerInstance.musicPlayer.StartCoroutine(GameManager.managerInstance.crowdControl.CrowdFade(1f, 0.3f));

        // fades scream and heartbeat
        sounder.SFXAudioSource.Stop();
        sounder.voiceAudioSource.Stop();
    }

    // used to restart a low poly person, but only the character controller is reset not the blood/UI stuff
    public IEnumerator QuickRestart(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // hide highschore
        bloodScript.HideScores();

        // kind of a hack, but the quick reset would continue the jumping arcs from before reset, so this stops all movement
        GetComponent<Movement>().jumpingStartSpeed = new Vector3(0f, 0f, 0f);
        // pause and reset timer
        bloodObject.transform.GetChild(1).GetComponent<Timer>().PauseTimer();
        // Timer is child 1 of bloodObject. It is paused, then reset.
        bloodObject.transform.GetChild(1).GetComponent<Timer>().ResetTimer();
        life = 2.0f;

        // this messes up the vo on the tutorial level, this fixes prematurly resetting because of killbox triggers
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Tutorial3")
        {
            // Only in Tutorial3. GameObject.Find ignores inactive objects, so TutorialVOPlayer
            // must be active.
            GameObject.Find("TutorialVOPlayer").GetComponent<TutorialVO>().StopDialog();
        }

        // need to make sure the characer doesnt carry momentum onto new position
        GetComponent<CharacterController>().Move(-GetComponent<CharacterController>().velocity);

        // resetting user input, position, and rotaltions
        Input.ResetInputAxes();
        // The teleport comes after the Move that cancels the current velocity.
        transform.position = startPos;
        transform.rotation = startRot;
        transform.GetChild(0).rotation = startRot;
        transform.GetChild(1).rotation = startRot;

        // again destroy an replace simplesmooth mouse, because of errors
        Destroy(transform.GetChild(0).GetComponent<SimpleSmoothMouseLook>());
        Destroy(transform.GetChild(1).GetComponent<SimpleSmoothMouseLook>());
        transform.GetChild(0).gameObject.AddComponent<SimpleSmoothMouseLook>();
        transform.GetChild(1).gameObject.AddComponent<SimpleSmoothMouseLook>();
        
        // fades scream and heartbeat
        sounder.SFXAudioSource.Stop();
        sounder.voiceAudioSource.Stop();

        // stop blood/death animations
        bloodScript.StopCoroutine("DoubleFade");
        bloodScript.StopCoroutine("FastDoubleFade");
        bloodScript.bloodActive = false;
        bloodScript.StopCoroutine("BloodPulsating");
        bloodScript.RemoveFades();
    }

    // used for going to next level after high score screen for campaign levels
    private void GoToNextMap()
    {
        // fully reset blood screens
        bloodScript.RemoveFades();

        // hide level complete and go to next level
        bloodScript.CloseText();
        // Level change comes before haveCompleted is cleared.
        GameManager.managerInstance.NextLevel();
        GameManager.managerInstance.haveCompleted = false;

        // music, one dims to 0 for setting, the other fades in
        GameManager.managerInstance.musicPlayer.SetMusic(MusicPlayer.MusicClips.BuildingMusic, 0f);
        // Set at 0, then faded in.
        GameManager.managerInstance.musicPlayer.StartCoroutine(GameManager.managerInstance.musicPlayer.FadeVolume(1f, 1f));

        // same for crowd
        GameManager.managerInstance.crowdControl.StopMusic();
        GameManager.managerInstance.crowdControl.PlayMusic(0.3f);
    }
}
