/*
 * Runs one furnace's panel: a ten-slot item store, a fire that burns timber (item 31) into ash
 * (item 25), and a crafting queue that turns ingredients into products while the fire burns.
 * FurnaceDataIni loads the slots from SPrefs, takes back the fire, crafting state and produce that
 * gameManager holds for that furnace, and restarts the two coroutines. FurnaceClose stops them and
 * hands the live state back to gameManager. Slot changes are written out by FurnaceItemSave, whose
 * refresh runs FurnaceUIRenew, then FireStateUIRew, then MakeInfoUIRenew. MakeInfoUIRenew sets the
 * flags that gate MakeOne, MakeAll and MakeCancle, so it must run before those buttons act.
 */
using UnityEngine;
using System.Collections;

public class FurnaceAction : MonoBehaviour 
{
	/// <summary>
	/// Start sets this to -1 and FurnaceDataIni sets the real furnace number. It is the suffix of
	/// the SPrefs keys that FurnaceItemSave writes, so it must be set before any save.
	/// </summary>
	[ HideInInspector ] public int nowSelectFurnaceNum;

	public UILabel makeSelectItemNameLabel;

	public UILabel ableMakeNumLabel;

	public UISlider makeBarSlider;

	public GameObject makeOneBtn;
	/// <summary>
	/// True when the make-one button may act. Only MakeInfoUIRenew sets it, and MakeOne checks it
	/// first. isMakeAll and isMakeCancle work the same way for their buttons.
	/// </summary>
	private bool isMakeOne;

	public GameObject makeAllBtn;
	private bool isMakeAll;

	public GameObject makeCancleBtn;
	private bool isMakeCancle;
	
	/// <summary>
	/// These three are disabled-state overlays. MakeInfoUIRenew hides all of them, then shows the
	/// ones whose action is not allowed.
	/// </summary>
	public UISprite makeDeactiveBack;

	public UISprite makeAllDeactiveBack;

	public UISprite makeCancleDeactiveBack;

	public GameObject itemGradeFrameObj;

	public UILabel fireInfoLabel;

	public UISprite fireDeactiveSprite;

	public UILabel fireBtnLabel;

	public GameObject notMakingInfoSprite;

	public UILabel notMakingInfoLabel;

	/// <summary>
	/// Widgets for slots 0-9. Start fills them from the two five-slot groups in the hierarchy.
	/// </summary>
	private GameObject[] slotButton = new GameObject[10];
	
	private UISprite[] itemIconSprite = new UISprite[10];
	private UISprite[] itemSelectSprite = new UISprite[10];
	private UISprite[] itemGradeFrameSprite = new UISprite[10];
	
	private UILabel[] itemNumLabel = new UILabel[10];

	private bool isNowFire;
	/// <summary>
	/// The burn count one timber provides, copied from gameManager in FurnaceDataIni.
	/// FireProcessing takes 20 from nowFireCount each second, so a value of 100 lasts five seconds
	/// per timber.
	/// </summary>
	private int timberContinueCount;
	private int nowFireCount;
	/// <summary>
	/// The running fire coroutine, or null. It is kept so that each start site can stop the old
	/// coroutine before starting a new one.
	/// </summary>
	private IEnumerator Coru_FireProcessing;
	
	/// <summary>
	/// Sets how many recipe buttons are shown: MakeInfoUIRenew activates makeSelectBtn[i] only for
	/// i below this value.
	/// </summary>
	private int myLevel;
	
	/// <summary>
	/// An ID of -1 marks an empty slot. For IDs above 9999999, the first three digits are the base
	/// ID that indexes itemData.
	/// </summary>
	[ HideInInspector ] public int[] haveItemID = new int[10];
	/// <summary>
	/// The stack size for each slot, kept at the same index as that slot's ID.
	/// </summary>
	[ HideInInspector ] public int[] haveItemNum = new int[10];
	
	/// <summary>
	/// Selected slot indices as boxed ints, in tap order. SlotTouch toggles entries, and SelectIni
	/// replaces the list with an empty one.
	/// </summary>
	[ HideInInspector ] public ArrayList selectSlotAry = new ArrayList();
	
	/// <summary>
	/// Recipe buttons. Index i uses itemMakeData row myMakingData[i].
	/// </summary>
	public GameObject[] makeSelectBtn = new GameObject[4];
	
	public UILabel[] makeReservationNumLabel = new UILabel[4];
	public GameObject[] makeSelectFrameSprite = new GameObject[4];
	
	public UISprite[] needItemIconSprite = new UISprite[2];
	public UILabel[] needItemNumLabel = new UILabel[2];

	/// <summary>
	/// nowSelectMake is the recipe shown in the craft panel. nowMakingTypeNum is the recipe
	/// actually being made. They differ when the player browses another recipe during crafting.
	/// </summary>
	private int nowSelectMake;
	private int nowMakingTypeNum;
	/// <summary>
	/// Maps a recipe button index to an itemMakeData row. Start sets it to 0-3 in order.
	/// </summary>
	private int[] myMakingData;
	
	[ HideInInspector ] public bool isNowMaking;
	/// <summary>
	/// The number of items still queued, including the one in progress. MakingProcessing lowers it
	/// by one per finished item and stops at zero.
	/// </summary>
	private int makeReservationNum;
	/// <summary>
	/// Ticks spent on the current item, one per 0.05 seconds. The item finishes when this reaches
	/// nowMaxMakingCount (itemMakeData column 7), so a value of 40 takes two seconds.
	/// </summary>
	private int nowMakingCount;
	private int nowMaxMakingCount;
	/// <summary>
	/// Ingredient IDs come from itemMakeData columns 1 and 3, and amounts from columns 2 and 4. A
	/// second ID of 0 or less means the recipe has only one ingredient.
	/// </summary>
	private int[] nowMakeNeedItemID = new int[2];
	private int[] nowMakeNeedItemNum = new int[2];
	private IEnumerator Coru_MakingProcessing;
	
	private int nowMakeItemID;
	/// <summary>
	/// The number of whole crafts the held ingredients allow for the selected recipe.
	/// MakeInfoUIRenew computes it and MakeAll uses it.
	/// </summary>
	private int ableTotalMakeNum;

	/// <summary>
	/// Caches the slot widgets. Slot i*5+j is position j in group i, so slot 7 is group 1, position
	/// 2: its button name ends in _7 and its child names end in _2. Each slot gets its own copy of
	/// the grade frame prefab, placed under the button at zero offset and unit scale.
	/// </summary>
	void Start()
	{
		this.myLevel = 0;

        this.myMakingData = new int[4] { 0, 1, 2, 3 };

		this.Coru_FireProcessing = null;
		this.Coru_MakingProcessing = null;
		this.nowSelectFurnaceNum  = -1;
		
		this.haveItemID = new int[10];
		this.haveItemNum = new int[10];
		this.nowMakingCount = 0;
		this.nowMakeNeedItemID = new int[2];
		this.nowMakeNeedItemNum = new int[2];
		this.ableTotalMakeNum = 0;
		for( int i = 0; i < 2; i ++ )
		{
			string iText = i.ToString();
			for( int j = 0; j < 5; j ++ )
			{
				int slotNum = i * 5 + j;
				string numText = slotNum.ToString();
				string jText = j.ToString();
				this.slotButton[ slotNum ] = this.gameObject.transform.Find( "PCInventoryBack_Sprite/InvenSlotGroup_Sprite_" + iText + "/Slot_Button_"+ numText ).gameObject;
				this.itemGradeFrameSprite[ slotNum ] = Instantiate( this.itemGradeFrameObj, slotButton[ slotNum ].transform ).GetComponent< UISprite >();
				this.itemGradeFrameSprite[ slotNum ].transform.localPosition = Vector3.zero;
				this.itemGradeFrameSprite[ slotNum ].transform.localScale = Vector3.one;
				this.itemIconSprite[ slotNum ] = this.gameObject.transform.Find( "PCInventoryBack_Sprite/InvenSlotGroup_Sprite_" + iText + "/Slot_Button_"+ numText + "/Background/ItemIcon_Sprite_" + jText ).gameObject.GetComponent< UISprite >();
				this.itemSelectSprite[ slotNum ] = this.gameObject.transform.Find( "PCInventoryBack_Sprite/InvenSlotGroup_Sprite_" + iText + "/Slot_Button_"+ numText + "/Background/SelectFrame_Sprite_" + jText ).gameObject.GetComponent< UISprite >();
				this.itemNumLabel[ slotNum ] = this.gameObject.transform.Find( "PCInventoryBack_Sprite/InvenSlotGroup_Sprite_" + iText + "/Slot_Button_"+ numText + "/Background/Num_Label_" + jText ).gameObject.GetComponent< UILabel >();
			}
		}
	}

	void Update()
	{
	}

	/// <summary>
	/// Loads furnace furnace_num into the panel. Slots are read from SPrefs first, because the
	/// credits below add into them. Then crafting and fire left running in gameManager are resumed,
	/// and the timber, ash and finished products stored there move into the slots.
	/// </summary>
	public void FurnaceDataIni( int furnace_num, bool is_ui_renew )
	{
		this.myLevel = SPrefs.GetInt( "FurnaceLevel" + furnace_num );
		this.myLevel = 4;
		this.timberContinueCount = Single.Instance.gameManager.timberContinueCount;
		this.selectSlotAry = new ArrayList();
		this.nowSelectFurnaceNum = furnace_num;
		
		// Each key must hold at least ten comma-separated integers, which is the format
		// FurnaceItemSave writes.
		string[] tItemIDArray = SPrefs.GetString( "FurnaceItemID" + furnace_num ).Split( ',' );
		string[] tItemNumArray = SPrefs.GetString( "FurnaceItemNum" + furnace_num ).Split( ',' );
		
		for( int i = 0; i < 10; i ++ )
		{
			this.haveItemID[ i ] = int.Parse( tItemIDArray[ i ] );
			this.haveItemNum[ i ] = int.Parse( tItemNumArray[ i ] );
		}
		
		this.isNowMaking = Single.Instance.gameManager.isFurnaceMake[ furnace_num ];
		// Read even when nothing is being made, because the finished-product credit below uses it
		// to find the recipe.
		int tNowMakingTypeNum = Single.Instance.gameManager.furnaceMakeTypeID[ furnace_num ];
		if( this.isNowMaking == true )
		{
			this.nowMakingTypeNum = tNowMakingTypeNum;
			this.nowSelectMake = this.nowMakingTypeNum;
			Single.Instance.gameManager.FurnaceMakeOff( furnace_num );
            // The stored queue and progress move from gameManager into this panel. Each value is
            // read, then zeroed and saved there. FurnaceClose passes them back through
            // FurnaceMakeOn.
            this.makeReservationNum = Single.Instance.gameManager.furnaceMakeReservationNum[ furnace_num ];
            Single.Instance.gameManager.furnaceMakeReservationNum[ furnace_num ] = 0;
			Single.Instance.gameManager.FurnaceMakeReservationNum_Save();
			this.nowMakingCount = Single.Instance.gameManager.furnaceMakeCount[ furnace_num ];
			Single.Instance.gameManager.furnaceMakeCount[ furnace_num ] = 0;
			Single.Instance.gameManager.FurnaceMakeCount_Save();

			if( this.Coru_MakingProcessing != null )
			{
				this.StopCoroutine( this.Coru_MakingProcessing );
				this.Coru_MakingProcessing = null;
			}

            // The recipe fields are rebuilt from itemMakeData, because only the type number is
            // stored. MakingProcessing then resumes from the restored nowMakingCount.
            this.nowMakeItemID = Single.Instance.gameData.itemMakeData[this.myMakingData[this.nowSelectMake]][0];
            this.nowMakeNeedItemID[0] = Single.Instance.gameData.itemMakeData[this.myMakingData[this.nowSelectMake]][1];
            this.nowMakeNeedItemID[1] = Single.Instance.gameData.itemMakeData[this.myMakingData[this.nowSelectMake]][3];
            this.nowMakeNeedItemNum[0] = Single.Instance.gameData.itemMakeData[this.myMakingData[this.nowSelectMake]][2];
            this.nowMakeNeedItemNum[1] = Single.Instance.gameData.itemMakeData[this.myMakingData[this.nowSelectMake]][4];
            this.nowMaxMakingCount = Single.Instance.gameData.itemMakeData[this.myMakingData[this.nowSelectMake]][7];

			this.Coru_MakingProcessing = this.MakingProcessing();
			this.StartCoroutine( this.Coru_MakingProcessing );
		}
		else
		{
			this.nowMakingTypeNum = 0;
			this.nowSelectMake = 0;
			this.nowMakingCount = 0;
			this.makeReservationNum = 0;
		}
		
		// A fire that was burning resumes, with nowFireCount taken from gameManager's
		// furnaceFireCount.
		if( Single.Instance.gameManager.isFurnaceFire[ furnace_num ] == true )
		{
			this.isNowFire = true;
			Single.Instance.gameManager.FurnaceFireOff( furnace_num );
			
			if( this.Coru_FireProcessing != null )
			{
				this.StopCoroutine( this.Coru_FireProcessing );
				this.Coru_FireProcessing = null;
			}
		
			this.nowFireCount = Single.Instance.gameManager.furnaceFireCount[ furnace_num ];
		
			this.Coru_FireProcessing = this.FireProcessing();
			this.StartCoroutine( this.Coru_FireProcessing );
		}
		else
		{
			this.isNowFire = false;
		}
        
		// Timber stored for this furnace goes back into the slots as item 31. FurnaceClose removes
		// all slot timber when it hands a burning fire to gameManager.
		int tTimberNum = Single.Instance.gameManager.furnaceTimberNum[ this.nowSelectFurnaceNum ];
		if( tTimberNum > 0 )
		{
			Single.Instance.gameManager.furnaceTimberNum[ this.nowSelectFurnaceNum ] = 0;
			Single.Instance.gameManager.FurnaceTimberNum_Save();
			this.ItemAdd( 31, tTimberNum, true );
		}
      
		// Ash (item 25) is credited the same way: read, zeroed and saved in gameManager, then
		// added to the slots.
		int tAshesNum = Single.Instance.gameManager.furnaceAshesNum[ this.nowSelectFurnaceNum ];
		if( tAshesNum > 0 )
		{
			Single.Instance.gameManager.furnaceAshesNum[ this.nowSelectFurnaceNum ] = 0;
			Single.Instance.gameManager.FurnaceAshesNum_Save();
			this.ItemAdd( 25, tAshesNum, true );
		}
		
		// Items finished while closed are credited first. Their ingredients are then removed at
		// the per-item amount times the count that fit: 3 items needing 2 each takes 6.
		int tItemNum = Single.Instance.gameManager.furnaceMakeItemNum[ furnace_num ];
		if( tItemNum > 0 )
		{
			int tItemID = Single.Instance.gameData.itemMakeData[this.myMakingData[tNowMakingTypeNum]][0];
			Single.Instance.gameManager.furnaceMakeItemNum[ furnace_num ] = 0;
			Single.Instance.gameManager.FurnaceMakeItemNum_Save();
			tItemNum -= this.ItemAdd( tItemID, tItemNum, true );
			int[] tNeedItemID = new int[2];
            int[] tNeedItemNum = new int[2];
            tNeedItemID[0] = Single.Instance.gameData.itemMakeData[this.myMakingData[tNowMakingTypeNum]][1];
            tNeedItemID[1] = Single.Instance.gameData.itemMakeData[this.myMakingData[tNowMakingTypeNum]][3];
            tNeedItemNum[0] = Single.Instance.gameData.itemMakeData[this.myMakingData[tNowMakingTypeNum]][2];
            tNeedItemNum[1] = Single.Instance.gameData.itemMakeData[this.myMakingData[tNowMakingTypeNum]][4];
			// The second ingredient is charged only when its ID is above 0. Both calls pass false,
			// so the slots are saved without a redraw.
			if( tNeedItemID[1] > 0 )
			{
				this.DelItem( tNeedItemID[0], tNeedItemNum[0] * tItemNum, false );	
				this.DelItem( tNeedItemID[1], tNeedItemNum[1] * tItemNum, false );	
			}
			else
			{
				this.DelItem( tNeedItemID[0], tNeedItemNum[0] * tItemNum, false );
			}
		}
		else
		{
			// With no products to credit, the slots are still saved. This also stores any timber
			// or ash added above.
			this.FurnaceItemSave( false );
		}
		
		if( is_ui_renew == true )
		{
			this.FurnaceUIRenew();
		}
	}

	/// <summary>
	/// Fills the craft panel for recipe select_num, records it as nowSelectMake, and sets
	/// isMakeOne, isMakeAll and isMakeCancle, which decide whether the craft buttons act.
	/// </summary>
	private void MakeInfoUIRenew( int select_num )
	{
		this.nowSelectMake = select_num;
		
        int tItemID = Single.Instance.gameData.itemMakeData[this.myMakingData[select_num]][0];
        int[] tNeedItemID = new int[2];
		int[] tNeedItemNum = new int[2];
        tNeedItemID[0] = Single.Instance.gameData.itemMakeData[this.myMakingData[select_num]][1];
        tNeedItemID[1] = Single.Instance.gameData.itemMakeData[this.myMakingData[select_num]][3];
        tNeedItemNum[0] = Single.Instance.gameData.itemMakeData[this.myMakingData[select_num]][2];
        tNeedItemNum[1] = Single.Instance.gameData.itemMakeData[this.myMakingData[select_num]][4];

		int[] tHaveNeedItemNum = new int[2];
		tHaveNeedItemNum[0] = 0;
		tHaveNeedItemNum[1] = 0;

		for( int i = 0; i < 2; i ++ )
		{
			if( tNeedItemID[i] > 0 )
			{
				this.needItemIconSprite[i].gameObject.SetActive( true );
				this.needItemIconSprite[i].spriteName = tNeedItemID[i].ToString();
				// The held amount is summed over all slots. The label reads held / needed, red
				// when short and green otherwise.
				tHaveNeedItemNum[i] = this.GetHaveitemNum( tNeedItemID[i] );
				this.needItemNumLabel[i].gameObject.SetActive( true );
				needItemNumLabel[i].text = tHaveNeedItemNum[i].ToString() + " / " + tNeedItemNum[i].ToString();
				if( tHaveNeedItemNum[i] < tNeedItemNum[i] )
				{
					needItemNumLabel[i].color = new Color( 1.0f, 0.3f, 0.3f );
				}
				else
				{
					needItemNumLabel[i].color = new Color( 0.65f, 1.0f, 0.16f );
				}
			}
			else
			{
				this.needItemIconSprite[i].gameObject.SetActive( false );
				this.needItemNumLabel[i].gameObject.SetActive( false );
			}
		}
		
		int[] makeAbleNum = new int[2];
		for( int i = 0; i < 2; i ++ )
		{
			// Whole crafts possible per ingredient. Holding 7 with 2 needed gives 3. An unused second
			// ingredient (ID 0 or less) allows none and is left out below.
			if( tNeedItemID[i] > 0 )
			{
				makeAbleNum[i] = ( tHaveNeedItemNum[i] / tNeedItemNum[i] );
			}
		}

		// The total is the smaller of the two per-ingredient counts. Holding 7 of one ingredient
		// that needs 2 and 5 of another that needs 5 gives min(3, 1) = 1.
		this.ableTotalMakeNum = makeAbleNum[0];
		if( tNeedItemID[1] > 0 )
		{
			if( makeAbleNum[1] < makeAbleNum[0] )
			{
				this.ableTotalMakeNum = makeAbleNum[1];
			}
		}

		this.makeSelectItemNameLabel.text = Single.Instance.textData.itemName[ Single.Instance.gameManager.nowLanguageType ][ tItemID ];

		for( int i = 0; i < 4; i ++ )
		{
			this.makeSelectFrameSprite[i].SetActive( false );
			this.makeReservationNumLabel[i].gameObject.SetActive( false );

			if( i < this.myLevel )
			{
				this.makeSelectBtn[i].SetActive( true );	
			}
			else
			{
				this.makeSelectBtn[i].SetActive( false );
			}
		}
		
		// The queue count appears on the button of the recipe being made, whichever recipe is
		// selected.
		if( this.makeReservationNum > 0 )
		{
			this.makeReservationNumLabel[ this.nowMakingTypeNum ].gameObject.SetActive( true );
			this.makeReservationNumLabel[ this.nowMakingTypeNum ].text = this.makeReservationNum.ToString();
		}
	
		this.makeSelectFrameSprite[ select_num ].SetActive( true );

		this.isMakeOne = false;
		this.isMakeAll = false;
		this.isMakeCancle = false;

		this.makeCancleDeactiveBack.gameObject.SetActive( false );
		this.makeAllDeactiveBack.gameObject.SetActive( false );
		this.makeDeactiveBack.gameObject.SetActive( false );
		// The count shown to the player. For the recipe being made, crafts already queued are
		// subtracted, so 5 possible with 2 queued shows 3.
		int tEnableMakeNum = ableTotalMakeNum;
		// Three cases. With no fire, all craft buttons are hidden and message 280 shows. With the
		// fire lit and a different recipe in progress, the buttons are hidden and message 281
		// shows. Otherwise the buttons show, and cancel is enabled only while making.
		if( this.isNowFire == true )
		{
			if( this.isNowMaking == true )
			{
				if( select_num == this.nowMakingTypeNum )
                {
                    tEnableMakeNum = ableTotalMakeNum - makeReservationNum;
                    this.notMakingInfoSprite.SetActive( false );
					this.makeOneBtn.SetActive( true );
					this.makeAllBtn.SetActive( true );
					this.makeCancleBtn.SetActive( true );
					this.isMakeCancle = true;
					// More can be queued only while the ingredients cover more crafts than are
					// already queued.
					if( ableTotalMakeNum > makeReservationNum )
					{
						this.isMakeOne = true;
						this.isMakeAll = true;
					}
					else
					{
						this.makeAllDeactiveBack.gameObject.SetActive( true );
						this.makeDeactiveBack.gameObject.SetActive( true );
					}
				}
				else
				{
					this.notMakingInfoSprite.SetActive( true );
					this.makeOneBtn.SetActive( false );
					this.makeAllBtn.SetActive( false );
					this.makeCancleBtn.SetActive( false );
					this.notMakingInfoLabel.text = Single.Instance.textData.textValue[ Single.Instance.gameManager.nowLanguageType ][ 281 ];
				}
			}
			else
			{
				// Nothing is being made, so the progress bar resets and cancel is shown disabled.
				this.makeBarSlider.value = 0.0f;
				this.notMakingInfoSprite.SetActive( false );
				this.makeOneBtn.SetActive( true );
				this.makeAllBtn.SetActive( true );
				this.makeCancleBtn.SetActive( true );
				this.makeCancleDeactiveBack.gameObject.SetActive( true );
				this.isMakeCancle = false;
				if( this.ableTotalMakeNum > 0 )
				{
					this.isMakeOne = true;
					this.isMakeAll = true;	
				}
				else
				{
					this.makeAllDeactiveBack.gameObject.SetActive( true );
					this.makeDeactiveBack.gameObject.SetActive( true );
					this.isMakeOne = false;
					this.isMakeAll = false;
				}
			}
		}
		else
		{
			this.notMakingInfoSprite.SetActive( true );
			this.makeOneBtn.SetActive( false );
			this.makeAllBtn.SetActive( false );
			this.makeCancleBtn.SetActive( false );
			this.notMakingInfoLabel.text = Single.Instance.textData.textValue[ Single.Instance.gameManager.nowLanguageType ][ 280 ];
		}
		
		this.ableMakeNumLabel.text = Single.Instance.textData.textValue[ Single.Instance.gameManager.nowLanguageType ][ 286 ] + ": " + tEnableMakeNum.ToString();
		if( tEnableMakeNum > 0 )
		{
			this.ableMakeNumLabel.color = new Color( 0.65f, 1.0f, 0.16f );
		}
		else
		{
			this.ableMakeNumLabel.color = new Color( 1.0f, 0.3f, 0.3f );
		}
	}

	/// <summary>
	/// Redraws all ten slots, then the fire and craft panels through FireStateUIRew, so one call
	/// refreshes the whole screen.
	/// </summary>
	public void FurnaceUIRenew()
	{
		for( int i = 0; i < 10; i ++ )
		{
			this.slotButton[ i ].SetActive( true );
			this.itemSelectSprite[ i ].gameObject.SetActive( false );
			if( this.haveItemID[ i ] > -1 )
			{
				int tItemID = 0;
				// Long IDs index itemData by their first three digits. The grade lookup below
				// still gets the full ID.
				if( this.haveItemID[ i ] > 9999999 )
				{
					tItemID = int.Parse( this.haveItemID[i].ToString().Substring( 0 , 3 ) );
				}
				else
				{
					tItemID = this.haveItemID[ i ];
				}

				int tItemGrade = Single.Instance.gameData.GetMItemGrade( this.haveItemID[i] );
				if( tItemGrade == 0 )
				{
					this.itemGradeFrameSprite[ i ].gameObject.SetActive( false );
				}
				else
				{
					this.itemGradeFrameSprite[ i ].gameObject.SetActive( true );
					this.itemGradeFrameSprite[ i ].spriteName = "ItemGradeFrame" + tItemGrade.ToString();
				}

				this.itemIconSprite[ i ].gameObject.SetActive( true );
				this.itemIconSprite[ i ].atlas = Single.Instance.gameData.itemIconAtlas[ Single.Instance.gameData.itemData[ tItemID ][ 0 ] ];
				this.itemIconSprite[ i ].spriteName = Single.Instance.gameData.itemData[ tItemID ][ 1 ].ToString();
				// The count label shows only for items whose stack limit (itemData column 6) is
				// above 1.
				int tItemMaxNum = Single.Instance.gameData.itemData[ tItemID ][ 6 ];
				if( tItemMaxNum > 1 )
				{
					this.itemNumLabel[ i ].gameObject.SetActive( true );
					this.itemNumLabel[ i ].text = this.haveItemNum[ i ].ToString();
				}
				else
				{
					this.itemNumLabel[ i ].gameObject.SetActive( false );
				}
			}
			else
			{
				// Empty slots 6 to 9 hide their whole button. Empty slots 0 to 5 stay visible as
				// blank slots.
				if( i > 5 )
				{
					this.slotButton[ i ].SetActive( false );
				}
				else
				{
					this.itemIconSprite[ i ].gameObject.SetActive( false );
					this.itemGradeFrameSprite[ i ].gameObject.SetActive( false );
					this.itemNumLabel[ i ].gameObject.SetActive( false );
				}
			}
		}

		this.FireStateUIRew();
	}
	
	/// <summary>
	/// Sets the fire label and button text for the lit or unlit state, then redraws the craft
	/// panel, which depends on the fire. When unlit, the disabled overlay on the fire button shows
	/// unless at least one timber is held.
	/// </summary>
	private void FireStateUIRew()
	{
		if( this.isNowFire == true )
		{
			this.fireInfoLabel.text = Single.Instance.textData.textValue[ Single.Instance.gameManager.nowLanguageType ][ 282 ];
			this.fireInfoLabel.color = new Color( 1.0f, 0.9f, 0.0f );
			this.fireBtnLabel.text = Single.Instance.textData.textValue[ Single.Instance.gameManager.nowLanguageType ][ 285 ];
			this.fireDeactiveSprite.gameObject.SetActive( false );
		}
		else
		{
			this.fireInfoLabel.text = Single.Instance.textData.textValue[ Single.Instance.gameManager.nowLanguageType ][ 283 ];
			this.fireInfoLabel.color = new Color( 0.5f, 0.5f, 0.5f );
			this.fireBtnLabel.text = Single.Instance.textData.textValue[ Single.Instance.gameManager.nowLanguageType ][ 284 ];
			if( this.GetHaveitemNum( 31 ) > 0 )
			{
				this.fireDeactiveSprite.gameObject.SetActive( false );
			}
			else
			{
				this.fireDeactiveSprite.gameObject.SetActive( true );
			}
		}

		this.MakeInfoUIRenew( this.nowSelectMake );
	}

	/// <summary>
	/// Plays the tap sound, then redraws only when a different recipe is chosen.
	/// </summary>
	public void MakeSelect( int num )
	{
		Single.Instance.soundManager.ChaSoundCall( 13 );
		if( this.nowSelectMake == num )
		{
			return;
		}
		
		this.MakeInfoUIRenew( num );
	}
	
	/// <summary>
	/// Queues one craft. While making, it only raises the queue; isMakeOne is true then only for
	/// the recipe in progress, so the extra item is that recipe. When idle, it loads the selected
	/// recipe into the nowMake fields, adds one to the queue, and starts MakingProcessing from zero
	/// ticks.
	/// </summary>
	public void MakeOne()
	{
		if( this.isMakeOne == false )
		{
			return;
		}
		Single.Instance.soundManager.ChaSoundCall( 13 );
		if( this.isNowMaking == true )
		{
			this.makeReservationNum ++;
			this.MakeInfoUIRenew( this.nowSelectMake );
		}
		else
		{
            this.nowMakeItemID = Single.Instance.gameData.itemMakeData[this.myMakingData[this.nowSelectMake]][0];
            this.nowMakeNeedItemID[0] = Single.Instance.gameData.itemMakeData[this.myMakingData[this.nowSelectMake]][1];
            this.nowMakeNeedItemID[1] = Single.Instance.gameData.itemMakeData[this.myMakingData[this.nowSelectMake]][3];
            this.nowMakeNeedItemNum[0] = Single.Instance.gameData.itemMakeData[this.myMakingData[this.nowSelectMake]][2];
            this.nowMakeNeedItemNum[1] = Single.Instance.gameData.itemMakeData[this.myMakingData[this.nowSelectMake]][4];
			
			this.makeReservationNum ++;
			this.isNowMaking = true;
			
			if( this.Coru_MakingProcessing != null )
			{
				this.StopCoroutine( this.Coru_MakingProcessing );
				this.Coru_MakingProcessing = null;
			}

			this.nowMakingTypeNum = this.nowSelectMake;
            this.nowMaxMakingCount = Single.Instance.gameData.itemMakeData[this.myMakingData[this.nowSelectMake]][7];
			this.nowMakingCount = 0;

			this.Coru_MakingProcessing = this.MakingProcessing();
			this.StartCoroutine( this.Coru_MakingProcessing );
			
			this.MakeInfoUIRenew( this.nowSelectMake );
		}
		Single.Instance.homeManager.CommonUIClose();
	}
	
	/// <summary>
	/// Queues as many crafts as the ingredients allow. Adding ableTotalMakeNum minus the queue sets
	/// the queue to ableTotalMakeNum, so 5 possible with 2 queued becomes 5. The idle path starts
	/// crafting the same way as MakeOne.
	/// </summary>
	public void MakeAll()
	{
		if( this.isMakeAll == false )
		{
			return;
		}
		Single.Instance.soundManager.ChaSoundCall( 13 );
		if( this.isNowMaking == true )
		{
            this.makeReservationNum += this.ableTotalMakeNum - this.makeReservationNum;
			this.MakeInfoUIRenew( this.nowSelectMake );
		}
		else
		{
            this.nowMakeItemID = Single.Instance.gameData.itemMakeData[this.myMakingData[this.nowSelectMake]][0];
            this.nowMakeNeedItemID[0] = Single.Instance.gameData.itemMakeData[this.myMakingData[this.nowSelectMake]][1];
            this.nowMakeNeedItemID[1] = Single.Instance.gameData.itemMakeData[this.myMakingData[this.nowSelectMake]][3];
            this.nowMakeNeedItemNum[0] = Single.Instance.gameData.itemMakeData[this.myMakingData[this.nowSelectMake]][2];
            this.nowMakeNeedItemNum[1] = Single.Instance.gameData.itemMakeData[this.myMakingData[this.nowSelectMake]][4];
			
			this.makeReservationNum += this.ableTotalMakeNum - this.makeReservationNum;
			this.isNowMaking = true;
			
			if( this.Coru_MakingProcessing != null )
			{
				this.StopCoroutine( this.Coru_MakingProcessing );
				this.Coru_MakingProcessing = null;
			}
			
			this.nowMakingTypeNum = this.nowSelectMake;
            this.nowMaxMakingCount = Single.Instance.gameData.itemMakeData[this.myMakingData[this.nowSelectMake]][7];
			this.nowMakingCount = 0;
			
			this.Coru_MakingProcessing = this.MakingProcessing();
			this.StartCoroutine( this.Coru_MakingProcessing );
			
			this.MakeInfoUIRenew( this.nowSelectMake );
		}
		Single.Instance.homeManager.CommonUIClose();
	}
	
	/// <summary>
	/// Stops crafting and clears the queue and progress. Ingredients are taken only when an item
	/// completes, so nothing needs returning.
	/// </summary>
	public void MakeCancle()
	{
		if( this.isMakeCancle == false )
		{
			return;
		}
		Single.Instance.soundManager.ChaSoundCall( 13 );
		if( this.Coru_MakingProcessing != null )
		{
			this.StopCoroutine( this.Coru_MakingProcessing );
			this.Coru_MakingProcessing = null;
		}
		this.nowMakingCount = 0;
		this.makeBarSlider.value = 0.0f;
		this.isNowMaking = false;
		this.makeReservationNum = 0;
		this.MakeInfoUIRenew( this.nowSelectMake );
	}

	/// <summary>
	/// The same reset as MakeCancle, without the flag check or the sound. It is used when a product
	/// finds no room, when the fire runs out, and when the fire is put out.
	/// </summary>
	private void AutoMakeCancle()
	{
		if( this.Coru_MakingProcessing != null )
		{
			this.StopCoroutine( this.Coru_MakingProcessing );
			this.Coru_MakingProcessing = null;
		}
		this.nowMakingCount = 0;
		this.makeBarSlider.value = 0.0f;
		this.isNowMaking = false;
		this.makeReservationNum = 0;
		this.MakeInfoUIRenew( this.nowSelectMake );
	}
	/// <summary>
	/// Toggles slot num in the selection. Taps on empty slots (ID below 0) are ignored.
	/// </summary>
	public void SlotTouch( int num )
	{
		if( this.haveItemID[ num ] < 0 )
		{
			return;
		}
		Single.Instance.soundManager.ChaSoundCall( 13 );
		for( int i = 0; i < this.selectSlotAry.Count; i ++ )
		{
			if( num == (int)this.selectSlotAry[i] )
			{
				this.selectSlotAry.RemoveAt( i );
				this.SelectUIRenew();
				return;
			}
		}
		
		this.selectSlotAry.Add( num );
		this.SelectUIRenew();
	}
	
	/// <summary>
	/// Clears the selection. It runs after every slot rearrangement, because the stored indices
	/// would no longer point at the same items.
	/// </summary>
	public void SelectIni()
	{
		this.selectSlotAry = new ArrayList();
		this.SelectUIRenew();
	}
	
	/// <summary>
	/// Marks the selected slots, and enables the swap button in homeManager only when at least one
	/// slot is selected.
	/// </summary>
	private void SelectUIRenew()
	{
		for( int i = 0; i < 10; i ++ )
		{
			this.itemSelectSprite[ i ].gameObject.SetActive( false );
		}
		
		int tSelectNum = 0;
		for( int i = 0; i < this.selectSlotAry.Count; i ++ )
		{
			this.itemSelectSprite[ (int)this.selectSlotAry[ i ] ].gameObject.SetActive( true );
			tSelectNum ++;
		}

		if( tSelectNum > 0 )
		{
			Single.Instance.homeManager.ItemSwapBtnStateChange( true, true );
		}
		else
		{
			Single.Instance.homeManager.ItemSwapBtnStateChange( true, false );
		}
	}

	/// <summary>
	/// IDs are left-padded to five digits so that the string sort orders them by number: 7 becomes
	/// "00007". Longer IDs are left unpadded. Amounts travel with their IDs, and the sorted entries
	/// fill slots from 0. Slots past the count are emptied.
	/// </summary>
	public void FurnaceSort()
	{
		ArrayList tSortArray = new ArrayList();
		for( int i = 0; i < 10; i ++ )
		{
			if( this.haveItemID[i] > -1 )
			{
				string tItemID = this.haveItemID[i].ToString();
				switch( tItemID.Length )
				{
				case 1 :
					tItemID = "0000" + tItemID;
					break;
				case 2 :
					tItemID = "000" + tItemID;
					break;
				case 3 :
					tItemID = "00" + tItemID;
					break;
				case 4 :
					tItemID = "0" + tItemID;
					break;
				}
				tSortArray.Add( tItemID + "," + this.haveItemNum[i].ToString() );
			}
		}
		tSortArray.Sort();
		for( int i = 0; i < tSortArray.Count; i ++ )
		{
			string tSortData = (string)tSortArray[i];
			string[] tSortDataArray = tSortData.Split( ',' );
			this.haveItemID[i] = int.Parse( tSortDataArray[0] );
			this.haveItemNum[i] = int.Parse( tSortDataArray[1] );
		}
		for( int i = tSortArray.Count; i < 10; i ++ )
		{
			this.haveItemID[i] = -1;
			this.haveItemNum[i] = 0;
		}
		
		// The selection is cleared because the indices moved, then the slots are saved and
		// redrawn.
		this.SelectIni();
		this.FurnaceItemSave( true );
	}

	public void FurnaceLevelUP()
	{
		Debug.Log( "Level up" );
	}
	
	/// <summary>
	/// Returns the selected slots as a flat list holding the ID then the amount for each slot, in
	/// selection order.
	/// </summary>
	public ArrayList GetSelectItemList()
	{
		ArrayList tResultArray = new ArrayList();
		for( int i = 0; i < this.selectSlotAry.Count; i ++ )
		{
			tResultArray.Add( this.haveItemID[ (int)this.selectSlotAry[i] ] );
			tResultArray.Add( this.haveItemNum[ (int)this.selectSlotAry[i] ] );
		}
		
		return tResultArray;
	}
	
	/// <summary>
	/// Empties the selected slots and packs the remaining items from slot 0 in their old order.
	/// With items in slots 0, 2 and 5 and slot 2 selected, slots 0 and 5 end up in 0 and 1.
	/// </summary>
	public void MoveItemDel( bool is_ui_renew )
	{
		for( int i = 0; i < this.selectSlotAry.Count; i ++ )
		{
			this.haveItemID[ (int)this.selectSlotAry[i] ] = -1;
		}
		
		ArrayList tEmptyDellArray = new ArrayList();
		
		for( int i = 0; i < 10; i ++ )
		{
			if( this.haveItemID[i] > -1 )
			{
				tEmptyDellArray.Add( this.haveItemID[i] );
				tEmptyDellArray.Add( this.haveItemNum[i] );
			}
			this.haveItemID[i] = -1;
			this.haveItemNum[i] = 0;
		}
		
		int tEmptyDellNum = 0;
		while( tEmptyDellArray.Count > 0 )
		{
			this.haveItemID[ tEmptyDellNum ] = (int)tEmptyDellArray[0];
			this.haveItemNum[ tEmptyDellNum ] = (int)tEmptyDellArray[1];
			tEmptyDellArray.RemoveAt(0);
			tEmptyDellArray.RemoveAt(0);
			tEmptyDellNum ++;
		}
		
		this.SelectIni();
		this.FurnaceItemSave( is_ui_renew );
	}
	
	/// <summary>
	/// Makes one item every nowMaxMakingCount ticks of 0.05 seconds, with the progress bar showing
	/// ticks over that maximum. Each finished item is added to the slots before its ingredients are
	/// removed.
	/// </summary>
	private IEnumerator MakingProcessing()
	{
		while( true )
		{
			yield return new WaitForSeconds( 0.05f );
			
			this.nowMakingCount ++;
			this.makeBarSlider.value = (float)this.nowMakingCount / this.nowMaxMakingCount;
			if( this.nowMakingCount >= this.nowMaxMakingCount )
			{
				this.makeReservationNum --;
				this.nowMakingCount = 0;
				this.makeBarSlider.value = 0.0f;
				
				// Products may use all ten slots. A nonzero return means the single item found no
				// room, so crafting is cancelled and no ingredients are taken.
				int tAddResult = this.ItemAdd( this.nowMakeItemID, 1, true );
                if( tAddResult > 0 ) // 만들 공간 없음
                {
                    this.AutoMakeCancle();
                    yield break;
                }
                
                // The last DelItem call inside redraws the whole panel, so ableTotalMakeNum is
                // recomputed after each item.
                this.NeedItemDel();
                
                // When the queue is empty, crafting stops and the slots are saved and redrawn.
                if( this.makeReservationNum <= 0 )
				{
					this.StopCoroutine( this.Coru_MakingProcessing );
					this.Coru_MakingProcessing = null;
					this.isNowMaking = false;
					this.FurnaceItemSave( true );
					yield break;
				}
			}
		}
	}
	
	/// <summary>
	/// Toggles the fire. Lighting needs at least one timber, uses one at once and resets the burn
	/// count. Putting the fire out also cancels any crafting.
	/// </summary>
	public void FireStartCall()
	{

		if( this.isNowFire == false )
		{
			if( this.GetHaveitemNum( 31 ) <= 0 )
			{
				return;
			}
			Single.Instance.soundManager.ChaSoundCall( 13 );
			this.DelItem( 31, 1, true );
			this.nowFireCount = this.timberContinueCount;
			this.isNowFire = true;
			
			if( this.Coru_FireProcessing != null )
			{
				this.StopCoroutine( this.Coru_FireProcessing );
				this.Coru_FireProcessing = null;
			}
			
			this.Coru_FireProcessing = this.FireProcessing();
			this.StartCoroutine( this.Coru_FireProcessing );
		}
		else if( this.isNowFire == true )
		{
			Single.Instance.soundManager.ChaSoundCall( 13 );
			this.isNowFire = false;
			
			if( this.Coru_FireProcessing != null )
			{
				this.StopCoroutine( this.Coru_FireProcessing );
				this.Coru_FireProcessing = null;
			}
			
			this.AutoMakeCancle();
		}
		this.FireStateUIRew();
	}
	
	/// <summary>
	/// Burns 20 count each second. When the count reaches 0, one ash is added and one timber is
	/// taken to keep burning. With no timber left, the fire goes out, the slots are saved and
	/// crafting is cancelled.
	/// </summary>
	private IEnumerator FireProcessing()
	{
		while( true )
		{
			yield return new WaitForSeconds( 1.0f );
			this.nowFireCount -= 20;

			if( this.nowFireCount <= 0 )
			{
				this.ItemAdd( 25, 1, true );
				if( this.DelItem( 31, 1, true ) == true )
				{
					this.nowFireCount = this.timberContinueCount;
				}
				else
				{
					this.FurnaceItemSave( true );
					this.isNowFire = false;
					this.FireStateUIRew();
					this.Coru_FireProcessing = null;
					this.AutoMakeCancle();
					yield break;
				}
			}
		}
	}
	
	/// <summary>
	/// Removes one craft's ingredients. Only the final call passes true, so the panel is redrawn
	/// once per craft.
	/// </summary>
	private void NeedItemDel()
	{
		if( this.nowMakeNeedItemID[1] > 0 )
		{
			this.DelItem( this.nowMakeNeedItemID[0], this.nowMakeNeedItemNum[ 0 ], false );
			this.DelItem( this.nowMakeNeedItemID[1], this.nowMakeNeedItemNum[ 1 ], true );
		}
		else
		{
			this.DelItem( this.nowMakeNeedItemID[ 0 ], this.nowMakeNeedItemNum[ 0 ], true );
		}
	}
	
	/// <summary>
	/// Removes item_num of item_id across the slots in order, using up earlier stacks first. It
	/// returns false and changes nothing when the total held is short. Example: stacks of 3 and 4,
	/// removing 5, leave 0 and 2; the empty slot is then dropped and the rest packed from slot 0,
	/// then saved.
	/// </summary>
	private bool DelItem( int item_id, int item_num, bool is_uirenew )
	{
		if( this.GetHaveitemNum( item_id ) < item_num )
		{
			return false;
		}
		
		int tNowDellNum = item_num;
		
		for( int i = 0; i < 10; i ++ )
		{
			if( tNowDellNum > 0 )
			{
				if( this.haveItemID[i] == item_id )
				{
					if( this.haveItemNum[i] >= tNowDellNum )
					{
						this.haveItemNum[i] -= tNowDellNum;
						tNowDellNum = 0;
					}
					else
					{
						if( this.haveItemNum[i] > 0 )
						{
							tNowDellNum -= this.haveItemNum[i];
							this.haveItemNum[i] = 0;
						}
					}
				}
			}
			else
			{
				this.EmptyItemDell( is_uirenew );
				return true;
			}
		}
		
		this.EmptyItemDell( is_uirenew );
		return true;
	}
	
	/// <summary>
	/// Keeps only slots whose amount is above 0 and packs them from slot 0 in order, so an ID left
	/// with a zero amount is cleared too. Then clears the selection and saves.
	/// </summary>
	private void EmptyItemDell( bool is_uirenew )
	{
		ArrayList tEmptyDellArray = new ArrayList();
		for( int i = 0; i < 10; i ++ )
		{
			if( this.haveItemNum[i] > 0 )
			{
				tEmptyDellArray.Add( this.haveItemID[i] );
				tEmptyDellArray.Add( this.haveItemNum[i] );
			}
			this.haveItemID[i] = -1;
			this.haveItemNum[i] = 0;
		}
		int tEmptyDellNum = 0;
		while( tEmptyDellArray.Count > 0 )
		{
			this.haveItemID[ tEmptyDellNum ] = (int)tEmptyDellArray[0];
			this.haveItemNum[ tEmptyDellNum ] = (int)tEmptyDellArray[1];
			tEmptyDellArray.RemoveAt(0);
			tEmptyDellArray.RemoveAt(0);
			tEmptyDellNum ++;
		}
		
		this.SelectIni();
		this.FurnaceItemSave( is_uirenew );
	}
	
	/// <summary>
	/// Adds a flat list of ID, amount pairs, stopping at the first item that does not fully fit.
	/// That item's leftover goes to the end of the list, after the unprocessed pairs, and the
	/// changed list is returned; an empty list means everything was added. Either way the slots are
	/// saved and redrawn.
	/// </summary>
	public ArrayList ItemAddCall( ArrayList add_item_list )
	{
		while( add_item_list.Count > 0 )
		{
			int tAItemID = (int)add_item_list[0];
			int tRestItem = this.ItemAdd( (int)add_item_list[0], (int)add_item_list[1], false );
			add_item_list.RemoveAt(0);
			add_item_list.RemoveAt(0);
			if( tRestItem > 0 ) // 추가하지 못한 갯수가 0 초과일 때
			{
				add_item_list.Add( tAItemID );
				add_item_list.Add( tRestItem );
				this.FurnaceItemSave( true );
				return add_item_list;
			}
		}
		this.FurnaceItemSave( true );
		return add_item_list;
	}
	
	/// <summary>
	/// Adds num of id and returns how many did not fit. Ordinary items may use only slots 0-5;
	/// crafted items (is_making_item) may use all ten. The stack limit is read through the same
	/// three-digit rule used for long IDs.
	/// </summary>
	private int ItemAdd( int id, int num, bool is_making_item )
	{
		int tAbleNum = 0;
		if( is_making_item == true )
		{
			tAbleNum = 10;
		}
		else
		{
			tAbleNum = 6;
		}
		
		int tItemID = 0;
		if( id > 9999999 )
		{
			tItemID = int.Parse( id.ToString().Substring( 0 , 3 ) );
		}
		else
		{
			tItemID = id;
		}
		
		int tItemMaxNum = Single.Instance.gameData.itemData[ tItemID ][ 6 ];
		
		// Slots are scanned in order, so an empty slot before a partial stack is used first.
		// Example with limit 20, adding 25, slot 0 holding 10 of it and slot 1 empty: slot 0
		// becomes 20 with 15 left, slot 1 takes 15, and the method returns 0.
		for( int i = 0; i < tAbleNum; i ++ )
		{
			if( this.haveItemID[i] == -1 )
			{
				this.haveItemID[i] = id;
				if( num > tItemMaxNum ) // 얻은 갯수가 아이템 최대갯수 초과일 때
				{
					this.haveItemNum[i] = tItemMaxNum;
					num -= tItemMaxNum;
				}
				else
				{
					this.haveItemNum[i] = num;
					return 0;
				}
			}
			else if( this.haveItemID[i] == id )
			{
				int tAddedItemNum = this.haveItemNum[i] + num;
				if( tAddedItemNum > tItemMaxNum ) // 얻은 갯수 + 현재 가진 갯수 > 아이템 최대 갯수
				{
					this.haveItemNum[i] = tItemMaxNum;
					num = tAddedItemNum - tItemMaxNum;
				}
				else
				{
					this.haveItemNum[i] = tAddedItemNum;
					return 0;
				}
			}
		}
		return num; // 추가하지 못한 갯수 리턴
	}
	
	/// <summary>
	/// Hands the running state to gameManager when the panel closes. Both coroutines stop. A lit
	/// fire passes all held timber and the current burn count to FurnaceFireOn. A running craft
	/// passes its recipe, queue and tick count to FurnaceMakeOn. FurnaceDataIni takes these back
	/// later.
	/// </summary>
	public void FurnaceClose()
	{
		if( this.Coru_FireProcessing != null )
		{
			this.StopCoroutine( this.Coru_FireProcessing );
			this.Coru_FireProcessing = null;
		}
		if( this.Coru_MakingProcessing != null )
		{
			this.StopCoroutine( this.Coru_MakingProcessing );
			this.Coru_MakingProcessing = null;
		}

		if( this.isNowFire == true )
		{
			this.isNowFire = false;
			int tRemainTimber = this.GetHaveitemNum( 31 );
			Single.Instance.gameManager.FurnaceFireOn( this.nowSelectFurnaceNum, tRemainTimber, this.nowFireCount );
			// The timber is removed after the hand-off, so the count passed matches what leaves
			// the slots. Passing false saves without a redraw.
			this.DelItem( 31, tRemainTimber, false );
		}

		if( this.isNowMaking == true )
		{
			this.isNowMaking = false;
			Single.Instance.gameManager.FurnaceMakeOn( this.nowSelectFurnaceNum, this.nowMakingTypeNum, this.makeReservationNum, this.nowMakingCount );
			this.makeReservationNum = 0;
		}
	}
	
	/// <summary>
	/// Sums the amount of item_id over all slots. IDs are compared whole, so long IDs match only
	/// exactly.
	/// </summary>
	private int GetHaveitemNum( int item_id )
	{
		int tHaveNum = 0;
		for( int i = 0; i < 10; i ++ )
		{
			if( this.haveItemID[i] == item_id )
			{
				tHaveNum += this.haveItemNum[i];
			}
		}
		return tHaveNum;
	}
	
	/// <summary>
	/// Writes the ten IDs and the ten amounts as comma-joined strings, under keys ending in the
	/// furnace number, in the format FurnaceDataIni parses. Starting from null works because C#
	/// string concatenation treats null as empty.
	/// </summary>
	private void FurnaceItemSave( bool is_ui_renew )
	{
		string tItemData = null;
		string tNumData = null;
		for( int i = 0; i < 9; i ++ )
		{
			tItemData += this.haveItemID[i].ToString() + ",";
			tNumData += this.haveItemNum[i].ToString() + ",";
		}
		tItemData += this.haveItemID[9].ToString();
		tNumData += this.haveItemNum[9].ToString();
		
		SPrefs.SetString( "FurnaceItemID" + this.nowSelectFurnaceNum, tItemData );	
		SPrefs.SetString( "FurnaceItemNum" + this.nowSelectFurnaceNum, tNumData );	
		
		if( is_ui_renew == true )
		{
			this.FurnaceUIRenew();
		}
	}
}
