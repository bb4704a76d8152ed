using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : Game
{
    [Fact]
    public void ScoresSaveToTheDataFolderAndLoadIntoAFreshManager()
    {
        Load("Menu");
        Manager.level03HighScoresFast[0] = new HighScore("ZED", 12.5f, 9, 4888f);
        Manager.Save();
        Assert.True(File.Exists(Path.Combine(saveFolder, "saveData.dat")));

        Engine.Reset();
        Application.persistentDataPath = saveFolder;
        Scenes.Register();
        Load("Menu");
        List<HighScore> table = Manager.level03HighScoresFast;
        Assert.Equal(10, table.Count);
        Assert.Equal(new object[] { "ZED", 12.5f, 9, 4888f }, new object[] { table[0].name, table[0].time, table[0].used, table[0].points });
        Assert.Equal("AAA", table[1].name);
    }
}
