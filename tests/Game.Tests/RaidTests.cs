using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The orc raid that ends the tutorial (scene 7), and the hero's own scene.
public class RaidTests : HostTest
{
    private void RaidSaved(int step)
    {
        SavedPlayer("IsNowTutorial", "1", "TutorialStepNum", step.ToString());
        GameHost.Boot();
        // The seed is set after booting, so the raid plays out the same way every run.
        Random.InitState(3);
    }

    /// <summary>Runs the commands every half second until the text shows, for at most the seconds given.</summary>
    private string RunUntil(string text, float seconds, params string[] lines)
    {
        string shown = "";
        // t counts simulated time, so the commands run at most seconds / 0.5 times; stops once the
        // text has been shown.
        for (float t = 0f; t < seconds && !shown.Contains(text); t += 0.5f)
        {
            shown += Run(new[] { "wait 0.5" }.Concat(lines).ToArray());
        }
        return shown;
    }

    /// <summary>The save as its file holds it, without the lists of key names.</summary>
    private string[] SavedFile()
    {
        // Sorted so that two saves compare equal whatever order their keys were written in.
        return File.ReadAllLines(Path.Combine(dataDir, "PlayerPrefs.txt")).Where(line => !line.StartsWith("SPrefs")).OrderBy(line => line).ToArray();
    }

    [Fact]
    public void AGameResumedAfterTheHealsHearsTheMentorAndTheRaidStarts()
    {
        // Step 11 is the save right after the guards are healed.
        RaidSaved(11);
        Assert.True(GM.systemMessageObj.activeSelf);
        Assert.Equal("Both guards are healed. Follow Faber.", GM.systemTextLabel.text);

        string talk = Run("wait 3", "tap GameManager.TalkNext", "tap GameManager.TalkNext", "tap GameManager.TalkNext");
        string raid = RunUntil("Label: Look, the carriage from the capital!", 15, "show NPCAction");

        Assert.Contains("talk: Faber: It is. Come to the square: a carriage from the capital arrives today.", talk);
        Assert.Contains("scene loaded: E_Scene_OrcRaid", raid);
        Assert.Contains("Label: What a fine day for the market!", raid);
        Assert.Contains("Label: Look, the carriage from the capital!", raid);
        Assert.Equal(12, GM.tutorialStepNum);
        Assert.Equal(8, SPrefs.GetInt("NowStayHomeNum"));
        Assert.False(GM.isNowObjSelect);
        Assert.False(GM.systemMessageObj.activeSelf);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void SkippingTheRaidEndsTheTutorialAtTheNewHomeWhereThePlayerWalks()
    {
        RaidSaved(12);
        // The skip button shows only after the raid has been running a while.
        Run("wait 4");
        Assert.True(Single.Instance.event_OrcRaid.skipBtnObj.activeSelf);

        string shown = Run("tap Event_OrcRaid.EventSkip", "wait 3");

        Assert.Contains("scene loaded: Scene_HomeManager", shown);
        Assert.Contains("scene loaded: Scene_PCHome0 (additive)", shown);
        Assert.False(GM.isNowTutorial);
        // The save file holds each key and its value separated by a tab.
        Assert.Contains("IsNowTutorial\t0", SavedFile());
        Assert.True(GM.ui_Currency.gameObject.activeSelf);
        Run("touch 3 3", "wait 3");
        Assert.True(Vector3.Distance(GM.playerCharacter.transform.position, new Vector3(3f, 0f, 3f)) < 2f);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void RunningFromTheOrcsLeavesTheSameSaveAsSkipping()
    {
        RaidSaved(12);
        Run("wait 4", "tap Event_OrcRaid.EventSkip", "wait 3");
        string[] skipped = SavedFile();

        RaidSaved(12);
        Event_OrcRaid raid = Single.Instance.event_OrcRaid;
        // Waits at most 180 s for the raid to reach the mentor's talk.
        string talk = RunUntil("talk: Faber: They came for me", 180);
        Assert.All(raid.npcAction, townsfolk => Assert.False(townsfolk.isLive));
        talk += Run("tap GameManager.TalkNext", "tap GameManager.TalkNext", "tap GameManager.TalkNext", "tap GameManager.TalkNext");
        Assert.Contains("talk: Faber: Go! Now!", talk);

        string run = Run("tap GameManager.TalkNext", "wait 2");
        Assert.False(GM.isNowTutorial);
        // After the last TalkNext the player runs left, past x = -2.
        Assert.True(GM.playerCharacter.transform.position.x < -2f);
        run += Run("wait 4");

        Assert.Contains("scene loaded: Scene_PCHome0 (additive)", run);
        // Running away must leave the skip path's save line for line.
        Assert.Equal(skipped, SavedFile());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TheHeroOfItsOwnSceneKillsTheMonstersNearestFirst()
    {
        SavedPlayer("IsNowTutorial", "0", "NowStayHomeNum", "8");
        GameHost.Boot();

        string shown = Run("load " + Scenes.HeroScene, "wait 2", "show MonAction");
        // Sorted by name, so the HP values line up with Monster1 to Monster3.
        MonAction[] monsters = Object.FindObjectsOfType<MonAction>().OrderBy(mon => mon.name).ToArray();
        Assert.Contains("scene loaded: Scene_Hero", shown);
        Assert.Contains("Monster3/myHPBar: 60%", shown);
        Assert.Equal(new ulong[] { 100, 100, 60 }, monsters.Select(mon => mon.nowHP));

        Run("wait 20");

        Assert.All(monsters, mon => Assert.True(mon.isDie && mon.nowHP == 0));
        Assert.Null(Object.FindObjectOfType<HeroAction>().targetMon);
        Assert.Empty(EngineLoop.Errors);
    }
}
