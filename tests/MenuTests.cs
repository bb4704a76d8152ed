/*
 * Tests the loading screen, the main menu's pages and buttons, the animated menu Rhea, and the
 * control, sound and video options as they reach GameManager, the audio mixer and the screen.
 * Option tests set UI widgets directly, call the matching MenuButtons handler, and then check the
 * effect, often after loading a level to see it in play. MixerValue reads the mixer asset from
 * Resources, Configure sets control options and starts a run in Level_1, and Look measures how far
 * half a second of mouse input turns the player and camera.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Game
{
    [Fact]
    public void LoadingScreenOpensTheMenuAfterThreeSecondsAndGoes()
    {
        // Build index 0 is Loading; it switches to Menu between 2.8 and 3.3 s, and no
        // LoadingScreen remains afterwards.
        SceneManager.LoadScene(0);
        Wait(2.8f);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Wait(0.5f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(LoadingScreen)));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void SecondLoadingScreenRemovesItselfAndTheFirstStillOpensTheMenu()
    {
        SceneManager.LoadScene(0);
        Wait(1f);
        // Loading index 0 again brings a second LoadingScreen that removes itself; the first keeps
        // its timing, opening the menu within about 3.23 s of the first load.
        SceneManager.LoadScene(0);
        Wait(2 * Frame);
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(LoadingScreen)));
        Wait(2.2f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MenuPagesSwitchByTriggersExitQuitsMusicPlaysAndRheaPoses()
    {
        Load("Menu");
        MenuButtons menu = Get<MenuButtons>("Menu");
        // Each page handler sets one animator trigger, recorded in call order.
        menu.LevelSelect();
        menu.Back();
        menu.Options();
        menu.OptionControls();
        menu.BackToOptions();
        menu.OptionVideo();
        menu.OptionSounds();
        Assert.Equal(new[] { "GoToLevels", "GoToMain", "GoToOptions", "GoToControls", "GoToOptions", "GoToVideo", "GoToSound" }, Get<Animator>("Menu").triggers);
        // ExitGame requests quitting, which the engine records.
        menu.ExitGame();
        Assert.True(Engine.quitRequested);

        AudioSource music = Find("GameManager").GetComponents<AudioSource>()[0];
        Assert.True(music.isPlaying);
        Assert.Equal("Slow Energy", music.clip.name);

        // After four seconds the menu Rhea holds a pose with state 0 to 3.
        Wait(4f);
        Assert.InRange(Get<Animator>("Rhea").ints["state"], 0, 3);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void RheaNeverRepeatsANonzeroPoseAndShowsAllFour()
    {
        Load("Menu");
        // A fixed seed keeps the 200 picks repeatable; pose 0 may repeat, every other pose never
        // follows itself, and all four appear.
        UnityEngine.Random.InitState(7);
        StartMenuRheaAnimations rhea = Get<StartMenuRheaAnimations>("Rhea");
        Animator animator = Get<Animator>("Rhea");
        int previous = 0;
        bool[] seen = new bool[4];
        for (int i = 0; i < 200; i++)
        {
            rhea.RandomlyChangeAnimation();
            int state = animator.ints["state"];
            Assert.False(state != 0 && state == previous, "pose " + state + " twice in a row");
            seen[state] = true;
            previous = state;
        }
        Assert.All(seen, Assert.True);
    }

    [Fact]
    public void ControlOptionsSteerTheMouseLookAndTheCameraShake()
    {
        // Sensitivity 6, both axes inverted and shake off; the shake call must leave the camera
        // where it was.
        Configure(6f, true, false);
        Assert.Equal(new Vector2(6f, 6f), Manager.sensitivity);
        Assert.True(Manager.invertX && Manager.invertY);
        Assert.False(Manager.optionShakeCam);
        Vector2 inverted = Look();
        Transform camera = Find("Rhea/FirstPersonCamera").transform;
        Vector3 rest = camera.localPosition;
        camera.GetComponent<ShakeCamera>().DoShake();
        Wait(0.1f);
        Assert.Equal(rest, camera.localPosition);

        // Without inversion, positive mouse input turns right and pitches up, which is a negative
        // localEulerAngles.x; inverted flips both signs, and its yaw must exceed twice the plain
        // one since sensitivity is 6 against 2.
        Configure(2f, false, true);
        Vector2 plain = Look();
        Assert.True(plain.x > 0f && plain.y < 0f, "plain look " + plain);
        Assert.True(inverted.x < -2f * plain.x && inverted.y > 0f, "inverted look " + inverted);
        camera = Find("Rhea/FirstPersonCamera").transform;
        rest = camera.localPosition;
        // With shake on the camera is displaced 0.1 s in and back at rest 0.55 s after the shake.
        camera.GetComponent<ShakeCamera>().DoShake();
        Wait(0.1f);
        Assert.NotEqual(rest, camera.localPosition);
        Wait(0.45f);
        Assert.Equal(rest, camera.localPosition);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void SoundOptionsSetTheMixerAndPlayTheTestSoundsAfterALevelAndReopenWhereLeft()
    {
        // A level is loaded first so the sound options are exercised on a menu reached again.
        Load("Level_2");
        Load("Menu");
        MenuButtons menu = Get<MenuButtons>("Menu");
        menu.OptionSounds();
        string[] names = { "MasterVolume", "MusicVolume", "SFXVolume", "DialogueVolume" };
        for (int i = 0; i < names.Length; i++)
            Get<Slider>("Menu/OptionsSounds/" + names[i]).value = -10f * (i + 1);
        menu.ChangeMasterVolume();
        menu.ChangeMusicVolume();
        menu.ChangeSFXVolume();
        menu.ChangeDialogueVolume();
        for (int i = 0; i < names.Length; i++)
            Assert.Equal(-10f * (i + 1), MixerValue(names[i]));

        // Changing the volumes plays test sounds: S_SFX_Test on Rhea's SFX source and S_Rhea_Jump2
        // on the menu's own source.
        AudioSource sfx = Get<RheaSounds>("Rhea").SFXAudioSource;
        Assert.True(sfx.isPlaying);
        Assert.Equal("S_SFX_Test", sfx.lastClip.name);
        AudioSource dialogue = Get<AudioSource>("Menu");
        Assert.True(dialogue.isPlaying);
        Assert.Equal("S_Rhea_Jump2", dialogue.lastClip.name);
        // Reopened after a reload, the master slider keeps its earlier value.
        Load("Menu");
        Get<MenuButtons>("Menu").OptionSounds();
        Assert.Equal(-10f, Get<Slider>("Menu/OptionsSounds/MasterVolume").value);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void VolumesAtOrBelowMinusFiftyDropToTheFloor()
    {
        Load("Menu");
        // Values above -50 pass through; -50 or below drop to -80, for each of the four volumes.
        Manager.changeTheMasterVolume(-10f);
        Assert.Equal(-10f, MixerValue("MasterVolume"));
        Manager.changeTheMasterVolume(-50f);
        Assert.Equal(-80f, MixerValue("MasterVolume"));
        Manager.changeTheMasterVolume(-60f);
        Assert.Equal(-80f, MixerValue("MasterVolume"));
        Manager.changeTheMusicVolume(-50f);
        Manager.changeTheSFXVolume(-50f);
        Manager.changeTheDialogueVolume(-50f);
        Assert.Equal(new[] { -80f, -80f, -80f }, new[] { MixerValue("MusicVolume"), MixerValue("SFXVolume"), MixerValue("DialogueVolume") });
    }

    [Fact]
    public void VideoOptionsListLargeResolutionsAndApplyTheChosenOne()
    {
        Load("Menu");
        MenuButtons menu = Get<MenuButtons>("Menu");
        menu.OptionVideo();
        Dropdown dropdown = Get<Dropdown>("Menu/OptionsVideo/ResolutionDropdown");
        // Only resolutions larger than 1024x768 on both sides are listed, two by default, and the
        // current 1920x1080 is preselected.
        Assert.Equal(new[] { "1280x1024", "1920x1080" }, dropdown.options.Select(o => o.text));
        Assert.Equal(1, dropdown.value);
        Assert.Equal("1920x1080", dropdown.captionText);
        Toggle fullScreen = Get<Toggle>("Menu/OptionsVideo/FullScreenToggle");
        Assert.True(fullScreen.isOn);

        dropdown.value = 0;
        fullScreen.isOn = false;
        menu.ChangeResolution();
        Assert.Equal(new[] { 1280, 1024 }, new[] { Screen.currentResolution.width, Screen.currentResolution.height });
        Assert.False(Screen.fullScreen);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ResolutionsMustExceedBothSidesAndNoneLeavesTheListEmpty()
    {
        // 1280x768 and 1024x1024 each fail on one side; 1025x769 is the smallest that passes and
        // its duplicate shows once, and the list comes out ordered by width then height.
        Screen.resolutions = new[] { Res(1280, 768), Res(1024, 1024), Res(1600, 900), Res(1025, 769), Res(1600, 800), Res(1025, 769) };
        Load("Menu");
        Get<MenuButtons>("Menu").OptionVideo();
        Dropdown dropdown = Get<Dropdown>("Menu/OptionsVideo/ResolutionDropdown");
        Assert.Equal(new[] { "1025x769", "1600x800", "1600x900" }, dropdown.options.Select(o => o.text));

        // None exceeds both sides, so the dropdown is left empty without errors.
        Screen.resolutions = new[] { Res(800, 600), Res(1024, 768), Res(1920, 768) };
        Load("Menu");
        Get<MenuButtons>("Menu").OptionVideo();
        Assert.Empty(Get<Dropdown>("Menu/OptionsVideo/ResolutionDropdown").options);
        Assert.Empty(Engine.errors);
    }

    private static Resolution Res(int width, int height)
    {
        return new Resolution { width = width, height = height, refreshRate = 60 };
    }

    /// <summary>
    /// Reads an exposed parameter from the mixer asset loaded from Resources.
    /// </summary>
    private static float MixerValue(string name)
    {
        ((AudioMixer)Resources.Load("Audio/Mixer")).GetFloat(name, out float value);
        return value;
    }

    /// <summary>
    /// Sets the control widgets, applies each through its handler, then starts a run in Level_1 so
    /// the effect can be measured in first person.
    /// </summary>
    private static void Configure(float sensitivity, bool invert, bool shake)
    {
        Load("Menu");
        MenuButtons menu = Get<MenuButtons>("Menu");
        menu.OptionControls();
        Get<Slider>("Menu/OptionsControls/MouseSensetivity").value = sensitivity;
        Get<Toggle>("Menu/OptionsControls/XToggle").isOn = invert;
        Get<Toggle>("Menu/OptionsControls/YToggle").isOn = invert;
        Get<Toggle>("Menu/OptionsControls/CameraShakeToggle").isOn = shake;
        menu.ChangeMouseSensitivity();
        menu.ToggleInvertX();
        menu.ToggleInvertY();
        menu.ToggleShakeCam();
        Load("Level_1");
        Get<BuildingUIScript>("BuildCanvas").StartRunning();
        Wait(Frame);
    }

    /// <summary>
    /// Applies 0.1 on both mouse axes for half a second and returns the change in yaw and camera
    /// pitch in degrees.
    /// </summary>
    private static Vector2 Look()
    {
        Transform player = Find("Rhea").transform;
        Transform camera = Find("Rhea/FirstPersonCamera").transform;
        float yaw = player.eulerAngles.y;
        float pitch = camera.localEulerAngles.x;
        Input.SetAxis("Mouse X", 0.1f);
        Input.SetAxis("Mouse Y", 0.1f);
        Wait(0.5f);
        Input.SetAxis("Mouse X", 0f);
        Input.SetAxis("Mouse Y", 0f);
        return new Vector2(Turn(yaw, player.eulerAngles.y), Turn(pitch, camera.localEulerAngles.x));
    }

    /// <summary>
    /// Signed shortest difference in degrees, in [-180, 180): from 350 to 10 gives (10 - 350 + 540)
    /// % 360 - 180 = 20.
    /// </summary>
    static float Turn(float from, float to)
    {
        return (to - from + 540f) % 360f - 180f;
    }
}
