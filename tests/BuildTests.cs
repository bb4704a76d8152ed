/*
 * Tests of the build phase: each test loads a scene through the inherited Game helpers, drives the
 * tray pieces by calling their drag, drop and click handlers directly, advances time a frame or a
 * number of seconds at a time, and then checks where the UI piece and its linked world piece ended
 * up, the tray count and pieces-used texts, audio, cameras and the map's canvas group. Most tests
 * end by asserting that Engine.errors is empty, so a logged error anywhere in the run fails them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class BuildTests : Game
{
    /// <summary>
    /// Cell0 is the first tray cell; Platform finds its piece by path on every call, so after one
    /// piece is dragged away it returns the next one the cell holds.
    /// </summary>
    const string Grid = "BuildCanvas/Map/MapFrame/Grid/";
    const string Cell0 = Grid + "Tray/Cell_0/";

    static void LoadLevel(string scene = "Level_1")
    {
        Load(scene);
        Wait(0.3f);
    }

    static GameObject Platform() { return Find(Cell0 + "P_Platform(Clone)"); }

    static GameObject Slot(int i) { return Find(Grid + "Slot_" + i); }

    /// <summary>
    /// A slot's Location points at the transform where the slot's world piece should stand, so
    /// tests compare world positions against it.
    /// </summary>
    static Vector3 PlaceOf(int i) { return Slot(i).GetComponent<Location>().location.position; }

    static Vector3 SpawnPoint() { return Find("PieceTransform").transform.position; }

    static Text Count() { return Get<Text>(Cell0 + "Factory/Icon/Count"); }

    static Text PiecesUsed() { return Get<Text>("BuildCanvas/PiecesUsed"); }

    /// <summary>
    /// The UI piece keeps its world object only in the non-public field myPiecePrefab, so
    /// reflection reads it; renaming that field makes every test that calls World fail with a null
    /// field.
    /// </summary>
    static GameObject World(GameObject uiPiece)
    {
        FieldInfo field = typeof(Piece).GetField("myPiecePrefab", BindingFlags.NonPublic | BindingFlags.Instance);
        return (GameObject)field.GetValue(uiPiece.GetComponent<Piece>());
    }

    /// <summary>
    /// Follows Unity's event order: begin drag, drag with Input.mousePosition already at the
    /// target, the drop delivered to the nearest IDropHandler from the target up its parents, and
    /// end drag last, after the drop has been handled.
    /// </summary>
    static void Drag(GameObject piece, GameObject target)
    {
        DragHandler handler = piece.GetComponent<DragHandler>();
        PointerEventData data = new PointerEventData(EventSystem.current);
        handler.OnBeginDrag(data);
        Input.mousePosition = target.transform.position;
        handler.OnDrag(data);
        ExecuteEvents.ExecuteHierarchy<IDropHandler>(target, data, (h, d) => h.OnDrop((PointerEventData)d));
        handler.OnEndDrag(data);
    }

    /// <summary>
    /// Only the button matters here: a Right button click on the piece's DragHandler.
    /// </summary>
    static void RightClick(GameObject piece)
    {
        PointerEventData data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Right };
        piece.GetComponent<DragHandler>().OnPointerClick(data);
    }

    /// <summary>
    /// Stops as soon as done holds, or after 900 frames of Frame length; it never fails by itself,
    /// so the caller's next assertion reports a timeout.
    /// </summary>
    static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 900 && !done(); i++)
            Engine.RunFrame(Frame);
    }

    [Fact]
    public void DropOnAFreeSlotPlacesThePieceCountsItAndMovesItsWorldPiece()
    {
        // The drop sound is checked right after Drag, before any frame runs; parenting and both
        // texts are checked after two frames, and the tray count goes from 5 to 4.
        LoadLevel();
        GameObject piece = Platform();
        Assert.Equal("5", Count().text);

        Drag(piece, Slot(5));
        AudioSource map = Get<AudioSource>("BuildCanvas/Map");
        Assert.Equal("S_Build_Drop", map.lastClip.name);
        Assert.True(map.isPlaying);
        Wait(2 * Frame);

        Assert.Same(Slot(5).transform, piece.transform.parent);
        Assert.Equal("Pieces used: 1", PiecesUsed().text);
        Assert.Equal("4", Count().text);
        Assert.Equal(PlaceOf(5), World(piece).transform.position);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void DropOnATakenSlotIsRefusedAndThePieceAnimatesBackToTheTray()
    {
        // Slot 5 already holds the first piece, so the second is refused: it stays under its cell
        // but has already moved away from home, and after a second it is back at home while its
        // world piece sits at the spawn point.
        LoadLevel();
        GameObject first = Platform();
        Drag(first, Slot(5));
        GameObject second = Platform();
        Transform cell = second.transform.parent;
        Vector3 home = second.transform.position;

        Drag(second, Slot(5));
        Assert.Same(cell, second.transform.parent);
        Assert.NotEqual(home, second.transform.position);
        Wait(1f);

        Assert.Equal(home, second.transform.position);
        Assert.Same(first.transform, Slot(5).transform.GetChild(0));
        Assert.Equal(SpawnPoint(), World(second).transform.position);
        Assert.Equal("Pieces used: 1", PiecesUsed().text);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void RightClickAndRebuildSendPlacedPiecesHome()
    {
        // Right-clicking sends home only the clicked piece and leaves the other placed piece at
        // slot 6; Rebuild then sends that one home too, and after a second the count is back at 5
        // and the used count at 0.
        LoadLevel();
        GameObject clicked = Platform();
        Transform cell = clicked.transform.parent;
        Drag(clicked, Slot(5));
        GameObject rebuilt = Platform();
        Drag(rebuilt, Slot(6));

        RightClick(clicked);
        Assert.Same(cell, clicked.transform.parent);
        Assert.Equal(SpawnPoint(), World(clicked).transform.position);
        Assert.Equal(PlaceOf(6), World(rebuilt).transform.position);

        Get<BuildingUIScript>("BuildCanvas").Rebuild();
        Assert.Same(cell, rebuilt.transform.parent);
        Assert.Equal(SpawnPoint(), World(rebuilt).transform.position);
        Wait(1f);
        Assert.Equal("5", Count().text);
        Assert.Equal("Pieces used: 0", PiecesUsed().text);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ToggleHelpShowsTheHelpObjectsAndHidesTheTooltipThenBack()
    {
        // ToggleHelp acts at once, so no frame is run between the calls.
        Load("Level_1");
        HelpScript help = Get<HelpScript>("BuildCanvas/Help");
        GameObject helpText = Find("BuildCanvas/Help/HelpText");
        GameObject tooltip = Find("BuildCanvas/Help/Tooltip");

        help.ToggleHelp();
        Assert.True(helpText.activeSelf);
        Assert.False(tooltip.activeSelf);
        help.ToggleHelp();
        Assert.False(helpText.activeSelf);
        Assert.True(tooltip.activeSelf);
    }

    [Fact]
    public void StartRunningHidesTheMapSwitchesCamerasPlaysRunningAudioAndRaisesPlacedPieces()
    {
        // Reaches the level through the menu's first level button instead of loading it by name;
        // the water piece's sound plays muted during building and is unmuted one frame after
        // StartRunning.
        Load("Menu");
        Get<LevelButton>("Menu/LevelSelect").LoadLevel(0);
        Wait(0.4f);
        GameObject placed = Platform();
        Drag(placed, Slot(5));
        GameObject unplaced = Platform();
        Drag(Find(Grid + "Tray/Cell_1/P_Water(Clone)"), Slot(6));
        AudioSource water = Get<AudioSource>("PieceTransform/Water(Clone)/WaterSound");
        Wait(Frame);
        Assert.True(water.isPlaying && water.mute);

        Get<BuildingUIScript>("BuildCanvas").StartRunning();
        Engine.RunFrame(Frame);
        Assert.False(water.mute);
        // A text-command drag after running has started must not place anything: the used count
        // stays at 2, the platform and the water piece.
        Program.Run("drag " + Cell0 + "P_Platform(Clone) " + Grid + "Slot_7");
        Assert.Equal("Pieces used: 2", PiecesUsed().text);

        CanvasGroup map = Get<CanvasGroup>("BuildCanvas/Map");
        Assert.Equal(0f, map.alpha);
        Assert.False(map.blocksRaycasts);
        Assert.True(Find("Rhea/FirstPersonCamera").activeSelf);
        Assert.False(Find("OverviewCamera").activeSelf);
        Assert.True(Manager.firstPerson);
        AudioSource[] sources = Manager.GetComponents<AudioSource>();
        Assert.Equal("Percussion_Shorter", sources[0].clip.name);
        Assert.True(sources[0].isPlaying);
        Assert.Equal("S_CrowdMix", sources[2].clip.name);
        Assert.True(sources[2].isPlaying);
        Assert.True(Manager.crowdControl.runFade);

        Transform world = World(placed).transform;
        // A placed world piece starts the run more than 100 units below its place and rises; by
        // the frame its dust starts emitting it stands exactly at the place, while the unplaced
        // piece stays at the spawn point throughout.
        Assert.True(world.position.y < PlaceOf(5).y - 100f);
        Assert.Equal(SpawnPoint(), World(unplaced).transform.position);
        ParticleSystem dust = world.GetChild(0).GetComponent<ParticleSystem>();
        RunUntil(() => dust.isEmitting);
        Assert.True(dust.isEmitting);
        Assert.Equal(PlaceOf(5), world.position);
        Assert.Equal(SpawnPoint(), World(unplaced).transform.position);
        Assert.Empty(Engine.errors);
    }

    /// <summary>The rise plays S_Building once (not every frame), then S_BuildingDone2; an unplaced piece stays silent.</summary>
    [Fact]
    public void BuildSoundsPlayOnceDuringTheRiseAndDoneAtTheEndOnlyForPlacedPieces()
    {
        LoadLevel();
        GameObject piece = Platform();
        Drag(piece, Slot(5));
        AudioSource placed = World(piece).GetComponent<AudioSource>();
        AudioSource unplaced = World(Platform()).GetComponent<AudioSource>();

        Get<BuildingUIScript>("BuildCanvas").StartRunning();
        Wait(2 * Frame);
        // After half a second the piece is still below its place while the rise sound has already
        // stopped; RunUntil waits for both arrival and a new clip, so the done sound is checked
        // only after it has actually been played.
        Assert.Equal("S_Building", placed.lastClip.name);
        Assert.Equal(2.5f, placed.lastScale);
        Wait(0.5f);
        Assert.NotEqual(PlaceOf(5), World(piece).transform.position);
        Assert.False(placed.isPlaying);

        RunUntil(() => World(piece).transform.position == PlaceOf(5) && placed.lastClip.name != "S_Building");
        Assert.Equal("S_BuildingDone2", placed.lastClip.name);
        Assert.Null(unplaced.lastClip);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void AlmostEqualHelpersAcceptDifferencesUpToThePrecisionOnEachAxis()
    {
        // The bound is inclusive and checked per axis with either sign: an offset of exactly 0.5
        // passes, while 0.75 on any single axis fails for both helpers.
        Vector3 a = new Vector3(1f, 2f, 3f);
        Assert.True(WorldBuilder.AlmostEqual(a, a + new Vector3(0.25f, -0.25f, 0.25f), 0.5f));
        Assert.True(WorldBuilder.AlmostEqual(a, a + new Vector3(0.5f, -0.5f, 0.5f), 0.5f));
        Assert.True(Piece.AlmostEqual(a, a + new Vector3(-0.5f, 0.5f, -0.5f), 0.5f));
        foreach (Vector3 off in new[] { new Vector3(0.75f, 0f, 0f), new Vector3(0f, -0.75f, 0f), new Vector3(0f, 0f, 0.75f) })
        {
            Assert.False(WorldBuilder.AlmostEqual(a, a + off, 0.5f));
            Assert.False(Piece.AlmostEqual(a, a + off, 0.5f));
        }
        Assert.True(WorldBuilder.AlmostEqualFloat(1f, 1.25f, 0.5f));
        Assert.True(WorldBuilder.AlmostEqualFloat(1f, 0.5f, 0.5f));
        Assert.False(WorldBuilder.AlmostEqualFloat(1f, 1.75f, 0.5f));
        Assert.False(WorldBuilder.AlmostEqualFloat(1.75f, 1f, 0.5f));
    }

    /// <summary>Slot 1's permanent piece takes a random quarter turn; slot 0's tutorial piece a fixed 90.</summary>
    [Fact]
    public void FixedPiecesSpawnAtTheirPlacesTurnedByQuarterTurns()
    {
        HashSet<int> turns = new HashSet<int>();
        // Eight seeds each reload the scene. The yaw test accepts values just below 90 because of
        // float error, for example 89.999, and rounding yaw/90 modulo 4 counts 0 and 360 as the
        // same turn. At least two distinct turns must appear; the tutorial check afterwards uses
        // the scene loaded last.
        for (int seed = 0; seed < 8; seed++)
        {
            UnityEngine.Random.InitState(seed);
            Load("TutorialBuildPhase");
            Transform place = Slot(1).GetComponent<Location>().location;
            Transform spawned = place.Find("P_Permanent(Clone)");
            Assert.Equal(place.position, spawned.position);
            float yaw = spawned.eulerAngles.y;
            Assert.True(yaw % 90f < 0.01f || yaw % 90f > 89.99f, "yaw " + yaw);
            turns.Add((int)Math.Round(yaw / 90f) % 4);
        }
        Assert.True(turns.Count > 1);

        Transform tutorial = Slot(0).GetComponent<Location>().location.Find("P_Permanent(Clone)");
        Assert.Equal(90f, tutorial.eulerAngles.y, 2);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void PermanentPieceImageDrawsAtItsSlotsLayer()
    {
        // The load takes effect at the end of the frame, so one frame runs before the slot's layer
        // is changed, and a second frame runs before sortingOrder is read, showing that the image
        // follows a change made after it has spawned.
        UnityEngine.SceneManagement.SceneManager.LoadScene("TutorialBuildPhase");
        Engine.RunFrame(Frame);
        Slot(1).GetComponent<Location>().layer = 7;
        Engine.RunFrame(Frame);
        Assert.Equal(7, Get<Canvas>(Grid + "Slot_1/PermanentSpawner/PermanentImage").sortingOrder);
    }

    [Fact]
    public void DropsOntoTheFixedPiecesSlotsAreRefused()
    {
        // Slots 0 and 1 hold fixed pieces, so each drop is refused and the piece stays under
        // Cell_0, and the used count stays at 0.
        LoadLevel("TutorialBuildPhase");
        foreach (int slot in new[] { 0, 1 })
        {
            GameObject piece = Platform();
            Drag(piece, Slot(slot));
            Assert.Equal("Cell_0", piece.transform.parent.name);
        }
        Wait(2 * Frame);
        Assert.Equal("Pieces used: 0", PiecesUsed().text);
        Assert.Empty(Engine.errors);
    }
}
