/*
 * Drives the main menu and its option panels: animator triggers switch between screens, each panel
 * opener looks up its child controls and fills them from the GameManager singleton, and the
 * matching change handlers write control values back to it. The control references are set only
 * when their panel is opened, so each handler depends on its opener having run first. Start caches
 * the screen resolutions once, and the video panel lists them in the same order it later indexes
 * by dropdown value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuButtons : MonoBehaviour
{

    public GameObject levelSelect;
    public GameObject mainButtons;
    public GameObject optionButtons;
    public GameObject optionControls;
    public GameObject optionSounds;
    public GameObject optionVideo;
    public GameObject optionOther;

    /// <summary>
    /// Filled by the panel openers through FindChild, not in the Inspector; they stay null until
    /// that panel is first opened.
    /// </summary>
    private GameObject masterVolumeSlider;
    private GameObject musicVolumeSlider;
    private GameObject sfxVolumeSlider;

    private GameObject dialogueVolumeSlider;

    private GameObject mouseSensetivitySlider;
    private GameObject mouseSmoothnessSlider;
    private GameObject invertX;
    private GameObject invertY;
    private GameObject cameraShakeToggle;

    private GameObject resolutionDropDown;
    private GameObject fullScreenToggle;

    private Animator animator;

	AudioSource DialogueTest;
	AudioClip testSound;

    /// <summary>
    /// Static, so the list built in Start is shared by every instance and rebuilt each time one
    /// starts.
    /// </summary>
    private static string[] resPresentation;
    private static Resolution[] availResolutions;

    // Use this for initialization
    void Start()
    {
        StoreAvailableResolutions();
		DialogueTest = GetComponent<AudioSource> ();
		// Clip played by ChangeDialogueVolume as a sample of dialogue loudness, loaded by its
		// Resources path.
		testSound = (AudioClip)Resources.Load ("Audio/SFX/S_Rhea_Jump2");
        animator = GetComponent<Animator>();
    }

    public void StartGame()
    {
        GameManager.managerInstance.campaign = true;
        GameManager.managerInstance.NextLevel();
        GameManager.managerInstance.musicPlayer.SetMusic(MusicPlayer.MusicClips.RunningMusic, 0);
        GameManager.managerInstance.crowdControl.PlayMusic(0.3f);
        GameManager.managerInstance.musicPlayer.StartCoroutine(GameManager.managerInstance.musicPlayer.FadeVolume(1, 0.3f));
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void LevelSelect()
    {
        animator.SetTrigger("GoToLevels");
    }

    public void Options()
    {
        animator.SetTrigger("GoToOptions");
    }

    public void Back()
    {
        animator.SetTrigger("GoToMain");
    }

    public void OptionControls()
    {
        animator.SetTrigger("GoToControls");

        // Paths are fixed child names under OptionsControls; renaming any of these objects breaks
        // the lookup.
        mouseSensetivitySlider = transform.FindChild("OptionsControls").transform.FindChild("MouseSensetivity").gameObject;
        mouseSmoothnessSlider = transform.FindChild("OptionsControls").transform.FindChild("MouseSmoothing").gameObject;
        cameraShakeToggle = transform.FindChild("OptionsControls").transform.FindChild("CameraShakeToggle").gameObject;
        invertY = transform.FindChild("OptionsControls").transform.FindChild("YToggle").gameObject;
        invertX = transform.FindChild("OptionsControls").transform.FindChild("XToggle").gameObject;

        // Only the x components are shown, since ChangeMouseSensitivity and ChangeMouseSmoothness
        // write the same value to both axes.
        mouseSensetivitySlider.GetComponent<Slider>().value = GameManager.managerInstance.sensitivity.x;
        mouseSmoothnessSlider.GetComponent<Slider>().value = GameManager.managerInstance.smoothing.x;
        cameraShakeToggle.GetComponent<Toggle>().isOn = GameManager.managerInstance.optionShakeCam;
        invertY.GetComponent<Toggle>().isOn = GameManager.managerInstance.invertY;
        invertX.GetComponent<Toggle>().isOn = GameManager.managerInstance.invertX;
    }

    public void OptionVideo()
    {
        animator.SetTrigger("GoToVideo");

        resolutionDropDown = transform.FindChild("OptionsVideo").transform.FindChild("ResolutionDropdown").gameObject;
        fullScreenToggle = transform.FindChild("OptionsVideo").transform.FindChild("FullScreenToggle").gameObject;

        resolutionDropDown.GetComponent<Dropdown>().ClearOptions();
        int index = 0;
        // Dropdown entry i is availResolutions[i], the pairing ChangeResolution relies on; for
        // example entries 1280x1024 then 1920x1080.
        for(int i = 0; i < availResolutions.Length; i++)
        {
            resolutionDropDown.GetComponent<Dropdown>().options.Add(new Dropdown.OptionData(availResolutions[i].width.ToString() + "x" + availResolutions[i].height.ToString()));

            // If the current resolution matches no entry the selection stays at 0; Equals compares
            // every field of the struct.
            if (Screen.currentResolution.Equals(availResolutions[i]))
            {
                index = i;
            }
        }

        // The toggle mirrors the current full-screen state so ChangeResolution keeps it unless the
        // player changes it.
        if (Screen.fullScreen) {
            fullScreenToggle.GetComponent<Toggle>().isOn = true;
        } else
        {
            fullScreenToggle.GetComponent<Toggle>().isOn = false;
        }

        // RefreshShownValue redraws the caption after the options and selection were replaced.
        resolutionDropDown.GetComponent<Dropdown>().value = index;
        resolutionDropDown.GetComponent<Dropdown>().RefreshShownValue();
    }

    public void OptionSounds()
    {
        animator.SetTrigger("GoToSound");

        masterVolumeSlider = transform.FindChild("OptionsSounds").transform.FindChild("MasterVolume").gameObject;
        musicVolumeSlider = transform.FindChild("OptionsSounds").transform.FindChild("MusicVolume").gameObject;
        sfxVolumeSlider = transform.FindChild("OptionsSounds").transform.FindChild("SFXVolume").gameObject;
	dialogueVolumeSlider = transform.FindChild ("OptionsSounds").transform.FindChild ("DialogueVolume").gameObject;

        masterVolumeSlider.GetComponent<Slider>().value = GameManager.managerInstance.masterVolume;
        musicVolumeSlider.GetComponent<Slider>().value = GameManager.managerInstance.musicVolume;
        sfxVolumeSlider.GetComponent<Slider>().value = GameManager.managerInstance.sfxVolume;
	dialogueVolumeSlider.GetComponent<Slider>().value = GameManager.managerInstance.dialogueVolume;
    }

    public void BackToOptions()
    {
        animator.SetTrigger("GoToOptions");
    }



    public void ChangeMouseSensitivity()
    {
        // One slider drives both axes: a value of 3 gives sensitivity (3, 3).
        float value = mouseSensetivitySlider.GetComponent<Slider>().value;
        GameManager.managerInstance.sensitivity = new Vector2(value, value);
    }

    public void ChangeMouseSmoothness()
    {
        float value = mouseSmoothnessSlider.GetComponent<Slider>().value;
        GameManager.managerInstance.smoothing = new Vector2(value, value);
    }

    public void ToggleShakeCam()
    {
        GameManager.managerInstance.optionShakeCam = cameraShakeToggle.GetComponent<Toggle>().isOn;
    }

    public void ToggleInvertY()
    {
        GameManager.managerInstance.invertY = invertY.GetComponent<Toggle>().isOn;
    }

    public void ToggleInvertX()
    {
        GameManager.managerInstance.invertX = invertX.GetComponent<Toggle>().isOn;
    }



    /// <summary>
    /// Volume changes go through GameManager methods rather than fields, unlike the control
    /// options.
    /// </summary>
    public void ChangeMasterVolume()
    {
        float value = masterVolumeSlider.GetComponent<Slider>().value;
        GameManager.managerInstance.changeTheMasterVolume(value);
    }

    public void ChangeMusicVolume()
    {
        float value = musicVolumeSlider.GetComponent<Slider>().value;
        GameManager.managerInstance.changeTheMusicVolume(value);
    }

    public void ChangeSFXVolume()
    {
        float value = sfxVolumeSlider.GetComponent<Slider>().value;
        GameManager.managerInstance.changeTheSFXVolume(value);
    }
    public void ChangeDialogueVolume(){
	    float value = dialogueVolumeSlider.GetComponent<Slider>().value;
	    GameManager.managerInstance.changeTheDialogueVolume(value);
	    
	    // The sample only starts when the source reports nothing playing, so dragging the slider
	    // does not layer many copies.
	    if(!DialogueTest.isPlaying){
		    DialogueTest.PlayOneShot(testSound, 1f);
	    }
    }


    public void ChangeResolution()
    {
        // The dropdown index goes straight into availResolutions, which holds because OptionVideo
        // built the options from that array in order; full screen comes from the toggle.
        Screen.SetResolution(availResolutions[resolutionDropDown.GetComponent<Dropdown>().value].width, availResolutions[resolutionDropDown.GetComponent<Dropdown>().value].height, fullScreenToggle.GetComponent<Toggle>().isOn);
    }
    
    public static void StoreAvailableResolutions()
    {
        // Keeps only modes strictly larger than 1024x768 on both sides, so 1280x720 and 1024x768
        // itself are dropped.
        var al = Screen.resolutions.Where(r => r.width > 1024 && r.height > 768);
        var unique = new Dictionary<string, Resolution>();

        // Modes with identical ToString text collapse into one entry, the later one replacing the
        // earlier.
        foreach (var res in al)
            unique[res.ToString()] = res;

        var keys = unique.Keys.ToList();
        // Sorts by width, then height: 1600x900, 1280x1024 and 1280x960 become 1280x960,
        // 1280x1024, 1600x900.
        keys.Sort((a, b) =>
        {
            int r = unique[a].width.CompareTo(unique[b].width);
            if (r != 0)
                return r;
            return unique[a].height.CompareTo(unique[b].height);
        });

        availResolutions = new Resolution[keys.Count];
        resPresentation = new string[keys.Count];

        for (var i = 0; i < keys.Count; i++)
        {
            // resPresentation holds the same key strings, index-aligned with availResolutions.
            resPresentation[i] = keys[i];
            availResolutions[i] = unique[keys[i]];
        }
    }
}
