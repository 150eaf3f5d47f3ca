using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manager of the resource scene (sceneName[6] "Scene_ResourceManager"): the pub, the trading hall
/// and a yard with resource nodes. It places the player, runs the pub (its mercenaries made at the
/// MercenaryMakers, the golden bell after which they may be hired) and the trades PCAction reaches
/// on arrival (object types 9 and 11-23), and points the tutorial's gathering (step 4) at a node.
/// </summary>
public class ResourceManager : MonoBehaviour
{
    public UIWidget blackBack;
    public UISprite blackBack_Sprite;
    public Transform pcStartTR;

    // The pub
    /// The pub master who pours the golden bell's round (MoveAndTalkUnit.GoldenBellStart).
    public MoveAndTalkUnit pubMaster;
    /// Where the pub's mercenaries sit; each makes one (MercenaryMake), numbered in this order.
    public MercenaryMaker[] mercenaryMaker;
    /// Gold the golden bell costs.
    public int goldenBellPrice;
    /// Golden-bell (pub master) step: rounds poured so far (src/MoveAndTalkUnit.cs:284).
    public int pubMasterStep;
    /// Pub mercenary being approached (src/PasserbySlaveAction.cs:235).
    public int nowTalkPubMNum;
    /// A recruit talk is pending (src/PasserbySlaveAction.cs:240).
    public bool isNowPub;
    /// Where a hired pub mercenary walks off to.
    public Transform pubExitTR;
    /// The 3-D preview of the mercenary on offer, beside the hire panel.
    public Transform mercenaryUIModelTr;
    private Vector3 mercenaryUIModelPos;
    private List<PasserbySlaveAction> pubMercenary = new List<PasserbySlaveAction>();
    private UI_SlaveBuy slaveBuyUI;
    /// pubMasterStep when the bell was rung last: the round goes on until the step passes it.
    private int goldenBellRingStep;

    // The trades
    /// Gems one gold change costs; it gives GameData.goldBalancePerLevel[PC level] gold.
    public int goldChangeNeedGem;

    /// Tutorial pointer to a resource node (step 4), after tutoFinger7 of the quick slot.
    public GameObject tutoFinger8;

    private void Awake()
    {
        Single.Instance.resourceManager = this;
    }

    void Start()
    {
        GameManager gameManager = Single.Instance.gameManager;
        Single.Instance.playerPrefManager.soundManagerObj.SetActive(true);
        isNowPub = false;
        nowTalkPubMNum = -1;
        pubMasterStep = 0;
        goldenBellRingStep = -1;
        mercenaryUIModelPos = mercenaryUIModelTr.localPosition;
        tutoFinger8.SetActive(false);

        gameManager.SceneEnter(pcStartTR.position, 0);

        // The pub's hire offer, as the town loads it (TownManager.CommonUILoad).
        if (mercenaryMaker.Length > 0)
        {
            GameObject slaveBuyUIObj = Instantiate(Resources.Load("UI/SlaveBuyInfo_Widget", typeof(GameObject)) as GameObject, transform);
            slaveBuyUI = slaveBuyUIObj.GetComponent<UI_SlaveBuy>();
        }
        for (int i = 0; i < mercenaryMaker.Length; i++)
        {
            mercenaryMaker[i].MercenaryMakeCall();
        }

        // Tutorial step 4: gather five bark and five stone dust with the pickaxe of the quick slot
        // (PCAction moves on to step 5).
        if (gameManager.isNowTutorial && gameManager.tutorialStepNum == 4)
        {
            gameManager.SystemMessageOn(22, 846);
            gameManager.ui_quickSlot.TutoFingerCall_0();
        }

        gameManager.CurrencyUIRenew(0, 0);
        StartCoroutine(FadeOut());
    }

    /// <summary>The scene's fade (GameManager.SceneFadeOut), then the mentor's gathering talk again for a game saved at step 5.</summary>
    IEnumerator FadeOut()
    {
        yield return StartCoroutine(Single.Instance.gameManager.SceneFadeOut(blackBack, blackBack_Sprite));

        // A game saved at step 5 stopped in the middle of the mentor's talk on the gathering: it is
        // heard again, and its end sends the player home to the anvil.
        if (Single.Instance.gameManager.isNowTutorial && Single.Instance.gameManager.tutorialStepNum == 5)
        {
            Single.Instance.gameManager.TalkEvent(15);
        }
    }

    // ---------------------------------------------------------------- the pub

    /// <summary>
    /// A pub mercenary at its seat (MercenaryMaker.MercenaryMakeCall): a look from
    /// GameData.pubMercenaryStartModeling_M/W, a new offer's state, a gem price (buy type 2); it
    /// may be hired only after the golden bell (PubMercenaryStateChange).
    /// </summary>
    public void MercenaryMake(Vector3 pos)
    {
        GameData gameData = Single.Instance.gameData;
        int[][] start_modeling = Random.Range(0, 2) == 0 ? gameData.pubMercenaryStartModeling_M : gameData.pubMercenaryStartModeling_W;
        int[] model_data = (int[])start_modeling[Random.Range(0, start_modeling.Length)].Clone();
        GameObject mercenary = Single.Instance.gameManager.MakeCharacter(model_data, 0);
        mercenary.name = "PubMercenary" + pubMercenary.Count;
        mercenary.transform.position = pos;

        PasserbySlaveAction mercenary_action = mercenary.AddComponent<PasserbySlaveAction>();
        mercenary_action.myStateData = Single.Instance.gameManager.GetSlaveRandomStateData();
        mercenary_action.myModelData = model_data;
        mercenary_action.MeSetup(mercenary_action.myStateData[0], 1, 2, pubMercenary.Count);
        pubMercenary.Add(mercenary_action);
    }

    /// <summary>The pub mercenary talked to was hired: it leaves the pub and can be hired no more.</summary>
    public void PubMercenaryHired()
    {
        PasserbySlaveAction hired = pubMercenary[nowTalkPubMNum];
        pubMercenary[nowTalkPubMNum] = null;
        isNowPub = false;
        nowTalkPubMNum = -1;
        hired.MeHired(pubExitTR.position);
        StartCoroutine(HiredMercenaryLeave(hired.gameObject));
    }

    IEnumerator HiredMercenaryLeave(GameObject hired)
    {
        yield return new WaitForSeconds(3f);
        Destroy(hired);
    }

    /// <summary>Pub mercenary pub_num says line talk_num (the golden bell's round reaching it).</summary>
    public void PubMercenaryTalkCall(int pub_num, int talk_num)
    {
        if (pub_num < pubMercenary.Count && pubMercenary[pub_num] != null)
        {
            pubMercenary[pub_num].Meaningless(talk_num);
        }
    }

    /// <summary>Pub mercenary pub_num may be hired now: its name shows its grade.</summary>
    public void PubMercenaryStateChange(int pub_num)
    {
        if (pub_num < pubMercenary.Count && pubMercenary[pub_num] != null)
        {
            pubMercenary[pub_num].BuyStateChange();
        }
    }

    /// <summary>
    /// The golden bell (object type 9): for goldenBellPrice gold the pub master pours a round for
    /// the pub, and the mercenaries it reaches may be hired. Refused without the gold; a bell rung
    /// while the round is still poured does nothing.
    /// </summary>
    public void GoldenBellCall()
    {
        GameManager gameManager = Single.Instance.gameManager;
        if (goldenBellRingStep == pubMasterStep)
        {
            return;
        }
        if (gameManager.GetHaveGold() < goldenBellPrice)
        {
            gameManager.BrieflyMessageCall(41, 299);
            return;
        }
        gameManager.HaveGoldChange(-goldenBellPrice);
        goldenBellRingStep = pubMasterStep;
        Single.Instance.soundManager.GoldenBellSoundOn();
        pubMaster.GoldenBellStart();
        gameManager.BrieflyMessageCall(844, 845);
    }

    /// <summary>Moves the 3-D mercenary preview out of view while the compare panel is open (src/UI_SlaveBuy.cs:275).</summary>
    public void MercenaryUIModelOut()
    {
        mercenaryUIModelTr.localPosition = mercenaryUIModelPos + new Vector3(0f, -1000f, 0f);
    }

    /// <summary>Brings the preview back (src/UI_SlaveBuy.cs:465).</summary>
    public void MercenaryUIModelIn()
    {
        mercenaryUIModelTr.localPosition = mercenaryUIModelPos;
    }

    // ---------------------------------------------------------------- the trades

    /// <summary>
    /// The fame shop of a kind (objects 11-15: 0 weapons, 1 clothes, 3 helmets, 4 amulets,
    /// 5 scrolls): GameData.fameTradeList[type] = {item, count} for tradeNeedFame[type] fame.
    /// Refused without the fame or with a full inventory.
    /// </summary>
    public void FamePointTradeCall(int type)
    {
        GameManager gameManager = Single.Instance.gameManager;
        int need_fame = Single.Instance.gameData.tradeNeedFame[type];
        if (gameManager.GetHaveFame() < need_fame)
        {
            gameManager.BrieflyMessageCall(41, 840);
            return;
        }
        if (gameManager.inventoryAction.ISInvenFull())
        {
            gameManager.BrieflyMessageCall(57, 58);
            return;
        }
        gameManager.HaveFameChange(-need_fame);
        TradeItemGet(Single.Instance.gameData.fameTradeList[type]);
    }

    /// <summary>
    /// The relic exchange of a kind (objects 16-20): GameData.relicChangeList[type] = {relic item,
    /// count, gems}: the relics are taken for the gems. Refused without the relics.
    /// </summary>
    public void RelicChangeCall(int type)
    {
        GameManager gameManager = Single.Instance.gameManager;
        int[] change = Single.Instance.gameData.relicChangeList[type];
        if (gameManager.inventoryAction.GetHaveItemNum(change[0]) < change[1])
        {
            gameManager.BrieflyMessageCall(41, 841);
            return;
        }
        ArrayList dell_list = new ArrayList();
        dell_list.Add(change[0]);
        dell_list.Add(change[1]);
        gameManager.inventoryAction.ItemDell(dell_list, true, true);
        gameManager.HaveGemChange(change[2]);
        gameManager.BrieflyMessageCall(842, 843);
    }

    /// <summary>The gold change (object 21): goldChangeNeedGem gems for the gold of the PC's level
    /// (GameData.goldBalancePerLevel). Refused without the gems.</summary>
    public void GoldChangeCall()
    {
        GameManager gameManager = Single.Instance.gameManager;
        if (gameManager.GetHaveGem() < goldChangeNeedGem)
        {
            gameManager.BrieflyMessageCall(41, 818);
            return;
        }
        gameManager.HaveGemChange(-goldChangeNeedGem);
        gameManager.HaveGoldChange(Single.Instance.gameData.goldBalancePerLevel[gameManager.GetPCLevel()]);
        Single.Instance.soundManager.GetGoldSoundOn();
        gameManager.BrieflyMessageCall(842, 843);
    }

    /// <summary>
    /// The item shop (objects 22-23): GameData.itemBuyList[type] = {item, count} for
    /// itemBuyList_Price[type] = {currency (0 gold, 1 gems), price}. Refused without the money or
    /// with a full inventory.
    /// </summary>
    public void ItemBuyCall(int type)
    {
        GameManager gameManager = Single.Instance.gameManager;
        int[] price = Single.Instance.gameData.itemBuyList_Price[type];
        bool is_gold = price[0] == 0;
        if ((is_gold ? gameManager.GetHaveGold() : gameManager.GetHaveGem()) < price[1])
        {
            gameManager.BrieflyMessageCall(41, is_gold ? 299 : 818);
            return;
        }
        if (gameManager.inventoryAction.ISInvenFull())
        {
            gameManager.BrieflyMessageCall(57, 58);
            return;
        }
        if (is_gold)
        {
            gameManager.HaveGoldChange(-price[1]);
        }
        else
        {
            gameManager.HaveGemChange(-price[1]);
        }
        TradeItemGet(Single.Instance.gameData.itemBuyList[type]);
    }

    /// <summary>Puts the traded {item, count} into the inventory and shows it over the PC.</summary>
    private void TradeItemGet(int[] item)
    {
        ArrayList add_list = new ArrayList();
        add_list.Add(item[0]);
        add_list.Add(item[1]);
        Single.Instance.gameManager.inventoryAction.ItemAddCall(add_list, true);
        ArrayList get_list = new ArrayList();
        get_list.Add(item[0]);
        get_list.Add(item[1]);
        Single.Instance.gameManager.pcAction.ItemGetOutput(get_list);
        Single.Instance.gameManager.BrieflyMessageCall(842, 843);
    }

    /// <summary>Tutorial step 4: the tool is in hand, so the pointer moves to a resource node (src/UI_QuickSlot.cs:475).</summary>
    public void TutoFingerActive()
    {
        tutoFinger8.SetActive(true);
    }
}
