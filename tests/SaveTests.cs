/*
 * Checks how GameManager stores high scores: saving to saveData.dat in saveFolder, reading them
 * into a freshly reset engine, refilling defaults, refusing a file of the wrong type, and the
 * score formula. Reload tests always reset the engine, point persistentDataPath back at saveFolder
 * and register scenes before loading Menu, so the new manager reads the file just written.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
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
        // Only the changed row is new; each table keeps 10 rows and row 1 keeps its default name.
        Assert.Equal(10, table.Count);
        Assert.Equal(new object[] { "ZED", 12.5f, 9, 4888f }, new object[] { table[0].name, table[0].time, table[0].used, table[0].points });
        Assert.Equal("AAA", table[1].name);
    }

    [Fact]
    public void ResetScoresRefillsEveryTableWithTenFallingRowsThatAFreshManagerLoads()
    {
        Load("Menu");
        Manager.ResetScores();

        Engine.Reset();
        Application.persistentDataPath = saveFolder;
        Scenes.Register();
        Load("Menu");
        // Each table must hold these names with times 20 to 29 in order and strictly falling
        // points.
        string[] names = { "ACE", "BIT", "CUB", "DOT", "ELK", "FOX", "GNU", "HEN", "IMP", "JAY" };
        Assert.Equal(15, Tables().Length);
        foreach (List<HighScore> table in Tables())
        {
            Assert.Equal(names, table.Select(row => row.name));
            Assert.Equal(Enumerable.Range(20, 10).Select(t => (float)t), table.Select(row => row.time));
            for (int j = 1; j < 10; j++)
                Assert.True(table[j].points < table[j - 1].points);
        }
        // The top default row is worth 2500 points, using 11 pieces.
        Assert.Equal(2500f, Manager.level01HighScoresFast[0].points, 3);
        Assert.Equal(11, Manager.level01HighScoresFast[0].used);
    }

    [Fact]
    public void ASaveHoldingAForeignTypeIsRefused()
    {
        Load("Menu");
        List<HighScore> before = Manager.level01HighScoresFast;
        using (FileStream file = File.Create(Path.Combine(saveFolder, "saveData.dat")))
        {
#pragma warning disable SYSLIB0011
            // Writes a valid serialized list of strings that is not the score data.
            new BinaryFormatter().Serialize(file, new List<string> { "ACE" });
#pragma warning restore SYSLIB0011
        }

        Assert.Throws<SerializationException>(() => Manager.Load());
        // The failed load leaves the existing table object in place.
        Assert.Same(before, Manager.level01HighScoresFast);
        // Saving overwrites the bad file, so the next load brings back the same points.
        Manager.Save();
        Manager.Load();
        Assert.Equal(before.Select(row => row.points), Manager.level01HighScoresFast.Select(row => row.points));
    }

    [Fact]
    public void CalculateScoreGives2200For25SecondsAnd10PiecesAndInfinityForNone()
    {
        Load("Menu");
        Assert.Equal(2200f, Manager.CalculateScore(25f, 10), 3);
        // Zero pieces gives positive infinity instead of an error.
        Assert.True(float.IsPositiveInfinity(Manager.CalculateScore(25f, 0)));
    }

    /// <summary>
    /// Collects every public List&lt;HighScore&gt; field of the current GameManager by reflection,
    /// in the order reflection returns them; the reset test expects 15.
    /// </summary>
    static List<HighScore>[] Tables()
    {
        return typeof(GameManager).GetFields()
            .Where(f => f.FieldType == typeof(List<HighScore>))
            .Select(f => (List<HighScore>)f.GetValue(Manager)).ToArray();
    }
}
