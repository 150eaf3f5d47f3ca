/*
 * Keeps the player's 100-slot item inventory: item ids and stack counts live in two parallel
 * arrays, are saved as comma-joined strings and are drawn onto a grid of 20 lockable groups of
 * five slots. Only the first inventoryLevel * 5 slots are usable; every add, delete, split, sort
 * and move edits the arrays, usually packs the remaining items toward slot 0, then calls
 * InventoryItemSave, which can redraw the grid. Slot touches build a selection list whose meaning
 * depends on the game manager's open-screen flags (sell, combine, forge, inventory, mercenary).
 * The tooltip, delete dialog, split button and other managers' compare or sell panels are
 * refreshed from that selection.
 */
using UnityEngine;
using System.Collections;

public class InventoryAction : MonoBehaviour
{
	/// <summary>
	/// One lock button per group of five slots; group g covers slots g*5 to g*5+4.
	/// </summary>
	private GameObject[] slotLockButton = new GameObject[20];
	/// <summary>
	/// Slot objects are indexed by group * 5 + position, found by path in Start.
	/// </summary>
	private GameObject[] slotButton = new GameObject[100];
	private UISprite[] itemIconSprite = new UISprite[100];
	private UISprite[] itemSelectSprite = new UISprite[100];
	public UISprite[] itemGradeFrame = new UISprite[100];
	private UILabel[] itemNumLabel = new UILabel[100];
	private GameObject[] unAbleBlack = new GameObject[100];
	public GameObject unAbleBlackOrg;
	
	/// <summary>
	/// Item id per slot, with -1 meaning empty; ids above 9999999 carry extra digits, and their
	/// first three digits index itemData.
	/// </summary>
	public int[] haveItemID = new int[100];
	/// <summary>
	/// Stack count per slot, kept in step with haveItemID; empty slots hold 0.
	/// </summary>
	public int[] haveItemNum = new int[100];
	/// <summary>
	/// Holds selected slot indices as boxed ints, in the order they were touched; index 0 is what
	/// the compare panels and split use.
	/// </summary>
	public ArrayList selectSlotAry = new ArrayList();
	/// <summary>
	/// Number of unlocked groups; usable slots are 0 to inventoryLevel * 5 - 1, and the value is
	/// stored under "InventoryLevel".
	/// </summary>
	public int inventoryLevel;
	
	public UISprite splitBtnBackSprite;

	public UISprite tooltipItemIconSprite;
	public UILabel tooltipItemNameLabel;
	public UILabel tooltipItemTypeLabel;
	public GameObject tooltipType0Obj;
	public GameObject tooltipType1Obj;
	public UILabel tooltipItemInfoLabel0;
	public UILabel[] itemOptionLabel = new UILabel[4];
	
	public GameObject dellBtnObj;
	public GameObject unAbleSprite;
	public GameObject dellCheckPanelObj;
	public UISprite dellItemIconSprite;
	public UILabel dellItemNumLabel;
	
	public GameObject[] unlockInfoGropuObj = new GameObject[20];
	public UISprite[] unLockTypeIconSprite = new UISprite[20];
	public UILabel[] unLockNeedNumLabel = new UILabel[20];
	public GameObject gradeFrameGObj;
	
	public GameObject tutoFinger6;

	/// <summary>
	/// Loads the saved arrays first, then finds and instantiates all per-slot objects, and only
	/// then builds the UI, since InventoryUIIni reads the slot arrays filled here.
	/// </summary>
	void Start ()
	{
		// Fresh arrays replace any serialized inspector values before the saved data is parsed
		// into them.
		haveItemID = new int[100];
		haveItemNum = new int[100];
		InventoryDataIni();
		
		for(int i = 0; i < 20; i += 1){
			string i_string = i.ToString();
			slotLockButton[i] = gameObject.transform.Find("Scroll View/Grid/InvenSlotGroup_Sprite_" + i_string + "/Lock_Button_" + i_string).gameObject;
			
			// Groups 0 to 4 get no unlock-cost objects.
			if(i < 5){
				unlockInfoGropuObj[i] = null;
				unLockNeedNumLabel[i] = null;
				unLockTypeIconSprite[i] = null;
			}else{
				unlockInfoGropuObj[i] = gameObject.transform.Find("Scroll View/Grid/InvenSlotGroup_Sprite_" + i_string + "/Lock_Button_" + i_string + "/UnlockNeedNumBack_Sprite_" + i_string).gameObject;
				unLockTypeIconSprite[i] = gameObject.transform.Find("Scroll View/Grid/InvenSlotGroup_Sprite_" + i_string + "/Lock_Button_" + i_string + "/UnlockNeedNumBack_Sprite_" + i_string + "/UnlockNeedTypeIcon_Sprite_" + i_string).gameObject.GetComponent<UISprite>();
				unLockNeedNumLabel[i] = gameObject.transform.Find("Scroll View/Grid/InvenSlotGroup_Sprite_" + i_string + "/Lock_Button_" + i_string + "/UnlockNeedNumBack_Sprite_" + i_string + "/UnlockneedNum_Label_" + i_string).gameObject.GetComponent<UILabel>();
			}
			for(int j = 0; j < 5; j += 1){
				// Example: group 3, position 2 gives slot 17, matching the "Slot_Button_17" child
				// name.
				int ap_num = i * 5 + j;
				string ap_num_string = ap_num.ToString();
				string j_string = j.ToString();
				
				slotButton[ap_num] = gameObject.transform.Find("Scroll View/Grid/InvenSlotGroup_Sprite_" + i_string + "/Slot_Button_" + ap_num_string).gameObject;
				// Each slot gets its own copy of the grade frame and dark overlay prefabs,
				// parented to the slot button so they move with it.
				itemGradeFrame[ap_num] = Instantiate(gradeFrameGObj, slotButton[ap_num].transform).GetComponent<UISprite>();
				itemGradeFrame[ap_num].transform.localPosition = Vector3.zero;
				itemGradeFrame[ap_num].transform.localScale = Vector3.one;
				
				itemIconSprite[ap_num] = gameObject.transform.Find("Scroll View/Grid/InvenSlotGroup_Sprite_" + i_string + "/Slot_Button_" + ap_num_string + "/Background/ItemIcon_Sprite_" + j_string).gameObject.GetComponent<UISprite>();
				itemSelectSprite[ap_num] = gameObject.transform.Find("Scroll View/Grid/InvenSlotGroup_Sprite_" + i_string + "/Slot_Button_" + ap_num_string + "/Background/SelectFrame_Sprite_" + j_string).gameObject.GetComponent<UISprite>();
				itemSelectSprite[ap_num].depth = 10;
				itemNumLabel[ap_num] = gameObject.transform.Find("Scroll View/Grid/InvenSlotGroup_Sprite_" + i_string + "/Slot_Button_" + ap_num_string + "/Background/Num_Label_" + j_string).gameObject.GetComponent<UILabel>();
				unAbleBlack[ap_num] = Instantiate(unAbleBlackOrg, slotButton[ap_num].transform).gameObject;
				unAbleBlack[ap_num].transform.localPosition = new Vector3(16, -14);
				unAbleBlack[ap_num].transform.localScale = Vector3.one;
				unAbleBlack[ap_num].SetActive(false);
			}
		}
		
		InventoryUIIni();
	}
	
	void Update ()
	{
	}
	
	/// <summary>
	/// Hides the tooltip icon and type objects and blanks the name and type labels; the option
	/// labels keep their last text.
	/// </summary>
	void Tooltipclear(){
		tooltipItemIconSprite.gameObject.SetActive(false);
		tooltipItemNameLabel.text = string.Empty;
		tooltipItemTypeLabel.text = string.Empty;
		tooltipType0Obj.SetActive(false);
		tooltipType1Obj.SetActive(false);
	}
	/// <summary>
	/// Fills the tooltip for one id. For ids above 9999999, the first three digits pick the
	/// itemData row, the two digits at offset 6 give the enchant level shown as " +n", and grade
	/// and rates come from gameData.
	/// </summary>
	void TooltipRenew(int item_id){
		bool is_equip_type = false;
		int item_han_num = 0;
		int item_grade = 0;
		float item_pluse_rate = 0;
		float item_enchant_rate = 0;
		string enchent_string = string.Empty;
		if(item_id > 9999999){
			// Example: 12304500 gives row 123, and offset 6 reads "00", so no enchant suffix is
			// shown.
			item_han_num = int.Parse(item_id.ToString().Substring(0, 3));
			is_equip_type = true;
			
			int item_enchant = int.Parse(item_id.ToString().Substring(6, 2));
			
			if(item_enchant > 0){
				enchent_string = " +" + item_enchant.ToString();
			}
			
			item_grade = Single.Instance.gameData.GetMItemGrade(item_id);
			item_pluse_rate = Single.Instance.gameData.GetMItemAddRate(item_id);
			item_enchant_rate = Single.Instance.gameData.GetMitemEnchantRate(item_id);
		}else{
			item_han_num = item_id;
		}
		tooltipItemIconSprite.gameObject.SetActive(true);
		tooltipItemIconSprite.atlas = Single.Instance.gameData.itemIconAtlas[Single.Instance.gameData.itemData[item_han_num][0]];
		tooltipItemIconSprite.spriteName = Single.Instance.gameData.itemData[item_han_num][1].ToString();
		tooltipItemNameLabel.text = Single.Instance.textData.itemName[Single.Instance.gameManager.nowLanguageType][item_han_num] + enchent_string;
		if(is_equip_type){
			tooltipItemNameLabel.color = Single.Instance.gameData.gradeColor[item_grade];
		}else{
			// Ids of 9999999 or less take their name colour from column 7 of their own itemData
			// row instead of a computed grade.
			tooltipItemNameLabel.color = Single.Instance.gameData.gradeColor[Single.Instance.gameData.itemData[item_han_num][7]];
		}
		
		tooltipItemTypeLabel.text = Single.Instance.textData.itemTypeName[Single.Instance.gameManager.nowLanguageType][Single.Instance.gameData.itemData[item_han_num][2]];
		// Column 8 picks the layout: 0 shows only the info text, 1 moves the info down and adds up
		// to four option lines, and any other value leaves both objects as they were.
		switch(Single.Instance.gameData.itemData[item_han_num][8]){
		case 0:
			tooltipType0Obj.SetActive(true);
			tooltipType0Obj.transform.localPosition = new Vector3(0, 0, 0);
			tooltipType1Obj.SetActive(false);
			tooltipItemInfoLabel0.text = Single.Instance.textData.itemInfo[Single.Instance.gameManager.nowLanguageType][Single.Instance.gameData.itemData[item_han_num][5]];
			break;
		case 1:
			tooltipType0Obj.SetActive(true);
			tooltipType0Obj.transform.localPosition = new Vector3(0, -32.5f, 0);
			tooltipType1Obj.SetActive(true);
			tooltipItemInfoLabel0.text = Single.Instance.textData.itemInfo[Single.Instance.gameManager.nowLanguageType][Single.Instance.gameData.itemData[item_han_num][5]];
			
			
			// Option ids sit in columns 15, 17, 19 and 21, each followed by its value column.
			int[] option_id = {Single.Instance.gameData.itemData[item_han_num][15], Single.Instance.gameData.itemData[item_han_num][17], Single.Instance.gameData.itemData[item_han_num][19], Single.Instance.gameData.itemData[item_han_num][21]};
			int[] option_num = {Single.Instance.gameData.itemData[item_han_num][16], Single.Instance.gameData.itemData[item_han_num][18], Single.Instance.gameData.itemData[item_han_num][20], Single.Instance.gameData.itemData[item_han_num][22]};
			
			for(int i = 0; i < 4; i += 1){
				if(option_id[i] > 0){
					// Both rates apply in turn, truncating each time. Example: value 100, add rate
					// 0.15 gives 115, then enchant rate 0.1 adds 11, so 126 is shown.
					int m_item_num = option_num[i] + (int)(option_num[i] * item_pluse_rate);
					itemOptionLabel[i].text = Single.Instance.textData.itemOptionName[Single.Instance.gameManager.nowLanguageType][option_id[i]] + " : " + (m_item_num + (int)(m_item_num * item_enchant_rate)).ToString();
				}else{
					itemOptionLabel[i].text = string.Empty;
				}
			}
			
			break;
		}
	}
	
	/// <summary>
	/// Handles a touch on slot num; empty slots are ignored. Touching an already selected slot
	/// deselects it and refreshes dependent panels. Otherwise the current screen's rules decide
	/// whether it is added, replaces the selection or is refused with a message.
	/// </summary>
	public void SlotTouch(int num){
		if(haveItemID[num] < 0){
			return;
		}
		Single.Instance.soundManager.ChaSoundCall(13);
		
		// While selling, items whose column 7 equals 6 cannot be selected.
		if(Single.Instance.gameManager.isNowItemSellOpen){
			int item_id = haveItemID[num];
			
			int item_han_num = 0;
			if(item_id > 9999999){
				item_han_num = int.Parse(item_id.ToString().Substring(0, 3));
			}else{
				item_han_num = item_id;
			}
			
			if(Single.Instance.gameData.itemData[item_han_num][7] == 6){
				Single.Instance.gameManager.BrieflyMessageCall(739, 964);
				return;
			}
		}
		
		// A second touch on a selected slot removes it, clears the tooltip and closes or refreshes
		// whichever compare, combine or sell panel is active.
		for(int i = 0; i < selectSlotAry.Count; i += 1){
			if(num == (int)selectSlotAry[i]){
				selectSlotAry.RemoveAt(i);
				SelectUIRenew();
				Tooltipclear();
				
				if(Single.Instance.gameManager.isNowItemSellOpen){
					Single.Instance.townManager.SellItemRenew();
				}
				if(Single.Instance.gameManager.isNowMercenaryManage){
					Single.Instance.pcCampManager.ItemCompareClose();
					if(Single.Instance.gameManager.isNowCombineOpen){
						Single.Instance.pcCampManager.CombineHaveItemRenew();
					}
				}else if(Single.Instance.gameManager.isNowInventoryOpen){
					Single.Instance.gameManager.ui_PCState.ItemCompareClose();
				}
				return;
			}
		}
		
		int item_primary_id = 0;
		if(haveItemID[num] > 9999999){
			item_primary_id = int.Parse(haveItemID[num].ToString().Substring(0, 3));
		}else{
			item_primary_id = haveItemID[num];
		}
		
		if(Single.Instance.gameManager.isNowInventoryOpen || Single.Instance.gameManager.isNowStandOpen || Single.Instance.gameManager.isNowMercenaryManage){
			// In combine mode, only items whose first three digits match the origin item held by
			// pcCampManager are accepted, and at most four stay selected, with the oldest dropped
			// first.
			if(Single.Instance.gameManager.isNowCombineOpen){//합성
				//합성 가능한 아이템만 넣을 수 있도록
				
				int item_origin_primay_id = int.Parse(Single.Instance.pcCampManager.forgeHaveOrigineItemId.ToString().Substring(0, 3));
				
				if(item_origin_primay_id != item_primary_id){
					Single.Instance.gameManager.BrieflyMessageCall(41, 797);
					return;
				}
				
				if(selectSlotAry.Count >= 4){
					selectSlotAry.RemoveAt(0);
				}
				
				selectSlotAry.Add(num);
				TooltipRenew(haveItemID[num]);
				SelectUIRenew();
				Single.Instance.pcCampManager.CombineHaveItemRenew();
				return;
			}else{
				// Other inventory, stand and mercenary screens allow a single selection, so the
				// list is reset before the add below.
				selectSlotAry = new ArrayList();
			}
		}else if(Single.Instance.gameManager.isNowForgeOpen){// 무기변화
			// In the forge, type 10 and any type other than 4, 5 or 6 are refused with different
			// messages. Once an origin is chosen, later picks must share its first three digits.
			int item_type = Single.Instance.gameData.itemData[item_primary_id][2];
			
			if(item_type == 10){
				Single.Instance.gameManager.BrieflyMessageCall(61, 824);
				return;
			}
			
			if(!(item_type == 4 || item_type == 5 || item_type == 6)){
				Single.Instance.gameManager.BrieflyMessageCall(61, 727);
				return;
			}
			
			if(Single.Instance.homeManager.isNowOriginSelect){
				selectSlotAry = new ArrayList();
			}else{
				int item_origin_primay_id = int.Parse(Single.Instance.homeManager.forgeHaveOrigineItemId.ToString().Substring(0, 3));
				
				int item_select_primay_id = int.Parse(haveItemID[num].ToString().Substring(0, 3));
				
				if(item_origin_primay_id != item_select_primay_id){
					Single.Instance.gameManager.BrieflyMessageCall(41, 728);
					return;
				}
			}
		}
		
		// While selling, a touch is ignored once 21 slots are selected, so at most 21 can be
		// chosen.
		if(Single.Instance.gameManager.isNowItemSellOpen && selectSlotAry.Count >= 21){
			return;
		}
		
		selectSlotAry.Add(num);
		TooltipRenew(haveItemID[num]);
		SelectUIRenew();
		
		// Compare panels always show the first selected slot, not the one just touched.
		if(Single.Instance.gameManager.isNowMercenaryManage && !Single.Instance.gameManager.isNowCombineOpen && !Single.Instance.gameManager.isNowItemUPOpen){
			Single.Instance.pcCampManager.ItemCompareCall(haveItemID[(int)selectSlotAry[0]]);
		}
		if(Single.Instance.gameManager.isNowInventoryOpen){
			Single.Instance.gameManager.ui_PCState.ItemCompareCall(haveItemID[(int)selectSlotAry[0]]);
		}
		if(Single.Instance.gameManager.isNowItemSellOpen){
			Single.Instance.townManager.SellItemRenew();
		}
	}
	/// <summary>
	/// Clears the selection, its highlights and the tooltip; it is called after most operations
	/// that move items between slots, since stored indices would no longer point at the same items.
	/// </summary>
	public void SelectIni(){
		selectSlotAry = new ArrayList();
		SelectUIRenew();
		Tooltipclear();
	}
	/// <summary>
	/// Redraws highlights from selectSlotAry and toggles the delete-disabled overlay, split button
	/// cover and the scene's swap button, based on how many slots are selected.
	/// </summary>
	void SelectUIRenew(){
		for(int i = 0, i_max = inventoryLevel * 5; i < i_max; i += 1){
			itemSelectSprite[i].gameObject.SetActive(false);
		}
		int sele_num = 0;

		for(int i = 0; i < selectSlotAry.Count; i += 1){
			itemSelectSprite[(int)selectSlotAry[i]].gameObject.SetActive(true);
			sele_num += 1;
		}
		
		if(sele_num > 0){
			unAbleSprite.SetActive(false);
		}else{
			unAbleSprite.SetActive(true);
		}
		
		// The split cover is hidden only when exactly one slot holding more than one item is
		// selected; a single selected item with a count of 1 leaves it as it was.
		if(sele_num == 1){
			int item_have = haveItemNum[(int)selectSlotAry[0]];
			if(item_have > 1){
				splitBtnBackSprite.gameObject.SetActive(false);
			}
		}else{
			splitBtnBackSprite.gameObject.SetActive(true);
		}
		
		if(sele_num > 0){
			// Only scenes 1 and 4 have a swap button to update.
			if(Single.Instance.gameManager.nowSceneNum == 4){
				Single.Instance.homeManager.ItemSwapBtnStateChange(false, true);				
			}else if(Single.Instance.gameManager.nowSceneNum == 1){
				Single.Instance.townManager.ItemSwapBtnStateChange(false, true);				
			}
		}else{
			if(Single.Instance.gameManager.nowSceneNum == 4){
				Single.Instance.homeManager.ItemSwapBtnStateChange(false, false);				
			}else if(Single.Instance.gameManager.nowSceneNum == 1){
				Single.Instance.townManager.ItemSwapBtnStateChange(false, false);				
			}
		}
	}
	
	/// <summary>
	/// Returns the selection as a flat list of id, count pairs in selection order, the same pair
	/// layout ItemDell and ItemAddCall take.
	/// </summary>
	public ArrayList GetSelectItemList(){
		ArrayList selest_item_list = new ArrayList();
		for(int i = 0; i < selectSlotAry.Count; i += 1){
			selest_item_list.Add(haveItemID[(int)selectSlotAry[i]]);
			selest_item_list.Add(haveItemNum[(int)selectSlotAry[i]]);
		}
		return selest_item_list;
	}
	/// <summary>
	/// Empties every selected slot, then packs the remaining unlocked slots toward slot 0 in their
	/// old order and saves.
	/// </summary>
	public void MoveItemDel(bool is_ui_renew){// 이동시킬 아이템만 제거 함
		for(int i = 0; i < selectSlotAry.Count; i += 1){
			haveItemID[(int)selectSlotAry[i]] = -1;
		}
		
		// The selection is cleared before packing because packing shifts items to new indices.
		SelectIni();
		
		ArrayList item_ary = new ArrayList();
		for(int i = 0, i_max = inventoryLevel * 5; i < i_max; i += 1){
			if(haveItemID[i] > -1){
				item_ary.Add(haveItemID[i]);
				item_ary.Add(haveItemNum[i]);
			}
			haveItemID[i] = -1;
			haveItemNum[i] = 0;
		}
		
		int pos = 0;
		while(item_ary.Count > 0){
			haveItemID[pos] = (int)item_ary[0];
			haveItemNum[pos] = (int)item_ary[1];
			item_ary.RemoveAt(0);
			item_ary.RemoveAt(0);
			pos += 1;
		}
		
		InventoryItemSave(is_ui_renew);
	}
	
	/// <summary>
	/// Sorts every item in all 100 slots, including locked ones, by the text "id,count". Ids
	/// shorter than five digits are zero-padded so they compare by value; longer ids are left
	/// unpadded.
	/// </summary>
	public void InventorySort(){
		Single.Instance.soundManager.ChaSoundCall(8);
		ArrayList item_ary = new ArrayList();
		// The sort scans all 100 slots, including locked ones, and writes the results back from
		// slot 0. Slots past the item count are emptied.
		for(int i = 0; i < 100; i += 1){
			if(haveItemID[i] > -1){
				string item_string = haveItemID[i].ToString();
				switch(item_string.Length){
				case 1:
					// Example: id 42 becomes "00042", so it sorts before "01001"; int.Parse later
					// drops the padding.
					item_string = "0000" + item_string;
					break;
				case 2:
					item_string = "000" + item_string;
					break;
				case 3:
					item_string = "00" + item_string;
					break;
				case 4:
					item_string = "0" + item_string;
					break;
				}
				item_ary.Add(item_string + "," + haveItemNum[i].ToString());
			}
		}
		// Items with the same id stay next to each other and are ordered by their count text.
		item_ary.Sort();
		for(int i = 0; i < item_ary.Count; i += 1){
			string item_string = (string)item_ary[i];
			string[] item_data = item_string.Split(new char[] { ',' });
			haveItemID[i] = int.Parse(item_data[0]);
			haveItemNum[i] = int.Parse(item_data[1]);
		}
		for(int i = item_ary.Count; i < 100; i += 1){
			haveItemID[i] = -1;
			haveItemNum[i] = 0;
		}
		
		SelectIni();
		InventoryItemSave(true);
		
		if(Single.Instance.gameManager.isNowMercenaryManage && Single.Instance.gameManager.isNowCombineOpen){
			Single.Instance.pcCampManager.CombineHaveItemClear();
		}
		
		if(Single.Instance.gameManager.isNowItemSellOpen){
			Single.Instance.townManager.SellItemRenew();
		}
	}
	/// <summary>
	/// Splits the single selected stack into two adjacent slots. It needs exactly one selection, at
	/// least two items and an empty unlocked slot.
	/// </summary>
	public void ItemSplit(){
		if(selectSlotAry.Count != 1){
			return;
		}

		int item_have = haveItemNum[(int)selectSlotAry[0]];

		if(item_have < 2){
			return;
		}
		
		if(ISInvenFull()){
			return;
		}
		Single.Instance.soundManager.ChaSoundCall(13);
		
		int sele_item_num = (int)selectSlotAry[0];
		// Example: 7 items give half 3 and odd 1, so the original slot keeps 4 and the next slot
		// gets 3.
		int odd_num = item_have % 2;
		int half = (int)(haveItemNum[sele_item_num] * 0.5f);
		int id_half = haveItemID[sele_item_num];
		
		haveItemNum[sele_item_num] = half + odd_num;
		int reMove_num = sele_item_num + 1;
		int add_num = 0;
		int inven_num = inventoryLevel * 5;
		
		ArrayList itemAry = new ArrayList();
		// Slots after the selected one, up to the unlocked count, are copied out and written back
		// one place further right, making room for the new half; writes stop at index 99 and
		// anything past it is discarded.
		for(; reMove_num < inven_num; reMove_num += 1){
			itemAry.Add(haveItemID[reMove_num]);
			itemAry.Add(haveItemNum[reMove_num]);
		}
		
		haveItemID[sele_item_num + 1] = id_half;
		haveItemNum[sele_item_num + 1] = half;
		
		add_num = sele_item_num + 2;
		while(itemAry.Count > 0){
			
			if(add_num < 100){
				haveItemID[add_num] = (int)itemAry[0];
				itemAry.RemoveAt(0);
				haveItemNum[add_num] = (int)itemAry[0];
				itemAry.RemoveAt(0);
				add_num += 1;
			}else{
				itemAry.RemoveAt(0);
				itemAry.RemoveAt(0);
			}
		}
		
		SelectIni();
		if(Single.Instance.gameManager.isNowItemSellOpen){
			Single.Instance.townManager.SellItemRenew();
		}
		InventoryItemSave(true);
	}

	/// <summary>
	/// The inventory is full only when no unlocked slot holds -1; with inventoryLevel 0 there are
	/// no slots to check, so it returns true.
	/// </summary>
	public bool ISInvenFull(){
		for(int i = 0, i_max = inventoryLevel * 5; i < i_max; i += 1){
			if(haveItemID[i] == -1){
				return false;
			}
		}
		return true;
	}
	
	//잠금해제 슬롯 터치
	public void LockSlotTouch(int num){
		// Unlocks the next group, whatever slot was touched. The cost row for the current level
		// gives the currency type (0 for gold, otherwise gems) and amount, and nothing changes if
		// the player cannot pay.
		int currency_type = Single.Instance.gameData.inventoryUnlockCurrency[inventoryLevel][0];
		int currency_num = Single.Instance.gameData.inventoryUnlockCurrency[inventoryLevel][1];
		if(currency_type == 0){
			if(Single.Instance.gameManager.GetHaveGold() < currency_num){
				return;
			}
			Single.Instance.gameManager.HaveGoldChange(currency_num * -1);
		}else{
			if(Single.Instance.gameManager.GetHaveGem() < currency_num){
				return;
			}
			Single.Instance.gameManager.HaveGemChange(currency_num * -1);
		}
		inventoryLevel += 1;
		SPrefs.SetInt("InventoryLevel", inventoryLevel);
		
		InventoryUnlockInfoRenew();
		Tooltipclear();
	}
	
	//인벤토리 UI
	public void InventoryUIIni(){
		itemOptionLabel[1].color = Single.Instance.gameData.gradeColor[1];
		itemOptionLabel[2].color = Single.Instance.gameData.gradeColor[1];
		itemOptionLabel[3].color = Single.Instance.gameData.gradeColor[1];
		
		inventoryLevel = SPrefs.GetInt("InventoryLevel");
		
		dellBtnObj.SetActive(false);
		dellCheckPanelObj.SetActive(false);
		
		InventoryUnlockInfoRenew();
		Tooltipclear();
	}
	
	//잠금 해제 정보 갱신
	public void InventoryUnlockInfoRenew(){
		int inven_num = inventoryLevel * 5;
		for(int i = 0; i < 100; i += 1){
			if(i >= inven_num){
				slotButton[i].SetActive(false);
			}else{
				slotButton[i].SetActive(true);
				
				itemIconSprite[i].gameObject.SetActive(false);
				itemSelectSprite[i].gameObject.SetActive(false);
				itemNumLabel[i].gameObject.SetActive(false);
			}
		}
		for(int i = 0; i < 20; i += 1){
			if(i > inventoryLevel - 1){
				slotLockButton[i].SetActive(true);
			}else{
				slotLockButton[i].SetActive(false);
			}
		}
		
		// Only the next group to unlock gets its cost display turned on; at level 20 every group
		// is open.
		if(inventoryLevel < 20){
			unlockInfoGropuObj[inventoryLevel].SetActive(true);
		}
		
		InventoryUIRenew();
	}
	
	//잠금해제 가능 여부 갱신
	void UnlockAbleRenew(){
		if(inventoryLevel > 19){
			return;
		}
		
		int unnlock_currency_num = Single.Instance.gameData.inventoryUnlockCurrency[inventoryLevel][1];
		unLockNeedNumLabel[inventoryLevel].text = unnlock_currency_num.ToString();
		bool able_check = true;
		if(Single.Instance.gameData.inventoryUnlockCurrency[inventoryLevel][0] == 0){
			unLockTypeIconSprite[inventoryLevel].spriteName = "GoldIcon";
			if(Single.Instance.gameManager.GetHaveGold() < unnlock_currency_num){
				able_check = false;
			}
		}else{
			unLockTypeIconSprite[inventoryLevel].spriteName = "GemIcon";
			if(Single.Instance.gameManager.GetHaveGem() < unnlock_currency_num){
				able_check = false;
			}
		}
		if(able_check){
			unLockNeedNumLabel[inventoryLevel].color = Single.Instance.gameData.ableColor;
		}else{
			unLockNeedNumLabel[inventoryLevel].color = Single.Instance.gameData.unAbleColor;
		}
	}
	
	//소지 아이템 데이터 불러옴, 갱신 등
	public void InventoryDataIni(){
		selectSlotAry = new ArrayList();
		string[] id_string_ary = SPrefs.GetString("PCInvenItemID").Split(new char[] { ',' });
		string[] num_string_ary = SPrefs.GetString("PCInvenItemNum").Split(new char[] { ',' });
		for(int i = 0; i < 100; i += 1){
			haveItemID[i] = int.Parse(id_string_ary[i]);
			haveItemNum[i] = int.Parse(num_string_ary[i]);
		}
	}
	
	//인벤토리 UI 갱신
	public void InventoryUIRenew(){
		if(Single.Instance.gameManager.isNowInventoryOpen){
			dellBtnObj.SetActive(true);
		}else{
			dellBtnObj.SetActive(false);
		}
		for(int i = 0, i_max = inventoryLevel * 5; i < i_max; i += 1){
			if(haveItemID[i] > -1){
				slotButton[i].SetActive(true);
				itemIconSprite[i].gameObject.SetActive(true);
				int item_han_num = 0;
				if(haveItemID[i] > 9999999){
					item_han_num = int.Parse(haveItemID[i].ToString().Substring(0, 3));
				}else{
					item_han_num = haveItemID[i];
				}
				
				// A grade of 0 shows no frame; otherwise the frame sprite is "ItemGradeFrame"
				// followed by the grade.
				int item_grade = Single.Instance.gameData.GetMItemGrade(haveItemID[i]);
				if(item_grade == 0){
					itemGradeFrame[i].gameObject.SetActive(false);
				}else{//장비 아이템 아이콘 프레임
					itemGradeFrame[i].gameObject.SetActive(true);
					itemGradeFrame[i].spriteName = "ItemGradeFrame" + item_grade.ToString();
				}
				
				
				itemIconSprite[i].atlas = Single.Instance.gameData.itemIconAtlas[Single.Instance.gameData.itemData[item_han_num][0]];
				itemIconSprite[i].spriteName = Single.Instance.gameData.itemData[item_han_num][1].ToString();

				// Column 6 is the stack limit that ItemAdd enforces; counts are shown only for
				// items that can stack above 1.
				int max_num = Single.Instance.gameData.itemData[item_han_num][6];
				if(max_num > 1){
					itemNumLabel[i].gameObject.SetActive(true);
					itemNumLabel[i].text = haveItemNum[i].ToString();
				}else{
					itemNumLabel[i].gameObject.SetActive(false);
				}
				
				// The dark overlay marks slots by screen: IsPCUse on the inventory screen,
				// IsMercenaryEquip on the mercenary screen, and none elsewhere.
				if(Single.Instance.gameManager.isNowInventoryOpen){
					unAbleBlack[i].SetActive(IsPCUse(i));
				}else if(Single.Instance.gameManager.isNowMercenaryManage){
					unAbleBlack[i].SetActive(IsMercenaryEquip(i));
				}else{
					unAbleBlack[i].SetActive(false);
				}
			}else{
				itemIconSprite[i].gameObject.SetActive(false);
				itemNumLabel[i].gameObject.SetActive(false);
				unAbleBlack[i].SetActive(false);
				itemGradeFrame[i].gameObject.SetActive(false);
			}
		}
		
		UnlockAbleRenew();
	}
	
	//대장간,만물상 조합 아이템 추가, input item은 item_id, item_num 순서
	public void AnvilWorkbenchMakeItemAdd(int make_list, int make_slot, int grade_num){
		ArrayList item_ary = new ArrayList();
		for(int i = 0; i < 4; i += 1){
			if(Single.Instance.gameData.itemMakeData_AnvilWorkbench[make_list][make_slot][i * 2] > 0){
				item_ary.Add(Single.Instance.gameData.itemMakeData_AnvilWorkbench[make_list][make_slot][i * 2]);
				item_ary.Add(Single.Instance.gameData.itemMakeData_AnvilWorkbench[make_list][make_slot][i * 2 + 1]);
			}
		}
		
		// Shortfalls are only logged; crafting goes on even if ingredients were missing.
		ArrayList no_ary = ItemDell(item_ary, false, false);
		for(int i = 0; i < no_ary.Count; i += 1){
			Debug.Log("음? 재 료 가 부 족 한 데?  " + no_ary[0].ToString());
		}
		
		int item_give_primary_id = Single.Instance.gameData.itemMakeData_AnvilWorkbench[make_list][make_slot][10];
		
		// Grades 1 and 2 append a five-digit suffix to the result id. Example: id 123 with grade 2
		// becomes 12304500, which later parsing reads as row 123 with enchant digits "00".
		if(grade_num > 0){
			string give_id_string = string.Empty;
			if(grade_num == 1){
				give_id_string = item_give_primary_id.ToString() + "01500";
			}else if(grade_num == 2){
				give_id_string = item_give_primary_id.ToString() + "04500";
			}
			
			item_give_primary_id = int.Parse(give_id_string);
			
			Single.Instance.homeManager.RareItemMakeUIOutput(item_give_primary_id, 1);
		}
		
		ArrayList new_item = new ArrayList();
		new_item.Add(item_give_primary_id);
		new_item.Add(1);
		ItemAddCall(new_item, true);
	}

	//아이템 제거
	public ArrayList ItemDell(ArrayList dell_item_list, bool is_uirenew, bool is_save){//강제로 해당 아이템 개수 만큼 제거   반환되는 리스트는 강제로 제거된 것외에, 아이템 삭감 처리가 불가능한 아이템 리스트
		ArrayList no_dell_list = new ArrayList();
		int inven_num = inventoryLevel * 5;
		while(dell_item_list.Count > 0){
			int item_primary_id = (int)dell_item_list[0];
			int item_num = (int)dell_item_list[1];
			
			int count_num = 0;
			bool dell_start_check = true;
			while(dell_start_check){
				if(haveItemID[count_num] == item_primary_id){
					// 해당 인덱스가 아이템을 발견함
					if(haveItemNum[count_num] == item_num){// 아이템 번호가 승수와 일치함
						item_num = 0;
						haveItemID[count_num] = -1;
						haveItemNum[count_num] = 0;
						dell_item_list.RemoveAt(0);
						dell_item_list.RemoveAt(0);
						dell_start_check = false;
					}else if(haveItemNum[count_num] > item_num){//아이템 양이 승수 보다 큼
						haveItemNum[count_num] -= item_num;
						item_num = 0;
						dell_item_list.RemoveAt(0);
						dell_item_list.RemoveAt(0);
						dell_start_check = false;
					}else if(haveItemNum[count_num] < item_num){//아이템 양이 승수 보다 작음
						item_num -= haveItemNum[count_num];
						haveItemID[count_num] = -1;
						haveItemNum[count_num] = 0;						
					}
				}
				count_num += 1;
				// Reaching the end of the unlocked slots with some count left records that
				// remainder instead of looping further.
				if(dell_start_check && count_num >= inven_num){
					no_dell_list.Add(item_primary_id);
					no_dell_list.Add(item_num);
					dell_item_list.RemoveAt(0);
					dell_item_list.RemoveAt(0);
					dell_start_check = false;
				}
			}
		}
		
		// Packs surviving items toward slot 0 in their old order, so later code can assume no gaps
		// before the last item.
		ArrayList item_ary = new ArrayList();
		for(int i = 0; i < inventoryLevel * 5; i += 1){
			if(haveItemID[i] > -1){
				item_ary.Add(haveItemID[i]);
				item_ary.Add(haveItemNum[i]);
			}
			haveItemID[i] = -1;
			haveItemNum[i] = 0;
		}
		
		int pos = 0;
		while(item_ary.Count > 0){
			haveItemID[pos] = (int)item_ary[0];
			haveItemNum[pos] = (int)item_ary[1];
			item_ary.RemoveAt(0);
			item_ary.RemoveAt(0);
			pos += 1;
		}
		// With is_save false, the arrays change but are neither saved nor redrawn; the caller must
		// save later.
		if(is_save){
			InventoryItemSave(is_uirenew);
		}
		return no_dell_list;
	}

	//아이템 추가
	public ArrayList ItemAddCall(ArrayList add_item_list, bool is_uirenew){
		while(add_item_list.Count > 0){
			int primary_id = (int)add_item_list[0];
			int return_num = ItemAdd((int)add_item_list[0], (int)add_item_list[1]);
			
			add_item_list.RemoveAt(0);
			add_item_list.RemoveAt(0);
			if(return_num > 0){
				add_item_list.Add(primary_id);
				add_item_list.Add(return_num);
				// Both exits save with a UI redraw.
				InventoryItemSave(true);
				return add_item_list;
			}
		}
		
		//UI 갯신
		InventoryItemSave(true);
		return add_item_list;
	}

	/// <summary>
	/// Places num items of an id into unlocked slots in slot order, filling any empty slot or
	/// same-id stack it reaches up to the stack limit in column 6. It returns what did not fit, or
	/// 0.
	/// </summary>
	int ItemAdd(int id, int num){//반환숫자가 0보다 어더면 아이템 이 최대로 소지한 양을 넘겼음을.
		int inven_num = inventoryLevel * 5;
		
		//최대 소지가능 숫자 계산
		int item_han_num = 0;
		if(id > 9999999){
			item_han_num = int.Parse(id.ToString().Substring(0, 3));
		}else{
			item_han_num = id;
		}
		int max_num = Single.Instance.gameData.itemData[item_han_num][6];
		
		//소지가능 숫자 계산
		for(int i = 0; i < inven_num; i += 1){
			// An empty slot earlier in the grid is used before a matching stack further on.
			if(haveItemID[i] == -1){
				haveItemID[i] = id;
				if(num > max_num){
					haveItemNum[i] = max_num;
					num -= max_num;
				}else{
					haveItemNum[i] = num;
					return 0;
				}
			}else if(haveItemID[i] == id){
				// Example: limit 10, a stack of 7 and 5 more to add gives a stack of 10, with 2
				// carried to the next usable slot.
				int store_num = haveItemNum[i] + num;
				
				if(store_num > max_num){
					haveItemNum[i] = max_num;
					num = store_num - max_num;
				}else{
					haveItemNum[i] = store_num;
					return 0;
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Saves all 100 ids and counts, including locked slots, as two comma-joined strings in the
	/// format InventoryDataIni reads back.
	/// </summary>
	void InventoryItemSave(bool is_ui_renew){
		string id_string = null;//아이템 아이디 저장용 문자열
		string num_string = null;//아이템 개수 저장용 문자열
		for(int i = 0; i < 99; i += 1){
			id_string = id_string + haveItemID[i].ToString() + ",";
			num_string = num_string + haveItemNum[i].ToString() + ",";
		}
		id_string = id_string + haveItemID[99].ToString();
		num_string = num_string + haveItemNum[99].ToString();
		SPrefs.SetString("PCInvenItemID", id_string);
		SPrefs.SetString("PCInvenItemNum", num_string);
		
		if(is_ui_renew){
			InventoryUIRenew();
		}
	}
	
	/// <summary>
	/// Totals counts across unlocked slots whose id matches exactly, so composite ids count
	/// separately from their three-digit row.
	/// </summary>
	public int GetHaveItemNum(int item_id){
		int count_num = 0;
		for(int i = 0, i_max = inventoryLevel * 5; i < i_max; i += 1){
			if(haveItemID[i] == item_id){
				count_num += haveItemNum[i];
			}
		}
		return count_num;
	}
	
	/// <summary>
	/// Marks items that the inventory screen draws with the dark overlay: types 4, 5, 6 and 10 by
	/// their itemData row.
	/// </summary>
	bool IsPCUse(int slot_num){
		int item_primary_id = 0;
		if(haveItemID[slot_num] > 9999999){
			item_primary_id = int.Parse(haveItemID[slot_num].ToString().Substring(0, 3));
		}else{
			item_primary_id = haveItemID[slot_num];
		}
		int item_type = Single.Instance.gameData.itemData[item_primary_id][2];
		
		if(item_type == 4 || item_type == 5 || item_type == 6 || item_type == 10){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Marks items dimmed on the mercenary screen: types 1, 3, 11, 12 and 13 always, and type 4
	/// only for the pairings of column 11 with the selected model's column 0 checked below.
	/// </summary>
	bool IsMercenaryEquip(int slot_num){
		int select_slave_primary = Single.Instance.pcCampManager.nowSelectSlaveNum;
		int item_id = haveItemID[slot_num];
		int item_primary_id = 0;
		if(haveItemID[slot_num] > 9999999){
			item_primary_id = int.Parse(haveItemID[slot_num].ToString().Substring(0, 3));
		}else{
			item_primary_id = haveItemID[slot_num];
		}
		int item_type = Single.Instance.gameData.itemData[item_primary_id][2];
		
		if(item_type == 3 || item_type == 1 || item_type == 11 || item_type == 12 || item_type == 13){
			return true;
		}
		if(item_type == 4){
			int weapon_item_type = Single.Instance.gameData.itemData[item_primary_id][11];
			if(Single.Instance.pcCampManager != null){
				int pc_weapon_type = Single.Instance.gameManager.slaveModelData[select_slave_primary][0];
				if(weapon_item_type == 5){//이상
					if(pc_weapon_type == 2){
						return true;
					}
				}else if(weapon_item_type == 6){//여명
					if(pc_weapon_type == 1){
						return true;
					}
				}
			}else{
				Debug.Log("여 기 널 인 데 접 근 함");
			}
		}
		return false;
	}
	
	/// <summary>
	/// Opens the delete confirmation for the current selection, unless the tutorial is running. The
	/// checks and the preview use the first selected slot only, while DellConfirm removes every
	/// selected slot.
	/// </summary>
	public void DellCall(){
		if(selectSlotAry.Count > 0){
			if(Single.Instance.gameManager.isNowTutorial){
				return;
			}
			Single.Instance.soundManager.ChaSoundCall(13);
			int item_id = haveItemID[(int)selectSlotAry[0]];
			int itemNum = haveItemNum[(int)selectSlotAry[0]];
			
			if(item_id > 9999999){
				item_id = int.Parse(item_id.ToString().Substring(0, 3));
			}
			// Items with column 7 equal to 6, or type 1, cannot be deleted and show a message
			// instead.
			if(Single.Instance.gameData.itemData[item_id][7] == 6){
				Single.Instance.gameManager.BrieflyMessageCall(739, 827);
				return;
			}
			if(Single.Instance.gameData.itemData[item_id][2] == 1){
				Single.Instance.gameManager.BrieflyMessageCall(739, 864);
				return;
			}
			
			dellCheckPanelObj.SetActive(true);
			
			dellItemIconSprite.atlas = Single.Instance.gameData.itemIconAtlas[Single.Instance.gameData.itemData[item_id][0]];
			dellItemIconSprite.spriteName = Single.Instance.gameData.itemData[item_id][1].ToString();
			if(itemNum > 1){
				dellItemNumLabel.text = itemNum.ToString();
			}else{
				dellItemNumLabel.text = string.Empty;
			}
		}
	}
	/// <summary>
	/// Deletes all selected slots through MoveItemDel, which also saves and redraws.
	/// </summary>
	public void DellConfirm(){
		dellCheckPanelObj.SetActive(false);
		MoveItemDel(true);
	}
	public void DellCancle(){
		dellCheckPanelObj.SetActive(false);
	}
	
	//노점상  또는 상점에서  구입한 아이템을  해당아이템 슬롯이  열렸으며,  비어있을 경우 퀵슬롯으로 아이템을 옮김
	public bool PassToSlot(int item_id, int slot_num){
		
		for(int i = 0, i_max = inventoryLevel * 5; i < i_max; i += 1){
			if(haveItemID[i] == item_id){
				haveItemID[i] = -1;
				Single.Instance.gameManager.ui_quickSlot.haveItemID[slot_num] = item_id;
				Single.Instance.gameManager.ui_quickSlot.haveItemNum[slot_num] = haveItemNum[i];
				
				SelectIni();
				
				ArrayList item_ary = new ArrayList();
				for(int j = 0, j_max = inventoryLevel * 5; j < j_max; j += 1){
					if(haveItemID[j] > -1){
						item_ary.Add(haveItemID[j]);
						item_ary.Add(haveItemNum[j]);
					}
					haveItemID[j] = -1;
					haveItemNum[j] = 0;
				}
				
				int pos = 0;
				while(item_ary.Count > 0){
					haveItemID[pos] = (int)item_ary[0];
					haveItemNum[pos] = (int)item_ary[1];
					item_ary.RemoveAt(0);
					item_ary.RemoveAt(0);
					pos += 1;
				}
				
				InventoryItemSave(Single.Instance.gameManager.isNowInventoryOpen);
				
				return true;
			}
		}
		return false;
	}
	
	//해당 인벤토리 레벨의 현재 아이템을 슬롯을 비어있는 아이템 개수를 반환함
	public int GetInvenEmptySlotNum(){
		int inventory_num = inventoryLevel * 5;
		int emptyItemBox = 0;
		for(int i = 0; i < inventory_num; i += 1){
			if(haveItemID[i] == -1){
				emptyItemBox += 1;
			}
		}
		return emptyItemBox;
	}
	
	/// <summary>
	/// Wipes all 100 slots except items with column 7 equal to 6 or type 1, which are packed from
	/// slot 0 in their old order and saved without a redraw.
	/// </summary>
	public void ReincarnationIni(){
		ArrayList have_essential = new ArrayList();
		ArrayList have_essential_num = new ArrayList();
		
		for(int i = 0; i < 100; i += 1){
			if(haveItemID[i] > -1){
				int item_id = 0;
				if(haveItemID[i] > 9999999){
					item_id = int.Parse(haveItemID[i].ToString().Substring(0, 3));
				}else{
					item_id = haveItemID[i];
				}
				if(Single.Instance.gameData.itemData[item_id][7] == 6 || Single.Instance.gameData.itemData[item_id][2] == 1){
					// 필 수 아 이 템. 또는 열 쇠
					have_essential.Add(haveItemID[i]);
					have_essential_num.Add(haveItemNum[i]);
				}
				haveItemID[i] = -1;
				haveItemNum[i] = 0;
			}
		}
		
		for(int i = 0; i < have_essential.Count; i += 1){
			haveItemID[i] = (int)have_essential[i];
			haveItemNum[i] = (int)have_essential_num[i];
		}
		
		InventoryItemSave(false);
	}

	//튜토리얼 손가락출력
	public void TutoFingerOutputCall(){
		StartCoroutine(TutoFingerOutput());
	}
	/// <summary>
	/// Steps the finger through fixed local positions with pauses of 0.6 to 0.8 seconds, then hides
	/// it.
	/// </summary>
	private IEnumerator TutoFingerOutput(){
		tutoFinger6.SetActive(true);
		
		tutoFinger6.transform.localPosition = new Vector3(-450, 74, 0);
		yield return new WaitForSeconds(0.6f);
		tutoFinger6.transform.localPosition = new Vector3(-1048, -244, 0);
		yield return new WaitForSeconds(0.8f);
		tutoFinger6.transform.localPosition = new Vector3(-383, 74, 0);
		yield return new WaitForSeconds(0.5f);
		tutoFinger6.transform.localPosition = new Vector3(-980, -244, 0);
		yield return new WaitForSeconds(0.8f);
		tutoFinger6.transform.localPosition = new Vector3(-140, 224, 0);
		yield return new WaitForSeconds(0.6f);
		
		tutoFinger6.SetActive(false);
		yield return null;
	}
	
	//기본무기 장착
	public void TutoFingerOutputCall_2(){
		int slot_pos = -1;
		for(int i = 0; i < 30; i += 1){
			if(haveItemID[i] == 1001){
				slot_pos = i;
				break;
			}
		}
		if(slot_pos == -1){
			return;
		}
		StartCoroutine(TutoFingerOutput_2(slot_pos));
	}
	
	private IEnumerator TutoFingerOutput_2(int slot_pos){
		tutoFinger6.SetActive(true);
		// Dividing by 4.999 gives the row as slot / 5 for these slots. Example: slot 7 gives row
		// 1, so y = 80 - 70 = 10.
		int line_num = (int)(slot_pos / 4.999f);
		line_num *= -70;
		line_num += 80;
		float x_pos = slotButton[slot_pos].transform.localPosition.x;
		Debug.Log(x_pos);
		// The finger's x is the slot button's local x shifted left by 290.
		x_pos -= 290;
		
		
		tutoFinger6.transform.localPosition = new Vector3(x_pos, line_num, 0);
		yield return new WaitForSeconds(0.6f);
		tutoFinger6.SetActive(false);
		// After pointing at the slot, the finger is hidden and the quick slot runs its own step.
		// This one then shows the finger at a fixed point for 0.6 seconds.
		Single.Instance.gameManager.ui_quickSlot.TutoFignerCall_2();
		
		yield return new WaitForSeconds(0.9f);
		tutoFinger6.SetActive(true);
		tutoFinger6.transform.localPosition = new Vector3(-139, 230, 0);
		yield return new WaitForSeconds(0.6f);
		tutoFinger6.SetActive(false);
	}
}
