/*
 * Drives the player-character equipment panel. It holds four equip slots loaded from the saved
 * "ChaEquipItemID" string, a tooltip for the selected slot, a side-by-side compare view for an
 * inventory item, and a column of derived bonus labels. PCStateUIRenew is the central refresh: it
 * redraws slot icons, calls PCstateValueRenew to recompute slot-2 item effects, rebuilds the bonus
 * labels and closes any tooltip. Equipping through SlotTouch or CompareEquip returns the old item
 * to the inventory, stores the new ID, refreshes and then saves through EquipItemChangeSave.
 * Panels are shown and hidden by moving their transforms between the origin and far-off positions.
 */
using UnityEngine;
using System.Collections;

public class UI_PCState : MonoBehaviour {
	public UIWidget itemTooltipWidget;
	public UILabel itemNameLabel;
	public UILabel itemTypeLabel;
	public UILabel itemInfoLabel;

	/// <summary>
	/// These arrays are indexed by equip slot 0 to 3, and their order matches equipItemID.
	/// </summary>
	public UISprite[] equipItemIconSprite = new UISprite[4];
	public UISprite[] selectFrameSprite = new UISprite[4];
	public UISprite[] gradeFrameSprite = new UISprite[4];
	public UILabel[] itemOptionLabel = new UILabel[4];
	/// <summary>
	/// A value of 0 or less is an empty slot. A value above 9999999 is a graded ID whose first
	/// three digits give the item data row.
	/// </summary>
	int[] equipItemID = new int[4];
	/// <summary>
	/// Holds -1 while no tooltip is open, so SelectRenew lights no frame.
	/// </summary>
	int nowSelectSlotNum;

	[Header("아 이 템 비 교UI==========================================")]
	public Transform itemCompareTR;
	public UISprite cL_ItemIconSprite;
	public UISprite cL_ItemGradeFrameSprite;
	public UILabel cL_ItemNameLabel;
	public UILabel cL_ItemTypeLabel;
	public UILabel cL_ItemInfoLabel;
	public UISprite cR_ItemIconSprite;
	public UISprite cR_ItemGradeFrameSprite;
	public UILabel cR_ItemNameLabel;
	public UILabel cR_ItemTypeLabel;
	public UILabel cR_ItemInfoLabel;
	public UILabel equipChangeBtnLabel;
	/// <summary>
	/// The off-screen rest position of the compare view, set in Start and restored by both compare
	/// close methods.
	/// </summary>
	Vector3 itemCompareUIIdlePos;
	/// <summary>
	/// Set by ItemCompareCall from the compared item's part value and consumed by CompareEquip.
	/// </summary>
	int compareSlotNum;
	int compareItemID;

	public GameObject equipChangeBtn;
	public GameObject equipChangeUnableLabel;

	public Transform pcInfoWidgetTr;
	/// <summary>
	/// The off-screen position used by PCInfoOff. PCInfoOn moves the widget back to the origin.
	/// </summary>
	Vector3 pcInfoWidgetOffPos;

	public UILabel maxMerValueLabel;
	public UILabel battleGoldGetValueLabel;
	public UILabel expAddValueLabel;
	public UILabel moveSpeedValueLabel;
	public UILabel resourceAddValueLabel;
	public UILabel equipMakeGradeValueLabel;
	public UILabel allStateAddValueLabel;
	public UILabel lifeAddValueLabel;
	public UILabel attackAddValueLabel;
	public UILabel atsAddValueLabel;
	public UILabel scrollCoolValueLabel;
	public UILabel sellGoldGetValueLabel;
	public UILabel haveFameLabel;

	/// <summary>
	/// Rates are fractions, so 0.30 means a 30% bonus. PCstateValueRenew resets them to zero before
	/// recomputing, so repeated calls do not accumulate.
	/// </summary>
	public float addBattleGoldRate;
	public float addExpRate;
	public int thanderLevel;
	public int curseLevel;

	// Use this for initialization
	void Start () {
		// The info, tooltip and compare widgets start parked far off screen; they only appear when
		// moved to the origin.
		pcInfoWidgetOffPos = new Vector3(0f, 5000f, 0f);
		itemTooltipWidget.transform.localPosition = new Vector3(0f, -3000f, 0f);

		itemCompareUIIdlePos = new Vector3(2000f, -500f, 0f);
		itemCompareTR.localPosition = itemCompareUIIdlePos;

		// ","[0] is the comma character. Only the first four fields are read, although
		// EquipItemChangeSave writes eight. int.Parse throws on an empty or non-numeric field, and
		// fewer than four fields throws an index error.
		string[] split_string = SPrefs.GetString("ChaEquipItemID").Split(","[0]);
		int[] split_Int = new int[split_string.Length];
		for (int i = 0; i < split_string.Length; i++) {
			split_Int [i] = int.Parse (split_string [i]);
		}
		equipItemID[0] = split_Int[0];
		equipItemID[1] = split_Int[1];
		equipItemID[2] = split_Int[2];
		equipItemID[3] = split_Int[3];
		nowSelectSlotNum = -1;

		// Start only recomputes the item effect values. Slot visuals and labels are drawn later
		// through PCStateIni or PCStateUIRenew.
		PCstateValueRenew();
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Reloads the saved slot IDs exactly as Start does, then redraws the whole panel instead of
	/// only recomputing effects.
	/// </summary>
	public void PCStateIni(){
		string[] split_string = SPrefs.GetString("ChaEquipItemID").Split(","[0]);
		int[] split_Int = new int[split_string.Length];
		for (int i = 0; i < split_string.Length; i++) {
			split_Int [i] = int.Parse (split_string [i]);
		}
		equipItemID[0] = split_Int[0];
		equipItemID[1] = split_Int[1];
		equipItemID[2] = split_Int[2];
		equipItemID[3] = split_Int[3];
		nowSelectSlotNum = -1;

		PCStateUIRenew ();
	}

	/// <summary>
	/// Rebuilds everything shown from equipItemID and the game manager's flags and skill levels.
	/// Because it ends with TooltipClose, any open tooltip is closed and the selection is cleared.
	/// </summary>
	public void PCStateUIRenew(){
		for (int i = 0; i < 4; i++) {
			
			if (equipItemID [i] > 0) {
				// Column 0 of item data picks the icon atlas and column 1 picks the sprite name, in
				// the row of the first three digits of a graded ID. Grade 0 shows no frame.
				int item_row = Single.Instance.gameData.GetItemDataRow (equipItemID [i]);
				equipItemIconSprite [i].atlas = Single.Instance.gameData.itemIconAtlas [Single.Instance.gameData.itemData [item_row] [0]];
				equipItemIconSprite [i].spriteName = Single.Instance.gameData.itemData [item_row] [1].ToString ();
				
				int grade = Single.Instance.gameData.GetMItemGrade (equipItemID [i]);

				if (grade == 0) {
					gradeFrameSprite [i].gameObject.SetActive (false);
				} else {
					gradeFrameSprite [i].gameObject.SetActive (true);
					gradeFrameSprite [i].spriteName = "ItemGradeFrame" + grade.ToString ();
				}

			} else {
				// An empty slot shows a placeholder from ui_atlas named by slot index, except slot
				// 3, which uses 5. For example, slot 1 shows "DefaultIcon1" and slot 3 shows
				// "DefaultIcon5".
				equipItemIconSprite [i].atlas = Single.Instance.gameManager.ui_atlas;
				int ch_num = i;
				if (i == 3) {
					ch_num = 5;
				}
				equipItemIconSprite [i].spriteName = "DefaultIcon" + ch_num.ToString();
                gradeFrameSprite[i].gameObject.SetActive (false);
			}
		}

		// This call must come before the gold and exp labels below, because they print the rates
		// it has just reset and recomputed.
		PCstateValueRenew ();
		PCInfoOn ();

		maxMerValueLabel.text = Single.Instance.gameManager.HaveSlaveNum().ToString() + " / " + Single.Instance.gameManager.MaxSlaveNum().ToString();
		// For example, addBattleGoldRate 0.60 gives 60 and prints "60%".
		battleGoldGetValueLabel.text = (addBattleGoldRate * 100f).ToString() + "%";
		expAddValueLabel.text = (addExpRate * 100f).ToString() + "%";

		string workermoveSpeed_string = string.Empty;
		if (Single.Instance.gameManager.isHaveWorkerTop [0]) {
			workermoveSpeed_string = "140%";
		} else {
			workermoveSpeed_string = "100%";
		}
		moveSpeedValueLabel.text = workermoveSpeed_string;

		string workerResourceAdd_string = string.Empty;
		if (Single.Instance.gameManager.isHaveWorkerTop [1]) {
			workerResourceAdd_string = "+ 1";
		} else {
			workerResourceAdd_string = "+ 0";
		}
		resourceAddValueLabel.text = workerResourceAdd_string;

		equipMakeGradeValueLabel.text = Single.Instance.gameManager.pcSkillLevel[0].ToString();

		// Each of commander flags 1 and 3 adds 0.1, and skill 23 adds 0.1 per level. With both
		// flags set and level 2, the total is 0.4, shown as 40%.
		float allUpValue = 0f;
		if (Single.Instance.gameManager.isHaveCommanderTop [1]) {
			allUpValue += 0.1f;
		}
		if (Single.Instance.gameManager.isHaveCommanderTop [3]) {
			allUpValue += 0.1f;
		}
		if (Single.Instance.gameManager.pcSkillLevel[23] > 0) {
			for(int i = 0; i < Single.Instance.gameManager.pcSkillLevel[23]; i++){
				allUpValue += 0.1f;
			}
		}
		allStateAddValueLabel.text = (allUpValue * 100f).ToString() + "%";

		// Skill 22 adds 0.1 per level, so level 3 shows 30%. A level of 0 leaves the value at 0%.
		float toLifeValue = 0f;
		if (Single.Instance.gameManager.pcSkillLevel[22] > 0) {
			for(int i = 0; i < Single.Instance.gameManager.pcSkillLevel[22]; i++){
				toLifeValue += 0.1f;
			}
		}
		lifeAddValueLabel.text = (toLifeValue * 100f).ToString() + "%";

		float toAttackValue = 0f;
		if (Single.Instance.gameManager.pcSkillLevel[21] > 0) {
			for(int i = 0; i < Single.Instance.gameManager.pcSkillLevel[21]; i++){
				toAttackValue += 0.1f;
			}
		}
		attackAddValueLabel.text = (toAttackValue * 100f).ToString() + "%";

		// Skill 20 adds 5 per level, so level 3 prints "15%".
		int plusAtrValue = 0;
		for(int i = 0; i < Single.Instance.gameManager.pcSkillLevel[20]; i++){
			plusAtrValue += 5;
		}
		atsAddValueLabel.text = plusAtrValue.ToString() + "%";

		// Commander flag 3 counts here and also in the all-state sum above. Each flag adds 10, so
		// the range is 0 to 20.
		int scrollCoolValue = 0;
		if (Single.Instance.gameManager.isHaveCommanderTop [2]) {
			scrollCoolValue += 10;
		}
		if (Single.Instance.gameManager.isHaveCommanderTop [3]) {
			scrollCoolValue += 10;
		}
		scrollCoolValueLabel.text = scrollCoolValue.ToString()+ "%";

		// Each of the four merchant flags adds 20, so the value ranges from 0 to 80.
		int sellGoldGetValue = 0;
		if (Single.Instance.gameManager.isHaveMerchantTop [0]) {
			sellGoldGetValue += 20;
		}
		if (Single.Instance.gameManager.isHaveMerchantTop [1]) {
			sellGoldGetValue += 20;
		}
		if (Single.Instance.gameManager.isHaveMerchantTop [2]) {
			sellGoldGetValue += 20;
		}
		if (Single.Instance.gameManager.isHaveMerchantTop [3]) {
			sellGoldGetValue += 20;
		}
		sellGoldGetValueLabel.text = sellGoldGetValue.ToString() + "%";

		// TooltipClose runs after the labels, so every refresh leaves no slot selected and the
		// info widget showing.
		TooltipClose ();
		SelectRenew ();
		HaveFameRenew ();
	}

	/// <summary>
	/// Turns every frame off, then turns on only the frame matching nowSelectSlotNum. A value of -1
	/// therefore shows none.
	/// </summary>
	void SelectRenew(){
		for (int i = 0; i < 4; i++) {
			selectFrameSprite [i].gameObject.SetActive (false);
			if (i == nowSelectSlotNum) {
				selectFrameSprite [i].gameObject.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Has two modes. With an inventory item selected, it tries to equip that item into slot_num.
	/// Otherwise it toggles the tooltip for an occupied slot.
	/// </summary>
	public void SlotTouch(int slot_num){
		if (Single.Instance.gameManager.inventoryAction.selectSlotAry.Count > 0) {
			// Only the first selected inventory slot is used.
			int item_id = Single.Instance.gameManager.inventoryAction.haveItemID [(int)Single.Instance.gameManager.inventoryAction.selectSlotAry [0]];
			int reg_itemID = 0;
			// An ID with eight or more digits is reduced to its first three digits to index
			// itemData.
			if (item_id > 9999999) {
				reg_itemID = int.Parse (item_id.ToString ().Substring (0, 3));
			} else {
				reg_itemID = item_id;
			}
			int itemShapeValue = Single.Instance.gameData.itemData [reg_itemID] [11];
			// Shape values 4, 5 and 6 can never be equipped. Every rejection here shows a message
			// and calls SelectIni, which clears the inventory selection.
			if (itemShapeValue == 4 || itemShapeValue == 5 || itemShapeValue == 6) {
				Single.Instance.gameManager.BrieflyMessageCall (45, 46);
				Single.Instance.gameManager.inventoryAction.SelectIni ();
				return;
			}
			// When myGender is 1, shape 3 is refused. When it is 2, shape 2 is refused. Any other
			// value allows both.
			switch (Single.Instance.gameManager.pcAction.myGender) {
			case 1:
				if (itemShapeValue == 3) {
					Single.Instance.gameManager.BrieflyMessageCall (45, 47);
					Single.Instance.gameManager.inventoryAction.SelectIni ();
					return;
				}
				break;
			case 2:
				if (itemShapeValue == 2) {
					Single.Instance.gameManager.BrieflyMessageCall (45, 48);
					Single.Instance.gameManager.inventoryAction.SelectIni ();
					return;
				}
				break;
			default:
				break;
			}

			int reg_partValue = Single.Instance.gameData.itemData [reg_itemID] [10];

			// Each slot accepts only one part value: slot 0 takes 1, slot 1 takes 2, slot 2 takes
			// 3 and slot 3 takes 6. ItemCompareCall maps parts to slots the same way.
			switch (slot_num) {
			case 0:
				if (reg_partValue != 1) {
					Single.Instance.gameManager.BrieflyMessageCall (45, 59);
					Single.Instance.gameManager.inventoryAction.SelectIni ();
					return;
				}
				break;
			case 1:
				if (reg_partValue != 2) {
					Single.Instance.gameManager.BrieflyMessageCall (45, 59);
					Single.Instance.gameManager.inventoryAction.SelectIni ();
					return;
				}
				break;
			case 2:
				if (reg_partValue != 3) {
					Single.Instance.gameManager.BrieflyMessageCall (45, 59);
					Single.Instance.gameManager.inventoryAction.SelectIni ();
					return;
				}
				break;
			case 3:
				if (reg_partValue != 6) {
					Single.Instance.gameManager.BrieflyMessageCall (45, 59);
					Single.Instance.gameManager.inventoryAction.SelectIni ();
					return;
				}
				break;
			}

			Single.Instance.soundManager.ChaSoundCall (13, false);

			// The old item is added back to the inventory before it is overwritten. Without this,
			// the previously equipped item would be lost.
			if (equipItemID [slot_num] > 0) {
				ArrayList ary = new ArrayList ();
				ary.Add (equipItemID [slot_num]);
				ary.Add(1);
				Single.Instance.gameManager.inventoryAction.MoveItemDel (false);
				Single.Instance.gameManager.inventoryAction.ItemAddCall (ary, true);
			} else {
				Single.Instance.gameManager.inventoryAction.MoveItemDel (true);
			}
			// The full inventory ID is stored rather than the data row, so the grade and plus
			// digits are kept.
			equipItemID [slot_num] = item_id;
			// The panel is redrawn first, then the four IDs are saved and the character model is
			// refreshed.
			PCStateUIRenew ();
			EquipItemChangeSave ();
			TooltipClose ();

		} else {
			// Touching an empty slot with no inventory selection does nothing.
			if(equipItemID[slot_num] <= 0) {
				return;
			}
			// A second touch on the open slot closes its tooltip.
			if (nowSelectSlotNum == slot_num) {
				TooltipClose ();
				return;
			}
			Single.Instance.soundManager.ChaSoundCall (13, false);
			TooltipOpen (slot_num);
		}
	}

	/// <summary>
	/// Sets the selection before PCInfoOff; PCInfoOn would reset nowSelectSlotNum to -1.
	/// </summary>
	void TooltipOpen(int slot_num){
		nowSelectSlotNum = slot_num;
		SelectRenew ();
		itemTooltipWidget.transform.localPosition = new Vector3(0f, 0f, 0f);
		PCInfoOff ();
		// A graded ID is looked up by its first three digits, as in the compare path.
		int item_id = Single.Instance.gameData.GetItemDataRow (equipItemID [slot_num]);
		itemNameLabel.color = Single.Instance.gameData.gradeColor[Single.Instance.gameData.GetMItemGrade (equipItemID [slot_num])];
		itemNameLabel.text = Single.Instance.textData.itemName[Single.Instance.gameManager.nowLanguageType][item_id];
		itemTypeLabel.text = Single.Instance.textData.itemTypeName[Single.Instance.gameManager.nowLanguageType][Single.Instance.gameData.itemData[item_id][2]];
		itemInfoLabel.text = Single.Instance.textData.itemInfo[Single.Instance.gameManager.nowLanguageType][Single.Instance.gameData.itemData[item_id][5]];
	}

	/// <summary>
	/// Clears the selection and parks the tooltip. PCInfoOn then brings the info widget back.
	/// </summary>
	public void TooltipClose(){
		nowSelectSlotNum = -1;
		SelectRenew ();
		itemTooltipWidget.transform.localPosition = new Vector3(0f, -3000f, 0f);
		PCInfoOn ();
	}

	void EquipItemChangeSave(){
		// Writes four zero fields after the slot IDs. Start and PCStateIni read only the first
		// four fields.
		SPrefs.SetString("ChaEquipItemID", equipItemID[0].ToString() + "," + equipItemID[1].ToString() + "," + equipItemID[2].ToString() + "," + equipItemID[3].ToString() + ",0,0,0,0");
		Single.Instance.gameManager.PCModelingRenew ();
	}

	/// <summary>
	/// Must be called while a slot tooltip is open, because it unequips
	/// equipItemID[nowSelectSlotNum]. When the inventory is full, it shows a message and changes
	/// nothing.
	/// </summary>
	public void EquipClear(){
		if (Single.Instance.gameManager.inventoryAction.ISInvenFull ()) {
			Single.Instance.gameManager.BrieflyMessageCall (49, 50);
			return;
		}
		ArrayList ary = new ArrayList ();
		// nowSelectSlotNum is read here, before PCStateUIRenew resets it to -1.
		ary.Add (equipItemID [nowSelectSlotNum]);
		ary.Add(1);
		Single.Instance.gameManager.inventoryAction.ItemAddCall (ary, true);
		equipItemID[nowSelectSlotNum] = 0;
		EquipItemChangeSave ();
		PCStateUIRenew ();
	}

	/// <summary>
	/// Fills the right side with item_id and the left side with whatever is equipped in the
	/// matching slot, then records compareSlotNum and compareItemID for CompareEquip.
	/// </summary>
	public void ItemCompareCall(int item_id){
		compareItemID = item_id;
		string plusUpString = string.Empty;

		int r_itemID = 0;
		// For a graded ID such as 12345607, the row is 123 and digits 6 and 7 give a plus of 7.
		// The name then gets " +7"; a plus of 0 adds nothing.
		if (item_id > 9999999) {
			r_itemID = int.Parse (item_id.ToString ().Substring (0, 3));
			int plusValue = int.Parse (item_id.ToString ().Substring (6, 2));
			if (plusValue > 0) {
				plusUpString = " +" + plusValue.ToString ();
			}
		} else {
			r_itemID = item_id;
		}
		int itemType = Single.Instance.gameData.itemData [r_itemID] [2];

		// Only item types 3, 11, 12 and 13 can be compared. Any other type closes the compare view
		// and returns.
		if (itemType == 3 || itemType == 11 || itemType == 12 || itemType == 13) {

		} else {
			ItemCompareClose ();
			Debug.Log (" 비 교 거 리 안 됨");
			return;
		}

		int itemShapeValue = Single.Instance.gameData.itemData [r_itemID] [11];
		switch (Single.Instance.gameManager.pcAction.myGender) {
		case 1:
			if (itemShapeValue == 3) {
				ItemCompareClose ();
				return;
			}
			break;
		case 2:
			if (itemShapeValue == 2) {
				ItemCompareClose ();
				return;
			}
			break;
		default:
			break;
		}

		// An open slot tooltip is closed first so that it and the compare view are not shown
		// together.
		TooltipClose ();
		itemCompareTR.localPosition = Vector3.zero;
		PCInfoOff ();

		if (Single.Instance.gameManager.talkerPC != null) {
			// The talker model is dropped below the view while the compare view is open. Both
			// close methods restore y to 1.42.
			Single.Instance.gameManager.talkerPC.transform.localPosition = new Vector3(-294.38f, -1000f, -2.53f);
            Single.Instance.gameManager.talkerPC.transform.localRotation = Quaternion.Euler(0f, -30f, 0f);
		}

		//우측 아이템 표시 --------
		cR_ItemIconSprite.gameObject.SetActive(true);
		cR_ItemIconSprite.atlas = Single.Instance.gameData.itemIconAtlas [Single.Instance.gameData.itemData [r_itemID] [0]];
		cR_ItemIconSprite.spriteName = Single.Instance.gameData.itemData [r_itemID] [1].ToString ();

		int itemGrade = Single.Instance.gameData.GetMItemGrade (item_id);

		if (itemGrade == 0) {
            cR_ItemGradeFrameSprite.gameObject.SetActive(false);
		} else {
            cR_ItemGradeFrameSprite.gameObject.SetActive(true);
            cR_ItemGradeFrameSprite.spriteName = "ItemGradeFrame" + itemGrade.ToString ();
		}

		cR_ItemNameLabel.text = Single.Instance.textData.itemName[Single.Instance.gameManager.nowLanguageType][r_itemID] + plusUpString;
		cR_ItemNameLabel.color = Single.Instance.gameData.gradeColor [itemGrade];
		cR_ItemTypeLabel.text = Single.Instance.textData.itemTypeName[Single.Instance.gameManager.nowLanguageType][Single.Instance.gameData.itemData [r_itemID] [2]];
		cR_ItemInfoLabel.text = Single.Instance.textData.itemInfo[Single.Instance.gameManager.nowLanguageType][Single.Instance.gameData.itemData [r_itemID] [5]];
		//좌측 아이템 표시-----------

		int partValue = Single.Instance.gameData.itemData [r_itemID] [10];

		int l_itemID = 0;
		// Part values other than 1, 2, 3 and 6 leave l_itemID at 0, so the left side is cleared.
		switch (partValue) {
		case 1:
			l_itemID = equipItemID [0];
			compareSlotNum = 0;
			break;
		case 2:
			l_itemID = equipItemID [1];
			compareSlotNum = 1;
			break;
		case 3:
			l_itemID = equipItemID [2];
			compareSlotNum = 2;
			break;
		case 6:
			l_itemID = equipItemID [3];
			compareSlotNum = 3;
			break;
		}

		// An equipped ID of 1 or less is treated as empty, and ItemCompareLeftClear is called
		// instead.
		if (l_itemID > 1) {
			equipChangeBtnLabel.text = Single.Instance.textData.textValue [Single.Instance.gameManager.nowLanguageType] [673];

			string plusUpString_2 = string.Empty;

			int r2_itemID = 0;
			if (l_itemID > 9999999) {
				r2_itemID = int.Parse (l_itemID.ToString ().Substring (0, 3));
				int plusValue = int.Parse (l_itemID.ToString ().Substring (6, 2));
				if (plusValue > 0) {
					plusUpString_2 = " +" + plusValue.ToString ();
				}
			} else {
				r2_itemID = l_itemID;
			}

			cL_ItemIconSprite.gameObject.SetActive(true);
			cL_ItemIconSprite.atlas = Single.Instance.gameData.itemIconAtlas [Single.Instance.gameData.itemData [r2_itemID] [0]];
			cL_ItemIconSprite.spriteName = Single.Instance.gameData.itemData [r2_itemID] [1].ToString ();

			int itemGrade_2 = Single.Instance.gameData.GetMItemGrade (l_itemID);

			if (itemGrade_2 == 0) {
                cL_ItemGradeFrameSprite.gameObject.SetActive(false);
			} else {
                cL_ItemGradeFrameSprite.gameObject.SetActive(true);
                cL_ItemGradeFrameSprite.spriteName = "ItemGradeFrame" + itemGrade_2.ToString ();
			}

			cL_ItemNameLabel.text = Single.Instance.textData.itemName[Single.Instance.gameManager.nowLanguageType][r2_itemID] + plusUpString_2;
			cL_ItemNameLabel.color = Single.Instance.gameData.gradeColor [itemGrade_2];
			cL_ItemTypeLabel.text = Single.Instance.textData.itemTypeName[Single.Instance.gameManager.nowLanguageType][Single.Instance.gameData.itemData [r2_itemID] [2]];
			cL_ItemInfoLabel.text = Single.Instance.textData.itemInfo[Single.Instance.gameManager.nowLanguageType][Single.Instance.gameData.itemData [r2_itemID] [5]];
		} else {
			//빈칸으로 표시 초기화
			ItemCompareLeftClear ();
		}
	}

	/// <summary>
	/// Blanks the left side and switches the button label to text 674, while an occupied slot shows
	/// 673.
	/// </summary>
	public void ItemCompareLeftClear(){
		equipChangeBtnLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][674];
		cL_ItemGradeFrameSprite.gameObject.SetActive (false);
		cL_ItemIconSprite.gameObject.SetActive (false);
		cL_ItemNameLabel.text = string.Empty;
		cL_ItemTypeLabel.text = string.Empty;
		cL_ItemInfoLabel.text = string.Empty;
	}

	/// <summary>
	/// Called on the refusal paths in ItemCompareCall and after CompareEquip. Unlike
	/// ItemCompareBtnClose, it leaves the inventory selection alone.
	/// </summary>
	public void ItemCompareClose(){
		itemCompareTR.localPosition = itemCompareUIIdlePos;
		PCInfoOn ();
		//상점 UI인 경우 주인공캐릭터를 원래 위치로
		if (Single.Instance.gameManager.talkerPC != null) {
			Single.Instance.gameManager.talkerPC.transform.localPosition = new Vector3(-294.38f, 1.42f, -2.53f);
            Single.Instance.gameManager.talkerPC.transform.localRotation = Quaternion.Euler(0f, -30f, 0f);
		}
	}

	/// <summary>
	/// Does the same as ItemCompareClose, but also clears the inventory selection through
	/// SelectIni.
	/// </summary>
	public void ItemCompareBtnClose(){
		PCInfoOn ();
		itemCompareTR.localPosition = itemCompareUIIdlePos;
		Single.Instance.gameManager.inventoryAction.SelectIni ();
		//상점 UI인 경우 주인공캐릭터를 원래 위치로
		if (Single.Instance.gameManager.talkerPC != null) {
			Single.Instance.gameManager.talkerPC.transform.localPosition = new Vector3(-294.38f, 1.42f, -2.53f);
            Single.Instance.gameManager.talkerPC.transform.localRotation = Quaternion.Euler(0f, -30f, 0f);
		}
	}

	/// <summary>
	/// Relies on compareSlotNum and compareItemID from the last ItemCompareCall. The swap steps
	/// match SlotTouch's equip path.
	/// </summary>
	public void CompareEquip(){
		if (equipItemID [compareSlotNum] > 0) {
			ArrayList ary = new ArrayList ();
			ary.Add (equipItemID [compareSlotNum]);
			ary.Add(1);
			Single.Instance.gameManager.inventoryAction.MoveItemDel (false);
			Single.Instance.gameManager.inventoryAction.ItemAddCall (ary, true);
		} else {
			Single.Instance.gameManager.inventoryAction.MoveItemDel (true);
		}
		equipItemID [compareSlotNum] = compareItemID;
		PCStateUIRenew ();
		EquipItemChangeSave ();
		ItemCompareClose ();
	}

	/// <summary>
	/// Only slot 2 affects these values. Each ID from 800 to 811 sets one effect: gold, exp, or a
	/// thander or curse level from 1 to 3.
	/// </summary>
	public void PCstateValueRenew(){

		//초기값으로 리셋
		addBattleGoldRate = 0f;
		addExpRate = 0f;
		thanderLevel = 0;
		curseLevel = 0;

		// The switch matches exact IDs, so a graded ID of eight or more digits matches none and
		// leaves every effect at zero.
		switch (equipItemID [2]) {
		case 800:
			addBattleGoldRate += 0.30f;
			break;
		case 801:
			addBattleGoldRate += 0.60f;
			break;
		case 802:
			addBattleGoldRate += 0.90f;
			break;
		case 803:
			addExpRate += 0.20f;
			break;
		case 804:
			addExpRate += 0.40f;
			break;
		case 805:
			addExpRate += 0.60f;
			break;
		case 806:
			thanderLevel = 1;
			break;
		case 807:
			thanderLevel = 2;
			break;
		case 808:
			thanderLevel = 3;
			break;
		case 809:
			curseLevel = 1;
			break;
		case 810:
			curseLevel = 2;
			break;
		case 811:
			curseLevel = 3;
			break;
		default:
			break;
		}

		// When a battle manager exists, it is told to recheck its thander and curse state after
		// the recompute.
		if (Single.Instance.defense_BattleManager != null) {
			Single.Instance.defense_BattleManager.ThanderCheck ();
			Single.Instance.defense_BattleManager.CurseAmuletCheck ();
		}
	}

	void HaveFameRenew(){
		// N0 formats with group separators and no decimals, so 12345 prints as "12,345" under an
		// English culture.
		haveFameLabel.text = string.Format ("{0:N0}", Single.Instance.gameManager.GetHaveFame());
	}

	/// <summary>
	/// Also parks the tooltip and clears the selection, so any caller of PCInfoOn closes the
	/// tooltip as well.
	/// </summary>
	void PCInfoOn(){
		itemTooltipWidget.transform.localPosition = new Vector3(0f, -3000f, 0f);
		pcInfoWidgetTr.localPosition = Vector3.zero;
		nowSelectSlotNum = -1;
		SelectRenew ();
	}

	void PCInfoOff(){
		pcInfoWidgetTr.localPosition = pcInfoWidgetOffPos;
	}
}
