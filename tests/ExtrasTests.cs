/*
 * Exercises a set of gameplay extras through the shared Game harness: tutorial voice lines and
 * subtitles, the build tutorial's voice fade, the practice killbox and finish, the fly camera in a
 * separately launched example, depth of field, the wheel, the material cache, music, crowd and
 * jump audio, and the credits' music. Each test loads a scene, drives input through Input axes or
 * held keys, advances simulated time with Wait at sixty frames a second, and asserts on component
 * state. WalkUntil bounds every walk to 900 frames, and RunExample feeds a command script to a
 * second process and returns what it printed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ExtrasTests : Game
{
    [Fact]
    public void TutorialTriggersPlayTheNextLineWithASubtitleThatFadesAfterTenSeconds()
    {
        Load("Tutorial3");
        AudioSource voice = Get<AudioSource>("TutorialVOPlayer");
        Text subtitle = Get<Text>("TutorialVOPlayer/SubtitleBox/Subtitle");
        CanvasGroup group = subtitle.GetComponent<CanvasGroup>();
        // Starts the run phase before walking, as every walking test here does.
        Get<BuildingUIScript>("BuildCanvas").StartRunning();
        Input.SetAxis("Vertical", 1f);
        // The trigger's disappearance marks the moment Rhea reached it and the first line began.
        WalkUntil(() => Find("DialogTrigger1") == null);
        Input.SetAxis("Vertical", 0f);
        Assert.Equal("TutorialLine1", voice.clip.name);
        Assert.True(voice.isPlaying);
        Assert.StartsWith("First of Rhea", subtitle.text);
        Assert.Equal(1f, group.alpha);
        // The timer text stays empty throughout the tutorial.
        Assert.Equal("", Get<Text>("OverlayUI/Timer").text);

        // Timing of the ten-second fade: at 9.5 s the subtitle is still fully opaque, at 10.5 s it
        // is part way (alpha between 0.1 and 0.99), and 0.2 s later it must be lower still, so it
        // is fading rather than stuck.
        Wait(9.5f);
        Assert.Equal(1f, group.alpha);
        Wait(1f);
        float fading = group.alpha;
        Wait(0.2f);
        Assert.InRange(fading, 0.1f, 0.99f);
        Assert.True(group.alpha < fading);

        // Walking on to the second trigger swaps the clip and subtitle and restores full opacity.
        Input.SetAxis("Vertical", 1f);
        WalkUntil(() => Find("DialogTrigger2") == null);
        Assert.Equal("TutorialLine2", voice.clip.name);
        Assert.StartsWith("Next up", subtitle.text);
        Assert.Equal(1f, group.alpha);
        Assert.Equal("", Get<Text>("OverlayUI/Timer").text);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void LeavingTheStartAreaOfTheBuildTutorialFadesItsVoiceOutOverASecond()
    {
        Load("TutorialBuildPhase");
        AudioSource voice = Get<AudioSource>("BuildVOControl");
        Get<BuildingUIScript>("BuildCanvas").StartRunning();
        Input.SetAxis("Vertical", 1f);
        Transform rhea = Find("Rhea").transform;
        // Passing z = 2.6 is treated as leaving the start area; half a second after stopping the
        // volume is mid-fade (0.3 to 0.7), and 1.1 s after it is near zero, consistent with a
        // one-second fade.
        WalkUntil(() => rhea.position.z > 2.6f);
        Input.SetAxis("Vertical", 0f);
        Wait(0.5f);
        Assert.InRange(voice.volume, 0.3f, 0.7f);
        Wait(0.6f);
        Assert.InRange(voice.volume, 0f, 0.05f);
    }

    [Fact]
    public void FirstPersonKillboxRespawnsInBuildViewAndFinishReloadsPractice()
    {
        Load("Practice");
        BuildingUIScript ui = Get<BuildingUIScript>("BuildCanvas");
        GameObject rhea = Find("Rhea");
        ui.StartRunning();
        Assert.True(Manager.firstPerson);
        Wait(0.2f);
        // Placed at y = 11 and left for half a second (30 frames), she must have dropped between
        // 1.1 and 1.4 units, showing gravity acts in first person.
        rhea.transform.position = new Vector3(0f, 11f, 25f);
        Wait(0.5f);
        Assert.InRange(11f - rhea.transform.position.y, 1.1f, 1.4f);
        // y = -19.5 lies in the killbox; within three frames a Falling_ voice clip has played, she
        // is back at the build-view spawn (0, 1, 0) and the map is fully visible again.
        rhea.transform.position = new Vector3(0f, -19.5f, 25f);
        Wait(3 * Frame);
        Assert.StartsWith("Falling_", rhea.GetComponent<RheaSounds>().voiceAudioSource.lastClip.name);
        Assert.Equal(new Vector3(0f, 1f, 0f), rhea.transform.position);
        Assert.False(Manager.firstPerson);
        Assert.Equal(1f, Get<CanvasGroup>("BuildCanvas/Map").alpha);

        ui.StartRunning();
        // Placed at z = 38 and walking forward she reaches the finish; the walk ends when her
        // object is destroyed (Unity's overloaded null test), and two frames later Practice is
        // active again with a new Rhea.
        rhea.transform.position = new Vector3(0f, 1f, 38f);
        Input.SetAxis("Vertical", 1f);
        WalkUntil(() => !rhea);
        Wait(2 * Frame);
        Assert.Equal("Practice", SceneManager.GetActiveScene().name);
        Assert.NotNull(Find("Rhea"));
        Assert.False(Manager.firstPerson);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void FlyCameraIsRemovedWithoutItsArgumentAndTakesTheSecondDisplayWithIt()
    {
        Load("Level_1");
        // Loaded in-process without the argument, Level_1 has no FlyCamera.
        Assert.Null(Find("FlyCamera"));

        // With two displays the fly camera is active and renders to display index 1; the word
        // boundary keeps a value such as 10 from matching.
        string twoDisplays = RunExample("displays 2");
        Assert.Contains("FlyCamera: active", twoDisplays);
        Assert.Matches(@"Camera: targetDisplay=1\b", twoDisplays);
        // With a single display the FlyCamera object is gone.
        Assert.Contains("No object at FlyCamera", RunExample("displays 1"));
    }

    [Fact]
    public void DepthOfFieldFollowsRheasAimToTheWallDriftsOutOnAMissAndResetsOnDestroy()
    {
        Load("Level_1");
        Get<BuildingUIScript>("BuildCanvas").StartRunning();
        Wait(Frame);
        GameObject head = Find("Rhea/FirstPersonCamera");
        PostProcessingProfile profile = head.GetComponent<PostProcessingBehaviour>().profile;
        // Confirms the first-person camera is the main camera, so the profile read here belongs to
        // the active view.
        Assert.Same(head.GetComponent<Camera>(), Camera.main);
        Transform rhea = Find("Rhea").transform;
        // The test models a wall 2.5 units to Rhea's side, so along her yaw it lies 2.5 / sin(yaw)
        // away: 30° gives 5, 60° about 2.89, 90° gives 2.5; the range check keeps the
        // quarter-second turn within those angles.
        rhea.position = new Vector3(0f, 1f, 19f);
        Input.SetAxis("Mouse X", 1f);
        Wait(0.25f);
        Input.SetAxis("Mouse X", 0f);
        Wait(0.5f);
        float wall = 2.5f / (float)System.Math.Sin(rhea.eulerAngles.y * Mathf.Deg2Rad);
        Assert.InRange(wall, 2.5f, 5f);
        // After five seconds the focus distance has eased to within half a unit of the wall.
        Wait(5f);
        Assert.InRange(profile.depthOfField.settings.focusDistance, wall - 0.5f, wall + 0.5f);

        // Turning back so the aim misses lets the focus drift out to between 49 and 50 within four
        // seconds.
        Input.SetAxis("Mouse X", -1f);
        Wait(0.25f);
        Input.SetAxis("Mouse X", 0f);
        Wait(4f);
        Assert.InRange(profile.depthOfField.settings.focusDistance, 49f, 50f);

        // Destroying the camera's object resets the shared profile's focus distance to 10 by the
        // next frame.
        UnityEngine.Object.Destroy(head);
        Wait(Frame);
        Assert.Equal(10f, profile.depthOfField.settings.focusDistance);
    }

    [Fact]
    public void WheelSpinsWithTheArrowsUpToItsCapAndFeedsTheMotionAmount()
    {
        Load("Practice");
        Rigidbody body = Get<Rigidbody>("Wheel");
        Material material = Get<MeshRenderer>("Wheel").material;
        int motion = Shader.PropertyToID("_MotionAmount");
        // Holding DownArrow for half a second gives an x spin of 4 to 6, and _MotionAmount tracks
        // -ω/100 to three decimals, e.g. ω = 5 gives -0.05.
        Input.Hold("DownArrow");
        Wait(0.5f);
        Assert.InRange(body.angularVelocity.x, 4f, 6f);
        Assert.Equal(-body.angularVelocity.x / 100f, material.GetFloat(motion), 3);

        Input.Release("DownArrow");
        // UpArrow reverses the spin; after eleven more seconds it sits at its cap of -100, yet the
        // motion amount is 0.25 rather than the 1 that -ω/100 would give, so the fed value has its
        // own limit.
        Input.Hold("UpArrow");
        Wait(1f);
        float spinning = body.angularVelocity.x;
        Assert.InRange(spinning, -6f, -4f);
        Assert.Equal(-spinning / 100f, material.GetFloat(motion), 3);
        Wait(11f);
        Assert.Equal(-100f, body.angularVelocity.x, 3);
        Assert.Equal(0.25f, material.GetFloat(motion), 3);
    }

    [Fact]
    public void MaterialFactoryCachesByShaderThrowsOnUnknownAndStartsFreshAfterDispose()
    {
        MaterialFactory factory = new MaterialFactory();
        // Repeated requests for one shader name return the same material, named "PostFX - " plus
        // the part after the slash and marked DontSave.
        Material first = factory.Get("Unlit/Color");
        Assert.Same(first, factory.Get("Unlit/Color"));
        Assert.Equal("PostFX - Color", first.name);
        Assert.Equal(HideFlags.DontSave, first.hideFlags);
        // An unknown shader throws on every request, so failures are not cached.
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Nope"));
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Nope"));

        // Dispose destroys the cached materials; Unity finishes a destroy at the end of the frame,
        // hence the wait before the null check, and a later Get builds a fresh one.
        factory.Dispose();
        Wait(Frame);
        Assert.True(first == null);
        Assert.NotSame(first, factory.Get("Unlit/Color"));
    }

    [Fact]
    public void MusicPlayerKeepsItsClipAndPlaysTheClipItStoppedAgain()
    {
        Load("Menu");
        MusicPlayer music = Manager.musicPlayer;
        AudioSource source = Manager.GetComponents<AudioSource>()[0];
        // RunningMusic at 0.2 plays Percussion_Shorter on the manager's first audio source.
        music.SetMusic(MusicPlayer.MusicClips.RunningMusic, 0.2f);
        Assert.Equal("Percussion_Shorter", source.clip.name);
        Assert.True(source.isPlaying);

        music.SetMusic(MusicPlayer.MusicClips.BuildingMusic, 1f);
        // lastClip is cleared so the check below can show that repeating the current clip started
        // no new playback while the volume still changed to 0.6.
        source.lastClip = null;
        music.SetMusic(MusicPlayer.MusicClips.BuildingMusic, 0.6f);
        Assert.Equal("Slaves", source.clip.name);
        Assert.True(source.isPlaying);
        Assert.Null(source.lastClip);
        Assert.Equal(0.6f, source.volume);

        // After NoMusic, asking for the same building clip must play it again.
        music.SetMusic(MusicPlayer.MusicClips.NoMusic, 1f);
        music.SetMusic(MusicPlayer.MusicClips.BuildingMusic, 1f);
        Assert.True(source.isPlaying);
        Assert.Equal("Slaves", source.clip.name);
    }

    [Fact]
    public void CrowdCheersUpThenSettlesAndTheFinalFadeOverridesARunningFade()
    {
        Load("Menu");
        CrowdControl crowd = Manager.crowdControl;
        // The manager's third audio source carries the crowd.
        AudioSource source = Manager.GetComponents<AudioSource>()[2];
        crowd.PlayMusic(0.3f);
        // A second PlayMusic while the crowd plays keeps the first volume of 0.3.
        crowd.PlayMusic(0.8f);
        Assert.Equal("S_CrowdMix", source.clip.name);
        Assert.Equal(0.3f, source.volume);

        // A cheer rises to near 1 within 0.8 s and settles back to about 0.3 by 3.5 s.
        crowd.StartCoroutine(crowd.Cheer());
        Wait(0.3f);
        Assert.InRange(source.volume, 0.5f, 0.8f);
        Wait(0.5f);
        Assert.InRange(source.volume, 0.95f, 1f);
        Wait(1.2f);
        Assert.InRange(source.volume, 0.5f, 0.8f);
        Wait(1.5f);
        Assert.InRange(source.volume, 0.3f, 0.35f);

        // A five-second fade to 0 is half a second in when FinalFade starts; runFade is cleared at
        // once, so the earlier fade yields and the volume reaches near 1 within 1.5 s.
        crowd.StartCoroutine(crowd.CrowdFade(5f, 0f));
        Wait(0.5f);
        crowd.StartCoroutine(crowd.FinalFade());
        Assert.False(crowd.runFade);
        Wait(1.5f);
        Assert.InRange(source.volume, 0.95f, 1f);
    }

    [Fact]
    public void JumpPlaysEachOfTheSixteenVoicesAndOneOfTheThreeEffects()
    {
        Load("Menu");
        RheaSounds sounds = Get<RheaSounds>("Rhea");
        HashSet<string> voices = new HashSet<string>();
        string[] effects = { "S_Rhea_Jump3-1", "S_Rhea_Jump3-2", "S_Rhea_Jump3-3" };
        for (int seed = 0; seed < 300; seed++)
        {
            // Reseeding before each jump makes the 300 draws repeatable; sorting both sides makes
            // the comparison independent of discovery order, and the set must be exactly Jump_1 to
            // Jump_16.
            UnityEngine.Random.InitState(seed);
            sounds.PlayJumpSound();
            voices.Add(sounds.voiceAudioSource.lastClip.name);
            Assert.Contains(sounds.SFXAudioSource.lastClip.name, effects);
        }
        Assert.Equal(Enumerable.Range(1, 16).Select(i => "Jump_" + i).OrderBy(n => n), voices.OrderBy(n => n));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void CreditsStopTheCrowdAndFadeTheMenuMusicInToThreeTenths()
    {
        Load("Menu");
        Manager.crowdControl.PlayMusic(0.3f);
        // The sources are read in Menu and still used after Credits loads, which relies on the
        // manager surviving the scene change.
        AudioSource[] sources = Manager.GetComponents<AudioSource>();
        Load("Credits");
        // Credits stop the crowd and start Slow Energy from silence, reaching 0.28 to 0.3 after
        // 1.1 s.
        Assert.False(sources[2].isPlaying);
        Assert.Equal("Slow Energy", sources[0].clip.name);
        Assert.True(sources[0].isPlaying);
        Assert.InRange(sources[0].volume, 0f, 0.05f);
        Wait(1.1f);
        Assert.InRange(sources[0].volume, 0.28f, 0.3f);
    }

    /// <summary>
    /// Steps one frame at a time until done holds, for at most 900 frames (15 s at sixty frames a
    /// second), then asserts done, so a walk that never arrives fails here rather than in a later,
    /// less clear assertion.
    /// </summary>
    static void WalkUntil(Func<bool> done)
    {
        for (int i = 0; i < 900 && !done(); i++)
            Wait(Frame);
        Assert.True(done());
    }

    /// <summary>
    /// Runs Example.dll from the test output folder under dotnet with -flyCamera 1 and returns
    /// everything it prints.
    /// </summary>
    static string RunExample(string displays)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false
        };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
        start.ArgumentList.Add("-flyCamera");
        start.ArgumentList.Add("1");
        using (Process process = Process.Start(start))
        {
            // Sets the display count, waits four seconds, clicks the first level in level select,
            // waits half a second, then prints FlyCamera's state.
            string[] commands = { displays, "wait 4", "click Menu/LevelSelect LevelButton.LoadLevel 0", "wait 0.5", "show FlyCamera" };
            process.StandardInput.Write(string.Join("\n", commands) + "\n");
            // Closing standard input signals the end of the command script.
            process.StandardInput.Close();
            // Reading starts before the wait so a full output pipe cannot stall the child; the
            // 60-second limit fails the test on a hang.
            var output = process.StandardOutput.ReadToEndAsync();
            Assert.True(process.WaitForExit(60000));
            return output.Result;
        }
    }
}
