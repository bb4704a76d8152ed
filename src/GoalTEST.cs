/*
 * Handles the end of a level when something enters the goal's trigger: if the player still has
 * life, it pauses the timer, switches the music and crowd audio, plays confetti, marks the level
 * complete and drives the overlay UI. Tutorial scenes go straight to progression options, while
 * other scenes show the score and use DidIWin to decide whether the run belongs in that level's
 * top-ten table. DidIWin and WriteScore share GameManager's score formula and the same
 * scene-name-to-table mapping. WriteScore inserts the entry and saves, and the overlay's
 * bloodUITest, found once in Start, holds the addNewHighScore flag that DidIWin sets.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class GoalTEST : MonoBehaviour {
	/// <summary>
	/// Its time after PauseTimer is the finish time used for both display and scoring.
	/// </summary>
	public Timer timerScript;

	public ParticleSystem goalConfetti;

	/// <summary>
	/// These two fields are not read in this class.
	/// </summary>
	private float timeFromTimer;

	private string scoreText;

    /// <summary>
    /// These three are resolved once in Start from the object named OverlayUI.
    /// </summary>
    private GameObject bloodObject;
    private Canvas bloodCanvas;
    private bloodUITest bloodScript;


    /// <summary>
    /// Each lookup is chained to the one before it, so a scene without an OverlayUI object holding
    /// a Canvas and bloodUITest throws a NullReferenceException here.
    /// </summary>
    void Start() {
        bloodObject = GameObject.Find("OverlayUI");
        bloodCanvas = bloodObject.GetComponent<Canvas>();
        bloodScript = bloodCanvas.GetComponent<bloodUITest>();
    }

	void Update() {
		// Cancel stops the confetti only once the player is in first person or the level is done.
		if (Input.GetButtonDown("Cancel")) {
			if (GameManager.managerInstance.firstPerson || GameManager.managerInstance.haveCompleted) {
				goalConfetti.Stop();

			}
		}

	}

	/// <summary>
	/// The method does not check what entered the trigger; the only gate is the player's life.
	/// </summary>
	void OnTriggerEnter() {
		// Read from the player's CharTEST; a player at zero life leaves everything unchanged.
		var playerLife = GameManager.managerInstance.GetPlayer().GetComponent<CharTEST>().life;


		if (playerLife > 0.0f) {

			// Paused first, so every later GetTime call, including those in DidIWin and
			// WriteScore, returns the finish time.
			timerScript.PauseTimer();

			GameManager.managerInstance.musicPlayer.SetMusic(MusicPlayer.MusicClips.FinishMusic, 1.0f);
			// StopCoroutine with a string stops only a coroutine that was started by that same
			// string name.
			GameManager.managerInstance.crowdControl.StopCoroutine("Cheer");
			
			GameManager.managerInstance.crowdControl.StartCoroutine(GameManager.managerInstance.crowdControl.FinalFade());
			GameManager.managerInstance.haveCompleted = true;

			goalConfetti.Play();

            // Only Tutorial3 has a voice-over to cut off, and it needs an object named
            // TutorialVOPlayer in that scene.
            if (SceneManager.GetActiveScene().name == "Tutorial3") {
                GameObject.Find("TutorialVOPlayer").GetComponent<TutorialVO>().StopDialog();
            }

			// Needs a child named SM_Rhea with an Animator directly under the player's transform.
			GameManager.managerInstance.GetPlayer().transform.FindChild("SM_Rhea").GetComponent<Animator>().SetTrigger("StopEverythingAndIdle");		
			
			// Tutorial scenes have no score table, so they skip scoring and show progression
			// options.
			if (SceneManager.GetActiveScene().name.Equals("Tutorial3") || SceneManager.GetActiveScene().name.Equals("TutorialBuildPhase"))
			{
                bloodScript.HideScores();
                bloodScript.ShowProgressionOptions();
            }
            else
			{
			    
			    bloodScript.CurrentScore(timerScript.GetTime());
                bloodScript.ShowScores();
				
				// DidIWin also leaves its answer in bloodScript.addNewHighScore for the overlay.
				if (DidIWin()){
                    bloodScript.ShowCongratulations();
                    bloodScript.FocusOnInput();
				}
				else {
					bloodScript.HideCongratulations();
					bloodScript.ShowProgressionOptions();
				}
				
			}

            
		}
	}

    /// <summary>
    /// Any collider leaving the trigger stops the confetti.
    /// </summary>
    void OnTriggerExit()
    {
 
        goalConfetti.Stop();
    }

	/// <summary>
	/// Clears the flag, then sets it when the score is at least the points of any entry in the
	/// current scene's table; an unmatched scene name or an empty table returns false.
	/// </summary>
	public bool DidIWin()
	{
        
        bloodScript.addNewHighScore = false;
        

		// Read at call time, which is the finish time once PauseTimer has run.
		float time = timerScript.GetTime();
		float calculatedScore = GameManager.managerInstance.CalculateScore (time, GameManager.managerInstance.piecesUsed);
     
        
		// Scene names Level_1 to Level_15 select lists level01 to level15; the names differ, so at
		// most one block below runs.
		string levelName = SceneManager.GetActiveScene().name;



        // After ResetScores the lowest entry here is about 948.3, so 25 s with 23 pieces (5500 * 4
        // / 23 ≈ 956.5) qualifies.
        if (levelName.Equals("Level_1"))
        {

            // Every entry is compared, so a score that beats only the tenth one qualifies.
            for (int i = 0; i < GameManager.managerInstance.level01HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level01HighScoresFast[i].points)
                {

                    bloodScript.addNewHighScore = true;
                }

            }



        }
        // After ResetScores, Level_2's lowest entry is 29 s with 21 pieces, about 903.1 points.
        if (levelName.Equals("Level_2"))
        {
            for (int i = 0; i < GameManager.managerInstance.level02HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level02HighScoresFast[i].points)
                {

                    bloodScript.addNewHighScore = true;
                }

            }
        }

        // After ResetScores, Level_3's lowest entry is 29 s with 18 pieces, about 1053.6 points.
        if (levelName.Equals("Level_3"))
        {
            for (int i = 0; i < GameManager.managerInstance.level03HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level03HighScoresFast[i].points)
                {

                    bloodScript.addNewHighScore = true;
                }

            }
        }
        // After ResetScores, Level_4's lowest entry is 29 s with 29 pieces, about 654.0 points.
        if (levelName.Equals("Level_4"))
        {
            for (int i = 0; i < GameManager.managerInstance.level04HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level04HighScoresFast[i].points)
                {

                    bloodScript.addNewHighScore = true;
                }

            }
        }
        // After ResetScores, Level_5's lowest entry is 29 s with 25 pieces, about 758.6 points.
        if (levelName.Equals("Level_5"))
        {
            for (int i = 0; i < GameManager.managerInstance.level05HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level05HighScoresFast[i].points)
                {

                    bloodScript.addNewHighScore = true;
                }

            }
        }
        // After ResetScores, Level_6's lowest entry is 29 s with 24 pieces, about 790.2 points.
        if (levelName.Equals("Level_6"))
        {
            for (int i = 0; i < GameManager.managerInstance.level06HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level06HighScoresFast[i].points)
                {

                    bloodScript.addNewHighScore = true;
                }

            }
        }
        // After ResetScores, Level_7's lowest entry is 29 s with 25 pieces, about 758.6 points.
        if (levelName.Equals("Level_7"))
        {
            for (int i = 0; i < GameManager.managerInstance.level07HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level07HighScoresFast[i].points)
                {

                    bloodScript.addNewHighScore = true;
                }

            }
        }
        // After ResetScores, Level_8's lowest entry is 29 s with 24 pieces, about 790.2 points.
        if (levelName.Equals("Level_8"))
        {
            for (int i = 0; i < GameManager.managerInstance.level08HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level08HighScoresFast[i].points)
                {

                    bloodScript.addNewHighScore = true;
                }

            }
        }
        // After ResetScores, Level_9's lowest entry is 29 s with 20 pieces, about 948.3 points.
        if (levelName.Equals("Level_9"))
        {
            for (int i = 0; i < GameManager.managerInstance.level09HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level09HighScoresFast[i].points)
                {

                    bloodScript.addNewHighScore = true;
                }

            }
        }
        // After ResetScores, Level_10's lowest entry is 29 s with 39 pieces, about 486.3 points.
        if (levelName.Equals("Level_10"))
        {
            for (int i = 0; i < GameManager.managerInstance.level10HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level10HighScoresFast[i].points)
                {

                    bloodScript.addNewHighScore = true;
                }

            }
        }
        // After ResetScores, Level_11's lowest entry is 29 s with 32 pieces, about 592.7 points.
        if (levelName.Equals("Level_11"))
        {
            for (int i = 0; i < GameManager.managerInstance.level11HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level11HighScoresFast[i].points)
                {

                    bloodScript.addNewHighScore = true;
                }

            }
        }
        // After ResetScores, Level_12's lowest entry is 29 s with 26 pieces, about 729.4 points.
        if (levelName.Equals("Level_12"))
        {
            for (int i = 0; i < GameManager.managerInstance.level12HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level12HighScoresFast[i].points)
                {

                    bloodScript.addNewHighScore = true;
                }

            }
        }
        // After ResetScores, Level_13's lowest entry is 29 s with 24 pieces, about 790.2 points.
        if (levelName.Equals("Level_13"))
        {
            for (int i = 0; i < GameManager.managerInstance.level13HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level13HighScoresFast[i].points)
                {

                    bloodScript.addNewHighScore = true;
                }

            }
        }
        // After ResetScores, Level_14's lowest entry is 29 s with 30 pieces, about 632.2 points.
        if (levelName.Equals("Level_14"))
        {
            for (int i = 0; i < GameManager.managerInstance.level14HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level14HighScoresFast[i].points)
                {

                    bloodScript.addNewHighScore = true;
                }

            }
        }
        // After ResetScores, Level_15's lowest entry is 29 s with 38 pieces, about 499.1 points.
        if (levelName.Equals("Level_15"))
        {
            for (int i = 0; i < GameManager.managerInstance.level15HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level15HighScoresFast[i].points)
                {

                    bloodScript.addNewHighScore = true;
                }

            }
        }
        





        // The result is the flag itself, so the return value and bloodScript.addNewHighScore
        // always agree.
        return bloodScript.addNewHighScore;
                
        
	}

   
	
    /// <summary>
    /// Recomputes the score the same way DidIWin does and places it in the current scene's table at
    /// the first entry it equals or beats, keeping ten rows and saving; a score below every entry
    /// changes nothing.
    /// </summary>
    public void WriteScore() {
		float time = timerScript.GetTime();
		float calculatedScore = GameManager.managerInstance.CalculateScore (time, GameManager.managerInstance.piecesUsed);
		
		string levelName = SceneManager.GetActiveScene().name;


        if (levelName.Equals("Level_1"))
        {
            // Scanning from the best entry down means the first match is the correct rank in a
            // best-first table.
            for (int i = 0; i < GameManager.managerInstance.level01HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level01HighScoresFast[i].points)
                {

                    // Inserting before an equal score puts the newer result above a tie; name,
                    // time and piece count come from GameManager at this moment.
                    GameManager.managerInstance.level01HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, calculatedScore));
                    // Ends the loop after one insert; without it, the next index holds the entry
                    // that was just shifted down, which the score also beats, so it would be
                    // inserted again and again.
                    i = 100;
                    // Drops the row pushed to eleventh place; this needs the list to have held at
                    // least ten entries. With Level_1's reset table, a score of 1000 goes in at
                    // index 9 and the 948.3 entry is removed.
                    GameManager.managerInstance.level01HighScoresFast.RemoveAt(10);
                    // Saving only on insert means the file is never rewritten for a score that
                    // misses the table.
                    GameManager.managerInstance.Save();
                }

            }



        }
        // After ResetScores, Level_2's top entry is 20 s with 12 pieces, about 2291.7 points, so
        // matching that takes first place.
        if (levelName.Equals("Level_2"))
        {
            for (int i = 0; i < GameManager.managerInstance.level02HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level02HighScoresFast[i].points)
                {

                    GameManager.managerInstance.level02HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, calculatedScore));
                    i = 100;
                    GameManager.managerInstance.level02HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }

            }
        }

        // After ResetScores, Level_3's top entry is 20 s with 9 pieces, about 3055.6 points.
        if (levelName.Equals("Level_3"))
        {
            for (int i = 0; i < GameManager.managerInstance.level03HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level03HighScoresFast[i].points)
                {

                    GameManager.managerInstance.level03HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, calculatedScore));
                    i = 100;
                    GameManager.managerInstance.level03HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }

            }
        }
        // After ResetScores, Level_4's top entry is 20 s with 20 pieces, 1375 points.
        if (levelName.Equals("Level_4"))
        {
            for (int i = 0; i < GameManager.managerInstance.level04HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level04HighScoresFast[i].points)
                {

                    GameManager.managerInstance.level04HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, calculatedScore));
                    i = 100;
                    GameManager.managerInstance.level04HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }

            }
        }
        // After ResetScores, Level_5's top entry is 20 s with 16 pieces, 1718.75 points.
        if (levelName.Equals("Level_5"))
        {
            for (int i = 0; i < GameManager.managerInstance.level05HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level05HighScoresFast[i].points)
                {

                    GameManager.managerInstance.level05HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, calculatedScore));
                    i = 100;
                    GameManager.managerInstance.level05HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }

            }
        }
        // After ResetScores, Level_6's top entry is 20 s with 15 pieces, about 1833.3 points.
        if (levelName.Equals("Level_6"))
        {
            for (int i = 0; i < GameManager.managerInstance.level06HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level06HighScoresFast[i].points)
                {

                    GameManager.managerInstance.level06HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, calculatedScore));
                    i = 100;
                    GameManager.managerInstance.level06HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }

            }
        }
        // After ResetScores, Level_7's top entry is 20 s with 16 pieces, 1718.75 points.
        if (levelName.Equals("Level_7"))
        {
            for (int i = 0; i < GameManager.managerInstance.level07HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level07HighScoresFast[i].points)
                {

                    GameManager.managerInstance.level07HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, calculatedScore));
                    i = 100;
                    GameManager.managerInstance.level07HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }

            }
        }
        // After ResetScores, Level_8's top entry is 20 s with 15 pieces, about 1833.3 points.
        if (levelName.Equals("Level_8"))
        {
            for (int i = 0; i < GameManager.managerInstance.level08HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level08HighScoresFast[i].points)
                {

                    GameManager.managerInstance.level08HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, calculatedScore));
                    i = 100;
                    GameManager.managerInstance.level08HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }

            }
        }
        // After ResetScores, Level_9's top entry is 20 s with 11 pieces, 2500 points.
        if (levelName.Equals("Level_9"))
        {
            for (int i = 0; i < GameManager.managerInstance.level09HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level09HighScoresFast[i].points)
                {

                    GameManager.managerInstance.level09HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, calculatedScore));
                    i = 100;
                    GameManager.managerInstance.level09HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }

            }
        }
        // After ResetScores, Level_10's top entry is 20 s with 30 pieces, about 916.7 points.
        if (levelName.Equals("Level_10"))
        {
            for (int i = 0; i < GameManager.managerInstance.level10HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level10HighScoresFast[i].points)
                {

                    GameManager.managerInstance.level10HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, calculatedScore));
                    i = 100;
                    GameManager.managerInstance.level10HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }

            }
        }
        // After ResetScores, Level_11's top entry is 20 s with 23 pieces, about 1195.7 points.
        if (levelName.Equals("Level_11"))
        {
            for (int i = 0; i < GameManager.managerInstance.level11HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level11HighScoresFast[i].points)
                {

                    GameManager.managerInstance.level11HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, calculatedScore));
                    i = 100;
                    GameManager.managerInstance.level11HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }

            }
        }
        // After ResetScores, Level_12's top entry is 20 s with 17 pieces, about 1617.6 points.
        if (levelName.Equals("Level_12"))
        {
            for (int i = 0; i < GameManager.managerInstance.level12HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level12HighScoresFast[i].points)
                {

                    GameManager.managerInstance.level12HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, calculatedScore));
                    i = 100;
                    GameManager.managerInstance.level12HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }

            }
        }
        // After ResetScores, Level_13's top entry is 20 s with 15 pieces, about 1833.3 points.
        if (levelName.Equals("Level_13"))
        {
            for (int i = 0; i < GameManager.managerInstance.level13HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level13HighScoresFast[i].points)
                {

                    GameManager.managerInstance.level13HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, calculatedScore));
                    i = 100;
                    GameManager.managerInstance.level13HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }

            }
        }
        // After ResetScores, Level_14's top entry is 20 s with 21 pieces, about 1309.5 points.
        if (levelName.Equals("Level_14"))
        {
            for (int i = 0; i < GameManager.managerInstance.level14HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level14HighScoresFast[i].points)
                {

                    GameManager.managerInstance.level14HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, calculatedScore));
                    i = 100;
                    GameManager.managerInstance.level14HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }

            }
        }
        // After ResetScores, Level_15's top entry is 20 s with 29 pieces, about 948.3 points.
        if (levelName.Equals("Level_15"))
        {
            for (int i = 0; i < GameManager.managerInstance.level15HighScoresFast.Count; i++)
            {
                if (calculatedScore >= GameManager.managerInstance.level15HighScoresFast[i].points)
                {

                    GameManager.managerInstance.level15HighScoresFast.Insert(i, new HighScore(GameManager.managerInstance.pName, time, GameManager.managerInstance.piecesUsed, calculatedScore));
                    i = 100;
                    GameManager.managerInstance.level15HighScoresFast.RemoveAt(10);
                    GameManager.managerInstance.Save();
                }

            }
        }
    }
    }
