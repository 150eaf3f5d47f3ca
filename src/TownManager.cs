/*
 * Runs the town scene. On Start it caches positions, builds the passer-by route table and loads
 * the slave-buy UI. It then sets up the player, a passer-by spawning coroutine, the tutorial or
 * its removal, and a fade of the black cover. Passers-by fill a fixed 12-slot array, each walking
 * one route from moveWay, and about one in three gets a helper. The stand and item-sell panels
 * share one pattern: opening hides the bottom and quick-slot UI, dims the screen with blackBack
 * and blocks object selection, and closing undoes each step and re-enables selection after a
 * delay. Prices come from item ids; ids above 9999999 pack a base id, scale and level into their
 * digits.
 */
using UnityEngine;
using System.Collections;

public class TownManager : MonoBehaviour
{
	public UIWidget blackBack;
	public UISprite blackBack_Sprite;
	public UIWidget rightTownCommonUIWidget;
	
	
	/// <summary>
	/// Holds the running spawn coroutine so SceneSetup can stop it before starting another.
	/// </summary>
	private IEnumerator Coru_PasserbyMaking;
	
	/// <summary>
	/// Waypoint transforms; the indexes in moveWay refer to these, and SceneSetup copies their
	/// world positions into movePoint.
	/// </summary>
	public Transform[] movePointTR = new Transform[22];
	public Vector3[] movePoint = new Vector3[22];
	
	/// <summary>
	/// Twelve passer-by slots; a null entry is a free slot that PasserbyOneSetMake fills, and the
	/// same index in passerbyHumanAction holds its component.
	/// </summary>
	public GameObject[] passerbyHuman = new GameObject[12];
	public PasserbyAction[] passerbyHumanAction = new PasserbyAction[12];
	public GameObject[] passerbyOrc = new GameObject[12];
	public PasserbyAction[] passerbyOrcAction = new PasserbyAction[12];
	
	/// <summary>
	/// Index into passerbyHumanAction of the passer-by in a one-off talk, or -1 when none is.
	/// </summary>
	public int nowOnceTalkNum;
	/// <summary>
	/// Route table: each entry lists waypoint indexes in walking order, and the first index is the
	/// spawn point. Start fills entries 0 to 35 and leaves the rest null; spawning draws only from
	/// 0 to 35.
	/// </summary>
	public int[][] moveWay = new int[50][];
	
	private UI_SlaveBuy slaveBuyUI;
	
	
	public UI_WorldMap uiWorldMap;
	
	
	/// <summary>
	/// Set to 0 by StandCall and -1 by StandClose; the item swap methods act only when it is 0.
	/// </summary>
	private int nowActiveUIType;
	public GameObject itemSwapLeftBtn;
	public GameObject itemSwapRightBtn;
	public GameObject subUIWidgetObj;
	
	public UI_Stand ui_stand;
	private GameObject[] slaveObj = new GameObject[12];
	
	public SlaveAction_Town[] slaveAction = new SlaveAction_Town[12];
	
	
	public Transform[] slaveHoldTR = new Transform[12];
	private Vector3[] slaveHoldPos = new Vector3[12];
	

	
	public int nowStandMaxNum;
	
	// Our Stand UI
	public GameObject[] standModelingObj = new GameObject[10];
	public StandInfo[] standInfo = new StandInfo[10];
	/// <summary>
	/// Per stand, true once GetRanReservation has handed it out; Start clears all ten.
	/// </summary>
	public bool[] isStandReservation = new bool[10];
	
	
	// tutorial Val
	public Tutorial_Town tutorial_Town;
	public GameObject[] tutoNpc = new GameObject[2];
	public NormalNPCAction[] tutoNPCAction = new NormalNPCAction[2];
	/// <summary>
	/// Which tutorial NPC is healed next: 0, then 1; reaching 2 ends the heal step.
	/// </summary>
	private int tutoHealCount;
	public GameObject tutoHealEff;
	public ParticleSystem tutoHealEffPS;
	
	private void Awake()
	{
		Single.Instance.townManager = this;
	}
	
	
	// Use this for initialization
	void Start ()
	{
		uiWorldMap = Single.Instance.gameManager.worldMapAction;
		
		// 트랜스폼 체크 후, 초기화
		// sellWidgetTransform Trans check code
		sellWidgetIdlepos = new Vector3 (-2000.0f,1000.0f,0);
		sellWidgetTr.localPosition = sellWidgetIdlepos;
		
		// 사운드매니저를 On 시켜 준다.
		Single.Instance.playerPrefManager.soundManagerObj.SetActive (true);
		
		
		// Each of the four merchant flags that is set adds 0.2, so the rate runs from 0 to 0.8;
		// SellSumPrice applies it on top of the halved price.
		sellPriceAddRate = 0;
		if (Single.Instance.gameManager.isHaveMerchantTop [0])
			sellPriceAddRate += 0.2f;
		if (Single.Instance.gameManager.isHaveMerchantTop [1])
			sellPriceAddRate += 0.2f;
		if (Single.Instance.gameManager.isHaveMerchantTop [2])
			sellPriceAddRate += 0.2f;
		if (Single.Instance.gameManager.isHaveMerchantTop [3])
			sellPriceAddRate += 0.2f;
		
		Single.Instance.gameManager.isNowBattle = false;
		for (int i=0; i<10; i++) {
			
			isStandReservation[i] = false;
		}
		
		
		// 맵 이동 관련 코드
		moveWay[0] = new int[] {0,18,3};
		moveWay[1] = new int[] {0,16,3};
		moveWay[2] = new int[] {0,6,3};
		moveWay[3] = new int[] {1,8,4};
		moveWay[4] = new int[] {1,7,4};
		moveWay[5] = new int[] {1,17,4};
		moveWay[6] = new int[] {2,21,5};
		moveWay[7] = new int[] {2,20,5};
		moveWay[8] = new int[] {2,19,5};
		
		
		// Entries 9 to 17 walk the routes of entries 0 to 8 in reverse; for example, entry 0 is
		// 0,18,3 and entry 9 is 3,18,0.
		moveWay[9] = new int[]{3,18,0};
		moveWay[10] = new int[]{3,16,0};
		moveWay[11] = new int[]{3,6,0};
		moveWay[12] = new int[]{4,8,1};
		moveWay[13] = new int[]{4,7,1};
		moveWay[14] = new int[]{4,17,1};
		moveWay[15] = new int[]{5,21,2};
		moveWay[16] = new int[]{5,20,2};
		moveWay[17] = new int[]{5,19,2};
		
		// Entries 18 to 26 are four-point routes from point 0, 1 or 2 to point 10 or 11; entries
		// 27 to 35 start at point 10 and end at point 0, 1 or 2.
		moveWay[18] = new int[]{0,18,13,10};
		moveWay[19] = new int[]{0,16,13,10};
		moveWay[20] = new int[]{0,6,13,10};
		moveWay[21] = new int[]{1,8,14,10};
		moveWay[22] = new int[]{1,7,14,11};
		moveWay[23] = new int[]{1,17,14,11};
		moveWay[24] = new int[]{2,21,15,11};
		moveWay[25] = new int[]{2,20,15,11};
		moveWay[26] = new int[]{2,19,15,11};
		
		moveWay[27] = new int[]{10,13,6,0};
		moveWay[28] = new int[]{10,13,16,0};
		moveWay[29] = new int[]{10,13,18,0};
		moveWay[30] = new int[]{10,14,17,1};
		moveWay[31] = new int[]{10,14,7,1};
		moveWay[32] = new int[]{10,14,8,1};
		moveWay[33] = new int[]{10,15,19,2};
		moveWay[34] = new int[]{10,15,20,2};
		moveWay[35] = new int[]{10,15,21,2};



		

		
		nowOnceTalkNum = -1;
		
		nowStandMaxNum = 6;
		
		
		// Caches the twelve hold points as world positions once, at scene start.
		slaveHoldPos = new Vector3[12];
		for (int i=0; i<12; i++)
			slaveHoldPos[i] = slaveHoldTR[i].position;
		
		// CommonUILoad runs before SceneSetup, so the slave-buy UI exists and the bottom UI is on
		// before the scene is built.
		CommonUILoad ();
		
		SceneSetup ();
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	/// <summary>
	/// Instantiates the slave-buy widget from Resources as a child of this object and keeps its
	/// UI_SlaveBuy. It then renews the camera and turns on the bottom and quick-slot UI.
	/// </summary>
	private void CommonUILoad ()
	{
		// 노예 구매 UI를 해당 씬에 불러들임.
		GameObject slaveBuyUIObj = MonoBehaviour.Instantiate (Resources.Load ("UI/SlaveBuyInfo_Widget", typeof(GameObject))as GameObject, transform.gameObject.transform) as GameObject;
		slaveBuyUI = slaveBuyUIObj.GetComponent<UI_SlaveBuy> ();

		
		Single.Instance.gameManager.MainCameraRenew ();
		Single.Instance.gameManager.GlobalBottomUIOnOff (true);
		Single.Instance.gameManager.QuickSlotUIOnOff (true);
		
		if (Single.Instance.gameManager.ui_quickSlot.isQuickSlotOpen) {
			
		}
		
		// Currency layout 0 is used while no panel is open; StandCall and ItemSellCall switch it
		// to 2 and their close methods set 0 again.
		Single.Instance.gameManager.ui_Currency.ResetPosition (0);
		Single.Instance.gameManager.BottomBtuttonStateChange (4);
		
	}
	
	/// <summary>
	/// Builds the scene state in order: UI offset, waypoint cache, player, spawn loop, currency,
	/// tutorial, then the fade.
	/// </summary>
	private void SceneSetup ()
	{
		UIPositionIni ();
		
		movePoint = new Vector3[22];
		for (int i=0; i<22; i++)
			movePoint[i] = movePointTR[i].position;
		
		Single.Instance.gameManager.MainCameraRenew ();
		
		// A player character made earlier is renewed and reused; otherwise a new one is created.
		if (Single.Instance.gameManager.playerCharacter == null) {
			Single.Instance.gameManager.PCCharacterMake ();
		} else {
			Single.Instance.gameManager.pcAction.PC_SceneChangeRenew ();
		}
		
		Single.Instance.gameManager.pcAction.AniChange (0, 0.2f);
		// Every visit places the player at the same fixed spot and facing.
		Single.Instance.gameManager.pcAction.transform.position = new Vector3 (-6.94f, 0.083f, -1.84f);
		Single.Instance.gameManager.pcAction.transform.rotation = Quaternion.Euler (0.0f, -12.4f, 0.0f);
		
		// Stopping any earlier spawn loop first keeps a single PasserbyMaking running.
		if (Coru_PasserbyMaking != null) {
			StopCoroutine (Coru_PasserbyMaking);
			Coru_PasserbyMaking = null;
		}
		Coru_PasserbyMaking = PasserbyMaking ();
		StartCoroutine (Coru_PasserbyMaking);
		
		Single.Instance.gameManager.CurrencyUIRenew (5, 0);
		
		// Arriving at tutorial step 8 moves it to 9, so the check below then starts the town
		// tutorial.
		if (Single.Instance.gameManager.isNowTutorial && Single.Instance.gameManager.tutorialStepNum == 8) {
			Single.Instance.gameManager.TutorialStepChange (9);
		}
		
		if (Single.Instance.gameManager.isNowTutorial && Single.Instance.gameManager.tutorialStepNum >= 9) {
			
			sellItemNPCObj.SetActive (false);
			tutorial_Town.TutorialStart ();
			
			for (int i=0; i<10; i++) {
				if (standModelingObj[i] != null)
					standModelingObj[i].SetActive (false);
			}
			
			// The heal effect is a copy of the first player skill effect, created at (100,100,100)
			// and moved onto an NPC each time TutorialHealEffDelayCall plays it.
			tutoHealEff = Instantiate (Single.Instance.gameManager.pcSkillEff_O[0], new Vector3 (100.0f, 100.0f, 100.0f), Quaternion.identity);
			tutoHealEffPS = tutoHealEff.GetComponent<ParticleSystem> ();
			
			tutoNPCAction[0].MeSetup (0);
			tutoNPCAction[1].MeSetup (0);
			// Both tutorial NPCs get the same name, text entry 651 in the current language.
			tutoNPCAction[0].UIInfoNameChange (Single.Instance.textData.textValue [Single.Instance.gameManager.nowLanguageType] [651]);
			tutoNPCAction[1].UIInfoNameChange (Single.Instance.textData.textValue [Single.Instance.gameManager.nowLanguageType] [651]);
			
			tutoHealCount = 0;
		} else {
			
			// Outside the tutorial its NPCs and controller are destroyed and tutorial_Town is
			// cleared, so TutorialHeal has no NPCs to use then.
			tutoHealEff = null;
			tutoHealEffPS = null;
			
			Destroy (tutoNpc[0]);
			Destroy (tutoNpc[1]);
			Destroy (tutorial_Town.gameObject);
			tutorial_Town = null;
		}
		
		// Fading the black cover away is the last setup step.
		StartCoroutine (FadeOut ());
	}
	
	private void UIPositionIni ()
	{
		rightTownCommonUIWidget.transform.localPosition = new Vector3 (Single.Instance.gameManager.uiRightAddValue, 0.0f, 0.0f);
	}
	
	/// <summary>
	/// One passer-by talks at a time: the previous one, if any, resumes walking before the new
	/// index is stored.
	/// </summary>
	public void OnceTalkChange (int passerby_num)
	{
		if (nowOnceTalkNum != -1) {
			passerbyHumanAction[nowOnceTalkNum].WalkAgain ();
		}
		
		nowOnceTalkNum = passerby_num;
	}
	
	/// <summary>
	/// Ends the current talk and resets nowOnceTalkNum to -1; it needs a talk in progress, since -1
	/// is not a valid index.
	/// </summary>
	public void OnceTalkCancle ()
	{
		passerbyHumanAction[nowOnceTalkNum].OnceTalkCalcle ();
		nowOnceTalkNum = -1;
	}
	
	
	// Our Stand Open
	public void StandCall (int stand_num)
	{
		
		// Opening follows the shared panel pattern: sound, hidden swap buttons, bottom UI off,
		// currency layout 2, backdrop, selection blocked, inventory moved to its active spot, and
		// then the stand opens.
		Single.Instance.soundManager.ChaSoundCall (11, false);
		
		ItemSwapBtnStateChange(true,false);
		ItemSwapBtnStateChange(false,false);
		
		nowActiveUIType = 0;
		Single.Instance.gameManager.GlobalBottomUIOnOff (false);
		Single.Instance.gameManager.QuickSlotUIOnOff (false);
		Single.Instance.gameManager.ui_Currency.ResetPosition (2);
		BlackBackOn ();
		
		// 오브젝트 선택 불가상태로 변경
		Single.Instance.gameManager.isNowObjSelect = false;
		
		subUIWidgetObj.SetActive(true);
		Single.Instance.gameManager.invenUIWidget.gameObject.transform.localPosition = Single.Instance.gameManager.uiActiveLeftPos;
		ui_stand.MeOpen(stand_num);
	}
	
	/// <summary>
	/// Reverses StandCall: backdrop off, inventory back to idle with its selection cleared,
	/// sub-widget hidden, selection re-enabled after a delay, and bottom UI and currency layout 0
	/// restored.
	/// </summary>
	public void StandClose ()
	{
		
		nowActiveUIType = -1;
		
		BlackBackOff ();
		
		Single.Instance.gameManager.invenUIWidget.gameObject.transform.localPosition = Single.Instance.gameManager.invenUIIdlePos;
		
		Single.Instance.gameManager.inventoryAction.SelectIni ();
		
		subUIWidgetObj.SetActive(false);
		
		
		// 오브젝트 지연시간 발생 후 선택 가능 상태로 변경
		Single.Instance.gameManager.ObjSelectDelayTrueCall ();
		
		Single.Instance.gameManager.GlobalBottomUIOnOff (true);
		Single.Instance.gameManager.QuickSlotUIOnOff (true);
		
		
		Single.Instance.gameManager.ui_Currency.ResetPosition (0);
	}
	
	/// <summary>
	/// isLeft picks the button; isActive shows or hides it.
	/// </summary>
	public void ItemSwapBtnStateChange(bool isLeft, bool isActive){
		
		if(isLeft){
			itemSwapLeftBtn.SetActive(isActive);
		}else{
			itemSwapRightBtn.SetActive(isActive);
		}
	}
	
	/// <summary>
	/// Moves the stand's sell item back into the inventory; it does nothing when the stand holds no
	/// item (id -1).
	/// </summary>
	public void ItemSwapToLeft ()
	{
		switch (nowActiveUIType) {
		case 0:
			if(ui_stand.mySellItemID==-1){
				return;
			}
			
			ArrayList aryOutsideItem = new ArrayList ();
			aryOutsideItem.Add (ui_stand.mySellItemID);
			aryOutsideItem.Add (ui_stand.mySellItemNum);
			
			// The stand is emptied before the add, so anything the inventory cannot take has to be
			// returned to it.
			ui_stand.DelHaveItem (false);
			
			
			ArrayList aryCheckInventoryAdd = Single.Instance.gameManager.inventoryAction.ItemAddCall (aryOutsideItem,true);
			
			// A non-empty result holds what did not fit; it goes back onto the stand with a
			// message.
			if (aryCheckInventoryAdd.Count > 0) {
				ui_stand.SellItemReturnAdd (aryCheckInventoryAdd);
				
				Single.Instance.gameManager.BrieflyMessageCall (49, 85);
			} else {
				ui_stand.UIRenew(ui_stand.myNum);
			}
			
			Single.Instance.gameManager.inventoryAction.SelectIni ();
			break;
		case 1:
			break;
		}
	}
	
	/// <summary>
	/// Moves the selected inventory item onto the stand.
	/// </summary>
	public void ItemSwapToRight ()
	{
		switch (nowActiveUIType) {
		case 0:
			
			ArrayList aryInvenItem = Single.Instance.gameManager.inventoryAction.GetSelectItemList ();
			
			// Packed ids above 9999999 keep the base item id in their first three digits, so
			// 12304005 gives 123; smaller ids are used as they are.
			int nowItemID = 0;
			if ((int)aryInvenItem[0] > 9999999) {
				nowItemID = int.Parse (aryInvenItem[0].ToString().Substring(0,3));
			} else {
				nowItemID = (int)aryInvenItem[0];
			}
			
			// Only items whose itemData column 4 is 1 may go on a stand; any other item shows a
			// message and nothing moves.
			if (Single.Instance.gameData.itemData[nowItemID][4] != 1) {
				Single.Instance.gameManager.BrieflyMessageCall (61, 87);
				return;
			}
			
			// The item leaves the inventory before the stand takes it; whatever the stand returns
			// is added back to the inventory.
			Single.Instance.gameManager.inventoryAction.MoveItemDel (false);
			
			ArrayList aryCheckStandAdd = ui_stand.SellItemAdd (aryInvenItem);
			if (aryCheckStandAdd.Count > 0) {
				Single.Instance.gameManager.inventoryAction.ItemAddCall (aryCheckStandAdd,true);
			} else {
				Single.Instance.gameManager.inventoryAction.InventoryUIRenew ();
			}
			
			
			break;
		case 1:
			break;
		}
	}
	
	/// <summary>
	/// Sends the player character toward the tapped object, passing all three arguments through
	/// unchanged.
	/// </summary>
	public void CallToMe (int obj_type, int obj_num,Vector3 pos)
	{
		Single.Instance.gameManager.pcAction.MoveToObj (obj_type, obj_num,pos);
	}
	
	public void HoldObjCall (int obj_type, int obj_num)
	{
		
		// Object types arrive offset by 100, so 102 becomes 2 for the talk event. The model data
		// and name always come from the human passer-by at obj_num.
		obj_type -= 100;
		int[] obj_data = passerbyHumanAction[obj_num].myModelData;
		string obj_information = passerbyHumanAction[obj_num].myName;
		
		Single.Instance.gameManager.TalkEvent_OnceStart (obj_type, obj_data, obj_information);
	}
	
	
	/// <summary>
	/// Endless loop: it spawns at most one passer-by, then waits 2 to 5 whole seconds, because the
	/// int overload of Random.Range excludes its upper bound.
	/// </summary>
	private IEnumerator PasserbyMaking()
	{
		while (true) {
			
			
			float passerbyMakeWaitTime = Random.Range (2, 6);
			// Every passer-by gets type 0.
			int passerby_type = 0;
			
			
			PasserbyOneSetMake (passerby_type);
			
			yield return new WaitForSeconds (passerbyMakeWaitTime);
		}
	}
	
	/// <summary>
	/// Fills the first free slot of twelve and returns; when all twelve are taken, no passer-by is
	/// made this round.
	/// </summary>
	private void PasserbyOneSetMake (int passerby_type)
	{
		
		for (int i=0; i<12; i++) {
			if (passerbyHuman [i] == null) {
				
				int[] hModelData = GetPasserbyHumanRandomInfo ();
				passerbyHuman [i] = Single.Instance.gameManager.MakeCharacter (hModelData, 2);
				passerbyHumanAction [i] = passerbyHuman [i].AddComponent<PasserbyAction> ();
				// Slot index, type, model data and route are all assigned before MeSetup and
				// MyNameSetup run.
				passerbyHumanAction [i].myPasserbyNum = i;
				passerbyHumanAction [i].myPasserbyType = passerby_type;
				passerbyHumanAction [i].myModelData = hModelData;
				
				// Draws 0 to 35, exactly the filled route entries; the passer-by starts at its
				// route's first waypoint.
				int way_num = Random.Range (0, 36);
				passerbyHumanAction [i].myWay = moveWay [way_num];
				passerbyHuman [i].transform.position = movePointTR [moveWay [way_num] [0]].position;
				passerbyHumanAction [i].MeSetup ();
				passerbyHumanAction [i].MyNameSetup ();
				
				// One passer-by in three brings a helper to hire out.
				if (Random.Range (0, 3) == 0) {
					PasserbySlaveMake (i);
				}
				
				return;
			}
		}
	}
	
	/// <summary>
	/// Gives a passer-by a helper walking at its side, with a random look and hire offer (for gold);
	/// the passer-by tells of it when tapped (PasserbyAction.isHaveSlave).
	/// </summary>
	private void PasserbySlaveMake (int passerby_num)
	{
		int[] sModelData = GetPasserbyHumanRandomInfo ();
		GameObject slave = Single.Instance.gameManager.MakeCharacter (sModelData, 0);
		slave.name = "Helper";
		// Parented to the passer-by at local offset (1,0,-1), so it moves with its master.
		slave.transform.parent = passerbyHuman [passerby_num].transform;
		slave.transform.localPosition = new Vector3 (1.0f, 0.0f, -1.0f);
		PasserbySlaveAction slaveAction = slave.AddComponent<PasserbySlaveAction> ();
		// The random state data is kept on both the helper and its master; its first entry goes to
		// MeSetup.
		slaveAction.myStateData = Single.Instance.gameManager.GetSlaveRandomStateData ();
		slaveAction.myModelData = sModelData;
		slaveAction.MeSetup (slaveAction.myStateData [0], 0, 1, passerby_num);
		slaveAction.myMasterTR = passerbyHuman [passerby_num].transform;
		slaveAction.myMasterNum = passerby_num;
		
		passerbyHuman [passerby_num].name = "PasserbyWithHelper";
		passerbyHumanAction [passerby_num].isHaveSlave = true;
		passerbyHumanAction [passerby_num].mySlave = slave;
		passerbyHumanAction [passerby_num].mySlaveAction = slaveAction;
		passerbyHumanAction [passerby_num].haveSlaveModelData = sModelData;
		passerbyHumanAction [passerby_num].haveSlaveStateData = slaveAction.myStateData;
	}
	
	/// <summary>
	/// Builds a random 27-entry model-data array. Body type is 1 or 2, which selects the male or
	/// female body table, and skin is 0 to 17.
	/// </summary>
	private int[] GetPasserbyHumanRandomInfo ()
	{
		int[] hModelData = null;
		
		int nowHBodyTypeNum = Random.Range (1, 3);
		int bodySkinNum = Random.Range (0, 18);
		int bodyShapeInfoNum = 0;
		int bodyShapeNum = 0;
		
		switch (nowHBodyTypeNum) {
		case 1:
			// Each table row starts with its number of shape groups. A group is picked from 1 to
			// that count, then a shape from 1 to the count stored at the group's index; a row
			// {2,3,5} gives group 1 or 2, then shape 1–3 or 1–5.
			bodyShapeInfoNum = Random.Range (1, Single.Instance.gameData.humanMaleBodyInfo [bodySkinNum] [0] + 1);
			bodyShapeNum = Random.Range (1, Single.Instance.gameData.humanMaleBodyInfo [bodySkinNum] [bodyShapeInfoNum] + 1);
			break;
		case 2:
			
			bodyShapeInfoNum = Random.Range (1, Single.Instance.gameData.humanFemaleBodyInfo [bodySkinNum] [0] + 1);
			bodyShapeNum = Random.Range (1, Single.Instance.gameData.humanFemaleBodyInfo [bodySkinNum] [bodyShapeInfoNum] + 1);
			break;
		}
		
		
		// Hair style is 1 to 16 and hair color 1 to 7.
		int hairStyleNum = Random.Range (1, 17);
		int hairColorNum = Random.Range (1, 8);
		
		int headSkinNum = -1;
		int headTotalNum = 0;
		int headModelNum = 0;
		
		// Roughly half of passersby get headgear; without it headSkinNum stays -1.
		int headInfoVal = Random.Range(0,2);
		
		// Headgear uses the same count-then-pick scheme over headInfo rows 0 to 11.
		if(headInfoVal>0){
			headSkinNum = Random.Range (0, 12);
			headTotalNum = Random.Range (1, Single.Instance.gameData.headInfo [headSkinNum] [0] + 1);
			headModelNum = Random.Range (1, Single.Instance.gameData.headInfo [headSkinNum] [headTotalNum] + 1);
		}
		
		
		int beardNum = -1;
		int beardTotalNum = 0;
		int beardModelNum = 0;
		
		// Only body type 1 can have a beard, on half the draws; otherwise beardNum stays -1.
		if (nowHBodyTypeNum == 1){

			int beardInfoVal = Random.Range(0,2);
			if(beardInfoVal>0){
				beardNum = 0;
				beardTotalNum = Random.Range (1, 5);
				beardModelNum = Random.Range (1, 8);
			}
		}
		
		
		// Body type is written at both index 0 and index 4; the fixed values are written as they
		// stand.
		hModelData = new int[]{nowHBodyTypeNum, bodySkinNum, bodyShapeInfoNum, bodyShapeNum, nowHBodyTypeNum, hairStyleNum, hairColorNum, 1, -1, 0, 0, headSkinNum,headTotalNum,headModelNum, -1, 0, 0, 1, beardNum, beardTotalNum, beardModelNum, -1, 0, 0, -1,0,0};
		
		
		return hModelData;
	}
	
	
	
	/// <summary>
	/// Stops the player and blocks selection before dimming the screen and opening the map;
	/// WorldMapClose removes the dim and re-enables selection after a delay.
	/// </summary>
	public void WorldMapOpen(){
		
		
		Single.Instance.gameManager.isNowObjSelect = false;
		
		Single.Instance.gameManager.pcAction.MoveStop ();
		
		
		BlackBackOn ();
		uiWorldMap.WorldMapCall ();
	}
	
	public void WorldMapClose (){
		
		
		BlackBackOff();
		
		Single.Instance.gameManager.ObjSelectDelayTrueCall ();
	}
	
	
	
	
	/// <summary>
	/// Makes the cover fully opaque at depth 10000, waits 0.1 s and reports the scene swap
	/// complete. It then lowers alpha by 0.05 every 0.05 s, about twenty steps or one second,
	/// before BGM 5 starts and the cover hides.
	/// </summary>
	private IEnumerator FadeOut ()
	{
		
		
		
		blackBack.gameObject.SetActive (true);
		blackBack_Sprite.depth = 10000;
		blackBack.alpha = 1;
		
		
		yield return new WaitForSeconds (0.1f);
		
		Single.Instance.gameManager.SceneSwapComplete ();
		
		bool isgo = true;
		while (isgo) {
			
			blackBack.alpha -= 0.05f;
			yield return new WaitForSeconds (0.05f);
			
			if (blackBack.alpha <= 0) {
				blackBack.alpha = 0;
				
				isgo = false;
			}		
		}
		Single.Instance.soundManager.BgmCall(5);
		BlackBackOff ();
		
		yield return null;
	}
	
	
	public void BlackBackOff(){
		
		Debug.Log("오 프");
		blackBack.gameObject.SetActive (false);
		
	}
	/// <summary>
	/// Reuses the same cover as a half-transparent backdrop at depth 0, undoing the depth FadeOut
	/// raised.
	/// </summary>
	public void BlackBackOn(){

		
		blackBack.alpha = 0.5f;
		blackBack_Sprite.depth = 0;
		
		blackBack.gameObject.SetActive (true);

		
	}
	
	/// <summary>
	/// Returns the first of the ten stands with a positive sell item id, or -1 when none has one;
	/// null standInfo entries are skipped.
	/// </summary>
	public int SellItemHaveIndex ()
	{
		int returnIndex = -1;
		
		for (int i=0; i<10; i++) {
			if (standInfo[i] != null && standInfo[i].mySellItemID > 0)
				return i;
		}
		
		return returnIndex;
	}
	
	/// <summary>
	/// Picks a random stand that has an item and no reservation, marks it reserved and returns its
	/// index. When no stand qualifies it returns -1 and changes nothing; with stands 1 and 4
	/// eligible, the next call can only return the other one.
	/// </summary>
	public int GetRanReservation ()
	{
		ArrayList aryCanReservation = new ArrayList ();
		
		for (int i=0; i<10; i++) {
			if (standInfo[i] != null && standInfo[i].mySellItemID > 0 && !isStandReservation[i])
				aryCanReservation.Add (i);
		}
		
		if (aryCanReservation.Count <= 0)
			return -1;
		
		int reservationNum = (int)aryCanReservation[Random.Range (0, aryCanReservation.Count)];
		isStandReservation[reservationNum] = true;
		
		return reservationNum;
	}
	
	// 아이템 팔기기능
	// Item Sell Function add
	
	// Sell Item UI
	
	public void ItemSellCall ()
	{
		// Opens the sell panel with the same steps as StandCall and also sets isNowItemSellOpen;
		// the slots are filled before the panel moves on screen.
		Single.Instance.gameManager.isNowObjSelect = false;
		
		Single.Instance.soundManager.ChaSoundCall (11, false);
		
		Single.Instance.gameManager.isNowItemSellOpen = true;
		
		Single.Instance.gameManager.GlobalBottomUIOnOff (false);
		Single.Instance.gameManager.QuickSlotUIOnOff (false);
		Single.Instance.gameManager.ui_Currency.ResetPosition (2);
		BlackBackOn ();
		
		Single.Instance.gameManager.invenUIWidget.gameObject.transform.localPosition = Single.Instance.gameManager.uiActiveLeftPos;
		
		
		SellItemRenew ();
		
		sellWidgetTr.localPosition = Vector3.zero;
	}
	
	/// <summary>
	/// Reverses ItemSellCall; isNowItemSellOpen is cleared last.
	/// </summary>
	public void ItemSellClose ()
	{
		sellWidgetTr.localPosition = sellWidgetIdlepos;
		
		BlackBackOff ();
		
		
		
		Single.Instance.gameManager.invenUIWidget.gameObject.transform.localPosition = Single.Instance.gameManager.invenUIIdlePos;
		
		Single.Instance.gameManager.inventoryAction.SelectIni ();
				
		// 오브젝트 지연시간 발생 후 선택 가능 상태로 변경
		Single.Instance.gameManager.ObjSelectDelayTrueCall ();
		
		Single.Instance.gameManager.GlobalBottomUIOnOff (true);
		Single.Instance.gameManager.QuickSlotUIOnOff (true);
		
		
		Single.Instance.gameManager.ui_Currency.ResetPosition (0);
		
		Single.Instance.gameManager.isNowItemSellOpen = false;
	}
	
	
	
	
	// Transform code
	public Transform sellWidgetTr;
	private Vector3 sellWidgetIdlepos;
	
	
	public UILabel sellTotalPriceLabel;
	
	
	
	/// <summary>
	/// Redraws the 21 sell slots from the inventory selection, recomputes nowSellItemPirce and then
	/// shows the payout.
	/// </summary>
	public void SellItemRenew ()
	{
		nowSellItemPirce = 0;
		// The list holds id and count pairs one after another.
		ArrayList aryTotalSlotSelectItem = Single.Instance.gameManager.inventoryAction.GetSelectItemList ();
		
		for (int i=0; i<21; i++) {
			
			if (aryTotalSlotSelectItem.Count > 0) {
				
				
				
				int slot_item_id = (int)aryTotalSlotSelectItem [0];
				int slot_item_num = (int)aryTotalSlotSelectItem [1];
				
				// Removing the front pair each time keeps the next pair at index 0 and 1. Once the
				// list is empty the remaining slots hide, and pairs past the 21st are neither
				// shown nor priced.
				aryTotalSlotSelectItem.RemoveAt (0);
				aryTotalSlotSelectItem.RemoveAt (0);
				
				
				int nowItemID = 0;
				if(slot_item_id > 9999999){
					nowItemID = int.Parse(slot_item_id.ToString().Substring(0,3));
				}else{
					nowItemID = slot_item_id;
				}
				
				
				// The grade is read from the full id, while icon data uses the base id.
				int nowItemGrade = Single.Instance.gameData.GetMItemGrade(slot_item_id);
				
				sellItemIconSprite [i].gameObject.SetActive (true);
				sellItemIconSprite [i].atlas = Single.Instance.gameData.itemIconAtlas [Single.Instance.gameData.itemData [nowItemID] [0]];
				sellItemIconSprite [i].spriteName = Single.Instance.gameData.itemData [nowItemID] [1].ToString ();
				
				// Grade 0 shows no frame; a count of 1 shows no number.
				if (nowItemGrade > 0) {
					sellItemGradeSprite [i].gameObject.SetActive (true);
					sellItemGradeSprite [i].spriteName = "ItemGradeFrame" + nowItemGrade.ToString ();
				} else {
					sellItemGradeSprite [i].gameObject.SetActive (false);
				}
				
				if (slot_item_num > 1) {
					sellItemNumLabel [i].text = slot_item_num.ToString ();
				} else {
					sellItemNumLabel [i].text = string.Empty;
				}
				
				// Adds price times count; three items at 40 add 120.
				nowSellItemPirce += GetItemPrice(slot_item_id) * slot_item_num;
				
				
			} else {
				
				sellItemIconSprite [i].gameObject.SetActive (false);
				
			}
		}
		
		
		// Shows the gold ItemSellNow pays.
		sellTotalPriceLabel.text = string.Format ("{0:N0}", SellSumPrice ());
		
	}
	
	
	/// <summary>
	/// The base price is itemData column 23. For packed ids, digits 4 to 6 add a percent of it and
	/// digits 7 to 8 add ten percent per level on top. Base 1000, scale 20 and level 5 give roughly
	/// 1200, then 1800, with fractions cut off at each step.
	/// </summary>
	private int GetItemPrice(int item_id){
		
		int returnPriceVal = 0;
		
		if(item_id > 9999999){
			
			int totalItemID = int.Parse(item_id.ToString().Substring(0,3));
			int totalItemScale = int.Parse(item_id.ToString().Substring(3,3));
			int totalLevel = int.Parse(item_id.ToString().Substring(6,2));
			
			int basicItemPrice = Single.Instance.gameData.itemData[totalItemID][23];
			int scalePrice = basicItemPrice + (int)(basicItemPrice *(totalItemScale*0.01f));
			int levelPrice = scalePrice + (int)(scalePrice*(totalLevel*0.1f));
			
			returnPriceVal = levelPrice;
		}else{
			
			returnPriceVal = Single.Instance.gameData.itemData[item_id][23];
		}
		
		return returnPriceVal;
		
	}
	
	public GameObject sellItemNPCObj;
	
	public UISprite[] sellItemIconSprite = new UISprite[21];
	public UISprite[] sellItemGradeSprite = new UISprite[21];
	
	public UILabel[] sellItemNumLabel = new UILabel[21];
	
	
	private int nowSellItemPirce;
	
	/// <summary>The gold a sale pays: half the total price, then the sellPriceAddRate bonus. For
	/// example, a total price of 1000 halves to 500; with all four bonuses (0.8) that becomes
	/// 500+400=900.</summary>
	private int SellSumPrice ()
	{
		int sum = (int)(nowSellItemPirce * 0.5f);
		return sum + (int)(sum * sellPriceAddRate);
	}
	
	public float sellPriceAddRate;
	
	public void ItemSellNow ()
	{
		
		// Selling needs at least one selected slot.
		if (Single.Instance.gameManager.inventoryAction.selectSlotAry.Count <= 0)
			return;
		
		// nowSellItemPirce still holds the total from the last SellItemRenew, so the gold paid is
		// the amount the panel showed; the renew afterwards recomputes it from the current
		// selection.
		Single.Instance.gameManager.inventoryAction.MoveItemDel (true); 

		
		int nowSellSumPrice = SellSumPrice ();
		
		Debug.Log (nowSellSumPrice);
		
		Single.Instance.gameManager.HaveGoldChange (nowSellSumPrice);
		Single.Instance.soundManager.GetGoldSoundOn ();
		
		SellItemRenew ();
	}
	
	
	
	
	// tutorial Val
	public void TutorialHeal() {
		
		// tutoHealCount picks the NPC, 0 then 1. It only advances inside the coroutine after 0.7
		// s, so a second call before then targets the same NPC.
		Single.Instance.gameManager.pcAction.TutoHealCall(tutoNpc[tutoHealCount].transform);
		StartCoroutine(TutorialHealEffDelayCall());
		
	}
	
	
	/// <summary>
	/// After 0.7 s, plays the effect one unit above the current NPC and counts the heal. The first
	/// heal waits 9 s before a quick-slot finger hint; the second waits 2 s, moves the tutorial to
	/// step 11 and starts talk event 25.
	/// </summary>
	private IEnumerator TutorialHealEffDelayCall() {
		
		
		yield return new WaitForSeconds(0.7f);
		tutoHealEff.transform.position = new Vector3(tutoNPCAction[tutoHealCount].transform.position.x, tutoNPCAction[tutoHealCount].transform.position.y+1, tutoNPCAction[tutoHealCount].transform.position.z);
		tutoHealEffPS.Play();
		Single.Instance.soundManager.PCSkillSoundOn(0);
		tutoNPCAction[tutoHealCount].TutoHealUP(tutoHealCount);
		tutoHealCount++;
		
		
		
		
		if(tutoHealCount >= 2) {
			
			yield return new WaitForSeconds(2.0f);
			Single.Instance.gameManager.TutorialStepChange(11);
			Single.Instance.gameManager.TalkEvent(25);
		}else if(tutoHealCount == 1) {
			
			
			yield return new WaitForSeconds(9.0f);
			Single.Instance.gameManager.ui_quickSlot.TutoFingerCall_1();
		}
		
		
		yield return null;
	}
	// tutorial Val End
}
