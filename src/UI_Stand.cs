/*
 * Edits the item offered on a market stand, one stand at a time. myNum is the open stand's index
 * and is -1 while the panel is parked off-screen. Each stand's item id, count, price and price
 * tier live in SPrefs under "StandHaveItem" plus the index, as "id,count,price,tier,1", with -1
 * fields for an empty stand. MeOpen loads that record, and UIRenew redraws the panel, rebuilds the
 * nine tier prices and pushes the item to townManager.standInfo. The paths that change the item or
 * its price end in HaveItemSave, and GetItemPrice decodes long item ids into code, quality and
 * level to get the base price.
 */
using UnityEngine;
using System.Collections;

public class UI_Stand : MonoBehaviour
{
    Transform myTr;

    public int myNum;
    public int mySellItemID;
    public int mySellItemNum;
    public int mySellItemPrice;
    /// <summary>
    /// Selected tier, 0 to 8, into selectGradePrice; tier 2 is the unscaled base price.
    /// </summary>
    public int priceGrade;

    public UILabel standNameLabel;

    public UILabel sellItemNameLabel;
    public UISprite sellItemIconSprite;
    public UISprite sellItemGradeFrameSprite;
    public UILabel sellItemNumLabel;
    public UILabel sellItemPriceLabel;

    public UILabel[] priceSelectPriceLabel = new UILabel[9];
    public GameObject[] priceSelectFrameSpriteObj = new GameObject[9];

    /// <summary>
    /// Tier prices from 50% to 250% of the base in 25% steps, refilled by UIRenew for the current
    /// item.
    /// </summary>
    int[] selectGradePrice = new int[9];

    // Use this for initialization
    void Start()
    {
        myTr = gameObject.GetComponent<Transform>();

        // Parked off-screen until MeOpen moves the panel to the origin.
        myTr.localPosition = new Vector3(5000f, -5000f, 0f);

        myNum = -1;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PageMoveLeft()
    {
        // Paging stops at stand 0 on the left and at nowStandMaxNum - 1 on the right; each move
        // reloads the new stand from SPrefs.
        if (myNum == 0)
        {
            return;
        }
        myNum--;
        MeOpen(myNum);
    }

    public void PageMoveRight()
    {
        if (myNum >= Single.Instance.townManager.nowStandMaxNum - 1)
        {
            return;
        }
        myNum++;
        MeOpen(myNum);
    }

    public void SlotTouch(int slot_num)
    {
        // An empty stand has no tier prices, so touches on it are ignored.
        if (this.mySellItemID == -1)
        {
            return;
        }

        Single.Instance.soundManager.ChaSoundCall(13, false);

        priceGrade = slot_num;

        // Uses the tier prices from the last UIRenew: a base of 1,000 with slot 3 gives 1,250.
        mySellItemPrice = selectGradePrice[slot_num];

        PriceSelectChange(slot_num);

        sellItemPriceLabel.text = string.Format("{0:N0}", mySellItemPrice);

        // The chosen price and tier go to the stand display before the record is saved.
        Single.Instance.townManager.standInfo[myNum].PriceChange(mySellItemPrice, slot_num);

        HaveItemSave();
    }

    public void MeOpen(int my_num)
    {
        Single.Instance.gameManager.isNowStandOpen = true;
        myTr.localPosition = Vector3.zero;

        myNum = my_num;

        standNameLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][84] + " " + (my_num + 1).ToString();

        // int.Parse throws on a missing or non-numeric field, and the fifth field is written but
        // never read. The empty record "-1,-1,-1,-1,1" yields id -1 and tier -1, so no tier frame
        // is lit.
        string[] standSlot = SPrefs.GetString("StandHaveItem" + my_num.ToString()).Split(',');

        mySellItemID = int.Parse(standSlot[0]);
        mySellItemNum = int.Parse(standSlot[1]);
        mySellItemPrice = int.Parse(standSlot[2]);
        priceGrade = int.Parse(standSlot[3]);

        PriceSelectChange(priceGrade);

        UIRenew(my_num);
    }

    /// <summary>
    /// Turns every frame off and then the matching one on; any index outside 0 to 8 leaves all nine
    /// off.
    /// </summary>
    public void PriceSelectChange(int select_num)
    {
        for (int i = 0; i < 9; i++)
        {
            priceSelectFrameSpriteObj[i].SetActive(false);
            if (i == select_num)
            {
                priceSelectFrameSpriteObj[i].SetActive(true);
            }
        }
    }

    public void UIRenew(int my_num)
    {
        // For an empty stand, labels are zeroed and the display is cleared; the grade frame keeps
        // its last state.
        if (mySellItemID == -1)
        {
            sellItemNameLabel.text = string.Empty;
            sellItemIconSprite.gameObject.SetActive(false);
            sellItemNumLabel.gameObject.SetActive(false);
            sellItemPriceLabel.text = 0.ToString();

            for (int i = 0; i < 9; i++)
            {
                priceSelectPriceLabel[i].text = 0.ToString();
            }

            Single.Instance.townManager.ItemSwapBtnStateChange(true, false);
            Single.Instance.townManager.standInfo[my_num].DisplayClear();
        }
        else
        {
            int itemGrade = Single.Instance.gameData.GetMItemGrade(mySellItemID);
            // Grade 0 items get no frame; others use ItemGradeFrame plus the grade number.
            if (itemGrade == 0)
            {
                sellItemGradeFrameSprite.gameObject.SetActive(false);
            }
            else
            {
                sellItemGradeFrameSprite.gameObject.SetActive(true);
                sellItemGradeFrameSprite.spriteName = "ItemGradeFrame" + itemGrade.ToString();
            }

            // A graded id's first three digits are its item table index.
            int itemID = Single.Instance.gameData.GetItemDataRow(mySellItemID);

            sellItemIconSprite.gameObject.SetActive(true);

            sellItemNumLabel.gameObject.SetActive(true);

            sellItemNameLabel.text = Single.Instance.textData.itemName[Single.Instance.gameManager.nowLanguageType][itemID];
            sellItemNameLabel.color = Single.Instance.gameData.gradeColor[Single.Instance.gameData.GetMItemGrade(mySellItemID)];
            // The icon atlas and sprite name come from columns 0 and 1 of the item's row.
            sellItemIconSprite.atlas = Single.Instance.gameData.itemIconAtlas[Single.Instance.gameData.itemData[itemID][0]];
            sellItemIconSprite.spriteName = Single.Instance.gameData.itemData[itemID][1].ToString();
            sellItemNumLabel.text = mySellItemNum.ToString();
            sellItemPriceLabel.text = string.Format("{0:N0}", mySellItemPrice);

            int itemPrice = GetItemPrice(mySellItemID);

            // The int casts truncate. A base of 1,000 gives 500, 750, 1,000, 1,250 and so on up to
            // 2,500, while a base of 333 gives 166 for the first tier.
            selectGradePrice[0] = (int)(itemPrice * 0.5f);
            selectGradePrice[1] = (int)(itemPrice * 0.75f);
            selectGradePrice[2] = (int)((float)itemPrice);
            selectGradePrice[3] = (int)(itemPrice * 1.25f);
            selectGradePrice[4] = (int)(itemPrice * 1.5f);
            selectGradePrice[5] = (int)(itemPrice * 1.75f);
            selectGradePrice[6] = (int)(itemPrice * 2f);
            selectGradePrice[7] = (int)(itemPrice * 2.25f);
            selectGradePrice[8] = (int)(itemPrice * 2.5f);

            priceSelectPriceLabel[0].text = string.Format("{0:N0}", selectGradePrice[0]);
            priceSelectPriceLabel[1].text = string.Format("{0:N0}", selectGradePrice[1]);
            priceSelectPriceLabel[2].text = string.Format("{0:N0}", selectGradePrice[2]);
            priceSelectPriceLabel[3].text = string.Format("{0:N0}", selectGradePrice[3]);
            priceSelectPriceLabel[4].text = string.Format("{0:N0}", selectGradePrice[4]);
            priceSelectPriceLabel[5].text = string.Format("{0:N0}", selectGradePrice[5]);
            priceSelectPriceLabel[6].text = string.Format("{0:N0}", selectGradePrice[6]);
            priceSelectPriceLabel[7].text = string.Format("{0:N0}", selectGradePrice[7]);
            priceSelectPriceLabel[8].text = string.Format("{0:N0}", selectGradePrice[8]);

            Single.Instance.townManager.ItemSwapBtnStateChange(true, true);
            Single.Instance.townManager.standInfo[my_num].DisplayRenew(mySellItemID, mySellItemNum, mySellItemPrice);
        }
    }


    /// <summary>
    /// Resets myNum and the open flag before notifying townManager, then parks the panel.
    /// </summary>
    public void UIStandClose()
    {
        myNum = -1;
        Single.Instance.gameManager.isNowStandOpen = false;
        Single.Instance.townManager.StandClose();
        myTr.localPosition = new Vector3(5000f, -5000f, 0f);
    }

    /// <summary>
    /// Saves the empty record under the current myNum; passing false skips the redraw.
    /// </summary>
    public void DelHaveItem(bool is_uirenw)
    {
        mySellItemID = -1;
        HaveItemSave();
        if (is_uirenw == true)
        {
            UIRenew(myNum);
        }
    }

    /// <summary>
    /// item_list holds the id at 0 and the count at 1. The stand takes them as they are, replacing
    /// anything there, and keeps the stored price and tier.
    /// </summary>
    public void SellItemReturnAdd(ArrayList item_list)
    {
        mySellItemID = (int)item_list[0];
        mySellItemNum = (int)item_list[1];
        UIRenew(myNum);
        HaveItemSave();
    }

    /// <summary>
    /// Returns what the stand could not keep: an empty list when everything fit, the overflow or
    /// the displaced item as [id, count], or item_list itself when the stack was already full.
    /// </summary>
    public ArrayList SellItemAdd(ArrayList item_list)
    {
        ArrayList nowItemList = new ArrayList();
        if (mySellItemID != -1)
        {
            if (this.mySellItemID == (int)item_list[0])
            {
                // Column 6 of the item row is used as the stack limit. With a limit of 99, 90 on
                // the stand and 20 added, the count reaches 110, so [id, 11] is returned and 99
                // stays.
                int itemMaxNum = Single.Instance.gameData.itemData[Single.Instance.gameData.GetItemDataRow(this.mySellItemID)][6];
                if (this.mySellItemNum < itemMaxNum)
                {
                    this.mySellItemNum += (int)item_list[1];

                    if (this.mySellItemNum > itemMaxNum)
                    {
                        nowItemList.Add(item_list[0]);
                        nowItemList.Add(this.mySellItemNum - itemMaxNum);
                        this.mySellItemNum = itemMaxNum;
                    }
                }
                else
                {
                    // Nothing changes on a full stack: the caller gets its own list back, and the
                    // price, tier and save steps are skipped.
                    Single.Instance.gameManager.BrieflyMessageCall(49, 86);
                    return item_list;
                }
            }
            else
            {
                // A different item is swapped out whole and returned to the caller.
                nowItemList.Add(this.mySellItemID);
                nowItemList.Add(this.mySellItemNum);
            }
        }
        // Skipped when the ids match, because the count was already added above.
        if (this.mySellItemID != (int)item_list[0])
        {
            this.mySellItemID = (int)item_list[0];
            this.mySellItemNum = (int)item_list[1];
        }
        // Every add that gets this far resets the price to the base and picks the tier from
        // pcSkillLevel[5].
        mySellItemPrice = GetItemPrice(this.mySellItemID);

        if (Single.Instance.gameManager.pcSkillLevel[5] > 0)
        {
            // The tier is 2 plus the skill level, so level 1 gives tier 3 and 1.25 times the base.
            // Only tiers 3 to 7 scale the price here; any higher tier keeps the base price.
            priceGrade = 2 + Single.Instance.gameManager.pcSkillLevel[5];
            switch (priceGrade)
            {
                case 3:
                    mySellItemPrice = (int)(mySellItemPrice * 1.25f);
                    break;
                case 4:
                    mySellItemPrice = (int)(mySellItemPrice * 1.5f);
                    break;
                case 5:
                    mySellItemPrice = (int)(mySellItemPrice * 1.75f);
                    break;
                case 6:
                    mySellItemPrice = (int)(mySellItemPrice * 2f);
                    break;
                case 7:
                    mySellItemPrice = (int)(mySellItemPrice * 2.25f);
                    break;
            }
        }
        else
        {
            priceGrade = 2;
        }

        PriceSelectChange(priceGrade);
        UIRenew(myNum);
        HaveItemSave();

        return nowItemList;
    }

    void HaveItemSave()
    {
        if (this.mySellItemID == -1)
        {
            // An empty stand stores -1 in every field, so MeOpen reads it back as empty.
            SPrefs.SetString("StandHaveItem" + this.myNum.ToString(), "-1,-1,-1,-1,1");
        }
        else
        {
            SPrefs.SetString("StandHaveItem" + this.myNum.ToString(),
                                this.mySellItemID.ToString() + ","
                + this.mySellItemNum.ToString() + ","
                + this.mySellItemPrice.ToString() + ","
                + this.priceGrade.ToString() + ",1");
        }
    }

    int GetItemPrice(int item_id)
    {
        int itemPrice = 0;
        // Ids of eight or more digits are split into a 3-digit code, a 3-digit quality and a
        // 2-digit level, and any further digits are ignored. Each quality point adds 1% of the
        // base and each level adds 10% of that result. Example: 12300005 gives code 123, quality 0
        // and level 5; with a base of 1,000 the level step adds (int)(1,000 * 0.5), for 1,500.
        if (item_id > 9999999)
        {
            int itemCode = int.Parse(item_id.ToString().Substring(0, 3));
            int itemQuality = int.Parse(item_id.ToString().Substring(3, 3));
            int itemLevel = int.Parse(item_id.ToString().Substring(6, 2));

            int basePrice = Single.Instance.gameData.itemData[itemCode][23];
            int qPrice = basePrice + (int)(basePrice * (itemQuality * 0.01f));
            int lPrice = qPrice + (int)(qPrice * (itemLevel * 0.1f));
            itemPrice = lPrice;
        }
        else
        {
            // Shorter ids index the item table directly, with column 23 read as the base price.
            itemPrice = Single.Instance.gameData.itemData[item_id][23];
        }
        return itemPrice;
    }


}
