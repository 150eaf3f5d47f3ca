/*
 * Drives the mercenary hire popup, its side-by-side comparison screen and a confirm step for
 * dismissing an owned mercenary. Panels are shown by moving their transforms to the origin and
 * hidden by moving them to far-off idle positions set in Start. SlaveBuyCall stores the
 * candidate's state array, model array, name index and buy type in fields that SlaveBuyConfirm,
 * SlaveCompareRenew and BanishYes read later, so it has to run before them. The compare rows and
 * the dismiss flow map a row index to an owned slot by rebuilding haveMercenaryList from
 * gameManager.isHaveSlave each time. A dismissal rewrites the saved ownership flags, then
 * refreshes both the buy button and the compare rows.
 */
using UnityEngine;
using System.Collections;

public class UI_SlaveBuy : MonoBehaviour
{
    public UILabel slaveNameLabel;

    public UISprite gradeFrameSprite;

    public UILabel attackInfoLabel;
    public UILabel defenceInfoLabel;
    public UILabel attSpeedInfoLabel;
    public UILabel criticalInfoLabel;
    public UILabel nameInfoLabel;
    public UILabel gradeNameLabel;
    public UILabel strInfoLabel;
    public UILabel dexInfoLabel;
    public UILabel heaInfoLabel;
    public UILabel intInfoLabel;
    public UILabel wisInfoLabel;

    public UILabel priceLabel;

    public GameObject buyButton;

    public UISlider hpSlider;
    public UILabel hpLabel;

    public UILabel notBuyInfoLabel;

    public GameObject priceInfoSpriteObj;

    /// <summary>
    /// Candidate's raw arrays as passed to SlaveBuyCall. In the state array, index 0 is read as
    /// grade (name colour and frame sprite), 1 as level, and 5 to 9 as the five stats shown in the
    /// compare screen.
    /// </summary>
    public int[] buySlaveModelData;
    public int[] buySlaveStateData;
    int nameNum;
    /// <summary>
    /// Price charged on confirm: it comes from the boss-kill table for buy type 1 and is fixed at
    /// 20 or 30 for types 2 and 3. SlaveCompareRenew recomputes it and BanishYes reuses it.
    /// </summary>
    int buyPrice;
    /// <summary>
    /// 0 shows the buy button with no price, 1 charges gold, and 2 and 3 charge gems; any other
    /// value skips every price branch.
    /// </summary>
    int buyType;


    public UISprite buyTypeIconSprie;

    public Transform mCompareUITr;
    Vector3 mCompareUIIdlePos;

    public GameObject buyNeedCurrencySpriteObj;
    public UISprite buyNeedCurrencyTypeIconSprite;
    public UILabel buyNeedCurrencyValueLabel;


    public UILabel buyMLvLabel;
    public UILabel buyMNameLabel;

    /// <summary>
    /// Twelve compare rows, one per owned mercenary in slot order; rows past the owned count are
    /// hidden.
    /// </summary>
    public GameObject[] haveMInfoSlotObj = new GameObject[12];

    public UILabel buyMStrValueLabel;
    public UILabel buyMDexValueLabel;
    public UILabel buyMHeaValueLabel;
    public UILabel buyMIntValueLabel;
    public UILabel buyMWisValueLabel;

    public UILabel[] haveMLvLabel = new UILabel[12];
    public UILabel[] haveMNameLabel = new UILabel[12];
    public UILabel[] haveMStrValueLabel = new UILabel[12];
    public UILabel[] haveMDexValueLabel = new UILabel[12];
    public UILabel[] haveMHeaValueLabel = new UILabel[12];
    public UILabel[] haveMIntValueLabel = new UILabel[12];
    public UILabel[] haveMWisValueLabel = new UILabel[12];

    /// <summary>
    /// Five arrow sprites per compare row, indexed as row * 5 + stat with stats in the order str,
    /// dex, hea, int, wis, so 12 rows need 60.
    /// </summary>
    public UISprite[] stateUpDownSprite = new UISprite[60];

    public GameObject compareBuyBtnObj;

    /// <summary>
    /// Owned slot numbers in ascending order, rebuilt from isHaveSlave before each use so that a
    /// row index maps to the current roster.
    /// </summary>
    ArrayList haveMercenaryList;


    public Transform banishCheckTr;
    Vector3 banishCheckIdlePos;

    /// <summary>
    /// Row index in the compare list picked for dismissal, not a slot number; BanishCheckCall and
    /// BanishYes translate it through haveMercenaryList.
    /// </summary>
    int nowBanishSelectNum;
    public UILabel nowBanishLevelLabel;
    public UILabel nowBanishNameLabel;


    // Use this for initialization
    void Start()
    {
        // The hire popup starts parked off-screen to the left until SlaveBuyCall moves it to the
        // origin.
        this.transform.localPosition = new Vector3(-3000f, 0f, 0f);

        // Idle positions lie far outside the view, so the compare and dismiss panels stay loaded
        // but unseen until they are moved to the origin.
        mCompareUIIdlePos = new Vector3(3000f, 3000f, 0f);
        this.mCompareUITr.localPosition = this.mCompareUIIdlePos;

        banishCheckIdlePos = new Vector3(3000f, 5000f, 0f);
        this.banishCheckTr.localPosition = this.banishCheckIdlePos;

        haveMercenaryList = new ArrayList();
    }


    // Update is called once per frame
    void Update()
    {

    }

    public void SlaveBuyCall(int[] slave_state_data, int[] slave_model_data, int type, int name_num, int buy_type)
    {
        // Any open compare screen is parked, so a new candidate always starts on the plain popup.
        mCompareUITr.localPosition = mCompareUIIdlePos;

        buySlaveStateData = slave_state_data;
        buySlaveModelData = slave_model_data;
        nameNum = name_num;
        buyType = buy_type;

        // Derived values are read by index below: 0 attack, 1 defence, 2 to 6 the five stats, 7
        // maximum HP, 8 current HP, 9 attack speed, 10 critical.
        int[] state_value = Single.Instance.gameManager.GetSlaveBattleValue(slave_state_data);

        slaveNameLabel.color = Single.Instance.gameData.gradeColor[slave_state_data[0]];

        string typeName = string.Empty;
        // Only types 0 and 1 pick a caption; any other type leaves it empty, so the label shows
        // just the level.
        switch (type)
        {
            case 0:
                typeName = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][105];
                break;
            case 1:
                typeName = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][809];
                break;
        }
        slaveNameLabel.text = "LV " + slave_state_data[1].ToString() + "  " + typeName;
        gradeFrameSprite.spriteName = "GradeFrame" + slave_state_data[0].ToString();

        nameInfoLabel.text = Single.Instance.textData.mercenaryName[Single.Instance.gameManager.nowLanguageType][name_num];
        gradeNameLabel.text = Single.Instance.textData.gradeTextName[Single.Instance.gameManager.nowLanguageType][slave_state_data[0]];
        gradeNameLabel.color = Single.Instance.gameData.gradeColor[slave_state_data[0]];
        attackInfoLabel.text = state_value[0].ToString();
        defenceInfoLabel.text = state_value[1].ToString();
        attSpeedInfoLabel.text = state_value[9].ToString();
        criticalInfoLabel.text = state_value[10].ToString();
        strInfoLabel.text = state_value[2].ToString();
        dexInfoLabel.text = state_value[3].ToString();
        heaInfoLabel.text = state_value[4].ToString();
        intInfoLabel.text = state_value[5].ToString();
        wisInfoLabel.text = state_value[6].ToString();
        hpLabel.text = state_value[8].ToString() + " / " + state_value[7].ToString();
        // The float cast keeps the ratio fractional: 50 current of 200 maximum shows "50 / 200"
        // and sets the slider to 0.25.
        hpSlider.value = (float)state_value[8] / state_value[7];
        // Each branch sets button, message and price visibility together. Buy type 0 hides the
        // price block and leaves buyPrice as it was.
        if (buy_type == 0)
        {
            buyButton.SetActive(true);
            priceInfoSpriteObj.SetActive(false);
            notBuyInfoLabel.gameObject.SetActive(false);
        }
        else if (buy_type == 1)
        {
            //구입가격 = (방어구 구입가격 * 100)
            //보스 돌파 데이터에서 방어구 가격을 불러온다
            buyPrice = Single.Instance.gameData.defenseItemDropInfo[SPrefs.GetInt("BossNowKillNum") + 1][7] * 100;
            priceLabel.text = string.Format("{0:N0}", buyPrice);
            buyTypeIconSprie.spriteName = "GoldIcon";
            priceInfoSpriteObj.SetActive(true);

            // When gold is short, the button is hidden, the message is shown and the price is
            // tinted unAbleColor; otherwise the reverse.
            if (Single.Instance.gameManager.GetHaveGold() < buyPrice)
            {//골드가 부족하다
                buyButton.SetActive(false);
                notBuyInfoLabel.gameObject.SetActive(true);
                notBuyInfoLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][299];
                priceLabel.color = Single.Instance.gameData.unAbleColor;
            }
            else
            {
                buyButton.SetActive(true);
                notBuyInfoLabel.gameObject.SetActive(false);
                priceLabel.color = Single.Instance.gameData.ableColor;
            }
        }
        else if (buy_type == 2 || buy_type == 3)
        {
            // Gem prices are fixed at 20 for type 2 and 30 for type 3.
            if (buy_type == 2)
            {
                buyPrice = 20;
            }
            else
            {
                buyPrice = 30;
            }
            priceLabel.text = string.Format("{0:N0}", buyPrice);
            buyTypeIconSprie.spriteName = "GemIcon";
            priceInfoSpriteObj.SetActive(true);

            if (Single.Instance.gameManager.GetHaveGem() < buyPrice)
            {//보석이 부족하다
                buyButton.SetActive(false);
                notBuyInfoLabel.gameObject.SetActive(true);
                notBuyInfoLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][818];
                priceLabel.color = Single.Instance.gameData.unAbleColor;
            }
            else
            {
                buyButton.SetActive(true);
                notBuyInfoLabel.gameObject.SetActive(false);
                priceLabel.color = Single.Instance.gameData.ableColor;
            }
        }

        // Runs after the price checks, so a full roster hides the button and replaces any shortage
        // message, even for a free hire.
        if (Single.Instance.gameManager.IsSlaveMax() == true)
        {//고용이 불가능하다
            buyButton.SetActive(false);
            notBuyInfoLabel.gameObject.SetActive(true);
            notBuyInfoLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][300];
        }


        // The popup is moved into view only after every label is filled.
        this.transform.localPosition = new Vector3(0f, 0f, 0f);
    }

    /// <summary>
    /// Also runs SlaveCompareClose, so the MercenaryUIModelIn call there happens on cancel too.
    /// </summary>
    public void SlaveBuyCancle()
    {
        this.transform.localPosition = new Vector3(-3000f, 0f, 0f);
        Single.Instance.gameManager.SlaveBuyCalcle();

        SlaveCompareClose();
    }

    /// <summary>
    /// Hands the fields stored by SlaveBuyCall, with buyPrice possibly recomputed by
    /// SlaveCompareRenew, to gameManager. Unlike cancel, it leaves the compare panel where it is.
    /// </summary>
    public void SlaveBuyConfirm()
    {
        this.transform.localPosition = new Vector3(-3000f, 0f, 0f);
        Single.Instance.gameManager.SlaveBuyConfirm(buySlaveStateData, buySlaveModelData, buyPrice, nameNum, buyType);
    }

    public void SlaveCompareCall()
    {
        mCompareUITr.localPosition = Vector3.zero;
        // When resourceManager is absent, the model call is skipped and the screen still renews.
        if (Single.Instance.resourceManager != null)
            Single.Instance.resourceManager.MercenaryUIModelOut();
        SlaveCompareRenew();
    }

    /// <summary>
    /// Fills the compare screen with the candidate's stats on top and one row per owned mercenary
    /// below, then sets the compare buy button by the same price rules as SlaveBuyCall.
    /// </summary>
    void SlaveCompareRenew()
    {

        buyMLvLabel.text = "LV " + buySlaveStateData[1].ToString();

        buyMNameLabel.text = Single.Instance.textData.mercenaryName[Single.Instance.gameManager.nowLanguageType][nameNum];
        buyMNameLabel.color = Single.Instance.gameData.gradeColor[buySlaveStateData[0]];

        // The compare view shows raw state entries 5 to 9, not the derived values that
        // SlaveBuyCall shows.
        buyMStrValueLabel.text = buySlaveStateData[5].ToString();
        buyMDexValueLabel.text = buySlaveStateData[6].ToString();
        buyMHeaValueLabel.text = buySlaveStateData[7].ToString();
        buyMIntValueLabel.text = buySlaveStateData[8].ToString();
        buyMWisValueLabel.text = buySlaveStateData[9].ToString();

        haveMercenaryList = new ArrayList();
        // Example: owning slots 1, 4 and 7 gives [1, 4, 7], so rows 0 to 2 show those slots and
        // rows 3 to 11 are hidden.
        for (int i = 0; i < 12; i++)
        {//용병 고용 여부 검색
            if (Single.Instance.gameManager.isHaveSlave[i] == true)
            {
                haveMercenaryList.Add(i);
            }
        }

        for (int i = 0; i < 12; i++)
        {//가지고 있는 용병 정보 대입
            if (i < haveMercenaryList.Count)
            {
                int slotNum = (int)haveMercenaryList[i];
                haveMInfoSlotObj[i].SetActive(true);
                haveMLvLabel[i].text = "LV " + Single.Instance.gameManager.slaveStateData[slotNum][1].ToString();
                haveMNameLabel[i].text = Single.Instance.textData.mercenaryName[Single.Instance.gameManager.nowLanguageType][Single.Instance.gameManager.slaveName[slotNum]];
                haveMNameLabel[i].color = Single.Instance.gameData.gradeColor[Single.Instance.gameManager.slaveStateData[slotNum][0]];

                haveMStrValueLabel[i].text = Single.Instance.gameManager.slaveStateData[slotNum][5].ToString();
                // All five arrows are re-enabled first, because an earlier renew may have hidden
                // some of them on a tie.
                stateUpDownSprite[i * 5 + 0].gameObject.SetActive(true);
                stateUpDownSprite[i * 5 + 1].gameObject.SetActive(true);
                stateUpDownSprite[i * 5 + 2].gameObject.SetActive(true);
                stateUpDownSprite[i * 5 + 3].gameObject.SetActive(true);
                stateUpDownSprite[i * 5 + 4].gameObject.SetActive(true);
                // Arrows are read from the owned mercenary's side. Against an owned str of 25, a
                // candidate with 30 shows StateDown, one with 20 shows StateUp, and one with 25
                // hides the arrow. The blocks below repeat this for dex, hea, int and wis with
                // their own sprite offsets.
                if (buySlaveStateData[5] > Single.Instance.gameManager.slaveStateData[slotNum][5])
                {//str
                    stateUpDownSprite[i * 5 + 0].spriteName = "StateDown";
                }
                else if (buySlaveStateData[5] < Single.Instance.gameManager.slaveStateData[slotNum][5])
                {
                    stateUpDownSprite[i * 5 + 0].spriteName = "StateUp";
                }
                else
                {
                    stateUpDownSprite[i * 5 + 0].gameObject.SetActive(false);
                }
                haveMDexValueLabel[i].text = Single.Instance.gameManager.slaveStateData[slotNum][6].ToString();
                if (buySlaveStateData[6] > Single.Instance.gameManager.slaveStateData[slotNum][6])
                {//dex
                    stateUpDownSprite[i * 5 + 1].spriteName = "StateDown";
                }
                else if (buySlaveStateData[6] < Single.Instance.gameManager.slaveStateData[slotNum][6])
                {
                    stateUpDownSprite[i * 5 + 1].spriteName = "StateUp";
                }
                else
                {
                    stateUpDownSprite[i * 5 + 1].gameObject.SetActive(false);
                }
                haveMHeaValueLabel[i].text = Single.Instance.gameManager.slaveStateData[slotNum][7].ToString();
                if (buySlaveStateData[7] > Single.Instance.gameManager.slaveStateData[slotNum][7])
                {//hea
                    stateUpDownSprite[i * 5 + 2].spriteName = "StateDown";
                }
                else if (buySlaveStateData[7] < Single.Instance.gameManager.slaveStateData[slotNum][7])
                {
                    stateUpDownSprite[i * 5 + 2].spriteName = "StateUp";
                }
                else
                {
                    stateUpDownSprite[i * 5 + 2].gameObject.SetActive(false);
                }
                haveMIntValueLabel[i].text = Single.Instance.gameManager.slaveStateData[slotNum][8].ToString();
                if (buySlaveStateData[8] > Single.Instance.gameManager.slaveStateData[slotNum][8])
                {//int
                    stateUpDownSprite[i * 5 + 3].spriteName = "StateDown";
                }
                else if (buySlaveStateData[8] < Single.Instance.gameManager.slaveStateData[slotNum][8])
                {
                    stateUpDownSprite[i * 5 + 3].spriteName = "StateUp";
                }
                else
                {
                    stateUpDownSprite[i * 5 + 3].gameObject.SetActive(false);
                }
                haveMWisValueLabel[i].text = Single.Instance.gameManager.slaveStateData[slotNum][9].ToString();
                if (buySlaveStateData[9] > Single.Instance.gameManager.slaveStateData[slotNum][9])
                {//wis
                    stateUpDownSprite[i * 5 + 4].spriteName = "StateDown";
                }
                else if (buySlaveStateData[9] < Single.Instance.gameManager.slaveStateData[slotNum][9])
                {
                    stateUpDownSprite[i * 5 + 4].spriteName = "StateUp";
                }
                else
                {
                    stateUpDownSprite[i * 5 + 4].gameObject.SetActive(false);
                }
            }
            else
            {//없다
                haveMInfoSlotObj[i].SetActive(false);
            }
        }

        // Repeats SlaveBuyCall's pricing and rewrites buyPrice, so a gold price reflects any boss
        // progress made since the popup opened. Type 0 sets the label to 0 and leaves the icon as
        // it was.
        if (buyType == 0)
        {
            compareBuyBtnObj.SetActive(true);
            buyNeedCurrencyValueLabel.text = "0";
        }
        else if (buyType == 1)
        {
            //구입가격 = (방어구 구입가격 * 100)
            //보스 돌파 데이터에서 방어구 가격을 불러온다
            buyPrice = Single.Instance.gameData.defenseItemDropInfo[SPrefs.GetInt("BossNowKillNum") + 1][7] * 100;
            buyNeedCurrencyValueLabel.text = string.Format("{0:N0}", buyPrice);
            buyNeedCurrencyTypeIconSprite.spriteName = "GoldIcon";

            if (Single.Instance.gameManager.GetHaveGold() < buyPrice)
            {//골드가 부족하다
                compareBuyBtnObj.SetActive(false);
                buyNeedCurrencyValueLabel.color = Single.Instance.gameData.unAbleColor;
            }
            else
            {
                compareBuyBtnObj.SetActive(true);
                buyNeedCurrencyValueLabel.color = Single.Instance.gameData.ableColor;
            }
        }
        else if (buyType == 2 || buyType == 3)
        {
            if (buyType == 2)
            {
                buyPrice = 20;
            }
            else
            {
                buyPrice = 30;
            }
            buyNeedCurrencyValueLabel.text = string.Format("{0:N0}", buyPrice);
            buyNeedCurrencyTypeIconSprite.spriteName = "GemIcon";

            if (Single.Instance.gameManager.GetHaveGem() < buyPrice)
            {//보석이 부족하다
                compareBuyBtnObj.SetActive(false);
                buyNeedCurrencyValueLabel.color = Single.Instance.gameData.unAbleColor;
            }
            else
            {
                compareBuyBtnObj.SetActive(true);
                buyNeedCurrencyValueLabel.color = Single.Instance.gameData.ableColor;
            }
        }

        // Checked last, so a full roster outweighs an affordable price.
        if (Single.Instance.gameManager.IsSlaveMax() == true)
        {//슬롯오픈 갯수 최대치

            compareBuyBtnObj.SetActive(false);

        }
    }

    /// <summary>
    /// Parks the compare panel and, when resourceManager exists, calls MercenaryUIModelIn, the
    /// counterpart of the call in SlaveCompareCall.
    /// </summary>
    public void SlaveCompareClose()
    {
        mCompareUITr.localPosition = mCompareUIIdlePos;

        if (Single.Instance.resourceManager != null)
            Single.Instance.resourceManager.MercenaryUIModelIn();
    }

    /// <summary>
    /// slot_num is a compare row index. The sound plays before the confirm panel opens.
    /// </summary>
    public void HaveMercenaryBanish(int slot_num)
    {
        Single.Instance.soundManager.ChaSoundCall(11, false);

        nowBanishSelectNum = slot_num;
        BanishCheckCall();
    }

    public void BanishYes()
    {
        // Rebuilt here so that the row index maps to the roster as it is now, before any flag is
        // cleared.
        haveMercenaryList = new ArrayList();
        for (int i = 0; i < 12; i++)
        {//용병 고용 여부 검색
            if (Single.Instance.gameManager.isHaveSlave[i] == true)
            {
                haveMercenaryList.Add(i);
            }
        }

        // Throws ArgumentOutOfRangeException if the row index is not below the owned count.
        int slotNum = (int)haveMercenaryList[nowBanishSelectNum];

        // Called while isHaveSlave[slotNum] is still true, before both the flag and the saved
        // string are cleared.
        Single.Instance.gameManager.BanishMercenaryItemReturn(slotNum);

        Single.Instance.gameManager.isHaveSlave[slotNum] = false;
        // The saved flags form a comma list indexed by slot: "1,1,0" with slot 0 becomes "0,1,0".
        // Appending to the null start string works as if it were empty, and the rejoin keeps the
        // stored entry count.
        string[] tempIsHaveSlave = SPrefs.GetString("IsHaveSlave").Split(',');
        tempIsHaveSlave[slotNum] = "0";
        string tempString = null;
        for (int i = 0; i < tempIsHaveSlave.Length - 1; i++)
        {
            tempString += tempIsHaveSlave[i] + ",";
        }
        tempString += tempIsHaveSlave[tempIsHaveSlave.Length - 1];
        SPrefs.SetString("IsHaveSlave", tempString);

        // Break-time state is cleared only when it is set. The rejoin reads entries 0 to 11
        // exactly, so the stored string needs at least 12 entries.
        if (Single.Instance.gameManager.isSlaveBreakTime[slotNum] == true)
        {//돌파 시간중이다
            Single.Instance.gameManager.isSlaveBreakTime[slotNum] = false;
            string[] _tempIsSlaveBreakTime = SPrefs.GetString("IsSlaveBreakTime").Split(',');
            _tempIsSlaveBreakTime[slotNum] = "0";
            string _tempString = string.Empty;
            for (int i = 0; i < 12 - 1; i++)
            {
                _tempString += _tempIsSlaveBreakTime[i] + ",";
            }
            _tempString += _tempIsSlaveBreakTime[11];
            SPrefs.SetString("IsSlaveBreakTime", _tempString);
        }


        // The full-roster block no longer applies after a dismissal, so its message is hidden and
        // only affordability is rechecked here. The popup's price colour is not changed.
        notBuyInfoLabel.gameObject.SetActive(false);
        // Buttons are only enabled here, never disabled, so on a shortage the button keeps its
        // earlier hidden state while the message changes to the shortage text. buyPrice is the
        // value from the last SlaveBuyCall or SlaveCompareRenew.
        switch (buyType)
        {
            case 0:
                buyButton.SetActive(true);
                break;
            case 1:
                if (Single.Instance.gameManager.GetHaveGold() >= buyPrice)
                {//빠이한다
                    buyButton.SetActive(true);
                }
                else
                {
                    notBuyInfoLabel.gameObject.SetActive(true);
                    notBuyInfoLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][299];
                }
                break;
            case 2:
            case 3:
                if (Single.Instance.gameManager.GetHaveGem() >= buyPrice)
                {//빠이
                    buyButton.SetActive(true);
                }
                else
                {
                    notBuyInfoLabel.gameObject.SetActive(true);
                    notBuyInfoLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][818];
                }
                break;
        }

        // The confirm panel is parked before the compare rows are rebuilt, which closes the gap
        // left by the removed slot.
        BanishCheckClose();
        SlaveCompareRenew();

        Single.Instance.soundManager.ChaSoundCall(13, false);
    }

    /// <summary>
    /// Backs out of the dismissal without touching any roster data.
    /// </summary>
    public void BanishNo()
    {
        Single.Instance.soundManager.ChaSoundCall(13, false);
        BanishCheckClose();
    }

    /// <summary>
    /// Shows the confirm panel with the level, name and grade colour of the slot that the selected
    /// row maps to.
    /// </summary>
    void BanishCheckCall()
    {
        banishCheckTr.localPosition = Vector3.zero;

        haveMercenaryList = new ArrayList();
        for (int i = 0; i < 12; i++)
        {//고용용병 검색
            if (Single.Instance.gameManager.isHaveSlave[i] == true)
            {
                haveMercenaryList.Add(i);
            }
        }
        // Same precondition as BanishYes: the row index must be below the owned count.
        int slotNum = (int)haveMercenaryList[nowBanishSelectNum];

        nowBanishLevelLabel.text = "LV " + Single.Instance.gameManager.slaveStateData[slotNum][1].ToString();
        nowBanishNameLabel.text = Single.Instance.textData.mercenaryName[Single.Instance.gameManager.nowLanguageType][Single.Instance.gameManager.slaveName[slotNum]];
        nowBanishNameLabel.color = Single.Instance.gameData.gradeColor[Single.Instance.gameManager.slaveStateData[slotNum][0]];
    }

    void BanishCheckClose()
    {
        banishCheckTr.localPosition = banishCheckIdlePos;
    }

}
