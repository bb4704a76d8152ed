/*
 * Options panel. Start finds its child controls by name and fills them from GameManager's stored
 * settings. Each public handler, called from UI events, reads its control back and writes the
 * value to GameManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PauseOptions : MonoBehaviour {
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

    private AudioSource DialogueTest;
    private AudioClip testSound;

    void Start ()
    {
        AudioSource[] myAudio = GetComponents<AudioSource>();
        // Needs at least two AudioSources on this object; the second plays the dialogue test
        // sound.
        DialogueTest = myAudio[1];
        testSound = (AudioClip)Resources.Load("Audio/SFX/S_Rhea_Jump2");


        //Making stuff link to sliders
        mouseSensetivitySlider = transform.FindChild("MouseSensetivity").gameObject;
        mouseSmoothnessSlider = transform.FindChild("MouseSmoothing").gameObject;
        cameraShakeToggle = transform.FindChild("CameraShakeToggle").gameObject;
        invertY = transform.FindChild("YToggle").gameObject;
        invertX = transform.FindChild("XToggle").gameObject;
        masterVolumeSlider = transform.FindChild("MasterVolume").gameObject;
        musicVolumeSlider = transform.FindChild("MusicVolume").gameObject;
        sfxVolumeSlider = transform.FindChild("SFXVolume").gameObject;
        dialogueVolumeSlider = transform.FindChild("DialogueVolume").gameObject;

        //Setting stored values for sliders
        mouseSensetivitySlider.GetComponent<Slider>().value = GameManager.managerInstance.sensitivity.x;
        mouseSmoothnessSlider.GetComponent<Slider>().value = GameManager.managerInstance.smoothing.x;
        cameraShakeToggle.GetComponent<Toggle>().isOn = GameManager.managerInstance.optionShakeCam;
        invertY.GetComponent<Toggle>().isOn = GameManager.managerInstance.invertY;
        invertX.GetComponent<Toggle>().isOn = GameManager.managerInstance.invertX;
        masterVolumeSlider.GetComponent<Slider>().value = GameManager.managerInstance.masterVolume;
        musicVolumeSlider.GetComponent<Slider>().value = GameManager.managerInstance.musicVolume;
        sfxVolumeSlider.GetComponent<Slider>().value = GameManager.managerInstance.sfxVolume;
        dialogueVolumeSlider.GetComponent<Slider>().value = GameManager.managerInstance.dialogueVolume;
    }

    public void ChangeMouseSensitivity()
    {
        float value = mouseSensetivitySlider.GetComponent<Slider>().value;
        // A single slider drives both axes, so any separate y value is overwritten.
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
    public void ChangeMasterVolume()
    {
        float value = masterVolumeSlider.GetComponent<Slider>().value;
        // Volumes are applied through GameManager's change methods rather than by setting fields
        // directly.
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
    public void ChangeDialogueVolume()
    {
        float value = dialogueVolumeSlider.GetComponent<Slider>().value;
        GameManager.managerInstance.changeTheDialogueVolume(value);

        // Plays the test sound only when it is not already playing, so dragging the slider does
        // not stack copies.
        if (!DialogueTest.isPlaying)
        {
            DialogueTest.PlayOneShot(testSound, 1.0f);
        }
    }
}
