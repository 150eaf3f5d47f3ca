using System;
using System.IO;
using UnityEngine;

/// <summary>Runs the game through the host with its save in a temporary GAME_DATA_DIR.</summary>
public abstract class HostTest : IDisposable
{
    protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    private readonly StringWriter output = new StringWriter();

    protected HostTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        GameHost.Out = output;
    }

    public void Dispose()
    {
        GameHost.Out = Console.Out;
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
        if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
    }

    /// <summary>Writes a save before the boot: key, value, key, value, ...</summary>
    protected void Saved(params string[] keysAndValues)
    {
        Directory.CreateDirectory(dataDir);
        string text = "";
        for (int i = 0; i + 1 < keysAndValues.Length; i += 2) text += keysAndValues[i] + "\t" + keysAndValues[i + 1] + "\n";
        File.WriteAllText(Path.Combine(dataDir, "PlayerPrefs.txt"), text);
    }

    /// <summary>A created character with the given extra keys.</summary>
    protected void SavedPlayer(params string[] keysAndValues)
    {
        string[] player = { "ChaName", "Bo", "PlayerCharacterGender", "1", "ChaEquipItemID", "0,140,0,0,0,0,0,0",
            "PlayerCharacterModeling", "1,23,1,1,1,3,2,1,-1,0,0,-1,0,0,-1,0,0,1,-1,0,0,-1,0,0,-1,0,0" };
        string[] all = new string[player.Length + keysAndValues.Length];
        player.CopyTo(all, 0);
        keysAndValues.CopyTo(all, player.Length);
        Saved(all);
    }

    protected string Run(params string[] lines)
    {
        output.GetStringBuilder().Clear();
        foreach (string line in lines) GameHost.Execute(line);
        return output.ToString();
    }

    protected static GameManager GM { get { return Single.Instance.gameManager; } }
}
