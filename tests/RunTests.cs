/*
 * Plays scenes through the test host to check Rhea's running, jumping, damage, restarts, traps,
 * teleporting and the run clock. Each test loads a level and starts a run from the build canvas.
 * It then sets input axes or presses buttons and waits simulated time. Finally it asserts on
 * Rhea's position, animator flags, last played clips, timer and life. The shared rhea field is set
 * only by BeginRun, so WalkFrom, Anim and Sounds need StartRun or BeginRun to have run first.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests : Game
{
    GameObject rhea;

    void StartRun(string scene = "Level_1")
    {
        Load(scene);
        BeginRun();
    }

    /// <summary>
    /// Starts the run from the build canvas, waits two frames, then looks up Rhea, so rhea refers
    /// to the object that exists once running.
    /// </summary>
    void BeginRun()
    {
        Get<BuildingUIScript>("BuildCanvas").StartRunning();
        Wait(2 * Frame);
        rhea = Find("Rhea");
    }

    /// <summary>
    /// Moves Rhea to a spot, holds forward for the given time and then releases the axis, so the
    /// next step starts with no input.
    /// </summary>
    void WalkFrom(Vector3 position, float seconds)
    {
        rhea.transform.position = position;
        Input.SetAxis("Vertical", 1f);
        Wait(seconds);
        Input.SetAxis("Vertical", 0f);
    }

    /// <summary>
    /// Looked up again on each access rather than cached.
    /// </summary>
    Animator Anim { get { return Get<Animator>("Rhea/SM_Rhea"); } }

    RheaSounds Sounds { get { return rhea.GetComponent<RheaSounds>(); } }

    [Fact]
    public void RunningJumpingAndWallJumpingMoveRheaWithAnimationsAndSounds()
    {
        StartRun();
        AudioSource steps = Get<AudioSource>("Rhea/SM_Rhea");
        Wait(0.5f);
        // Standing still for half a second must not have played a footstep yet.
        Assert.Null(steps.lastClip);
        Input.SetAxis("Vertical", 1f);
        Wait(0.5f);
        // Rhea starts at z 0, so 0.5 s of forward input reaching about 1.5 means roughly 3 units
        // per second.
        Assert.InRange(rhea.transform.position.z, 1.4f, 1.6f);
        Assert.True(rhea.GetComponent<CharacterController>().isGrounded);
        Assert.True(Anim.GetBool("forward"));
        Assert.Equal("S_Rhea_Walk", steps.lastClip.name);

        Input.Press("Jump");
        Wait(Frame);
        Assert.True(rhea.transform.position.y > 1f);
        Assert.True(Anim.GetBool("jumping"));
        Assert.StartsWith("S_Rhea_Jump3-", Sounds.SFXAudioSource.lastClip.name);
        Assert.StartsWith("Jump_", Sounds.voiceAudioSource.lastClip.name);
        Wait(0.4f);
        // After 0.4 s more, the jump peaks between 2.5 and 2.8 in height.
        Assert.InRange(rhea.transform.position.y, 2.5f, 2.8f);

        Wait(0.6f);
        Input.SetAxis("Vertical", 0f);
        Input.SetAxis("Horizontal", 1f);
        // Dropped beside a wall with sideways input held, so the controller reports wall contact
        // within two frames.
        rhea.transform.position = new Vector3(2f, 2f, 19f);
        Wait(2 * Frame);
        Assert.True(Anim.GetBool("wallJumpLeft") || Anim.GetBool("wallJumpRight"));
        Assert.Equal("S_Rhea_Wall", Sounds.SFXAudioSource.lastClip.name);
        // The height is kept so the wall jump can be shown to lift Rhea above it.
        float y = rhea.transform.position.y;
        Input.Press("Jump");
        Wait(Frame);
        Assert.True(rhea.transform.position.y > y);
        Assert.StartsWith("S_Rhea_Jump3-", Sounds.SFXAudioSource.lastClip.name);
        Assert.Empty(Engine.errors);
    }

    // Redesign puts Rhea back in the start area outside first person, which must clear the clock.
    [Fact]
    public void ClockStartsOnLeavingTheStartAreaAndClearsOnReturningToBuild()
    {
        StartRun();
        Timer timer = Get<Timer>("OverlayUI/Timer");
        Wait(0.5f);
        // Half a second of standing in the start area leaves the clock at zero.
        Assert.Equal(0f, timer.GetTime());

        WalkFrom(rhea.transform.position, 1.5f);
        Assert.True(timer.GetTime() > 0f);
        // The text shows minutes, two-digit seconds and a fraction, separated by colons.
        Assert.Matches(new Regex(@"^\d+:\d\d:\d+$"), Get<Text>("OverlayUI/Timer").text);

        Input.Press("Cancel");
        Wait(Frame);
        Get<BuildingUIScript>("BuildCanvas").RedesignPath();
        Wait(0.5f);
        Assert.False(Manager.firstPerson);
        Assert.Equal(0f, timer.GetTime());
    }

    [Fact]
    public void FirstDamageHurtsAndSecondKillsThenRheaRestartsAtTheStart()
    {
        StartRun();
        CharTEST character = rhea.GetComponent<CharTEST>();
        Timer timer = Get<Timer>("OverlayUI/Timer");
        Transform head = rhea.transform.GetChild(0);
        Vector3 rest = head.localPosition;

        // Walking from z 8.8 for 0.3 s runs into damage, taking life from 2 to 1, shifting the
        // head and showing the blood overlay.
        WalkFrom(new Vector3(0f, 1f, 8.8f), 0.3f);
        Assert.Equal(1f, character.life);
        Assert.NotEqual(rest, head.localPosition);
        Assert.True(Get<Image>("OverlayUI/Fades/Blood").color.a > 0f);

        WalkFrom(new Vector3(0f, 1f, 8.8f), 0.3f);
        // The second hit sets life to -1 rather than 0, while the clock keeps running.
        Assert.Equal(-1f, character.life);
        Assert.True(timer.GetTime() > 0f);
        // Within 1.3 s Rhea is back at (0, 1, 0) with life 2 and a cleared clock.
        Wait(1.3f);
        Assert.Equal(new Vector3(0f, 1f, 0f), rhea.transform.position);
        Assert.Equal(2f, character.life);
        Assert.Equal(0f, timer.GetTime());
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void KillboxRestartsAfterTwoSecondsAndQuickRestartAtOnce()
    {
        StartRun();
        // Placed far below the level in the killbox; at 1.8 s she has not been reset, and by 2.1 s
        // she has.
        rhea.transform.position = new Vector3(0f, -18.4f, 20f);
        Wait(1.8f);
        Assert.NotEqual(new Vector3(0f, 1f, 0f), rhea.transform.position);
        Wait(0.3f);
        Assert.Equal(new Vector3(0f, 1f, 0f), rhea.transform.position);

        WalkFrom(rhea.transform.position, 1f);
        // Quick restart resets within two frames, with no delay.
        Input.Press("QuickRestart");
        Wait(2 * Frame);
        Assert.Equal(new Vector3(0f, 1f, 0f), rhea.transform.position);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void FireTrapCollidersAreLiveOnlyWhileTheirFlamesEmit()
    {
        // Loaded without starting a run, so both traps must stay harmless.
        Load("Level_1");
        FireTrap2 trap = Get<FireTrap2>("FireTrap");
        FireTrapNew jets = Get<FireTrapNew>("FireJets");
        Wait(1f);
        Assert.False(trap.thisCollider.enabled);
        Assert.False(jets.thisCollider1.enabled);

        BeginRun();
        Assert.True(trap.thisParticle.isEmitting);
        Assert.True(trap.thisCollider.enabled);
        Collider[] colliders = { jets.thisCollider1, jets.thisCollider2, jets.thisCollider3, jets.thisCollider4 };
        // The four jets take turns: for each 2-second slot only the jet with that index has its
        // collider on.
        for (int jet = 0; jet < 4; jet++)
        {
            for (int i = 0; i < 4; i++)
                Assert.Equal(i == jet, colliders[i].enabled);
            Wait(2f);
        }
        // After the 8 seconds of jet cycling, the fire trap's collider has gone off again.
        Assert.False(trap.thisCollider.enabled);
    }

    [Fact]
    public void TeleporterSendsRheaToItsTarget()
    {
        StartRun();
        // Stepping onto the teleporter sends Rhea to x 0 (three decimals) and z between 30 and
        // 30.5.
        WalkFrom(new Vector3(-5f, 1f, 28f), 0.3f);
        Assert.Equal(0f, rhea.transform.position.x, 3);
        Assert.InRange(rhea.transform.position.z, 30f, 30.5f);
    }

    [Fact]
    public void PracticeGroundRayHitsTheFloorButNotRheasOwnCapsule()
    {
        StartRun("Practice");
        Vector3 feet = rhea.transform.position;
        // Half the capsule height plus 0.1 reaches just past the feet from the transform position.
        float reach = rhea.GetComponent<CapsuleCollider>().height / 2 + 0.1f;
        Assert.True(Physics.Raycast(feet, Vector3.down, reach));
        rhea.transform.position = feet + Vector3.up;
        // Raised by one unit, the same ray misses the floor and must not report Rhea's own capsule
        // either.
        Assert.False(Physics.Raycast(rhea.transform.position, Vector3.down, reach));
    }

    [Fact]
    public void AlmostEqualHoldsAtThePrecisionAndFailsPastItOnEachAxis()
    {
        Vector3[] axes = { Vector3.right, Vector3.up, Vector3.forward };
        foreach (Vector3 axis in axes)
        {
            // An offset equal to the precision still counts as equal, while 0.75 in either
            // direction fails on every axis.
            Assert.True(Movement.AlmostEqual(Vector3.one, Vector3.one + axis * 0.5f, 0.5f));
            Assert.False(Movement.AlmostEqual(Vector3.one, Vector3.one + axis * 0.75f, 0.5f));
            Assert.False(Movement.AlmostEqual(Vector3.one, Vector3.one - axis * 0.75f, 0.5f));
        }
        Assert.True(Movement.AlmostEqualFloat(1f, 1.5f, 0.5f));
        Assert.False(Movement.AlmostEqualFloat(1f, 1.75f, 0.5f));
        Assert.False(Movement.AlmostEqualFloat(1.75f, 1f, 0.5f));
    }

    [Fact]
    public void DamageWhileDeadLeavesLifeAtMinusOneUntilTheRestart()
    {
        StartRun();
        CharTEST character = rhea.GetComponent<CharTEST>();
        // Three hits in a row; the third lands while dead and must not push life below -1.
        for (int hit = 0; hit < 3; hit++)
            WalkFrom(new Vector3(0f, 1f, 8.8f), 0.3f);
        Assert.Equal(-1f, character.life);
        Wait(1f);
        Assert.Equal(2f, character.life);
    }

    [Fact]
    public void InputDoesNotMoveRheaWhilePausedOrAfterCompleting()
    {
        StartRun();
        // Input is ignored while paused and after completion, and works again once both flags are
        // cleared.
        Manager.pause = true;
        WalkFrom(rhea.transform.position, 0.5f);
        Assert.Equal(new Vector3(0f, 1f, 0f), rhea.transform.position);

        Manager.pause = false;
        Manager.haveCompleted = true;
        WalkFrom(rhea.transform.position, 0.5f);
        Assert.Equal(new Vector3(0f, 1f, 0f), rhea.transform.position);

        Manager.haveCompleted = false;
        WalkFrom(rhea.transform.position, 0.5f);
        Assert.True(rhea.transform.position.z > 1f);
    }
}
