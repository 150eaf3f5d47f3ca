using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The defense battle: a stage chosen on the world map, the waves against the mercenaries, loot,
// gold and experience, the end of the battle won or lost, the best wave, the next round and home.
public class DefenseTests : HostTest
{
    private const string Model = "1,3,1,1,1,5,2,1,-1,0,0,-1,0,0,-1,0,0,1,-1,0,0,-1,0,0,-1,0,0";
    // A mage with a wand and the chain lightning book, a healer with a staff and the heal book.
    private const string Mage = "1,3,0,500,0,9,9,9,9,9,0,0,240,0,1163,0,0";
    private const string Healer = "1,3,0,500,0,9,9,9,9,9,0,0,230,0,1100,0,0";
    // A helper as the town offers one at its weakest: grade 0, level 1, each stat 5, no gear.
    private const string Fresh = "0,1,0,500,0,5,5,5,5,5,0,0,0,0,0,0,0";

    private static Defense_BattleManager Battle { get { return Single.Instance.defense_BattleManager; } }
    private static Defense_BattleUIManager BattleUI { get { return Single.Instance.defense_BattleUIManager; } }

    /// <summary>A player past the tutorial, the inventory empty, with these mercenaries hired walks into the town, picks
    /// the first stage of the first kingdom on the world map and goes to the battle.</summary>
    private string ToBattle(string[] mercenaries, params string[] more)
    {
        Hired(mercenaries, more);
        return ToStage(0);
    }

    private void Hired(string[] mercenaries, params string[] more)
    {
        string[] keys = { "IsNowTutorial", "0", "NowStayHomeNum", "8",
            "PCInvenItemID", string.Join(",", Enumerable.Repeat("-1", 100)), "PCInvenItemNum", string.Join(",", Enumerable.Repeat("0", 100)),
            "IsHaveSlave", string.Join(",", Enumerable.Range(0, 12).Select(i => i < mercenaries.Length ? "1" : "0")),
            "SlaveName", string.Join(",", Enumerable.Range(0, 12).Select(i => i < mercenaries.Length ? (i + 10).ToString() : "-1")) };
        for (int i = 0; i < mercenaries.Length; i++)
        {
            keys = keys.Concat(new[] { "SlaveStateData" + i, mercenaries[i], "SlaveModelData" + i, Model }).ToArray();
        }
        SavedPlayer(keys.Concat(more).ToArray());
        GameHost.Boot();
    }

    private string ToStage(int stage)
    {
        UnityEngine.Random.InitState(11);
        return Run("touch Door_Town", "wait 4", "tap TownManager.WorldMapOpen", "tap UI_WorldMap.AreaSelectCall 0",
            "tap UI_WorldMap.StageSelectCall " + stage, "tap UI_WorldMap.DefenseStartCall", "wait 4");
    }

    /// <summary>Runs the battle until the condition holds (at most the given seconds); returns what was printed.</summary>
    private string Until(Func<bool> done, int seconds)
    {
        string shown = "";
        for (int i = 0; i < seconds && !done(); i += 2) shown += Run("wait 2");
        return shown;
    }

    private static bool Ended { get { return BattleUI.imgBigText2DSprite.sprite2D != null; } }

    private static int[] Saved(string key)
    {
        return SPrefs.GetString(key).Split(',').Select(int.Parse).ToArray();
    }

    [Fact]
    public void AutoBattleWinsAShortStageWithLootGoldAndExperienceTheNextRoundStartsAndThePlayerGoesHome()
    {
        string entered = ToBattle(new[] { Mage, Healer }, "BossFirstKillNum", "1");
        Assert.Contains("scene loaded: Defense1 (additive)", entered);
        Assert.Equal(new Vector3(-11f, 0f, 4f), Battle.mercenaryObj[0].transform.position);

        Run("tap Defense_BattleUIManager.AutoBattlOnOff", "tap Defense_BattleUIManager.WaveStartCall", "wait 20");
        string fighting = Run("show Defense_BattleUIManager");
        string ownDps = Run("tap Defense_BattleUIManager.MercenaryDpsOnOff", "wait 2", "show MercenaryAction");
        string levels = Run("tap Defense_BattleUIManager.MercenaryDpsOnOff", "show MercenaryAction");
        Until(() => Ended, 200);
        string won = Run("wait 2", "show Defense_BattleUIManager");

        Assert.Contains("mainDpsLabel: ", fighting);
        Assert.DoesNotContain("mainDpsLabel: 0", fighting);
        Assert.DoesNotContain("Level_Label: LV", ownDps);
        Assert.Contains("Level_Label: LV 3", levels);
        Assert.Contains("imgBigText2DSprite: ImgText_Clear", won);
        Assert.Contains("countMessageLabel: The next round starts in", won);
        Assert.True(GM.GetHaveGold() > 0);
        Assert.True(GM.GetPCLevel() > 1);
        Assert.Contains(GM.inventoryAction.haveItemID, id => new[] { 20, 21, 31, 37, 1001, 1002, 1013 }.Contains(id));
        Assert.Equal(1, Saved("BestWaveAtArea")[1]);
        Assert.Equal(495, Saved("SlaveStateData0")[3]);
        Assert.Equal(1, SPrefs.GetInt("BossNowKillNum"));

        string next = Run("wait 20");
        Assert.Contains("scene loaded: Scene_D_BattleManager", next);
        Assert.True(BattleUI.isNowAutoBattleOn);
        Assert.True(Battle.isNowBattle);
        Assert.False(GM.isNowDefenseRestart);

        Assert.Contains("scene loaded: Scene_HomeManager", Run("tap UI_WorldMap.GotoHome", "wait 4"));
        Assert.False(GM.isNowBattle);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void OnAFirstTryOneFreshHelperBeatsTheBossAutoBattleIsRefusedTheBoxesArePickedByHandAndTheNextStageOpens()
    {
        string entered = ToBattle(new[] { Fresh }, "IsStoryStep", "0,0,1,0,0");

        string refused = Run("tap Defense_BattleUIManager.AutoBattlOnOff", "tap Defense_BattleUIManager.WaveStartCall");
        Until(() => BattleUI.GetActiveBox() != null, 60);
        TreasureBoxAction box = BattleUI.GetActiveBox();
        Run("touch " + box.name, "wait 10");
        Until(() => Ended, 200);
        string won = Run("wait 2", "show Defense_BattleUIManager");

        Assert.Contains("guide: Call the first wave when your mercenaries stand ready around the crystal.", entered);
        Assert.Contains("message: Notice: Auto battle works only on a stage whose boss you have beaten.", refused);
        Assert.Contains(GM.inventoryAction.haveItemID, id => new[] { 20, 21, 31, 37, 1001, 1002, 1013 }.Contains(id));
        Assert.Contains("countMessageLabel: Going home in", won);
        Assert.Equal(1, SPrefs.GetInt("BossFirstKillNum"));
        Assert.Equal(1, SPrefs.GetInt("BossNowKillNum"));
        Assert.True(GM.GetHaveGold() > 0);
        Assert.True(GM.GetPCLevel() > 1);
        Assert.Contains("scene loaded: Scene_HomeManager", Run("wait 16"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void LosingTheCrystalEndsTheBattleAsLostAndTheArmyGoesHome()
    {
        ToBattle(new[] { Mage, Healer }, "BossFirstKillNum", "1");
        Run("tap Defense_BattleUIManager.WaveStartCall", "wait 10");

        Battle.cristalAction.HitCall(1000000);
        string lost = Run("wait 7", "show Defense_BattleUIManager");

        Assert.False(Battle.cristalAction.gameObject.activeSelf);
        Assert.Contains("imgBigText2DSprite: ImgText_Defeat", lost);
        Assert.Contains("countMessageLabel: Going home in", lost);
        Assert.Contains("scene loaded: Scene_HomeManager", Run("wait 16"));
        Assert.False(GM.isNowBattle);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void WhenEveryMercenaryFallsTheBattleIsLost()
    {
        // The fifth stage's enemies strike through a level-1 mercenary's defence.
        string weak = "1,1,0,500,0,9,9,9,9,9,0,0,240,0,0,0,0";
        Hired(new[] { weak, weak }, "BossFirstKillNum", "5");
        ToStage(4);

        Run("tap Defense_BattleUIManager.WaveStartCall");
        Until(() => Ended, 120);

        Assert.Contains("imgBigText2DSprite: ImgText_Defeat", Run("wait 2", "show Defense_BattleUIManager"));
        Assert.DoesNotContain(Battle.mercenaryAction, m => m != null && m.isLive);
        Assert.Contains("scene loaded: Scene_HomeManager", Run("wait 16"));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void WithoutAMercenaryFitToFightNoBattleStarts(int hired)
    {
        string refused = ToBattle(Enumerable.Repeat("1,3,0,140,0,9,9,9,9,9,0,0,240,0,0,0,0", hired).ToArray(), "BossFirstKillNum", "1");

        Assert.Contains("message: No mercenary: No mercenary is fit to fight. Hire one, or let them rest in the camp.", refused);
        Assert.DoesNotContain("Scene_D_BattleManager", refused);
        Assert.Equal(1, GM.nowSceneNum);
    }

    [Fact]
    public void TheBackKeyInABattleAsksToGiveUpAndYesGoesHome()
    {
        ToBattle(new[] { Mage }, "BossFirstKillNum", "1");

        Assert.Contains("question: Give up this battle and go home?", Run("key Escape", "wait 1"));
        Assert.Contains("scene loaded: Scene_HomeManager", Run("tap UI_Question.Q_Yes", "wait 4"));
        Assert.False(GM.isNowBattle);
    }

    [Fact]
    public void AGradeFiveBoxGivesGradedGear()
    {
        Hired(new[] { Mage, Healer }, "BossFirstKillNum", "1");
        // No grade stops a box of this stage: every graded box rises to the top, and the boss
        // always leaves a graded one.
        for (int col = 8; col <= 12; col++) Single.Instance.gameData.defenseItemDropInfo[1][col] = 0;
        ToStage(0);

        Run("tap Defense_BattleUIManager.AutoBattlOnOff", "tap Defense_BattleUIManager.WaveStartCall");
        Until(() => Ended, 200);
        Run("wait 10");

        int gear = GM.inventoryAction.haveItemID.First(id => id > 9999999);
        Assert.Contains(gear / 100000, new[] { 200, 240, 250 });
        Assert.InRange(gear / 100 % 1000, 100, 199);
        Assert.Empty(EngineLoop.Errors);
    }

    [Theory]
    [InlineData("0", 1)]
    [InlineData("0,5", 5)]
    public void TheBestWaveIsSavedWhenBeatenAndKeptWhenNot(string saved, int best)
    {
        ToBattle(new[] { Mage, Healer }, "BossFirstKillNum", "1", "BestWaveAtArea", saved);

        Run("tap Defense_BattleUIManager.AutoBattlOnOff", "tap Defense_BattleUIManager.WaveStartCall");
        Until(() => Battle.waveNum == 2, 120);

        Assert.Equal(best, Saved("BestWaveAtArea")[1]);
        Assert.Equal(best, GM.bestWaveAtArea[1]);
    }

    [Fact]
    public void InBattleAQuickSlotPotionHealsAMercenaryAndAutoBattleDrinksThemItself()
    {
        string hardy = "1,1,0,500,0,9,9,14,9,9,0,0,240,0,0,0,0";
        Hired(new[] { hardy, hardy }, "BossFirstKillNum", "5",
            "QuickSlotHaveItemID", "1002,0,0,0,0,0,0,0", "QuickSlotHaveItemNum", "5,0,0,0,0,0,0,0");
        ToStage(4);
        Run("tap Defense_BattleUIManager.WaveStartCall");
        Until(() => Battle.mercenaryAction.Any(m => m != null && m.nowHP < m.maxHP * 0.6f), 60);

        // The potion heals 60 % of a life at once, far more than the enemies take in a tenth of a second.
        Run("tap UI_QuickSlot.SlotTouch 0");
        bool healed = false;
        for (int i = 0; i < 20; i++)
        {
            int[] hp = Battle.mercenaryAction.Take(2).Select(m => m.nowHP).ToArray();
            Run("wait 0.1");
            healed |= Battle.mercenaryAction.Take(2).Where((m, k) => m.nowHP > hp[k] + m.maxHP / 3).Any();
        }

        Assert.Equal(4, GM.ui_quickSlot.haveItemNum[0]);
        Assert.True(healed);

        Run("tap Defense_BattleUIManager.AutoBattlOnOff", "wait 20");
        Assert.True(GM.ui_quickSlot.haveItemNum[0] < 4);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void FastShotCastAgainWhileItLastsAddsItsSpeedOnce()
    {
        // A crossbow mercenary with the fast shot book: 1.5 attack speed for 150 s, cast every 10 s.
        Hired(new[] { "1,3,0,500,0,9,9,9,9,9,0,0,240,0,1132,0,0" }, "BossFirstKillNum", "1");
        Single.Instance.gameData.itemData[240][3] = 22;
        ToStage(0);

        Run("tap Defense_BattleUIManager.AutoBattlOnOff", "tap Defense_BattleUIManager.WaveStartCall", "wait 40");

        Assert.Equal(1f + 1.5f, Battle.mercenaryAction[0].attackSpeed);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AMercenaryRevivedByItsRingWearsItsShieldOnItself()
    {
        Hired(new[] { "1,10,0,500,0,30,30,30,30,30,0,0,240,0,0,0,0", "1,1,0,150,0,9,9,9,9,9,0,0,240,0,0,0,0" }, "BossFirstKillNum", "5");
        // The weak second wears the revival ring (754), a ring without stats: it stands up again where it fell.
        GM.slaveStateData[1][13] = 754;
        Single.Instance.gameData.itemData[754] = new int[24];
        ToStage(4);
        MercenaryAction fallen = Battle.mercenaryAction[1];

        Run("tap Defense_BattleUIManager.WaveStartCall");
        Until(() => Battle.mercenaryAction[1] != fallen, 60);

        Transform revived = Battle.mercenaryObj[1].transform;
        Assert.True(Battle.mercenaryAction[1].isLive);
        Assert.NotEqual(Vector3.zero, revived.position);
        Assert.Equal(revived.position + new Vector3(0f, 1f, 0f), revived.Find("pcSkillEff_O3(Clone)").position);
    }

    [Fact]
    public void AnAttackBuffEndsWithoutLoweringAMercenaryThatWasDownWhenItWasCast()
    {
        Hired(new[] { Mage, Healer, Healer }, "BossFirstKillNum", "1",
            "QuickSlotHaveItemID", "1020,0,0,0,0,0,0,0", "QuickSlotHaveItemNum", "1,0,0,0,0,0,0,0");
        // Endless waves outlast the scroll's three minutes.
        Run("tap UI_WorldMap.InfinityWaveSelectCall");
        ToStage(0);
        Run("tap Defense_BattleUIManager.WaveStartCall", "wait 10");
        MercenaryAction fallen = Battle.mercenaryAction[2];
        int[] damage = { Battle.mercenaryAction[0].nowDamage, fallen.nowDamage };
        fallen.HitCall(1000000, 0);

        Run("wait 1", "tap UI_QuickSlot.SlotTouch 0", "wait 5");
        Assert.True(Battle.mercenaryAction[0].nowDamage > damage[0]);
        Run("wait 180");

        Assert.True(Battle.isNowBattle);
        Assert.Equal(damage, new[] { Battle.mercenaryAction[0].nowDamage, fallen.nowDamage });
    }

    [Fact]
    public void PausedTheBattleStandsStillUntilItPlaysOn()
    {
        ToBattle(new[] { Mage, Healer }, "BossFirstKillNum", "1");
        Run("tap Defense_BattleUIManager.WaveStartCall", "wait 8");

        Run("tap Defense_BattleUIManager.WaveStartCall");
        Vector3 paused = Battle.mercenaryObj[0].transform.position;
        ulong damage = BattleUI.mercenaryTotalDamage[0] + BattleUI.mercenaryTotalDamage[1];
        Run("wait 5");

        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(paused, Battle.mercenaryObj[0].transform.position);
        Assert.Equal(damage, BattleUI.mercenaryTotalDamage[0] + BattleUI.mercenaryTotalDamage[1]);

        Run("tap Defense_BattleUIManager.RePlay", "wait 5");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(BattleUI.mercenaryTotalDamage[0] + BattleUI.mercenaryTotalDamage[1] > damage);
    }

    [Fact]
    public void AMercenaryTappedIsSentToTheTappedGroundAndTappedAgainLetGo()
    {
        ToBattle(new[] { Mage, Healer }, "BossFirstKillNum", "1");

        Run("touch Mercenary1", "touch 4 8", "wait 4");
        Assert.InRange(Vector3.Distance(new Vector3(4f, 0f, 8f), Battle.mercenaryObj[1].transform.position), 0f, 1f);

        Run("touch Mercenary1", "touch 2 -6", "wait 4");
        Assert.False(GM.isNowMercenaryMoveSelect);
        Assert.InRange(Vector3.Distance(new Vector3(4f, 0f, 8f), Battle.mercenaryObj[1].transform.position), 0f, 1f);
        Assert.InRange(Vector3.Distance(new Vector3(2f, 0f, -6f), GM.playerCharacter.transform.position), 0f, 2f);
    }

    [Fact]
    public void TheCurseAmuletSlowsAnEnemyOnceAndAStunnedBossIsImmuneFromItsFourthStunOn()
    {
        // The strongest curse amulet: an enemy whose target is under half its life is cursed.
        string weak = "1,1,0,500,0,9,9,9,9,9,0,0,240,0,0,0,0";
        Hired(new[] { weak, weak }, "BossFirstKillNum", "5", "ChaEquipItemID", "0,140,811,0,0,0,0,0");
        ToStage(4);
        Run("tap Defense_BattleUIManager.WaveStartCall", "wait 30");
        NPCAction[] enemies = UnityEngine.Object.FindObjectsOfType<NPCAction>();
        Assert.Contains(enemies, enemy => enemy.attackSpeed == 0.5f);
        Assert.All(enemies, enemy => Assert.True(enemy.attackSpeed >= 0.5f));

        ToBattle(new[] { Mage, Healer }, "BossFirstKillNum", "1");
        Run("tap Defense_BattleUIManager.AutoBattlOnOff", "tap Defense_BattleUIManager.WaveStartCall");
        Until(() => UnityEngine.Object.FindObjectsOfType<NPCAction>().Any(n => n.myGrade == 2 && n.isLive), 120);
        NPCAction boss = UnityEngine.Object.FindObjectsOfType<NPCAction>().First(n => n.myGrade == 2);
        for (int i = 0; i < 4; i++)
        {
            boss.BadStateBranch(1, 2);
            Run("wait 1.5");
        }
        Run("wait 3");
        Assert.True(boss.nvAgent.speed > 0f);
    }
}
