/*
 * Drives an in-game UI overlay: a pulsing blood image, three layered fall overlays, a fade of
 * tagged control groups, two texts toggled together, and a per-level leaderboard panel with an
 * extra row for the current run. Awake locates every piece by child order, then hides the overlays
 * and texts and starts fading the controls. Start fills ten leaderboard rows from the GameManager
 * list named after the active scene, then makes the panel transparent. A finished run is shown
 * with CurrentScore; SaveScoreAndUpdateLeaderboard reads the typed name, inserts the run into that
 * scene's list, saves and redraws the rows. Except for the two texts, visibility is handled by
 * setting color alpha, not by enabling or disabling objects.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class bloodUITest : MonoBehaviour
{
    /// <summary>
    /// Taken from imageList[0] in Awake. BloodPulsating swings its alpha between 0.8 and 0.3, and
    /// RemoveFades makes it transparent.
    /// </summary>
    Image blood;
    /// <summary>
    /// fall1, fall2 and fall3 are imageList[1] to imageList[3]. DoubleFade and FastDoubleFade raise
    /// their alphas one after the other.
    /// </summary>
    Image fall1;
    Image fall2;
    Image fall3;
    /// <summary>
    /// restartText and nextText come from textList[1] and textList[2]. ShowText and CloseText
    /// always enable or disable the two together.
    /// </summary>
    Text restartText;
    Text nextText;
    /// <summary>
    /// White with zero alpha, set in Awake and written to the four overlay images by RemoveFades.
    /// HideScores declares a local of the same name, and that local hides this field inside
    /// HideScores.
    /// </summary>
    Color transparent;
    /// <summary>
    /// Filled once in Awake. GetComponentsInChildren lists this object's own component first if it
    /// has one, then the children depth-first, and by default skips inactive objects. Reordering or
    /// deactivating children in the hierarchy therefore changes which images the fields receive.
    /// </summary>
    Image[] imageList;
    Text[] textList;
    /// <summary>
    /// The panel found by name under this object, with its children read by position. Child 0
    /// carries an Image and four texts. Children 1 to 10 are the leaderboard rows, child 11 holds
    /// two progression texts, child 12 the current-run texts and child 13 the Congratulations text.
    /// </summary>
    Image scoreBoard;
	GameObject newHighScore;

    /// <summary>
    /// Holds eleven entries after Awake: children 1 to 10, then child 12. Loops that run to Count -
    /// 1 cover only the first ten and leave the current-run row alone.
    /// </summary>
    List<GameObject> scoresboardrows = new List<GameObject>();

	/// <summary>
	/// Set false 0.1 seconds after SaveScoreAndUpdateLeaderboard, by WaitAndThenGoToNext. Nothing
	/// else in this class sets it.
	/// </summary>
	public bool addNewHighScore;
	/// <summary>
	/// Must be assigned in the Inspector before WriteScore runs, because WriteScore reads the run
	/// time from its GetTime.
	/// </summary>
	public Timer timerScript;

    /// <summary>
    /// Loop condition for BloodPulsating. It is checked only before each full rise-and-fall cycle,
    /// so setting it false stops the pulse once the current cycle completes.
    /// </summary>
    public bool bloodActive = true;
    /// <summary>
    /// While true, Update lowers currentAlphaControls every frame. HideControls sets it, and Update
    /// clears it once the alpha reaches zero or below.
    /// </summary>
    bool fadeOutControls;

    /// <summary>
    /// Read only at the end of DoubleFade and FastDoubleFade. If it is true at that moment, the
    /// overlays are cleared and the flag reset, so setting it mid-fade takes effect only after the
    /// third image has finished.
    /// </summary>
    public bool clear;

    /// <summary>
    /// Shared alpha written to every "Controls" CanvasGroup during the fade. It starts at 1 in
    /// HideControls and drops by Time.deltaTime each frame.
    /// </summary>
    float currentAlphaControls;

    void Awake()
    {
        imageList = GetComponentsInChildren<Image>();

        blood = imageList[0];
        fall1 = imageList[1];
        fall2 = imageList[2];
        fall3 = imageList[3];

        // textList[0] is not kept and only positions 1 and 2 are used, so at least three active
        // Text components must sit under this object.
        textList = GetComponentsInChildren<Text>();

        restartText = textList[1];
        nextText = textList[2];

        // FindChild with a plain name matches only a direct child called "ScoreBoard". If there is
        // none it returns null and the GetComponent call throws.
        scoreBoard = transform.FindChild("ScoreBoard").GetComponent<Image>();

        // Clearing first guarantees the list holds exactly the eleven rows added below.
        scoresboardrows.Clear();
        scoresboardrows.Add(scoreBoard.transform.GetChild(1).gameObject);
        scoresboardrows.Add(scoreBoard.transform.GetChild(2).gameObject);
        scoresboardrows.Add(scoreBoard.transform.GetChild(3).gameObject);
        scoresboardrows.Add(scoreBoard.transform.GetChild(4).gameObject);
        scoresboardrows.Add(scoreBoard.transform.GetChild(5).gameObject);
        scoresboardrows.Add(scoreBoard.transform.GetChild(6).gameObject);
        scoresboardrows.Add(scoreBoard.transform.GetChild(7).gameObject);
        scoresboardrows.Add(scoreBoard.transform.GetChild(8).gameObject);
        scoresboardrows.Add(scoreBoard.transform.GetChild(9).gameObject);
        scoresboardrows.Add(scoreBoard.transform.GetChild(10).gameObject);
        // Child 11 is skipped because it holds the two progression texts. Child 12, the
        // current-run row, goes last so that Count - 1 loops leave it out.
        scoresboardrows.Add(scoreBoard.transform.GetChild(12).gameObject);

        // White with zero alpha. Because RemoveFades copies this whole color, it also resets the
        // overlays' RGB to white.
        transparent = new Color(1f,1f,1f,0f);
        // Before the first frame these three calls make the overlays transparent, disable the two
        // texts and start a one-second fade of the controls.
        RemoveFades();        
        CloseText();
        HideControls();
    }

    void Update()
    {
        // While the fade runs, each frame finds every active GameObject tagged "Controls" again,
        // so objects activated mid-fade are included. Each one needs a CanvasGroup; otherwise
        // GetComponent returns null and the assignment throws.
        if(fadeOutControls)
        {
            // Dropping by deltaTime makes the fade last about one second at any frame rate. At 60
            // frames per second the alpha goes 1, 0.983, 0.967 and reaches zero after roughly 60
            // frames.
            currentAlphaControls -= Time.deltaTime;
            GameObject[] controlTransforms = GameObject.FindGameObjectsWithTag("Controls");
            foreach(GameObject g in controlTransforms)
            {
                g.GetComponent<CanvasGroup>().alpha = currentAlphaControls;
            }
            
            // The last frame can write a slightly negative alpha before the flag is cleared. After
            // that, Update no longer touches the groups.
            if(currentAlphaControls <= 0)
                fadeOutControls = false;
        }
    }

    void Start()
    {
        // Start runs after every Awake, so scoresboardrows is already filled here. The rows get
        // their text first and are then hidden, so the panel starts invisible but already
        // populated.
        UpdateScores();
    	HideScores();
    }

    public void HideControls()
    {
        // Because the alpha restarts at 1, calling this during a running fade starts it again from
        // full opacity.
        currentAlphaControls = 1;
        fadeOutControls = true; 
    }
      
    public void ShowControls()
    {
        // Sets every tagged group to full opacity at once. fadeOutControls is not cleared here, so
        // if a HideControls fade is still running, the next Update writes its lower alpha back
        // over this.
        GameObject[] controlTransforms = GameObject.FindGameObjectsWithTag("Controls");
        foreach (GameObject g in controlTransforms)
        {
            g.GetComponent<CanvasGroup>().alpha = 1;
        }
    }        

    /// <summary>
    /// Fills the current-run row (child 12) with the player name, formatted time, pieces used and
    /// score for the given time. It changes text only, so ShowScores is needed to make the row
    /// visible.
    /// </summary>
    public void CurrentScore(float time)
    {
    	// WriteScore makes the same CalculateScore call with the timer's time, so the two agree
    	// when this method is given that same time.
    	float points = GameManager.managerInstance.CalculateScore(time, GameManager.managerInstance.piecesUsed);

    	// Builds minutes, two-digit seconds, then milliseconds padded to three digits. For example,
    	// 125.456 gives "2:05:456". Because of float rounding, the millisecond part can come out
    	// one lower than expected.
    	string formattedTime = string.Format("{0}:{1:00}", (int) time/60, (int) time%60) + ":" + Mathf.Floor((time - Mathf.Floor(time))*1000).ToString("000");
    	// The four texts inside child 12 are found by name, so their order there does not matter,
    	// unlike the numbered rows.
    	scoreBoard.transform.GetChild(12).transform.FindChild("NewNAME").GetComponent<Text>().text = GameManager.managerInstance.pName;
        scoreBoard.transform.GetChild(12).transform.FindChild("NewTIME").GetComponent<Text>().text = formattedTime; 
        scoreBoard.transform.GetChild(12).transform.FindChild("NewUSED").GetComponent<Text>().text = GameManager.managerInstance.piecesUsed.ToString();
        // Points are floored for display, so 1234.9 shows as 1234.
        scoreBoard.transform.GetChild(12).transform.FindChild("NewSCORE").GetComponent<Text>().text = Mathf.Floor(points).ToString(); 

    }

    /// <summary>
    /// Writes the first ten entries of the list that matches the active scene's name into rows 0 to
    /// 9; a scene named other than Level_1 to Level_15 leaves the rows unchanged. Each block reads
    /// indexes 0 to 9 of its list, so that list must hold at least ten entries. In each row,
    /// children 0 to 3 receive the name, time, pieces used and floored points.
    /// </summary>
    public void UpdateScores()
    {
    	string levelName = SceneManager.GetActiveScene().name;

        if(levelName.Equals("Level_1"))
        {
            // Count - 1 is 10, which stops before the current-run row at the end of the list.
            for(int i = 0; i < scoresboardrows.Count - 1; i++)
            {
                scoresboardrows[i].transform.GetChild(0).GetComponent<Text>().text = GameManager.managerInstance.level01HighScoresFast[i].name;

                // The cast applies before the division, so minutes come from integer division. For
                // example, 90.5 gives 90/60 = 1 and 90%60 = 30, and the fraction 0.5 times 1000
                // gives 500, producing "1:30:500".
                string formattedTime = string.Format("{0}:{1:00}", (int) GameManager.managerInstance.level01HighScoresFast[i].time/60, (int) GameManager.managerInstance.level01HighScoresFast[i].time%60) + ":" + Mathf.Floor((GameManager.managerInstance.level01HighScoresFast[i].time - Mathf.Floor(GameManager.managerInstance.level01HighScoresFast[i].time))*1000).ToString("000");
                scoresboardrows[i].transform.GetChild(1).GetComponent<Text>().text = formattedTime;

                scoresboardrows[i].transform.GetChild(2).GetComponent<Text>().text = GameManager.managerInstance.level01HighScoresFast[i].used.ToString();

                scoresboardrows[i].transform.GetChild(3).GetComponent<Text>().text = Mathf.Floor(GameManager.managerInstance.level01HighScoresFast[i].points).ToString();
            }
        }
        // Identical to the Level_1 block but reads level02HighScoresFast. Every later block
        // differs only in the scene name and the list.
        if(levelName.Equals("Level_2"))
        {
            for(int i = 0; i < scoresboardrows.Count - 1; i++)
            {
                scoresboardrows[i].transform.GetChild(0).GetComponent<Text>().text = GameManager.managerInstance.level02HighScoresFast[i].name;

                string formattedTime = string.Format("{0}:{1:00}", (int) GameManager.managerInstance.level02HighScoresFast[i].time/60, (int) GameManager.managerInstance.level02HighScoresFast[i].time%60) + ":" + Mathf.Floor((GameManager.managerInstance.level02HighScoresFast[i].time - Mathf.Floor(GameManager.managerInstance.level02HighScoresFast[i].time))*1000).ToString("000");
                scoresboardrows[i].transform.GetChild(1).GetComponent<Text>().text = formattedTime;

                scoresboardrows[i].transform.GetChild(2).GetComponent<Text>().text = GameManager.managerInstance.level02HighScoresFast[i].used.ToString();

                scoresboardrows[i].transform.GetChild(3).GetComponent<Text>().text = Mathf.Floor(GameManager.managerInstance.level02HighScoresFast[i].points).ToString();
            }
        }
        if(levelName.Equals("Level_3"))
        {
            for(int i = 0; i < scoresboardrows.Count - 1; i++)
            {
                scoresboardrows[i].transform.GetChild(0).GetComponent<Text>().text = GameManager.managerInstance.level03HighScoresFast[i].name;

                string formattedTime = string.Format("{0}:{1:00}", (int) GameManager.managerInstance.level03HighScoresFast[i].time/60, (int) GameManager.managerInstance.level03HighScoresFast[i].time%60) + ":" + Mathf.Floor((GameManager.managerInstance.level03HighScoresFast[i].time - Mathf.Floor(GameManager.managerInstance.level03HighScoresFast[i].time))*1000).ToString("000");
                scoresboardrows[i].transform.GetChild(1).GetComponent<Text>().text = formattedTime;

                scoresboardrows[i].transform.GetChild(2).GetComponent<Text>().text = GameManager.managerInstance.level03HighScoresFast[i].used.ToString();

                scoresboardrows[i].transform.GetChild(3).GetComponent<Text>().text = Mathf.Floor(GameManager.managerInstance.level03HighScoresFast[i].points).ToString();
            }
        }
        if(levelName.Equals("Level_4"))
        {
            for(int i = 0; i < scoresboardrows.Count - 1; i++)
            {
                scoresboardrows[i].transform.GetChild(0).GetComponent<Text>().text = GameManager.managerInstance.level04HighScoresFast[i].name;

                string formattedTime = string.Format("{0}:{1:00}", (int) GameManager.managerInstance.level04HighScoresFast[i].time/60, (int) GameManager.managerInstance.level04HighScoresFast[i].time%60) + ":" + Mathf.Floor((GameManager.managerInstance.level04HighScoresFast[i].time - Mathf.Floor(GameManager.managerInstance.level04HighScoresFast[i].time))*1000).ToString("000");
                scoresboardrows[i].transform.GetChild(1).GetComponent<Text>().text = formattedTime;

                scoresboardrows[i].transform.GetChild(2).GetComponent<Text>().text = GameManager.managerInstance.level04HighScoresFast[i].used.ToString();

                scoresboardrows[i].transform.GetChild(3).GetComponent<Text>().text = Mathf.Floor(GameManager.managerInstance.level04HighScoresFast[i].points).ToString();
            }
        }
        if(levelName.Equals("Level_5"))
        {
            for(int i = 0; i < scoresboardrows.Count - 1; i++)
            {
                scoresboardrows[i].transform.GetChild(0).GetComponent<Text>().text = GameManager.managerInstance.level05HighScoresFast[i].name;

                string formattedTime = string.Format("{0}:{1:00}", (int) GameManager.managerInstance.level05HighScoresFast[i].time/60, (int) GameManager.managerInstance.level05HighScoresFast[i].time%60) + ":" + Mathf.Floor((GameManager.managerInstance.level05HighScoresFast[i].time - Mathf.Floor(GameManager.managerInstance.level05HighScoresFast[i].time))*1000).ToString("000");
                scoresboardrows[i].transform.GetChild(1).GetComponent<Text>().text = formattedTime;

                scoresboardrows[i].transform.GetChild(2).GetComponent<Text>().text = GameManager.managerInstance.level05HighScoresFast[i].used.ToString();

                scoresboardrows[i].transform.GetChild(3).GetComponent<Text>().text = Mathf.Floor(GameManager.managerInstance.level05HighScoresFast[i].points).ToString();
            }
        }
        if(levelName.Equals("Level_6"))
        {
            for(int i = 0; i < scoresboardrows.Count - 1; i++)
            {
                scoresboardrows[i].transform.GetChild(0).GetComponent<Text>().text = GameManager.managerInstance.level06HighScoresFast[i].name;

                string formattedTime = string.Format("{0}:{1:00}", (int) GameManager.managerInstance.level06HighScoresFast[i].time/60, (int) GameManager.managerInstance.level06HighScoresFast[i].time%60) + ":" + Mathf.Floor((GameManager.managerInstance.level06HighScoresFast[i].time - Mathf.Floor(GameManager.managerInstance.level06HighScoresFast[i].time))*1000).ToString("000");
                scoresboardrows[i].transform.GetChild(1).GetComponent<Text>().text = formattedTime;

                scoresboardrows[i].transform.GetChild(2).GetComponent<Text>().text = GameManager.managerInstance.level06HighScoresFast[i].used.ToString();

                scoresboardrows[i].transform.GetChild(3).GetComponent<Text>().text = Mathf.Floor(GameManager.managerInstance.level06HighScoresFast[i].points).ToString();
            }
        }
        if(levelName.Equals("Level_7"))
        {
            for(int i = 0; i < scoresboardrows.Count - 1; i++)
            {
                scoresboardrows[i].transform.GetChild(0).GetComponent<Text>().text = GameManager.managerInstance.level07HighScoresFast[i].name;

                string formattedTime = string.Format("{0}:{1:00}", (int) GameManager.managerInstance.level07HighScoresFast[i].time/60, (int) GameManager.managerInstance.level07HighScoresFast[i].time%60) + ":" + Mathf.Floor((GameManager.managerInstance.level07HighScoresFast[i].time - Mathf.Floor(GameManager.managerInstance.level07HighScoresFast[i].time))*1000).ToString("000");
                scoresboardrows[i].transform.GetChild(1).GetComponent<Text>().text = formattedTime;

                scoresboardrows[i].transform.GetChild(2).GetComponent<Text>().text = GameManager.managerInstance.level07HighScoresFast[i].used.ToString();

                scoresboardrows[i].transform.GetChild(3).GetComponent<Text>().text = Mathf.Floor(GameManager.managerInstance.level07HighScoresFast[i].points).ToString();
            }
        }
        if(levelName.Equals("Level_8"))
        {
            for(int i = 0; i < scoresboardrows.Count - 1; i++)
            {
                scoresboardrows[i].transform.GetChild(0).GetComponent<Text>().text = GameManager.managerInstance.level08HighScoresFast[i].name;

                string formattedTime = string.Format("{0}:{1:00}", (int) GameManager.managerInstance.level08HighScoresFast[i].time/60, (int) GameManager.managerInstance.level08HighScoresFast[i].time%60) + ":" + Mathf.Floor((GameManager.managerInstance.level08HighScoresFast[i].time - Mathf.Floor(GameManager.managerInstance.level08HighScoresFast[i].time))*1000).ToString("000");
                scoresboardrows[i].transform.GetChild(1).GetComponent<Text>().text = formattedTime;

                scoresboardrows[i].transform.GetChild(2).GetComponent<Text>().text = GameManager.managerInstance.level08HighScoresFast[i].used.ToString();

                scoresboardrows[i].transform.GetChild(3).GetComponent<Text>().text = Mathf.Floor(GameManager.managerInstance.level08HighScoresFast[i].points).ToString();
            }
        }
        if(levelName.Equals("Level_9"))
        {
            for(int i = 0; i < scoresboardrows.Count - 1; i++)
            {
                scoresboardrows[i].transform.GetChild(0).GetComponent<Text>().text = GameManager.managerInstance.level09HighScoresFast[i].name;

                string formattedTime = string.Format("{0}:{1:00}", (int) GameManager.managerInstance.level09HighScoresFast[i].time/60, (int) GameManager.managerInstance.level09HighScoresFast[i].time%60) + ":" + Mathf.Floor((GameManager.managerInstance.level09HighScoresFast[i].time - Mathf.Floor(GameManager.managerInstance.level09HighScoresFast[i].time))*1000).ToString("000");
                scoresboardrows[i].transform.GetChild(1).GetComponent<Text>().text = formattedTime;

                scoresboardrows[i].transform.GetChild(2).GetComponent<Text>().text = GameManager.managerInstance.level09HighScoresFast[i].used.ToString();

                scoresboardrows[i].transform.GetChild(3).GetComponent<Text>().text = Mathf.Floor(GameManager.managerInstance.level09HighScoresFast[i].points).ToString();
            }
        }
        if(levelName.Equals("Level_10"))
        {
            for(int i = 0; i < scoresboardrows.Count - 1; i++)
            {
                scoresboardrows[i].transform.GetChild(0).GetComponent<Text>().text = GameManager.managerInstance.level10HighScoresFast[i].name;

                string formattedTime = string.Format("{0}:{1:00}", (int) GameManager.managerInstance.level10HighScoresFast[i].time/60, (int) GameManager.managerInstance.level10HighScoresFast[i].time%60) + ":" + Mathf.Floor((GameManager.managerInstance.level10HighScoresFast[i].time - Mathf.Floor(GameManager.managerInstance.level10HighScoresFast[i].time))*1000).ToString("000");
                scoresboardrows[i].transform.GetChild(1).GetComponent<Text>().text = formattedTime;

                scoresboardrows[i].transform.GetChild(2).GetComponent<Text>().text = GameManager.managerInstance.level10HighScoresFast[i].used.ToString();

                scoresboardrows[i].transform.GetChild(3).GetComponent<Text>().text = Mathf.Floor(GameManager.managerInstance.level10HighScoresFast[i].points).ToString();
            }
        }
        if(levelName.Equals("Level_11"))
        {
            for(int i = 0; i < scoresboardrows.Count - 1; i++)
            {
                scoresboardrows[i].transform.GetChild(0).GetComponent<Text>().text = GameManager.managerInstance.level11HighScoresFast[i].name;

                string formattedTime = string.Format("{0}:{1:00}", (int) GameManager.managerInstance.level11HighScoresFast[i].time/60, (int) GameManager.managerInstance.level11HighScoresFast[i].time%60) + ":" + Mathf.Floor((GameManager.managerInstance.level11HighScoresFast[i].time - Mathf.Floor(GameManager.managerInstance.level11HighScoresFast[i].time))*1000).ToString("000");
                scoresboardrows[i].transform.GetChild(1).GetComponent<Text>().text = formattedTime;

                scoresboardrows[i].transform.GetChild(2).GetComponent<Text>().text = GameManager.managerInstance.level11HighScoresFast[i].used.ToString();

                scoresboardrows[i].transform.GetChild(3).GetComponent<Text>().text = Mathf.Floor(GameManager.managerInstance.level11HighScoresFast[i].points).ToString();
            }
        }
        if(levelName.Equals("Level_12"))
        {
            for(int i = 0; i < scoresboardrows.Count - 1; i++)
            {
                scoresboardrows[i].transform.GetChild(0).GetComponent<Text>().text = GameManager.managerInstance.level12HighScoresFast[i].name;

                string formattedTime = string.Format("{0}:{1:00}", (int) GameManager.managerInstance.level12HighScoresFast[i].time/60, (int) GameManager.managerInstance.level12HighScoresFast[i].time%60) + ":" + Mathf.Floor((GameManager.managerInstance.level12HighScoresFast[i].time - Mathf.Floor(GameManager.managerInstance.level12HighScoresFast[i].time))*1000).ToString("000");
                scoresboardrows[i].transform.GetChild(1).GetComponent<Text>().text = formattedTime;

                scoresboardrows[i].transform.GetChild(2).GetComponent<Text>().text = GameManager.managerInstance.level12HighScoresFast[i].used.ToString();

                scoresboardrows[i].transform.GetChild(3).GetComponent<Text>().text = Mathf.Floor(GameManager.managerInstance.level12HighScoresFast[i].points).ToString();
            }
        }
        if(levelName.Equals("Level_13"))
        {
            for(int i = 0; i < scoresboardrows.Count - 1; i++)
            {
                scoresboardrows[i].transform.GetChild(0).GetComponent<Text>().text = GameManager.managerInstance.level13HighScoresFast[i].name;

                string formattedTime = string.Format("{0}:{1:00}", (int) GameManager.managerInstance.level13HighScoresFast[i].time/60, (int) GameManager.managerInstance.level13HighScoresFast[i].time%60) + ":" + Mathf.Floor((GameManager.managerInstance.level13HighScoresFast[i].time - Mathf.Floor(GameManager.managerInstance.level13HighScoresFast[i].time))*1000).ToString("000");
                scoresboardrows[i].transform.GetChild(1).GetComponent<Text>().text = formattedTime;

                scoresboardrows[i].transform.GetChild(2).GetComponent<Text>().text = GameManager.managerInstance.level13HighScoresFast[i].used.ToString();

                scoresboardrows[i].transform.GetChild(3).GetComponent<Text>().text = Mathf.Floor(GameManager.managerInstance.level13HighScoresFast[i].points).ToString();
            }
        }
        if(levelName.Equals("Level_14"))
        {
            for(int i = 0; i < scoresboardrows.Count - 1; i++)
            {
                scoresboardrows[i].transform.GetChild(0).GetComponent<Text>().text = GameManager.managerInstance.level14HighScoresFast[i].name;

                string formattedTime = string.Format("{0}:{1:00}", (int) GameManager.managerInstance.level14HighScoresFast[i].time/60, (int) GameManager.managerInstance.level14HighScoresFast[i].time%60) + ":" + Mathf.Floor((GameManager.managerInstance.level14HighScoresFast[i].time - Mathf.Floor(GameManager.managerInstance.level14HighScoresFast[i].time))*1000).ToString("000");
                scoresboardrows[i].transform.GetChild(1).GetComponent<Text>().text = formattedTime;

                scoresboardrows[i].transform.GetChild(2).GetComponent<Text>().text = GameManager.managerInstance.level14HighScoresFast[i].used.ToString();

                scoresboardrows[i].transform.GetChild(3).GetComponent<Text>().text = Mathf.Floor(GameManager.managerInstance.level14HighScoresFast[i].points).ToString();
            }
        }
        if(levelName.Equals("Level_15"))
        {
            for(int i = 0; i < scoresboardrows.Count - 1; i++)
            {
                scoresboardrows[i].transform.GetChild(0).GetComponent<Text>().text = GameManager.managerInstance.level15HighScoresFast[i].name;

                string formattedTime = string.Format("{0}:{1:00}", (int) GameManager.managerInstance.level15HighScoresFast[i].time/60, (int) GameManager.managerInstance.level15HighScoresFast[i].time%60) + ":" + Mathf.Floor((GameManager.managerInstance.level15HighScoresFast[i].time - Mathf.Floor(GameManager.managerInstance.level15HighScoresFast[i].time))*1000).ToString("000");
                scoresboardrows[i].transform.GetChild(1).GetComponent<Text>().text = formattedTime;

                scoresboardrows[i].transform.GetChild(2).GetComponent<Text>().text = GameManager.managerInstance.level15HighScoresFast[i].used.ToString();

                scoresboardrows[i].transform.GetChild(3).GetComponent<Text>().text = Mathf.Floor(GameManager.managerInstance.level15HighScoresFast[i].points).ToString();
            }
        }       
    }

    /// <summary>
    /// Makes the whole panel transparent by setting alpha to zero on: its image, child 0's image,
    /// both progression texts, the current-run texts, the Congratulations text, child 0's four
    /// texts, and each leaderboard row's image and texts. The texts are hidden by color only, so
    /// they keep their content and layout.
    /// </summary>
    public void HideScores()
    {
    	// This local hides the field of the same name, which stays untouched here.
    	Color transparent;

    	transparent = scoreBoard.color;
    	transparent.a = 0f;
    	scoreBoard.color = transparent;

        // Child 0's image takes the panel's RGB with zero alpha, not its own color.
        transparent = scoreBoard.color;
        transparent.a = 0f;
        scoreBoard.transform.GetChild(0).GetComponent<Image>().color = transparent;

        // Every text from here on gets the RGB of child 0's first text with alpha zero, replacing
        // its own RGB. That RGB stays when ShowScores or the other Show methods later restore
        // alpha.
        transparent = scoreBoard.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().color;
        transparent.a = 0f;
        scoreBoard.transform.GetChild(11).transform.GetChild(0).GetComponent<Text>().color = transparent;
        scoreBoard.transform.GetChild(11).transform.GetChild(1).GetComponent<Text>().color = transparent;

        scoreBoard.transform.GetChild(12).transform.FindChild("NewNAME").GetComponent<Text>().color = transparent;
        scoreBoard.transform.GetChild(12).transform.FindChild("NewTIME").GetComponent<Text>().color = transparent;
        scoreBoard.transform.GetChild(12).transform.FindChild("NewUSED").GetComponent<Text>().color = transparent;
        scoreBoard.transform.GetChild(12).transform.FindChild("NewSCORE").GetComponent<Text>().color = transparent;

        scoreBoard.transform.GetChild(13).transform.FindChild("Congratulations").GetComponent<Text>().color = transparent;

    	// This source text is itself overwritten last, after its color was read above.
    	scoreBoard.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().color = transparent;
        scoreBoard.transform.GetChild(0).transform.GetChild(1).GetComponent<Text>().color = transparent;
        scoreBoard.transform.GetChild(0).transform.GetChild(2).GetComponent<Text>().color = transparent;
        scoreBoard.transform.GetChild(0).transform.GetChild(3).GetComponent<Text>().color = transparent;   
        
        // Count - 1 again leaves out the current-run row, whose texts were already hidden by name
        // above. Each row image keeps its own RGB, while the row's four texts take the RGB of that
        // row's first text.
        for(int i = 0; i < scoresboardrows.Count - 1; i++)
        {
            transparent = scoresboardrows[i].GetComponent<Image>().color;
            transparent.a = 0f;
            scoresboardrows[i].GetComponent<Image>().color = transparent;

            transparent = scoresboardrows[i].transform.GetChild(0).GetComponent<Text>().color;
            transparent.a = 0f;
            scoresboardrows[i].transform.GetChild(0).GetComponent<Text>().color = transparent; 
            scoresboardrows[i].transform.GetChild(1).GetComponent<Text>().color = transparent;
            scoresboardrows[i].transform.GetChild(2).GetComponent<Text>().color = transparent;
            scoresboardrows[i].transform.GetChild(3).GetComponent<Text>().color = transparent;      
        }
    }

    /// <summary>
    /// Shows the Congratulations text under child 13 at font size 30 with a two-line prompt. It
    /// keeps that text's RGB and forces alpha to 1.
    /// </summary>
    public void ShowCongratulations()
    {
        Color visible;

        visible = scoreBoard.transform.GetChild(13).transform.FindChild("Congratulations").GetComponent<Text>().color;
        visible.a = 1f;
        scoreBoard.transform.GetChild(13).transform.FindChild("Congratulations").GetComponent<Text>().fontSize = 30;
        scoreBoard.transform.GetChild(13).transform.FindChild("Congratulations").GetComponent<Text>().text = "New High Score!\nEnter Your name";
        scoreBoard.transform.GetChild(13).transform.FindChild("Congratulations").GetComponent<Text>().color = visible;      
    }
    /// <summary>
    /// This keeps the text visible at alpha 1 rather than hiding it. It switches to size 24 and the
    /// "Your score" caption in place of the prompt.
    /// </summary>
    public void HideCongratulations()
    {
        Color visible;

        visible = scoreBoard.transform.GetChild(13).transform.FindChild("Congratulations").GetComponent<Text>().color;
        visible.a = 1f;
        scoreBoard.transform.GetChild(13).transform.FindChild("Congratulations").GetComponent<Text>().fontSize = 24;
        scoreBoard.transform.GetChild(13).transform.FindChild("Congratulations").GetComponent<Text>().text = "Your score";
        scoreBoard.transform.GetChild(13).transform.FindChild("Congratulations").GetComponent<Text>().color = visible;       
    }

	/// <summary>
	/// Makes the two texts under child 11 visible, both with the RGB of the first one. HideScores
	/// hides them again.
	/// </summary>
	public void ShowProgressionOptions()
	{
		Color visible;

        visible = scoreBoard.transform.GetChild(11).transform.GetChild(0).GetComponent<Text>().color;
        visible.a = 1f;
        scoreBoard.transform.GetChild(11).transform.GetChild(0).GetComponent<Text>().color = visible;
        scoreBoard.transform.GetChild(11).transform.GetChild(1).GetComponent<Text>().color = visible;
	}

    /// <summary>
    /// Restores alpha to 1 on the panel image, the current-run texts, child 0's four texts and each
    /// row's texts. Child 0's image, the row images, child 11 and child 13 are not touched, so they
    /// keep the zero alpha from HideScores; ShowProgressionOptions and ShowCongratulations cover
    /// children 11 and 13.
    /// </summary>
    public void ShowScores()
    {
        Color visible;

        visible = scoreBoard.color;
        visible.a = 1f;
        scoreBoard.color = visible;

        // Every text below takes the RGB of child 0's first text.
        visible = scoreBoard.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().color;
        visible.a = 1f;

        scoreBoard.transform.GetChild(12).transform.FindChild("NewNAME").GetComponent<Text>().color = visible;
        scoreBoard.transform.GetChild(12).transform.FindChild("NewTIME").GetComponent<Text>().color = visible;
        scoreBoard.transform.GetChild(12).transform.FindChild("NewUSED").GetComponent<Text>().color = visible;
        scoreBoard.transform.GetChild(12).transform.FindChild("NewSCORE").GetComponent<Text>().color = visible;

        scoreBoard.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().color = visible;
        scoreBoard.transform.GetChild(0).transform.GetChild(1).GetComponent<Text>().color = visible;
        scoreBoard.transform.GetChild(0).transform.GetChild(2).GetComponent<Text>().color = visible;
        scoreBoard.transform.GetChild(0).transform.GetChild(3).GetComponent<Text>().color = visible;   

        // Count - 1 stops before the new-score row, as in UpdateScores and HideScores.
        for(int i = 0; i < scoresboardrows.Count - 1; i++)
        {
            // Each row's four texts take the RGB of that row's first text.
            visible = scoresboardrows[i].transform.GetChild(0).GetComponent<Text>().color;
            visible.a = 1f;
            scoresboardrows[i].transform.GetChild(0).GetComponent<Text>().color = visible;
            scoresboardrows[i].transform.GetChild(1).GetComponent<Text>().color = visible;
            scoresboardrows[i].transform.GetChild(2).GetComponent<Text>().color = visible;
            scoresboardrows[i].transform.GetChild(3).GetComponent<Text>().color = visible; 
        }        
    }

    /// <summary>
    /// Also resets the overlays' RGB to white, so fall3, which the fades tint black, returns white
    /// and transparent.
    /// </summary>
    public void RemoveFades()
    {
        blood.color = transparent;
        fall1.color = transparent;
        fall2.color = transparent;
        fall3.color = transparent;         
    }

	/// <summary>
	/// Because it is started by name, StopCoroutine("StayFocused") can cancel it before it resumes.
	/// </summary>
	public void ReFocusOnInput()
	{
		StartCoroutine("StayFocused");
	}

	private IEnumerator StayFocused()
	{
		// Resumes on the next frame, so the selection and caret move happen one frame after
		// ReFocusOnInput is called rather than inside that call.
		yield return null;

		// The path ScoreBoard/NewHighScore/NewNAME is looked up by name on every call, and the
		// object there must carry an InputField.
		EventSystem.current.SetSelectedGameObject(transform.FindChild("ScoreBoard").transform.FindChild("NewHighScore").transform.FindChild("NewNAME").GetComponent<InputField>().gameObject, null);
        // MoveTextEnd puts the caret at the end of the text. Passing true extends the selection to
        // that point instead of collapsing it.
        transform.FindChild("ScoreBoard").transform.FindChild("NewHighScore").transform.FindChild("NewNAME").GetComponent<InputField>().MoveTextEnd(true);

    }

	/// <summary>
	/// Makes the same selection as StayFocused, but immediately and without moving the caret.
	/// </summary>
	public void FocusOnInput()
	{
		EventSystem.current.SetSelectedGameObject(transform.FindChild("ScoreBoard").transform.FindChild("NewHighScore").transform.FindChild("NewNAME").GetComponent<InputField>().gameObject, null);
	}

    public void WriteNameToGame()
    {
    	// Reads the Text component on the NewNAME object rather than InputField.text, so it gets
    	// whatever that Text currently shows.
    	string userInput = transform.FindChild("ScoreBoard").transform.FindChild("NewHighScore").transform.FindChild("NewNAME").GetComponent<Text>().text;
    	GameManager.managerInstance.ChangeName(userInput);
    }

    public void ShowText()
    {
        restartText.enabled = true;
        nextText.enabled = true;   
    }

    public void CloseText()
    {
        restartText.enabled = false;
        nextText.enabled = false;
    }


    /// <summary>
    /// WriteScore builds the new entry from GameManager.managerInstance.pName, so ChangeName is
    /// given the typed text first. UpdateScores then redraws the ten rows from the possibly changed
    /// list. The progression texts appear at once, and addNewHighScore is cleared 0.1 seconds later
    /// by the coroutine.
    /// </summary>
    public void SaveScoreAndUpdateLeaderboard()
	{
		WriteNameToGame();
		WriteScore();
		UpdateScores();
	    StartCoroutine(WaitAndThenGoToNext());
		ShowProgressionOptions();
	}

	public IEnumerator WaitAndThenGoToNext()
	{
		// WaitForSeconds counts scaled time, so while Time.timeScale is zero the flag is not
		// cleared.
		yield return new WaitForSeconds(0.1f);
		addNewHighScore = false;
	}

	/// <summary>
	/// Scores the run from the timer and inserts it into the active scene's list at the first
	/// position whose points it meets or beats, then drops the eleventh entry and saves. If it
	/// beats no entry, the list stays as it was and Save is not called. Scenes other than Level_1
	/// to Level_15 change nothing.
	/// </summary>
	public void WriteScore()
	{
		float time = timerScript.GetTime();
		float newScore = GameManager.managerInstance.CalculateScore(time, GameManager.managerInstance.piecesUsed);
		string levelName = SceneManager.GetActiveScene().name;

		if(levelName.Equals("Level_1"))
        {
            // With >=, a tie ranks above the existing entry. With points 900, 700, 500, a new 700
            // fails at index 0, passes at index 1 and is inserted there, pushing the old 700 down.
            for(int i = 0; i < GameManager.managerInstance.level01HighScoresFast.Count; i++)
            {
                if(newScore >= GameManager.managerInstance.level01HighScoresFast[i].points)
                {
                	GameManager.managerInstance.level01HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, newScore));
                	// Setting i to 100 ends the loop after one insertion, as long as the list
                	// holds at most 101 entries. Without it, the next index would hold the entry
                	// just pushed down, which the new score also meets, so the score would be
                	// inserted again.
                	i = 100;
                    // Insert followed by RemoveAt(10) keeps a ten-entry list at ten, dropping the
                    // entry pushed out of the top ten. The list must hold at least ten entries
                    // beforehand, or index 10 will not exist after the insert.
                    GameManager.managerInstance.level01HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }
            }
        }
        // Same as the Level_1 block for level02HighScoresFast. Each later block differs only in
        // the scene name and the list.
        if(levelName.Equals("Level_2"))
        {
            for(int i = 0; i < GameManager.managerInstance.level02HighScoresFast.Count; i++)
            {
                if(newScore >= GameManager.managerInstance.level02HighScoresFast[i].points)
                {
                	GameManager.managerInstance.level02HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, newScore));
                	i = 100;
                    GameManager.managerInstance.level02HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }
            }
        }        
        if(levelName.Equals("Level_3"))
        {
            for(int i = 0; i < GameManager.managerInstance.level03HighScoresFast.Count; i++)
            {
                if(newScore >= GameManager.managerInstance.level03HighScoresFast[i].points)
                {
                	GameManager.managerInstance.level03HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, newScore));
                	i = 100;
                    GameManager.managerInstance.level03HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }
            }
        } 
        if(levelName.Equals("Level_4"))
        {
            for(int i = 0; i < GameManager.managerInstance.level04HighScoresFast.Count; i++)
            {
                if(newScore >= GameManager.managerInstance.level04HighScoresFast[i].points)
                {
                	GameManager.managerInstance.level04HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, newScore));
                	i = 100;
                    GameManager.managerInstance.level04HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }
            }
        } 
        if(levelName.Equals("Level_5"))
        {
            for(int i = 0; i < GameManager.managerInstance.level05HighScoresFast.Count; i++)
            {
                if(newScore >= GameManager.managerInstance.level05HighScoresFast[i].points)
                {
                	GameManager.managerInstance.level05HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, newScore));
                	i = 100;
                    GameManager.managerInstance.level05HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }
            }
        }        
        if(levelName.Equals("Level_6"))
        {
            for(int i = 0; i < GameManager.managerInstance.level06HighScoresFast.Count; i++)
            {
                if(newScore >= GameManager.managerInstance.level06HighScoresFast[i].points)
                {
                	GameManager.managerInstance.level06HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, newScore));
                	i = 100;
                    GameManager.managerInstance.level06HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }
            }
        } 
        if(levelName.Equals("Level_7"))
        {
            for(int i = 0; i < GameManager.managerInstance.level07HighScoresFast.Count; i++)
            {
                if(newScore >= GameManager.managerInstance.level07HighScoresFast[i].points)
                {
                	GameManager.managerInstance.level07HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, newScore));
                	i = 100;
                    GameManager.managerInstance.level07HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }
            }
        } 
        if(levelName.Equals("Level_8"))
        {
            for(int i = 0; i < GameManager.managerInstance.level08HighScoresFast.Count; i++)
            {
                if(newScore >= GameManager.managerInstance.level08HighScoresFast[i].points)
                {
                	GameManager.managerInstance.level08HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, newScore));
                	i = 100;
                    GameManager.managerInstance.level08HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }
            }
        }        
        if(levelName.Equals("Level_9"))
        {
            for(int i = 0; i < GameManager.managerInstance.level09HighScoresFast.Count; i++)
            {
                if(newScore >= GameManager.managerInstance.level09HighScoresFast[i].points)
                {
                	GameManager.managerInstance.level09HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, newScore));
                	i = 100;
                    GameManager.managerInstance.level09HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }
            }
        }
        if(levelName.Equals("Level_10"))
        {
            for(int i = 0; i < GameManager.managerInstance.level10HighScoresFast.Count; i++)
            {
                if(newScore >= GameManager.managerInstance.level10HighScoresFast[i].points)
                {
                	GameManager.managerInstance.level10HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, newScore));
                	i = 100;
                    GameManager.managerInstance.level10HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }
            }
        } 
        if(levelName.Equals("Level_11"))
        {
            for(int i = 0; i < GameManager.managerInstance.level11HighScoresFast.Count; i++)
            {
                if(newScore >= GameManager.managerInstance.level11HighScoresFast[i].points)
                {
                	GameManager.managerInstance.level11HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, newScore));
                	i = 100;
                    GameManager.managerInstance.level11HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }
            }
        }        
        if(levelName.Equals("Level_12"))
        {
            for(int i = 0; i < GameManager.managerInstance.level12HighScoresFast.Count; i++)
            {
                if(newScore >= GameManager.managerInstance.level12HighScoresFast[i].points)
                {
                	GameManager.managerInstance.level12HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, newScore));
                	i = 100;
                    GameManager.managerInstance.level12HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }
            }
        } 
        if(levelName.Equals("Level_13"))
        {
            for(int i = 0; i < GameManager.managerInstance.level13HighScoresFast.Count; i++)
            {
                if(newScore >= GameManager.managerInstance.level13HighScoresFast[i].points)
                {
                	GameManager.managerInstance.level13HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, newScore));
                	i = 100;
                    GameManager.managerInstance.level13HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }
            }
        } 
        if(levelName.Equals("Level_14"))
        {
            for(int i = 0; i < GameManager.managerInstance.level14HighScoresFast.Count; i++)
            {
                if(newScore >= GameManager.managerInstance.level14HighScoresFast[i].points)
                {
                	GameManager.managerInstance.level14HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, newScore));
                	i = 100;
                    GameManager.managerInstance.level14HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }
            }
        }        
        if(levelName.Equals("Level_15"))
        {
            for(int i = 0; i < GameManager.managerInstance.level15HighScoresFast.Count; i++)
            {
                if(newScore >= GameManager.managerInstance.level15HighScoresFast[i].points)
                {
                	GameManager.managerInstance.level15HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, newScore));
                	i = 100;
                    GameManager.managerInstance.level15HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }
            }
        } 
    }   

    /// <summary>
    /// Each cycle lerps blood's alpha from its current value toward 0.8, then toward 0.3, with each
    /// half taking about interpolationRate, 0.5 seconds. The RGB is forced to white every frame. If
    /// bloodActive is already false when started, the coroutine ends without touching the image.
    /// </summary>
    public IEnumerator BloodPulsating()
    {
        float interpolationRate = 0.5f;
        while(bloodActive)
        {
            float alpha = blood.color.a;         

            // i grows by deltaTime / 0.5 per frame, so at 60 frames per second it gains about
            // 0.033 and a half-cycle lasts about 30 frames. The loop exits just before i reaches
            // 1, so the alpha stops a little short of 0.8, and the next half starts from that
            // value.
            for(float i = 0f; i < 1f; i += Time.deltaTime/interpolationRate)
            {
                Color newAlpha = new Color(1,1,1, Mathf.Lerp(alpha,0.8f, i));
                blood.color = newAlpha;
                yield return null;
            }

            // The falling half starts from the alpha the rising half actually reached, not from
            // 0.8.
            alpha = blood.color.a;
            
            for(float i = 0f; i < 1f; i += Time.deltaTime/interpolationRate)
            {
                Color newAlpha = new Color(1,1,1, Mathf.Lerp(alpha,0.3f, i));
                blood.color = newAlpha;
                yield return null;
            }
        }
    }   

    /// <summary>
    /// Raises three overlay alphas strictly one after another: fall1 toward 0.8 over about 0.6 s,
    /// fall2 toward 1 over 0.3 s, then fall3 toward 1 over 0.3 s, about 1.2 s in total. Each step
    /// starts from the image's current alpha, so on already opaque images it changes little.
    /// </summary>
    public IEnumerator DoubleFade()
    {
        float interpolationRate = 0.6f;
        float alpha = fall1.color.a;         

        for(float i = 0f; i < 1f; i += Time.deltaTime/interpolationRate)
        {
            Color newAlpha = new Color(1,1,1, Mathf.Lerp(alpha,0.8f, i));
            fall1.color = newAlpha;
            yield return null;
        }

        // fall2 starts only after fall1's loop has finished, so the steps never overlap.
        interpolationRate = 0.3f;
        alpha = fall2.color.a;
        
        for(float i = 0f; i < 1f; i += Time.deltaTime/interpolationRate)
        {
            Color newAlpha = new Color(1,1,1, Mathf.Lerp(alpha,1f, i));
            fall2.color = newAlpha;
            yield return null;
        }

        interpolationRate = 0.3f;
        alpha = fall3.color.a;
        
        for(float i = 0f; i < 1f; i += Time.deltaTime/interpolationRate)
        {
            // fall3 is tinted black, while fall1 and fall2 are white.
            Color newAlpha = new Color(0,0,0, Mathf.Lerp(alpha,1f, i));
            fall3.color = newAlpha;
            yield return null;
        }

        // Checked once, after the last step. RemoveFades clears blood as well as the three fall
        // images.
        if(clear)
        {
            RemoveFades();
            clear = false;
        }
    }

    /// <summary>
    /// Runs the same three steps as DoubleFade with shorter durations: 0.4 s, 0.25 s and 0.25 s,
    /// about 0.9 s in total.
    /// </summary>
    public IEnumerator FastDoubleFade()
    {
        float interpolationRate = 0.4f;
        float alpha = fall1.color.a;         

        for(float i = 0f; i < 1f; i += Time.deltaTime/interpolationRate)
        {
            Color newAlpha = new Color(1,1,1, Mathf.Lerp(alpha,0.8f, i));
            fall1.color = newAlpha;
            yield return null;
        }

        interpolationRate = 0.25f;
        alpha = fall2.color.a;
        
        for(float i = 0f; i < 1f; i += Time.deltaTime/interpolationRate)
        {
            Color newAlpha = new Color(1,1,1, Mathf.Lerp(alpha,1f, i));
            fall2.color = newAlpha;
            yield return null;
        }

        interpolationRate = 0.25f;
        alpha = fall3.color.a;
        
        for(float i = 0f; i < 1f; i += Time.deltaTime/interpolationRate)
        {
            Color newAlpha = new Color(0,0,0, Mathf.Lerp(alpha,1f, i));
            fall3.color = newAlpha;
            yield return null;
        }

        // The same end-of-fade check as in DoubleFade; a clear set before this point empties all
        // four overlays once the third step is done.
        if(clear)
        {
            RemoveFades();
            clear = false;
        }
    }    

}
