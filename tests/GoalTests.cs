/*
 * Covers reaching the goal in a level: the score screen, entering a name into level 1's fast
 * high-score table and saving it, the pause menu's options, ranking at the table's edges, goals
 * outside level scenes, hiding and showing score rows, and Cancel during name entry. Helpers place
 * one platform piece by calling the drag handlers directly, start a run, move Rhea to the goal,
 * and fill the table with ten known rows.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GoalTests : Game
{
    /// <summary>
    /// Path prefix of the build map's grid, shared by tray cells and slots.
    /// </summary>
    const string Grid = "BuildCanvas/Map/MapFrame/Grid/";

    /// <summary>
    /// Drags the tray's first platform onto Slot_3 by calling handlers in the order an EventSystem
    /// would: begin, move the mouse to the slot, drag, drop through the slot's hierarchy, end. The
    /// wait gives the tray time to hold its cloned piece before lookup.
    /// </summary>
    static void PlaceOnePiece()
    {
        Wait(0.2f);
        GameObject piece = Find(Grid + "Tray/Cell_0/P_Platform(Clone)");
        GameObject target = Find(Grid + "Slot_3");
        DragHandler handler = piece.GetComponent<DragHandler>();
        handler.OnBeginDrag(new PointerEventData(EventSystem.current));
        Input.mousePosition = target.transform.position;
        handler.OnDrag(new PointerEventData(EventSystem.current));
        ExecuteEvents.ExecuteHierarchy<IDropHandler>(target, new PointerEventData(EventSystem.current), (h, data) => h.OnDrop((PointerEventData)data));
        handler.OnEndDrag(new PointerEventData(EventSystem.current));
    }

    /// <summary>
    /// Runs for a second, then places Rhea at z = 38, the goal position these tests rely on.
    /// </summary>
    static void RunToGoal()
    {
        StartRun();
        Find("Rhea").transform.position = new Vector3(0f, 1f, 38f);
        Wait(1f);
    }

    /// <summary>
    /// Holds forward for one second; the axis stays at 1 afterwards.
    /// </summary>
    static void StartRun()
    {
        Get<BuildingUIScript>("BuildCanvas").StartRunning();
        Input.SetAxis("Vertical", 1f);
        Wait(1f);
    }

    static float PauseAlpha()
    {
        return Get<CanvasGroup>("BuildCanvas/PauseMenu").alpha;
    }

    /// <summary>
    /// Ten rows R0 to R9 whose points fall by 2 from top: top, top - 2, through top - 18; the other
    /// fields match on every row.
    /// </summary>
    static List<HighScore> SetTable(float top)
    {
        Manager.level01HighScoresFast = Enumerable.Range(0, 10).Select(j => new HighScore("R" + j, 60f, 20, top - 2f * j)).ToList();
        return Manager.level01HighScoresFast;
    }

    /// <summary>
    /// Expected names in row order; -1 stands for the new run named NEW.
    /// </summary>
    static string[] Names(params int[] rows)
    {
        return rows.Select(j => j < 0 ? "NEW" : "R" + j).ToArray();
    }

    [Fact]
    public void ReachingTheGoalShowsTheScoreAndAReturnWritesTheNamedRunThenLoadsTheNextLevel()
    {
        Load("Level_1");
        PlaceOnePiece();
        RunToGoal();
        Timer timer = Get<Timer>("OverlayUI/Timer");
        // The timer stops at the goal: read again half a second later it shows the same time.
        float time = timer.GetTime();
        Wait(0.5f);
        Assert.InRange(time, 0.1f, 2f);
        Assert.Equal(time, timer.GetTime());
        Assert.True(Manager.haveCompleted);
        Assert.Equal(1, Manager.piecesUsed);
        AudioSource music = Manager.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Equal("King of Mandol", music.clip.name);
        Assert.True(Get<ParticleSystem>("Goal/Confetti").isEmitting);
        // The score shown is the floor of CalculateScore for this time and one piece.
        Assert.Equal(Mathf.Floor(Manager.CalculateScore(time, 1)).ToString(), Get<Text>("OverlayUI/ScoreBoard/NewHighScore/NewSCORE").text);
        Assert.Equal("New High Score!\nEnter Your name", Get<Text>("OverlayUI/ScoreBoard/CongratulationsHolder/Congratulations").text);
        Assert.Same(Find("OverlayUI/ScoreBoard/NewHighScore/NewNAME"), EventSystem.current.currentSelectedGameObject);

        // Return commits the name: the run tops the table, which stays ten rows long, and
        // saveData.dat appears in the test's temporary folder.
        Get<InputField>("OverlayUI/ScoreBoard/NewHighScore/NewNAME").text = "EVE";
        Input.Press("Return");
        Wait(0.5f);
        Assert.Equal("EVE", Manager.level01HighScoresFast[0].name);
        Assert.Equal(10, Manager.level01HighScoresFast.Count);
        Assert.Equal("EVE", Get<Text>("OverlayUI/ScoreBoard/Row1/Name").text);
        Assert.True(File.Exists(Path.Combine(saveFolder, "saveData.dat")));
        // A second Return loads the next level.
        Input.Press("Return");
        Wait(2 * Frame);
        Assert.Equal("Level_2", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void CancelPausesResumePlayResumesRedesignGoesBackToBuildingAndMainMenuLoadsTheMenu()
    {
        Load("Level_1");
        StartRun();
        BuildingUIScript ui = Get<BuildingUIScript>("BuildCanvas");
        // Cancel during a run pauses with time scale 0 and both pause panels shown; ResumePlay
        // undoes all three at once, without waiting a frame.
        Input.Press("Cancel");
        Wait(Frame);
        Assert.True(Manager.pause);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1f, PauseAlpha());
        Assert.Equal(1f, Get<CanvasGroup>("BuildCanvas/PauseOptions").alpha);
        ui.ResumePlay();
        Assert.False(Manager.pause);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0f, PauseAlpha());

        Wait(0.1f);
        Input.Press("Cancel");
        Wait(Frame);
        // RedesignPath returns to the build view with Rhea at the spawn.
        ui.RedesignPath();
        Wait(0.1f);
        Assert.False(Manager.firstPerson);
        Assert.Equal(new Vector3(0f, 1f, 0f), Find("Rhea").transform.position);
        Assert.Equal(1f, Get<CanvasGroup>("BuildCanvas/Map").alpha);

        StartRun();
        Input.Press("Cancel");
        Wait(Frame);
        // MainMenu from the pause menu loads Menu and leaves first person.
        ui.MainMenu();
        Wait(2 * Frame);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.False(Manager.firstPerson);
        Assert.Empty(Engine.errors);
    }

    // Rows fall by 2 points: top + 19 puts the run below the tenth row, top + 17 between the ninth and tenth, top ties the first.
    [Fact]
    public void ARunRanksAtTheTablesEdgesTiesRankHigherAndOneBelowTheTenthRowChangesNothing()
    {
        Load("Level_1");
        PlaceOnePiece();
        Timer timer = Get<Timer>("OverlayUI/Timer");
        timer.StartTimer();
        Wait(1f);
        timer.PauseTimer();
        Assert.Equal(1, Manager.piecesUsed);
        float score = Manager.CalculateScore(timer.GetTime(), 1);
        GoalTEST goal = Get<GoalTEST>("Goal");
        bloodUITest board = Get<bloodUITest>("OverlayUI");
        // Names the pending run NEW so its place in the table can be found.
        Manager.ChangeName("NEW");
        string save = Path.Combine(saveFolder, "saveData.dat");

        // The tenth row holds score + 1, above the run: it does not qualify, WriteScore leaves the
        // table alone and no save file is written.
        List<HighScore> table = SetTable(score + 19f);
        Assert.False(goal.DidIWin());
        board.WriteScore();
        Assert.Equal(Names(0, 1, 2, 3, 4, 5, 6, 7, 8, 9), table.Select(r => r.name));
        Assert.False(File.Exists(save));

        // The tenth row is score - 1, so the run replaces only it and the save file appears.
        table = SetTable(score + 17f);
        Assert.True(goal.DidIWin());
        board.WriteScore();
        Assert.Equal(Names(0, 1, 2, 3, 4, 5, 6, 7, 8, -1), table.Select(r => r.name));
        Assert.True(File.Exists(save));

        // R9 falls off, keeping the table at ten rows, and the new row keeps the run's exact
        // points.
        table = SetTable(score);
        Assert.True(goal.DidIWin());
        board.WriteScore();
        Assert.Equal(Names(-1, 0, 1, 2, 3, 4, 5, 6, 7, 8), table.Select(r => r.name));
        Assert.Equal(score, table[0].points);
    }

    [Fact]
    public void OutsideLevelScenesNoRunQualifiesAndTheTutorialGoalShowsOnlyTheOptions()
    {
        // In the tutorial the goal completes the run but nothing qualifies: only the options text
        // shows, the score stays blank and the board's background stays transparent.
        Load("Tutorial3");
        RunToGoal();
        Assert.True(Manager.haveCompleted);
        Assert.False(Get<GoalTEST>("Goal").DidIWin());
        Assert.Equal(1f, Get<Text>("OverlayUI/ScoreBoard/Options/NextOption").color.a);
        Assert.Equal(0f, Get<Text>("OverlayUI/ScoreBoard/NewHighScore/NewSCORE").color.a);
        Assert.Equal("", Get<Text>("OverlayUI/ScoreBoard/NewHighScore/NewSCORE").text);
        Assert.Equal(0f, Get<Image>("OverlayUI/ScoreBoard").color.a);
        Assert.Empty(Engine.errors);

        // The build tutorial's goal does not qualify either.
        Load("TutorialBuildPhase");
        Assert.False(Get<GoalTEST>("Goal").DidIWin());
    }

    [Fact]
    public void ShowScoresMakesEveryRowTextOpaqueAfterHideScores()
    {
        Load("Level_1");
        bloodUITest board = Get<bloodUITest>("OverlayUI");
        // Ten rows of four Text children each, 40 in all.
        Text[] texts = Enumerable.Range(1, 10).SelectMany(i => Find("OverlayUI/ScoreBoard/Row" + i).GetComponentsInChildren<Text>()).ToArray();
        Assert.Equal(40, texts.Length);
        board.HideScores();
        Assert.All(texts, text => Assert.Equal(0f, text.color.a));
        board.ShowScores();
        Assert.All(texts, text => Assert.Equal(1f, text.color.a));
    }

    [Fact]
    public void CancelWhileTheNameIsEnteredNeitherPausesNorRestarts()
    {
        Load("Level_1");
        RunToGoal();
        Assert.True(Get<bloodUITest>("OverlayUI").addNewHighScore);
        Vector3 atGoal = Find("Rhea").transform.position;
        // With name entry active, Cancel neither pauses, stops time nor restarts: the run stays
        // complete, in first person, with Rhea still at the goal.
        Input.Press("Cancel");
        Wait(0.5f);
        Assert.False(Manager.pause);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Manager.haveCompleted);
        Assert.True(Manager.firstPerson);
        Assert.Equal(atGoal, Find("Rhea").transform.position);
    }
}
