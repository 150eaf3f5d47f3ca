using UnityEngine;

/// <summary>
/// Persistent start-up object: seeds a new player's save with the values the other scripts read
/// in their Start, holds the sound manager's object and starts the game once the start-up login is
/// over (BackEndManager; src/UI_Question.cs:105-147).
/// </summary>
public class PlayerPrefManager : MonoBehaviour
{
    /// Carries SoundManager; character creation turns it off and the scenes turn it on again
    /// (src/SceneSC_ChaCreat.cs:45, 323; src/TownManager.cs:95).
    public GameObject soundManagerObj;

    private void Awake()
    {
        Single.Instance.playerPrefManager = this;
        DontDestroyOnLoad(gameObject);
        DefaultDataSeed();
    }

    /// <summary>Writes every key a new player lacks; a saved value is never overwritten. ChaName
    /// is not seeded: it marks a created character.</summary>
    private void DefaultDataSeed()
    {
        Seed("SoundOption", "1,1");
        Seed("LanguageType", 0);
        Seed("DataLoadCount", 0);
        Seed("HaveGold", 0);
        Seed("HaveGem", 0);
        Seed("HaveFame", 0);
        Seed("PCLevel", 1);
        Seed("PCExp", "0");
        Seed("IsNowTutorial", 1);
        Seed("TutorialStepNum", 0);
        Seed("IsStoryStep", Repeat("0", 5));
        Seed("PCSkillLevel", Repeat("0", 50));
        Seed("IsHaveWorkerTop", Repeat("0", 4));
        Seed("IsHaveMerchantTop", Repeat("0", 4));
        Seed("IsHaveCommanderTop", Repeat("0", 4));
        Seed("ChaEquipItemID", Repeat("0", 8));
        Seed("NowStayHomeNum", 5);
        Seed("InventoryLevel", 5);
        // The starting items: heal potions, a water shield scroll, ashes, an axe and a cap; the
        // quick slot holds the pickaxe the tutorial's gathering step points at.
        Seed("PCInvenItemID", "1002,25,2,1013,70," + Repeat("-1", 95));
        Seed("PCInvenItemNum", "5,4,1,2,1," + Repeat("0", 95));
        Seed("QuickSlotHaveItemID", "1," + Repeat("0", 7));
        Seed("QuickSlotHaveItemNum", "1," + Repeat("0", 7));
        Seed("IsHaveSlave", Repeat("0", 12));
        Seed("IsSlaveBreakTime", Repeat("0", 12));
        Seed("SlaveName", Repeat("-1", 12));
        for (int i = 0; i < 10; i++)
        {
            Seed("StandHaveItem" + i, i < 6 ? "-1,-1,-1,-1,1" : "-1,-1,-1,-1,-1");
            Seed("LockerLevel" + i, 2);
            Seed("LockerItemID" + i, Repeat("-1", 20));
            Seed("LockerItemNum" + i, Repeat("0", 20));
            Seed("FurnaceLevel" + i, 4);
            Seed("FurnaceItemID" + i, Repeat("-1", 10));
            Seed("FurnaceItemNum" + i, Repeat("0", 10));
        }
        for (int row = 0; row < 20; row++)
        {
            // Slot 0 of the anvil's first list (row 0) and of the workbench's second (row 7) is open
            // for the tutorial's totem and small heal potion (UI_AnvilWorkbench.ListChange and SlotSelect);
            // the anvil's slot 1 (the copper sword) waits to be unlocked for its gold (state 1).
            Seed("AnvilWorkbenchListLock" + row, (row == 0 ? "2,1," : row == 7 ? "2,3," : "3,3,") + Repeat("3", 48));
        }
        // The starting plunder lineup, "orc,fame,level,grade" (Plunder_BattleManager.StageInfoSetup):
        // the corpse keeper, the priest and the slaughterer at level 1; "0" is an empty slot.
        for (int i = 0; i < 8; i++)
        {
            Seed("BattleLineUP" + i, i < 3 ? (5 + i) + ",0,1,1" : "0");
        }
        Seed("IsHealerWeapon", 0);
        Seed("BossFirstKillNum", 0);
        Seed("BossNowKillNum", 0);
        Seed("DefenseDifficulty", 0);
        Seed("ConquerLevel", 0);
        SPrefs.Save();
    }

    private static void Seed(string key, string value)
    {
        if (!SPrefs.HasKey(key))
        {
            SPrefs.SetString(key, value);
        }
    }

    private static void Seed(string key, int value)
    {
        if (!SPrefs.HasKey(key))
        {
            SPrefs.SetInt(key, value);
        }
    }

    private static string Repeat(string value, int count)
    {
        return string.Join(",", System.Linq.Enumerable.Repeat(value, count));
    }

    /// <summary>
    /// The single entry into the game: a player without a character goes to character creation
    /// (scene 0); one with a character comes back where the tutorial stood (the yard for gathering,
    /// the town, the raid), else home (scene 4).
    /// </summary>
    public void GameStart()
    {
        GameManager gameManager = Single.Instance.gameManager;
        SPrefs.Save();
        // The quick slot loads its saved items once here; no one uses the tool in hand yet.
        gameManager.ui_quickSlot.QuickSlotDataIni();
        if (!SPrefs.HasKey("ChaName"))
        {
            gameManager.SceneChange(0, false);
            return;
        }
        gameManager.PlayerDataLoad();
        gameManager.CurrencyUIRenew(0, 0);
        if (gameManager.isNowTutorial && (gameManager.tutorialStepNum == 4 || gameManager.tutorialStepNum == 5))
        {
            gameManager.SceneChange(6, true);
        }
        else if (gameManager.isNowTutorial && gameManager.tutorialStepNum >= 8 && gameManager.tutorialStepNum <= 11)
        {
            gameManager.SceneChange(1, false);
        }
        else if (gameManager.isNowTutorial && gameManager.tutorialStepNum == 12)
        {
            gameManager.SceneChange(7, false);
        }
        else
        {
            gameManager.SceneChange(4, true);
        }
    }
}
