using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The arena (four hired mercenaries against the arena's enemies, its result screens, back to town) and
// the plunder battle (orcs of the lineup summoned onto the ground against the villagers, its end on the
// world map). Nothing in the game leads to either, so the host's load starts them.
public class ArenaPlunderTests : HostTest
{
    private const string Model = "1,3,1,1,1,5,2,1,-1,0,0,-1,0,0,-1,0,0,1,-1,0,0,-1,0,0,-1,0,0";
    private static readonly string[] Names = { "Kjell", "Liv", "Magnus", "Nora" };

    /// <summary>A player past the tutorial with four mercenaries of the given condition (of 500) and level
    /// (3 unless given), a sword and shield, a two-handed sword, a crossbow and a mage.</summary>
    private void Hired(int condition, int level = 3)
    {
        int[] classes = { 0, 2, 4, 5 };
        string[] keys = { "IsNowTutorial", "0", "NowStayHomeNum", "8",
            "IsHaveSlave", "1,1,1,1,0,0,0,0,0,0,0,0", "SlaveName", "10,11,12,13,-1,-1,-1,-1,-1,-1,-1,-1" };
        for (int i = 0; i < 4; i++)
        {
            keys = keys.Concat(new[] { "SlaveStateData" + i, "0," + level + "," + classes[i] + "," + condition + ",0,9,9,9,9,9,0,0,0,0,0,0,0",
                "SlaveModelData" + i, Model }).ToArray();
        }
        SavedPlayer(keys);
        GameHost.Boot();
        UnityEngine.Random.InitState(7);
    }

    /// <summary>A player past the tutorial with the new player's plunder lineup (the seeds): the corpse
    /// keeper, the priest and the slaughterer.</summary>
    private void PastTutorial()
    {
        SavedPlayer("IsNowTutorial", "0", "NowStayHomeNum", "8");
        GameHost.Boot();
        UnityEngine.Random.InitState(7);
    }

    private string ToArena()
    {
        return Run("touch Door_Town", "wait 4", "load Scene_ArenaManager", "wait 1");
    }

    /// <summary>Runs the battle until the condition holds (at most the given seconds); returns what was printed.</summary>
    private string Until(Func<bool> done, int seconds)
    {
        string shown = "";
        for (int i = 0; i < seconds && !done(); i += 2) shown += Run("wait 2");
        return shown;
    }

    private static ArenaManager Arena { get { return Single.Instance.arenaManager; } }
    private static bool ArenaEnded { get { return Arena.imgBigText2DSprite.sprite2D != null; } }
    private static Plunder_BattleManager Plunder { get { return Single.Instance.plunder_BattleManager; } }

    [Fact]
    public void FourHiredMercenariesWinTheArenaTheResultIsShownAndTheyGoBackToTown()
    {
        Hired(500);
        int[] startHP = Enumerable.Range(0, 4).Select(i => GM.slaveBattleData[i][8]).ToArray();
        string entered = ToArena();
        UnitBattleAction[] enemies = Single.Instance.battleManager.enemyBattleAction;
        Vector3 startPos = Single.Instance.battleManager.slaveBattleAction[0].tr.position;

        Until(() => ArenaEnded, 120);
        string result = Run("wait 6", "show ArenaManager");

        Assert.Contains("scene loaded: Map_Arena0 (additive)", entered);
        Assert.Equal(new Vector3(-6f, 0f, -5f), startPos);
        Assert.Equal(new[] { 3, 3, 4, 4 }, enemies.Take(4).Select(e => e.myLevel));
        Assert.Equal(new[] { 0, 2, 4, 5 }, enemies.Take(4).Select(e => e.myClass));
        Assert.All(enemies.Take(4), e => Assert.False(e.isLive));
        Assert.Contains("imgBigText2DSprite: UIImg_Victory", result);
        for (int i = 0; i < 4; i++)
        {
            Assert.Contains("geSlaveNameLabel" + i + ": " + Names[i], result);
            Assert.Contains("geSTNameLevelLabel" + i + ": LV 3  " + Names[i], result);
            Assert.Contains("geSlaveInfoObj" + i + "/geSlaveAgoHPSlider" + i + ": 100%", result);
        }
        Assert.DoesNotContain("geSlaveInfoObj4", result);
        Assert.True(Single.Instance.battleManager.toDamage.Sum() >= enemies.Take(4).Sum(e => e.myBattleData[7]));
        // The HP the mercenaries lost stays in their battle values.
        Assert.True(Enumerable.Range(0, 4).Sum(i => GM.slaveBattleData[i][8]) < startHP.Sum());

        Run("tap ArenaManager.BattleStatistics");
        Assert.Equal(Vector3.zero, Arena.geStatisticsObjTR.localPosition);
        Assert.NotEqual(Vector3.zero, Arena.gameEndSlaveInfoObjTR.localPosition);
        Run("tap ArenaManager.GoGameEnd");
        Assert.Equal(Vector3.zero, Arena.gameEndSlaveInfoObjTR.localPosition);
        string town = Run("tap ArenaManager.GoTown", "wait 4");
        Assert.Contains("scene loaded: Scene_Town", town);
        Assert.Equal(1, GM.nowSceneNum);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void WhenEveryMercenaryFallsTheArenaIsLost()
    {
        Hired(5, 1);
        ToArena();

        Until(() => ArenaEnded, 120);
        string result = Run("wait 6", "show ArenaManager");

        Assert.Contains("imgBigText2DSprite: UIImg_Defeat", result);
        Assert.DoesNotContain(Single.Instance.battleManager.slaveBattleAction.Take(4), s => s.isLive);
        Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(0, GM.slaveBattleData[i][8]));
        Assert.Contains("geSlaveInfoObj0/geSlaveNowHPSlider0: 0%", result);
        Assert.True(Arena.geSlaveDieIconObj[0].activeSelf);
        Assert.Contains("scene loaded: Scene_Town", Run("tap ArenaManager.GoTown", "wait 4"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ArenaUnitsMoveAtTheSpeedOfTheirClass()
    {
        Hired(500);
        Single.Instance.gameData.baseMoveSpeed[0] = 7f;
        ToArena();

        // Slot 0 on both sides is the sword and shield class.
        Assert.Equal(7f, Single.Instance.battleManager.slaveBattleAction[0].nvAgent.speed);
        Assert.Equal(7f, Single.Instance.battleManager.enemyBattleAction[0].nvAgent.speed);
    }

    [Fact]
    public void TheArenaIsABattleTypeOfItsOwnAndNotThePlunders()
    {
        Hired(500);
        ToArena();

        Assert.Equal(PlayerData.Enum.BattleStyle.ARENA, GM.nowBattleType);
        Assert.NotEqual(0, GM.nowBattleType);
        Assert.Equal(100f, Single.Instance.battleManager.searchRange);

        Run("load " + Scenes.PlunderScene, "wait 3");
        Assert.Equal(0, GM.nowBattleType);
    }

    [Fact]
    public void OrcsSummonedByTappingTheGroundFightEveryVillagerDownAndTheWorldMapOpens()
    {
        PastTutorial();
        string entered = Run("load " + Scenes.PlunderScene, "wait 3", "show Plunder_BattleUIManager");

        // Button 0 holds the last slot of the lineup; after each summon the last button left is chosen.
        Run("tap Plunder_BattleUIManager.SummonCall 0", "touch 0 -8");
        Vector3 summonedAt = Plunder.orcActions[2].tr.position;
        Run("touch 2 -8", "touch -2 -8");
        NPCAction[] villagers = Plunder.npcActions;
        string ended = Until(() => GM.isNowWorldMapOpen, 150);

        Assert.Contains("scene loaded: Plunder001 (additive)", entered);
        Assert.Contains("summonLevel_Label0: 1", entered);
        Assert.DoesNotContain("summonFame_Label0", entered);
        Assert.Equal(new Vector3(0f, 0f, -8f), summonedAt);
        Assert.All(Plunder.orcActions.Take(3), o => Assert.True(o.isFightReady));
        Assert.Equal(new[] { 1, 16 }, Plunder.orcActions[1].mySkillNum);
        Assert.Equal(6, villagers.Length);
        Assert.All(villagers, v => Assert.False(v.isLive));
        Assert.Contains("message: Plunder: Victory! No defender is left standing.", ended);
        // The orcs cast their skills: the start effect shows, and the slaughterer's war stomp hits.
        Func<string, bool> shown = name => EngineLoop.AllObjects().Any(g => g.name == name && g.transform.position != new Vector3(500f, 0.1f, 500f));
        Assert.True(shown("skillStartEff_O(Clone)"));
        Assert.True(shown("skillEffOrigne5(Clone)"));
        Assert.False(GM.isBattleEnding);

        Assert.Contains("scene loaded: Scene_HomeManager", Run("tap UI_WorldMap.GotoHome", "wait 4"));
        Assert.False(GM.isNowWorldMapOpen);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void OnlyAChosenOrcIsSummonedAndChoosingItAgainLetsItGo()
    {
        PastTutorial();
        Run("load " + Scenes.PlunderScene, "wait 3");
        Plunder_BattleUIManager ui = Single.Instance.plunder_BattleUIManager;

        Run("touch 0 -8", "tap Plunder_BattleUIManager.SummonCall 1");
        Assert.NotNull(GameObject.FindGameObjectWithTag("SummonArea"));
        Run("tap Plunder_BattleUIManager.SummonCall 1", "touch 0 -8", "wait 2");
        Assert.Null(GameObject.FindGameObjectWithTag("SummonArea"));
        Assert.DoesNotContain(Plunder.orcActions.Take(3), o => o.isFightReady);

        string chosen = Run("tap Plunder_BattleUIManager.SummonCall 1", "touch 4 -6", "show Plunder_BattleUIManager");
        // Button 1 is the lineup's second slot (the priest); of the two buttons left the last is chosen.
        Assert.Equal(new Vector3(4f, 0f, -6f), Plunder.orcActions[1].tr.position);
        Run("wait 1");
        Assert.True(Plunder.orcActions[1].isFightReady);
        Assert.False(Plunder.orcActions[0].isFightReady);
        Assert.False(Plunder.orcActions[2].isFightReady);
        Assert.DoesNotContain("summonLevel_Label2", chosen);
        Assert.Contains("summonLevel_Label1: 1", chosen);
        Assert.True(ui.summonSelect_Sprites[1].gameObject.activeSelf);
        Assert.False(ui.summonSelect_Sprites[0].gameObject.activeSelf);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ANewCharactersSaveOffersThreeOrcsToSummon()
    {
        GameHost.Boot();
        Run("tap SceneSC_ChaCreat.ChaMakeConfirm", "type SceneSC_ChaCreat.nameInputLabel Kim", "tap SceneSC_ChaCreat.ChaMakeYes", "wait 4");

        string offered = Run("load " + Scenes.PlunderScene, "wait 3", "show Plunder_BattleUIManager");
        // Button 0 holds the last orc of the lineup.
        string[] icons = Single.Instance.plunder_BattleUIManager.summonOrcIcon_Sprites.Take(3).Select(s => s.spriteName).ToArray();
        Run("tap Plunder_BattleUIManager.SummonCall 0", "touch 0 -8", "wait 1");

        Assert.Equal(new[] { "7", "6", "5" }, icons);
        Assert.Contains("summonLevel_Label2: 1", offered);
        Assert.DoesNotContain("summonLevel_Label3", offered);
        Assert.True(Plunder.orcActions[2].isFightReady);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TheStaffOfThePriestHurtsTheVillagers()
    {
        PastTutorial();
        Run("load " + Scenes.PlunderScene, "wait 3");

        // Button 1 is the priest, whose staff shot reaches a fleeing villager before its chain lightning does.
        Run("tap Plunder_BattleUIManager.SummonCall 1", "touch 0 -8", "wait 11");
        Assert.Contains(Plunder.npcActions, v => v.nowHP < v.maxHP);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void APriestWhoseHealWaitsForItsNextSwingHealsOnceAndFightsOn()
    {
        PastTutorial();
        Single.Instance.gameData.skillData[1][8] = 1;
        Run("load " + Scenes.PlunderScene, "wait 3", "tap Plunder_BattleUIManager.SummonCall 1", "touch 0 -8", "wait 2");
        OrcAction priest = Plunder.orcActions[1];
        priest.HitCall(priest.maxHP / 2);

        Until(() => GM.isNowWorldMapOpen, 60);
        Assert.Equal(priest.maxHP, priest.nowHP);
        Assert.All(Plunder.npcActions, v => Assert.False(v.isLive));
        Assert.Empty(EngineLoop.Errors);
    }
}
