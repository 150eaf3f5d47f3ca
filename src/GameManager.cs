using System.Collections;
using UnityEngine;

/// <summary>
/// The persistent core of the game: the player's saved state, scene changes, the global HUD and
/// messages, the prefabs the scenes build their units from, mercenary data and the furnace work
/// that goes on while its panel is closed. Every script reaches it as Single.Instance.gameManager.
/// </summary>
public class GameManager : MonoBehaviour
{
    // ---------------------------------------------------------------- saved player state

    /// Language index into every TextData table (134 reads; written by src/UI_GameOption.cs:206).
    public int nowLanguageType;
    /// Seconds until "load from server" is allowed again (src/UI_GameOption.cs:73, 109, 436).
    public int dataLoadCount;
    /// Experience inside the current level; the bar is pcExp / needLevel[level] (src/UI_Currenty.cs:68).
    public ulong pcExp;

    /// True from character creation to the end of the orc raid (src/Event_OrcRaid.cs:391, 415).
    public bool isNowTutorial;
    public int tutorialStepNum;
    /// Story flags: [1] closes door 3 (src/PCAction.cs:881), [2]..[4] pick the defense guide
    /// (src/Defense_BattleUIManager.cs:352-362).
    public bool[] isStoryStep;

    /// PC skill levels, indexed by plain numbers and by SkillWindowIndex.
    public int[] pcSkillLevel;
    /// Titles, four each (src/PCAction.cs:126, 581-582, 798; src/TownManager.cs:101-107;
    /// src/UI_PCState.cs:184-187; src/UI_QuickSlot.cs:719, 724).
    public bool[] isHaveWorkerTop;
    public bool[] isHaveMerchantTop;
    public bool[] isHaveCommanderTop;

    // ---------------------------------------------------------------- mercenaries (12 slots)

    public bool[] isHaveSlave;
    /// Resting in a chair, condition regenerates (src/SlaveAction_Town.cs:102).
    public bool[] isSlaveBreakTime;
    /// "New" mark until seen (src/SlaveAction_Town.cs:137).
    public bool[] isSlaveNew;
    /// Runtime: condition has reached 0.8 once (src/SlaveAction_Town.cs:177-179).
    public bool[] isSlaveGoodCondition;
    /// Name index into textData.mercenaryName, -1 for an empty slot (src/PasserbySlaveAction.cs:156).
    public int[] slaveName;
    /// Per slot: [0] grade, [1] level, [2] class, [3] condition 0..500, [5..9] stats,
    /// [12] weapon, [13] ring, [14], [15] skill books, [16] bonus level.
    public int[][] slaveStateData;
    /// Per slot: the 27-int model layout MakeCharacter builds from (src/ArenaManager.cs:150).
    public int[][] slaveModelData;
    /// Runtime, per slot: GetSlaveBattleValue of slaveStateData; battle units keep the row and
    /// write their HP into it (src/UnitBattleAction.cs:137).
    public int[][] slaveBattleData;

    // ---------------------------------------------------------------- battles

    /// Best wave reached per defense stage (src/Defense_BattleManager.cs:1258-1261).
    public int[] bestWaveAtArea;
    /// 0 arena and plunder, 1 defense (src/ArenaManager.cs:69, src/Defense_BattleManager.cs:95).
    public int nowBattleType;
    /// Arena map number ("Map_Arena" + n, src/ArenaManager.cs:96).
    public int nowCallBattleArenaNum;
    /// Defense map number ("Defense" + n, src/Defense_BattleManager.cs:1071).
    public int nowDefenceMapNum;
    /// Defense stage level 0..299 (src/Defense_BattleManager.cs:69).
    public int nowDefenseBattlelevel;
    public bool isNowBattle;
    public bool isNowCamp;
    public bool isNowAutoBattle;
    public bool isNowDefenseRestart;
    public bool isBattleEnding;
    /// Mercenary hold positions kept across a defense restart (src/MercenaryAction.cs:674).
    public Vector3[] defenseMHoldPos;
    /// Arena table: row = arena; [3] enemy count, [4..9] grades, [10..15] classes (src/ArenaManager.cs:145-162).
    public int[][] battleInfo;

    // ---------------------------------------------------------------- furnace work while closed

    public bool[] isFurnaceFire;
    public bool[] isFurnaceMake;
    public int[] furnaceFireCount;
    public int[] furnaceTimberNum;
    public int[] furnaceAshesNum;
    public int[] furnaceMakeTypeID;
    public int[] furnaceMakeReservationNum;
    public int[] furnaceMakeCount;
    public int[] furnaceMakeItemNum;
    /// Fuel value of one timber (item 31): 600 burns for 30 s at 20 per second
    /// (src/FurnaceAction.cs:897).
    public int timberContinueCount = 600;

    // ---------------------------------------------------------------- scene and selection state

    public int nowSceneNum;
    /// World taps select objects only while true.
    public bool isNowObjSelect;
    public bool isNowInventoryOpen;
    public bool isNowItemSellOpen;
    public bool isNowStandOpen;
    public bool isNowCombineOpen;
    public bool isNowMercenaryManage;
    public bool isNowItemUPOpen;
    public bool isNowForgeOpen;
    public bool isNowWorldMapOpen;
    /// A ground tap moves the selected mercenary instead of the PC (src/Defense_BattleManager.cs:1610).
    public bool isNowMercenaryMoveSelect;

    /// The player character, kept through scene loads.
    public GameObject playerCharacter;
    public PCAction pcAction;
    /// Tool or weapon in the PC's hand, -1 none (src/UI_QuickSlot.cs:318, 451, 458).
    public int pcNowUsingWeaponID;
    /// PC model shown inside talk and shop panels (src/UI_PCState.cs:465-582); may be null.
    public GameObject talkerPC;

    // ---------------------------------------------------------------- persistent UI

    public InventoryAction inventoryAction;
    public UI_QuickSlot ui_quickSlot;
    public UI_PCState ui_PCState;
    public UI_Currenty ui_Currency;
    public UI_WorldMap worldMapAction;

    public UIWidget invenUIWidget;
    public Vector3 uiActiveLeftPos;
    public Vector3 invenUIIdlePos;
    public UIWidget globalBottomUIWidget;
    /// x offsets of the left and right HUD groups (src/UI_Currenty.cs:46-58).
    public float uiLeftAddValue;
    public float uiRightAddValue;

    public GameObject blackBack;
    public UIWidget blackBack_Widget;
    public UISprite blackBack_Sprite;
    public UIPanel loadingImg_Panel;
    public UIPanel sceneLoading_panel;
    public UISlider loadingbar;

    public GameObject buffInfoWidgetObj;
    public GameObject[] buffIconBackObj;
    public UILabel[] buffTimeLabel;
    public UIAtlas ui_atlas;

    // ---------------------------------------------------------------- prefabs and clips

    /// Human clips in a fixed order: 0 idle, 2 walk, 7 talk idle, 16 die, ...
    public AnimationClip[] npcAniClips;
    public AnimationClip[] orkAniClips;

    public GameObject talkFrameOrg;
    public GameObject pcTalkFrameOrg;
    public GameObject slaveInfoUIOrg;
    public GameObject monHPSlider;

    public GameObject[] bulletObj;
    public GameObject[] meleeHitEffObj;
    public GameObject meleeTrailRender_0;
    public GameObject[] pcSkillEff_O;
    public int[] pcSkillEffMakeNum;
    public GameObject[] skillEffOrigne;
    public GameObject skillHitEff_O;
    public GameObject dotHealEff_O;
    public GameObject curseStartEff_O;
    public GameObject rivivalEff_O;
    public GameObject thanderEff_O;
    public GameObject getCoinEff_O;
    public GameObject expArrowFireEff_O;
    public GameObject shockArrowFireEff_O;
    public GameObject burnningLightHitEff_O;
    public GameObject chainLightningHitEff_O;
    public GameObject lifeDrainEff_O;
    public GameObject curseConEff_O;
    public GameObject sturnEff_O;
    public GameObject mercenaryFearFace;
    public GameObject orcFearFace;
    public GameObject pcResourceHitObj;
    public GameObject[] treasureBox;
    public GameObject liveArrow_O;
    public GameObject iceArrow_O;
    public GameObject energyBall_O;
    public GameObject burnningLight_O;
    public GameObject chainLightning_O;
    /// [0..1] blood, [2..3] non-blood death decals.
    public Sprite[] bloods;
    public Sprite shodow;
    /// Plunder units by orc number (src/Plunder_BattleManager.cs:622).
    public GameObject[] Orcs;

    /// <summary>
    /// Registers before any Start and survives scene loads, as the scenes expect the PC and the
    /// HUD to be carried over.
    /// </summary>
    private void Awake()
    {
        Single.Instance.gameManager = this;
        DontDestroyOnLoad(gameObject);
    }

    // ---------------------------------------------------------------- B: money, level, tutorial

    public int GetHaveGold()
    {
        throw new System.NotImplementedException("B — The start");
    }

    public void HaveGoldChange(int change_value)
    {
        throw new System.NotImplementedException("B — The start");
    }

    public int GetHaveGem()
    {
        throw new System.NotImplementedException("B — The start");
    }

    public void HaveGemChange(int change_value)
    {
        throw new System.NotImplementedException("B — The start");
    }

    public int GetHaveFame()
    {
        throw new System.NotImplementedException("B — The start");
    }

    public int GetPCLevel()
    {
        throw new System.NotImplementedException("B — The start");
    }

    public void GetExp(ulong exp, bool flag)
    {
        throw new System.NotImplementedException("B — The start");
    }

    /// <summary>From the level detail of the HUD (src/UI_Currenty.cs:113).</summary>
    public void ReincarnationCall()
    {
        throw new System.NotImplementedException("B — The start");
    }

    public void TutorialStepChange(int step_num)
    {
        throw new System.NotImplementedException("B — The start");
    }

    // ---------------------------------------------------------------- B: scenes and HUD

    public void SceneChange(int scene_num, bool flag)
    {
        throw new System.NotImplementedException("B — The start");
    }

    public void SceneSwapComplete()
    {
        throw new System.NotImplementedException("B — The start");
    }

    public void BrieflyMessageCall(int title_text_num, int text_num)
    {
        throw new System.NotImplementedException("B — The start");
    }

    public void SystemMessageOn(int title_text_num, int text_num)
    {
        throw new System.NotImplementedException("B — The start");
    }

    public void SystemMessageOff()
    {
        throw new System.NotImplementedException("B — The start");
    }

    public void GuideMessageOutput(int story_step)
    {
        throw new System.NotImplementedException("B — The start");
    }

    public void ObjSelectDelayTrueCall()
    {
        throw new System.NotImplementedException("B — The start");
    }

    public void GlobalBottomUIOnOff(bool is_on)
    {
        throw new System.NotImplementedException("B — The start");
    }

    public void QuickSlotUIOnOff(bool is_on)
    {
        throw new System.NotImplementedException("B — The start");
    }

    public void CurrencyUIOnOff(bool is_on)
    {
        throw new System.NotImplementedException("B — The start");
    }

    public void CurrencyUIRenew(int a, int b)
    {
        throw new System.NotImplementedException("B — The start");
    }

    public void BottomBtuttonStateChange(int state_num)
    {
        throw new System.NotImplementedException("B — The start");
    }

    public void UIAlphaOnCall(UIWidget widget)
    {
        throw new System.NotImplementedException("B — The start");
    }

    public void UIAlphaOffCall(UIWidget widget)
    {
        throw new System.NotImplementedException("B — The start");
    }

    public bool IsNowNonUI()
    {
        throw new System.NotImplementedException("B — The start");
    }

    public void GCCollect()
    {
        throw new System.NotImplementedException("B — The start");
    }

    // ---------------------------------------------------------------- C: options, gem shop

    public void GameOptionClose()
    {
        throw new System.NotImplementedException("C — Options, cloud save and load, yes/no dialog, gem shop");
    }

    public void InAppClose()
    {
        throw new System.NotImplementedException("C — Options, cloud save and load, yes/no dialog, gem shop");
    }

    // ---------------------------------------------------------------- D: characters, camera

    /// <summary>Builds a character model (carrying UnitBaseInfo) from a 27-int model layout.</summary>
    public GameObject MakeCharacter(int[] model_data, int make_type)
    {
        throw new System.NotImplementedException("D — Home");
    }

    public void PCCharacterMake()
    {
        throw new System.NotImplementedException("D — Home");
    }

    public void PCModelingRenew()
    {
        throw new System.NotImplementedException("D — Home");
    }

    public void MainCameraRenew()
    {
        throw new System.NotImplementedException("D — Home");
    }

    // ---------------------------------------------------------------- F: furnace

    public void FurnaceFireOn(int furnace_num, int remain_timber, int fire_count)
    {
        throw new System.NotImplementedException("F — Home crafting");
    }

    public void FurnaceFireOff(int furnace_num)
    {
        throw new System.NotImplementedException("F — Home crafting");
    }

    public void FurnaceMakeOn(int furnace_num, int make_type, int reservation_num, int making_count)
    {
        throw new System.NotImplementedException("F — Home crafting");
    }

    public void FurnaceMakeOff(int furnace_num)
    {
        throw new System.NotImplementedException("F — Home crafting");
    }

    public void FurnaceMakeReservationNum_Save()
    {
        throw new System.NotImplementedException("F — Home crafting");
    }

    public void FurnaceMakeCount_Save()
    {
        throw new System.NotImplementedException("F — Home crafting");
    }

    public void FurnaceTimberNum_Save()
    {
        throw new System.NotImplementedException("F — Home crafting");
    }

    public void FurnaceAshesNum_Save()
    {
        throw new System.NotImplementedException("F — Home crafting");
    }

    public void FurnaceMakeItemNum_Save()
    {
        throw new System.NotImplementedException("F — Home crafting");
    }

    // ---------------------------------------------------------------- H: talk

    public void TalkEvent(int event_num)
    {
        throw new System.NotImplementedException("H — Town");
    }

    public void TalkEvent_OnceStart(int talk_type, int[] model_data, string talker_name)
    {
        throw new System.NotImplementedException("H — Town");
    }

    // ---------------------------------------------------------------- J: mercenaries

    public int[] GetSlaveBattleValue(int[] slave_state_data)
    {
        throw new System.NotImplementedException("J — Mercenaries");
    }

    public void MercenaryBattleDataAllRenew()
    {
        throw new System.NotImplementedException("J — Mercenaries");
    }

    public float GetMercenaryCondition(int slave_num)
    {
        throw new System.NotImplementedException("J — Mercenaries");
    }

    public int HaveSlaveNum()
    {
        throw new System.NotImplementedException("J — Mercenaries");
    }

    public int MaxSlaveNum()
    {
        throw new System.NotImplementedException("J — Mercenaries");
    }

    public bool IsSlaveMax()
    {
        throw new System.NotImplementedException("J — Mercenaries");
    }

    public void SlaveStateDataSave(int slave_num, int[] slave_state_data)
    {
        throw new System.NotImplementedException("J — Mercenaries");
    }

    public void SlaveBuyConfirm(int[] slave_state_data, int[] slave_model_data, int price, int name_num, int buy_type)
    {
        throw new System.NotImplementedException("J — Mercenaries");
    }

    public void SlaveBuyCalcle()
    {
        throw new System.NotImplementedException("J — Mercenaries");
    }

    public void BanishMercenaryItemReturn(int slave_num)
    {
        throw new System.NotImplementedException("J — Mercenaries");
    }

    /// <summary>Stores a package for the camp's package box (src/Defense_BattleUIManager.cs:869).</summary>
    public void PackageAdd(ArrayList package_list)
    {
        throw new System.NotImplementedException("J — Mercenaries");
    }

    // ---------------------------------------------------------------- K: defense battle

    public int[] GetMercenaryEquipModelData(int slave_num)
    {
        throw new System.NotImplementedException("K — Defense battle");
    }

    public int[] GetEnemyModelRandomInfo(int level, int class_type)
    {
        throw new System.NotImplementedException("K — Defense battle");
    }

    public void DefenseBestWaveSave()
    {
        throw new System.NotImplementedException("K — Defense battle");
    }

    // ---------------------------------------------------------------- L: arena and plunder

    public int[] GetEnemyBattleValue(int level, int class_type)
    {
        throw new System.NotImplementedException("L — Arena and plunder");
    }

    /// <summary>Called by every unit left without a target in a type-0 battle (src/MercenaryAction.cs:2192, src/OrcAction.cs:1910).</summary>
    public void BattleEnd()
    {
        throw new System.NotImplementedException("L — Arena and plunder");
    }
}
