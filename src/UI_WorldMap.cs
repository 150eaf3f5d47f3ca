using UnityEngine;

/// <summary>
/// The world map: stage choice for the defense battle, the way to the resource yard, and the way
/// home from a battle.
/// TownManager.uiWorldMap opens it (src/TownManager.cs:592); gameManager.worldMapAction is the
/// persistent one the battle scenes read. The kingdom pages are WorldControlManager's; each
/// kingdom is a defense area whose stages are GameData.stageAtArea[area] = {defense map number,
/// first stage level, last stage level}.
/// </summary>
public class UI_WorldMap : MonoBehaviour
{
    /// The chosen defense stage runs without a wave limit (src/Defense_BattleManager.cs:181, 1363).
    public bool isNowInfinityWaveSelect;
    /// The chosen defense stage respawns enemies faster (src/Defense_BattleManager.cs:1269).
    public bool isNowFastRegenSelect;

    /// The kingdom pages (WorldMapBack0/1, kingdom names and locks).
    public WorldControlManager worldControlManager;

    // The chosen area and its stages
    public GameObject areaInfoWidgetObj;
    public UILabel areaNameLabel;
    public UILabel[] stageLevelLabel = new UILabel[5];
    public GameObject[] stageLockObj = new GameObject[5];
    public GameObject[] stageSelectFrameObj = new GameObject[5];
    public UILabel selectStageLabel;
    public GameObject infinityWaveCheckObj;
    public GameObject fastRegenCheckObj;

    private Vector3 idlePos = new Vector3(-3000f, 3000f, 0f);
    private int nowSelectArea;
    private int nowSelectLevel;

    void Start()
    {
        WorldMapIni();
    }

    /// <summary>
    /// The map closed with nothing chosen and both options off (start, and the orc raid before the
    /// player's own game begins, src/Event_OrcRaid.cs:53).
    /// </summary>
    public void WorldMapIni()
    {
        transform.localPosition = idlePos;
        areaInfoWidgetObj.SetActive(false);
        nowSelectArea = -1;
        nowSelectLevel = -1;
        isNowInfinityWaveSelect = false;
        isNowFastRegenSelect = false;
        infinityWaveCheckObj.SetActive(false);
        fastRegenCheckObj.SetActive(false);
        Single.Instance.gameManager.isNowWorldMapOpen = false;
    }

    /// <summary>
    /// Opens the map on the kingdom page of ConquerLevel. TownManager.WorldMapOpen has already
    /// stopped the player and turned selection off.
    /// </summary>
    public void WorldMapCall()
    {
        Single.Instance.soundManager.ChaSoundCall(11, false);
        Single.Instance.gameManager.isNowWorldMapOpen = true;
        transform.localPosition = Vector3.zero;
        areaInfoWidgetObj.SetActive(false);
        nowSelectArea = -1;
        nowSelectLevel = -1;
        worldControlManager.WorldControlSetting();
    }

    /// <summary>The map moved off screen with its area panel shut.</summary>
    private void Hide()
    {
        transform.localPosition = idlePos;
        areaInfoWidgetObj.SetActive(false);
        Single.Instance.gameManager.isNowWorldMapOpen = false;
    }

    public void WorldMapClose()
    {
        Hide();
        if (Single.Instance.townManager != null)
        {
            Single.Instance.townManager.WorldMapClose();
        }
    }

    /// <summary>
    /// A kingdom button: kingdoms up to ConquerLevel are open. Shows the area's five stages; those
    /// above the next unbeaten boss (BossFirstKillNum + 1) are locked, and the highest open one is
    /// chosen.
    /// </summary>
    public void AreaSelectCall(int area_num)
    {
        if (area_num > SPrefs.GetInt("ConquerLevel"))
        {
            return;
        }
        Single.Instance.soundManager.ChaSoundCall(13, false);

        nowSelectArea = area_num;
        int[] area_info = Single.Instance.gameData.stageAtArea[area_num];
        int open_level = SPrefs.GetInt("BossFirstKillNum") + 1;

        areaInfoWidgetObj.SetActive(true);
        areaNameLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][201 + area_num];
        for (int i = 0; i < 5; i++)
        {
            int level = area_info[1] + i;
            stageLevelLabel[i].text = "Lv " + level.ToString();
            stageLockObj[i].SetActive(level > open_level);
        }

        StageSelectCall((open_level < area_info[2] ? open_level : area_info[2]) - area_info[1]);
    }

    /// <summary>A stage button of the chosen area (0-4); locked stages are refused.</summary>
    public void StageSelectCall(int stage_num)
    {
        if (nowSelectArea < 0)
        {
            return;
        }
        int[] area_info = Single.Instance.gameData.stageAtArea[nowSelectArea];
        int level = area_info[1] + stage_num;
        if (level > area_info[2] || level > SPrefs.GetInt("BossFirstKillNum") + 1)
        {
            return;
        }

        nowSelectLevel = level;
        for (int i = 0; i < 5; i++)
        {
            stageSelectFrameObj[i].SetActive(i == stage_num);
        }
        selectStageLabel.text = areaNameLabel.text + " Lv " + level.ToString();
    }

    public void InfinityWaveSelectCall()
    {
        isNowInfinityWaveSelect = !isNowInfinityWaveSelect;
        infinityWaveCheckObj.SetActive(isNowInfinityWaveSelect);
    }

    public void FastRegenSelectCall()
    {
        isNowFastRegenSelect = !isNowFastRegenSelect;
        fastRegenCheckObj.SetActive(isNowFastRegenSelect);
    }

    /// <summary>Goes to the defense battle (scene 10) on the chosen area's map and stage.</summary>
    public void DefenseStartCall()
    {
        if (nowSelectLevel < 0)
        {
            return;
        }
        // As a wave is refused (Defense_BattleUIManager.WaveStartCall): no mercenary fit to fight.
        bool has_fighter = false;
        for (int i = 0; i < 12; i++)
        {
            has_fighter |= Single.Instance.gameManager.isHaveSlave[i] && Single.Instance.gameManager.GetMercenaryCondition(i) >= 0.3f;
        }
        if (!has_fighter)
        {
            Single.Instance.gameManager.BrieflyMessageCall(631, 632);
            return;
        }
        Single.Instance.gameManager.nowDefenceMapNum = Single.Instance.gameData.stageAtArea[nowSelectArea][0];
        Single.Instance.gameManager.nowDefenseBattlelevel = nowSelectLevel;

        Hide();
        Single.Instance.gameManager.SceneChange(10, true);
    }

    /// <summary>
    /// Leaves a battle for home (give up, the end of a first boss clear, or the map opened at the
    /// end of a plunder), the map closed. Called again every second by the battle's countdown; the
    /// scene change ignores the repeats.
    /// </summary>
    public void GotoHome()
    {
        Hide();
        Single.Instance.gameManager.isNowBattle = false;
        Single.Instance.gameManager.isNowAutoBattle = false;
        Single.Instance.gameManager.SceneChange(4, true);
    }

    /// <summary>Goes to the resource yard (scene 6): the pub, the golden bell and the shops.</summary>
    public void GotoResource()
    {
        Hide();
        Single.Instance.gameManager.SceneChange(6, true);
    }

    /// <summary>
    /// After a boss is beaten: once the last stage of the kingdom reached so far is cleared, the
    /// next kingdom opens (ConquerLevel, 0-19).
    /// </summary>
    public void BossKillAreaOpenCheck()
    {
        int conquer_level = SPrefs.GetInt("ConquerLevel");
        if (conquer_level < 19 && SPrefs.GetInt("BossFirstKillNum") >= Single.Instance.gameData.stageAtArea[conquer_level][2])
        {
            SPrefs.SetInt("ConquerLevel", conquer_level + 1);
        }
    }
}
