/*
 * Keeps one persistent manager object across scene loads that holds player options, audio mixer
 * levels, campaign progress and fifteen per-level top-ten score tables. Awake registers the first
 * instance in the static managerInstance, fetches the sibling MusicPlayer and CrowdControl, loads
 * the mixer from Resources, seeds the campaign scene list and reads the saved tables through Load.
 * GoalTEST in this document reaches it through managerInstance to read the tables, score a run
 * with CalculateScore and persist changes with Save. Save and Load round-trip the fifteen tables
 * through a LevelData object in a binary file, and while reading, SaveDataBinder rejects any type
 * outside the expected set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;


using System.Collections.Generic;
using System;
using System.Linq;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;




public class GameManager : MonoBehaviour {

	/// <summary>
	/// When true, the cursor is hidden (see ToggleFirstPerson), and GoalTEST lets the Cancel button
	/// stop the confetti.
	/// </summary>
	public bool firstPerson;
	public bool pause;

	public bool levelDone;
	/// <summary>
	/// Set only at the very end of Awake, after the saved score tables have been loaded.
	/// </summary>
	public bool initDone;


	/// <summary>
	/// Set by the first instance's Awake; every script in this document reaches the manager through
	/// it, so it is null until that Awake has run.
	/// </summary>
	public static GameManager managerInstance;

	/// <summary>
	/// Read by GoalTEST as the piece count for CalculateScore and stored as the used value of a new
	/// HighScore.
	/// </summary>
	public int piecesUsed;

    public bool campaign;
    /// <summary>
    /// Index into campaignlevel of the next scene NextLevel will load while campaign is true.
    /// </summary>
    public int currentcampaignlevel;
    public List<int> campaignlevel = new List<int>();

	[HideInInspector]
	public bool haveCompleted;
	[HideInInspector]
	public bool debugOn;

	[HideInInspector]
	public MusicPlayer musicPlayer;


	[HideInInspector]
	public CrowdControl crowdControl;

	/// <summary>
	/// Target of the four change...Volume methods, which write its exposed parameters; it must be
	/// loaded before any of them is called.
	/// </summary>
	AudioMixer grandMasterFlash;
	/// <summary>
	/// These hold the raw value last passed to the matching change method, even when the mixer
	/// itself was set to -80.
	/// </summary>
	public float masterVolume;
	public float musicVolume;
	public float sfxVolume;
    public float dialogueVolume;



	//OPTIONS SECTION

	public bool smoothMouse;
	public bool invertX;
	public bool invertY;
    public bool clampMove = true;


	public Vector2 sensitivity = new Vector2 (2.0f,2.0f);
	public Vector2 smoothing = new Vector2 (3.0f,3.0f);
	public Vector2 clampInDegrees = new Vector2(360.0f, 180.0f);
	

	public bool optionShakeCam = true;

	/// <summary>
	/// Name written into each new HighScore by GoalTEST.WriteScore; ChangeName replaces it without
	/// any check.
	/// </summary>
	public string pName = "AAA";
	
	/// <summary>
	/// Each list is one level's top-ten table kept best-first; scene Level_N uses levelNN.
	/// ResetScores and WriteScore index up to position 10, so each list needs ten entries.
	/// </summary>
	public List<HighScore> level01HighScoresFast;
	public List<HighScore> level02HighScoresFast;
	public List<HighScore> level03HighScoresFast;
    public List<HighScore> level04HighScoresFast;
    public List<HighScore> level05HighScoresFast;
    public List<HighScore> level06HighScoresFast;
    public List<HighScore> level07HighScoresFast;
    public List<HighScore> level08HighScoresFast;
    public List<HighScore> level09HighScoresFast;
    public List<HighScore> level10HighScoresFast;
    public List<HighScore> level11HighScoresFast;
    public List<HighScore> level12HighScoresFast;
    public List<HighScore> level13HighScoresFast;
    public List<HighScore> level14HighScoresFast;
    public List<HighScore> level15HighScoresFast;	
	
	void Awake()
	{
		// Keeps this object alive across scene loads so options, campaign progress and score
		// tables persist.
		DontDestroyOnLoad(gameObject);

		// The first instance to wake wins; any later copy destroys its own GameObject so only one
		// manager survives.
		if (managerInstance == null)
		{
			managerInstance = this;
		}
		else{
			DestroyObject(gameObject);
		}
		
		musicPlayer = GetComponent<MusicPlayer>();
		crowdControl = GetComponent<CrowdControl>();


		// Loaded from the Resources path Audio/Mixer; the volume methods need it to be non-null.
		grandMasterFlash = (AudioMixer)Resources.Load("Audio/Mixer");


        // Volumes start at 0 on every launch because Load restores only score tables; these values
        // are not pushed to the mixer here.
        masterVolume = 0.0f;
        musicVolume = 0.0f;
        sfxVolume = 0.0f;
        dialogueVolume = 0.0f;
        
        // Build indices of the campaign scenes in play order; NextLevel walks this list when
        // campaign is true.
        campaignlevel.Add(2);
        campaignlevel.Add(3);
        campaignlevel.Add(4);
        campaignlevel.Add(6);
        campaignlevel.Add(7);
        campaignlevel.Add(10);
        campaignlevel.Add(15);

        // A missing save file leaves the inspector-assigned lists in place.
        Load();

		initDone = true;
	}
	
	
	void Update() 
	{

        // Every frame in the scene named Menu, the cursor is forced visible, undoing any hiding
        // done by ToggleFirstPerson.
        if (SceneManager.GetActiveScene().name.Equals("Menu"))
        {
            Cursor.visible = true;

        }
	}

    /// <summary>
    /// Overwrites every table with generated placeholder entries in place and saves them.
    /// </summary>
    public void ResetScores()
    {
        // Base time: entry j gets 20 + j seconds.
        float time = 20f; 
        // Gathered so that one loop can fill all fifteen tables; entries 0 to 9 are written in
        // place, so each list must already hold ten.
        List<List<HighScore>> allLevels = new List<List<HighScore>>();

    
        allLevels.Add(level01HighScoresFast);
        allLevels.Add(level02HighScoresFast);
        allLevels.Add(level03HighScoresFast);
        allLevels.Add(level04HighScoresFast);
        allLevels.Add(level05HighScoresFast);
        allLevels.Add(level06HighScoresFast);
        allLevels.Add(level07HighScoresFast);
        allLevels.Add(level08HighScoresFast);
        allLevels.Add(level09HighScoresFast);
        allLevels.Add(level10HighScoresFast);
        allLevels.Add(level11HighScoresFast);
        allLevels.Add(level12HighScoresFast);
        allLevels.Add(level13HighScoresFast);
        allLevels.Add(level14HighScoresFast);
        allLevels.Add(level15HighScoresFast);


        // Per-level piece counts: entry j of level i uses mins[i] - 10 + j pieces, so level 1 runs
        // from 11 to 20.
        List<int> mins = new List<int>();

        mins.Add(21);
        mins.Add(22);
        mins.Add(19);
        mins.Add(30);
        mins.Add(26);
        mins.Add(25);
        mins.Add(26);
        mins.Add(25);
        mins.Add(21);
        mins.Add(40);
        mins.Add(33);
        mins.Add(27);
        mins.Add(25);
        mins.Add(31);
        mins.Add(39);


        // One placeholder name per rank, indexed by j.
        List<string> names = new List<string>();

        names.Add("ACE");
        names.Add("BIT");
        names.Add("CUB");
        names.Add("DOT");
        names.Add("ELK");
        names.Add("FOX");
        names.Add("GNU");
        names.Add("HEN");
        names.Add("IMP");
        names.Add("JAY");



        // Time and pieces both rise with j, so points fall and the table stays best-first: level 1
        // entry 0 is 20 s with 11 pieces, giving 5500 * (100 / 20) / 11 = 2500, and entry 9 is 29
        // s with 20 pieces, giving about 948.3.
        for (int i = 0; i < allLevels.Count; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                allLevels[i][j].name = names[j];
                allLevels[i][j].time = time + (j);
                allLevels[i][j].used = mins[i] - 10 + j;
                allLevels[i][j].points = CalculateScore(time + (j), (mins[i] - 10 + j));
            }
        }



        // These assign back the same list references that were just filled.
        level01HighScoresFast = allLevels[0];
        level02HighScoresFast = allLevels[1];
        level03HighScoresFast = allLevels[2];
        level04HighScoresFast = allLevels[3];
        level05HighScoresFast = allLevels[4];
        level06HighScoresFast = allLevels[5];
        level07HighScoresFast = allLevels[6];
        level08HighScoresFast = allLevels[7];
        level09HighScoresFast = allLevels[8];
        level10HighScoresFast = allLevels[9];
        level11HighScoresFast = allLevels[10];
        level12HighScoresFast = allLevels[11];
        level13HighScoresFast = allLevels[12];
        level14HighScoresFast = allLevels[13];
        level15HighScoresFast = allLevels[14];

        Save();
    }
    /// <summary>
    /// File.Create replaces any existing saveData.dat; the fifteen list references go into one
    /// LevelData, and BinaryFormatter writes it together with every HighScore it holds.
    /// </summary>
    public void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath
        + "/saveData.dat");
        LevelData levelData = new LevelData();
        levelData.level01HighScoresFast = level01HighScoresFast;
        levelData.level02HighScoresFast = level02HighScoresFast;
        levelData.level03HighScoresFast = level03HighScoresFast;
        levelData.level04HighScoresFast = level04HighScoresFast;
        levelData.level05HighScoresFast = level05HighScoresFast;
        levelData.level06HighScoresFast = level06HighScoresFast;
        levelData.level07HighScoresFast = level07HighScoresFast;
        levelData.level08HighScoresFast = level08HighScoresFast;
        levelData.level09HighScoresFast = level09HighScoresFast;
        levelData.level10HighScoresFast = level10HighScoresFast;
        levelData.level11HighScoresFast = level11HighScoresFast;
        levelData.level12HighScoresFast = level12HighScoresFast;
        levelData.level13HighScoresFast = level13HighScoresFast;
        levelData.level14HighScoresFast = level14HighScoresFast;
        levelData.level15HighScoresFast = level15HighScoresFast;
        bf.Serialize(file, levelData);
        file.Close();
    }
    /// <summary>
    /// With no save file nothing changes; otherwise all fifteen tables are replaced by the
    /// deserialized lists.
    /// </summary>
    public void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/saveData.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The binder vets every type name in the stream before it is bound.
            bf.Binder = new SaveDataBinder();
            LevelData levelData;
            using (FileStream file = File.Open(Application.persistentDataPath
            + "/saveData.dat", FileMode.Open))
            {
                // A corrupt file or an unexpected type throws here, and Awake does not catch it; the
                // file is closed either way, so the next Save overwrites it.
                levelData = (LevelData)bf.Deserialize(file);
            }
            level01HighScoresFast = levelData.level01HighScoresFast;
            level02HighScoresFast = levelData.level02HighScoresFast;
            level03HighScoresFast = levelData.level03HighScoresFast;
            level04HighScoresFast = levelData.level04HighScoresFast;
            level05HighScoresFast = levelData.level05HighScoresFast;
            level06HighScoresFast = levelData.level06HighScoresFast;
            level07HighScoresFast = levelData.level07HighScoresFast;
            level08HighScoresFast = levelData.level08HighScoresFast;
            level09HighScoresFast = levelData.level09HighScoresFast;
            level10HighScoresFast = levelData.level10HighScoresFast;
            level11HighScoresFast = levelData.level11HighScoresFast;
            level12HighScoresFast = levelData.level12HighScoresFast;
            level13HighScoresFast = levelData.level13HighScoresFast;
            level14HighScoresFast = levelData.level14HighScoresFast;
            level15HighScoresFast = levelData.level15HighScoresFast;
        }
    }

	public void ChangeName(string inName)
	{
		pName = inName;
	
	}

    public void ToggleClampMove()
    {
        clampMove = !clampMove;
    }
	
	/// <summary>
	/// In first person the cursor is hidden, and outside first person it is shown.
	/// </summary>
	public void ToggleFirstPerson()
	{
        firstPerson = !firstPerson;
        
      
        Cursor.visible = !firstPerson;
	}

    /// <summary>
    /// Forces first person off and the cursor on, whatever the current state.
    /// </summary>
    public void SetNotFirstPerson()
    {
        firstPerson = false;
        Cursor.visible = true;
    }
	
	/// <summary>
	/// These three forwarders need CameraController and WorldBuilder components on the same
	/// GameObject as the manager.
	/// </summary>
	public void UpdateCurrentCameras()
	{
		GetComponent<CameraController>().GetAllCameras();
	}
	
	public void GetThePlayer()
	{
		GetComponent<CameraController>().FindThePlayer();
	}
	

	
	public void WorldBuilder()
	{
		GetComponent<WorldBuilder>().GatherAllPieces();
	}
	
	/// <summary>
	/// In campaign mode scenes come from campaignlevel in order; otherwise the next build index is
	/// loaded.
	/// </summary>
	public void NextLevel()
	{
        if (campaign)
        {
            // With seven entries, once the counter reaches 7 scene 19 loads, campaign mode ends
            // and the counter resets, so a new campaign starts again at scene 2.
            if (currentcampaignlevel >= campaignlevel.Count)
            {
                currentcampaignlevel = 0;
                campaign = false;
                SceneManager.LoadScene(19);
            }
            else
            {
                // Load, then advance: counter 0 loads scene 2 and becomes 1.
                SceneManager.LoadScene(campaignlevel[currentcampaignlevel]);
                currentcampaignlevel++;
            }
        }
        else
        {
            SceneManager.LoadScene((SceneManager.GetActiveScene().buildIndex + 1));
        }

		
	}
    
    public void SelectLevel(int index)
    {
        SceneManager.LoadScene(index);

    }

    public void PrevLevel()
	{
		// Scene 0 is never loaded from here: at index 1 nothing happens, and at index 5 scene 4
		// loads.
		if (SceneManager.GetActiveScene().buildIndex - 1 != 0)
        {
            SceneManager.LoadScene((SceneManager.GetActiveScene().buildIndex - 1));
        }

        
	}
	
	/// <summary>
	/// Returns CameraController.player; callers in this document dereference the result directly,
	/// so a player must exist.
	/// </summary>
	public GameObject GetPlayer() {
		return GetComponent<CameraController>().player;
	}
	
	public void GoToNext()
	{	
		// LoadScene completes on a later frame, so the music and crowd calls below run before the
		// new scene starts.
		NextLevel ();
		musicPlayer.SetMusic (MusicPlayer.MusicClips.BuildingMusic, 0.0f);
		crowdControl.StopMusic();
		
		crowdControl.PlayMusic(0.3f);
		
		musicPlayer.StartCoroutine (managerInstance.musicPlayer.FadeVolume(1,1));

	}
	
	public void changeTheMasterVolume(float volume)
	{
		masterVolume = volume;
		// Values above -50 go to the mixer as they are; anything at or below -50 becomes -80, the
		// mixer's floor, so the bottom of the range mutes. For example, -49 stays -49 and -50
		// becomes -80.
		if (volume > -50.0f)
		{
			grandMasterFlash.SetFloat("MasterVolume", volume);
		
		}
		else{
			grandMasterFlash.SetFloat("MasterVolume", -80.0f);	
		}
	}
	
	public void changeTheMusicVolume(float volume)
	{
		musicVolume = volume;
		// Same -50 / -80 rule as the master volume, applied to MusicVolume.
		if (volume > -50.0f)
		{
			grandMasterFlash.SetFloat ("MusicVolume", volume);
			
		}
		else {
			grandMasterFlash.SetFloat("MusicVolume", -80.0f);	
		}
	}
	
	public void changeTheSFXVolume(float volume)
	{
		sfxVolume = volume;
		// Same -50 / -80 rule, applied to SFXVolume.
		if (volume > -50.0f)
		{
			grandMasterFlash.SetFloat("SFXVolume", volume);
			
		}
		else {
			grandMasterFlash.SetFloat("SFXVolume", -80.0f);
		}
        // Plays a test sound so the new effects level can be heard; this needs a player carrying
        // RheaSounds.
        GetPlayer().GetComponent<RheaSounds>().PlayTestSFXSound();
	}
    public void changeTheDialogueVolume(float volume)
    {
        dialogueVolume = volume;
        // Same -50 / -80 rule, applied to DialogueVolume.
        if (volume > -50.0f)
        {
            grandMasterFlash.SetFloat("DialogueVolume", volume);

        }
        else
        {
            grandMasterFlash.SetFloat("DialogueVolume", -80.0f);
        }
    }
    /// <summary>
    /// Points are inversely proportional to both time and pieces: 50 s with 10 pieces gives 5500 *
    /// 2 / 10 = 1100, and halving either one doubles the score. Zero pieces or zero time gives
    /// float division, so the result is infinity, not an exception.
    /// </summary>
    public float CalculateScore(float time, int piecesUsed)
    {
        return (5500.0f * (100/time)) / piecesUsed;
    }
}

/// <summary>
/// The saved file's layout; BinaryFormatter records these field names, so renaming one breaks the
/// reading of existing saves.
/// </summary>
[Serializable]
class LevelData
{
    public List<HighScore> level01HighScoresFast;
    public List<HighScore> level02HighScoresFast;
    public List<HighScore> level03HighScoresFast;
    public List<HighScore> level04HighScoresFast;
    public List<HighScore> level05HighScoresFast;
    public List<HighScore> level06HighScoresFast;
    public List<HighScore> level07HighScoresFast;
    public List<HighScore> level08HighScoresFast;
    public List<HighScore> level09HighScoresFast;
    public List<HighScore> level10HighScoresFast;
    public List<HighScore> level11HighScoresFast;
    public List<HighScore> level12HighScoresFast;
    public List<HighScore> level13HighScoresFast;
    public List<HighScore> level14HighScoresFast;
    public List<HighScore> level15HighScoresFast;
}

/// <summary>
/// BindToType is called for each type name in the stream; unlisted names throw and stop
/// deserialization, while returning null lets the formatter resolve an accepted type in its usual
/// way.
/// </summary>
sealed class SaveDataBinder : SerializationBinder
{
    /// <summary>
    /// Matched against the exact type name in the stream, which is the namespace-qualified full
    /// name.
    /// </summary>
    static readonly string[] allowedTypes =
    {
        typeof(LevelData).FullName,
        typeof(HighScore).FullName,
        typeof(HighScore[]).FullName,
        typeof(List<HighScore>).FullName
    };

    public override Type BindToType(string assemblyName, string typeName)
    {
        if (Array.IndexOf(allowedTypes, typeName) < 0)
        {
            throw new SerializationException("Unexpected type in save data: " + typeName);
        }
        return null;
    }
}

[System.Serializable]
public class HighScore
{
    public string name;
    public float time;
    public int used;
    public float points;

    public HighScore(string in_name, float in_time, int in_used, float in_points)
    {
        name = in_name;
        time = in_time;
        used = in_used;
        points = in_points;
    }
}
