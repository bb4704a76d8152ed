/*
 * Checks scene flow driven by GameManager and the build canvas: the campaign from the menu through
 * the tutorial and its levels to the credits, level select with next and previous, the ends of
 * PrevLevel, returning to the menu from the build phase or the credits, and that only one
 * GameManager survives scene loads. Each step calls a handler and waits two frames so the load has
 * finished and Start has run before the active scene is checked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class FlowTests : Game
{
    /// <summary>
    /// Looked up afresh on each use because every scene load brings a new BuildCanvas.
    /// </summary>
    static BuildingUIScript Build { get { return Get<BuildingUIScript>("BuildCanvas"); } }

    /// <summary>
    /// Used where position in build order matters rather than the scene's name.
    /// </summary>
    static int ActiveIndex { get { return SceneManager.GetActiveScene().buildIndex; } }

    [Fact]
    public void CampaignStartsAtTheTutorialFollowsItsLevelsAndEndsAtTheCredits()
    {
        Load("Menu");
        Get<MenuButtons>("Menu").StartGame();
        Wait(2 * Frame);
        Assert.Equal("Tutorial3", SceneManager.GetActiveScene().name);
        Assert.True(Manager.campaign);

        // Campaign build indices after the tutorial; six NextLevel calls land on each in turn, and
        // a seventh reaches Credits at index 19, clearing campaign and resetting the level counter
        // to 0.
        foreach (int index in new[] { 3, 4, 6, 7, 10, 15 })
        {
            Build.NextLevel();
            Wait(2 * Frame);
            Assert.Equal(index, ActiveIndex);
        }
        Build.NextLevel();
        Wait(2 * Frame);
        Assert.Equal("Credits", SceneManager.GetActiveScene().name);
        Assert.Equal(19, ActiveIndex);
        Assert.False(Manager.campaign);
        Assert.Equal(0, Manager.currentcampaignlevel);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void LevelSelectOpensLevel1AndBuildButtonsStepThroughBuildOrder()
    {
        Load("Menu");
        Get<LevelButton>("Menu/LevelSelect").LoadLevel(0);
        Wait(2 * Frame);
        Assert.Equal("Level_1", SceneManager.GetActiveScene().name);

        Build.NextLevel();
        Wait(2 * Frame);
        Assert.Equal("Level_2", SceneManager.GetActiveScene().name);

        // PrevLevel steps back by build index, here to 3.
        Build.PrevLevel();
        Wait(2 * Frame);
        Assert.Equal(3, ActiveIndex);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void PrevLevelStopsAtTheMenuButStepsBackFromLevel1()
    {
        Load("Menu");
        // At the menu PrevLevel leaves the scene unchanged, while from Level_1 it steps back to
        // index 2.
        Manager.PrevLevel();
        Wait(2 * Frame);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);

        Load("Level_1");
        Build.PrevLevel();
        Wait(2 * Frame);
        Assert.Equal(2, ActiveIndex);
    }

    [Fact]
    public void MainMenuFromTheBuildPhaseLoadsTheMenuAndEndsTheCampaign()
    {
        Load("Menu");
        Get<MenuButtons>("Menu").StartGame();
        Wait(2 * Frame);

        Build.MainMenu();
        Wait(2 * Frame);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.False(Manager.campaign);
        Assert.Equal(0, Manager.currentcampaignlevel);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void CancelOnTheCreditsGoesThroughLoadingToTheMenuAndEndsTheCampaign()
    {
        Load("Menu");
        // Campaign state is set by hand so the test can show Cancel clears it.
        Manager.campaign = true;
        Manager.currentcampaignlevel = 7;
        Load("Credits");

        // Cancel goes through the Loading scene, which opens the menu about three seconds later.
        Input.Press("Cancel");
        Wait(2 * Frame);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Assert.False(Manager.campaign);
        Assert.Equal(0, Manager.currentcampaignlevel);

        Wait(3.5f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ASecondManagerRemovesItselfAndTheFirstStaysTheInstance()
    {
        Load("Menu");
        GameManager first = Manager;

        // Each scene brings its own GameManager; afterwards only one remains, and it is the
        // original instance.
        foreach (string scene in new[] { "Level_1", "Menu" })
        {
            Load(scene);
            Assert.Single(Object.FindObjectsOfType(typeof(GameManager)));
            Assert.Same(first, Manager);
        }
        Assert.Empty(Engine.errors);
    }
}
