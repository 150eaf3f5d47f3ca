/*
 * Runs one arena battle: on start it hides the end-of-battle UI, loads the numbered arena map
 * additively, fades out a black overlay, spawns four slaves and the table-driven number of enemies
 * at the map's spawn points, and starts the battle two seconds later. When the battle manager
 * reports a result through BattleEnd_Victory or BattleEnd_Defeat, a coroutine reveals the result
 * panels step by step, caches the slave data and fills the statistics panel. Button handlers then
 * move panels between on-screen and off-screen or return to town. All shared state goes through
 * Single.Instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class ArenaManager : MonoBehaviour
{
	public UIWidget blackBackWidget;
	public int nowBattleArenaNum;

	public GameObject uiEffCamera;

	[Header("게임 종료 UI 오브젝트들")]
	public GameObject endUIBack_spriteObj;
	public TweenHeight endUIBackTH;
	public UI2DSprite imgBigText2DSprite;
	public TweenScale imgBigTextTS;
	public TweenPosition imgBigTextTP;
	public Transform gameEndSlaveInfoObjTR;
	public GameObject slaveLVUpEffObj;
	/// <summary>
	/// Overwritten in Start with six local positions, one per result slot, where the single
	/// level-up effect is placed.
	/// </summary>
	public Vector3[] slaveLVUpEffPos;
	public Transform gameEndRewardInfoObjTR;
	public UILabel geRewardGetGoldLabel;
	public UILabel geRewardGetFameLabel;
	public Transform gameEndMenuObjTR;
	public Transform geStatisticsObjTR;

	/// <summary>
	/// Cached by GameEndUIOutput so StatisticsRenew can read them later; they stay unset until a
	/// battle has ended.
	/// </summary>
	private int slaveMaxNum;
	private string[] slaveName;
	private int[] slaveClass;
	private int[] slaveGrade;
	private int[] slaveLevel;
	private bool[] isSlaveDie;

	[Header("캐릭터 스폰 포인트")]
	public Transform[] enemyStartPointTR = new Transform[6];
	public Transform[] slaveStartPointTR = new Transform[6];

	[Header("전투 내용 정보")]
	public GameObject[] geSlaveInfoObj = new GameObject[6];
	public GameObject[] geEmptyLabelObj = new GameObject[6];
	public UISprite[] geSlaveClassIconSprite = new UISprite[6];
	public UILabel[] geSlaveNameLabel = new UILabel[6];
	public UILabel[] geSlaveLevelLabel = new UILabel[6];
	public UILabel[] geSlaveLVUpLabel = new UILabel[6];
	public UISlider[] geSlaveNowHPSlider = new UISlider[6];
	public UISlider[] geSlaveAgoHPSlider = new UISlider[6];
	public GameObject[] geSlaveDieIconObj = new GameObject[6];

	[Header("통계 정보 내용")]
	public GameObject[] geSTSlotObj = new GameObject[6];
	public UISprite[] geSTClassIconSprite = new UISprite[6];
	public UILabel[] geSTNameLevelLabel = new UILabel[6];
	public UISlider[] geSTDamageSlider = new UISlider[6];
	public UILabel[] geSTDamageLabel = new UILabel[6];
	public UISlider[] geSTHealSlider = new UISlider[6];
	public UILabel[] geSTHealLabel = new UILabel[6];
	public GameObject[] geSTDieIconSpriteObj = new GameObject[6];


	void Awake()
	{
		// Registers this manager where other code reaches it through Single.Instance, replacing
		// any earlier arena manager.
		Single.Instance.arenaManager = null;
		Single.Instance.arenaManager = this;
	}

	// Use this for initialization
	void Start()
	{
		Single.Instance.gameManager.nowBattleType = PlayerData.Enum.BattleStyle.ARENA;
		endUIBack_spriteObj.SetActive (false);
		slaveLVUpEffPos = new Vector3[6];
		slaveLVUpEffPos [0] = new Vector3 (-3.47f, 0.0f, 10.0f);
		slaveLVUpEffPos [1] = new Vector3 (-2.1f, 0.0f, 10.0f);
		slaveLVUpEffPos [2] = new Vector3 (-0.71f, 0.0f, 10.0f);
		slaveLVUpEffPos [3] = new Vector3 (0.65f, 0.0f, 10.0f);
		slaveLVUpEffPos [4] = new Vector3 (2.0f, 0.0f, 10.0f);
		slaveLVUpEffPos [5] = new Vector3 (3.38f, 0.0f, 10.0f);
		// Result panels are hidden by parking them far off-screen rather than deactivating them;
		// the end-of-battle code reveals each by moving it to the origin.
		gameEndSlaveInfoObjTR.localPosition = new Vector3 (2000.0f, 0.0f, 0.0f);
		gameEndRewardInfoObjTR.localPosition = new Vector3 (3000.0f, 0.0f, 0.0f);
		gameEndMenuObjTR.localPosition = new Vector3 (4000.0f, 0.0f, 0.0f);
		geStatisticsObjTR.localPosition = new Vector3 (5000.0f, 0.0f, 0.0f);
		imgBigText2DSprite.transform.localPosition = new Vector3(5000.0f, 0.0f, 0.0f);
		slaveLVUpEffObj.SetActive (false);
		StartCoroutine(MapSceneLoad());
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}


	IEnumerator MapSceneLoad()
	{
		nowBattleArenaNum = Single.Instance.gameManager.nowCallBattleArenaNum;
		// For example, nowBattleArenaNum 3 loads "Map_Arena3". Additive mode keeps this scene's UI
		// and manager alive alongside the map.
		string map_name = "Map_Arena" + nowBattleArenaNum.ToString();
		AsyncOperation async = SceneManager.LoadSceneAsync(map_name, LoadSceneMode.Additive);
		while (!async.isDone)
		{
			// The bar is scaled so it stays below 0.8 while loading, then jumps to 1 once the
			// operation is done.
			Single.Instance.gameManager.loadingbar.value = async.progress * 0.8f;
			yield return true;
		}
		Single.Instance.gameManager.loadingbar.value = 1;
		Single.Instance.gameManager.sceneLoading_panel.gameObject.SetActive (false);
		// Spawning has to wait until here because the MapInfo object and its spawn points live in
		// the map scene that just loaded.
		StartPointFind ();
		StartCoroutine (BlackBackAlphaOff());
		yield return null;
	}

	/// <summary>
	/// Keeps the overlay fully opaque for 0.1 s while the game manager finishes the scene swap,
	/// then lowers alpha by 0.05 every 0.05 s, about twenty steps or one second, and clamps at
	/// zero.
	/// </summary>
	IEnumerator BlackBackAlphaOff()
	{
		blackBackWidget.alpha = 1.0f;
		yield return new WaitForSeconds (0.1f);
		Single.Instance.gameManager.SceneSwapComplete ();
		bool isgo = true;
		while (isgo) {
			blackBackWidget.alpha -= 0.05f;
			yield return new WaitForSeconds (0.05f);
			if (blackBackWidget.alpha <= 0.0f) {
				blackBackWidget.alpha = 0.0f;
				isgo = false;
			}
		}
		blackBackWidget.gameObject.SetActive (false);
		yield return null;
	}


	void StartPointFind()
	{
		// Takes the first object tagged MapInfo; both point arrays must hold at least six entries.
		// The markers are only deactivated, so their positions can still serve as spawn points.
		MapInfo mInfo = GameObject.FindGameObjectWithTag ("MapInfo").GetComponent<MapInfo> ();
		slaveStartPointTR = mInfo.slaveStartPoint;
		enemyStartPointTR = mInfo.enemyStartPoint;
		for (int i = 0; i < 6; i++) {
			mInfo.slaveStartPoint [i].gameObject.SetActive (false);
			mInfo.enemyStartPoint [i].gameObject.SetActive (false);
		}
		UnitMake ();
	}

	void UnitMake()
	{
		// The slave count is fixed at four while the enemy count comes from column 3 of this
		// arena's battleInfo row. Slots at or beyond a count are set to null so the battle manager
		// sees them as empty.
		Single.Instance.battleManager.maxSlaveNum = 4;
		Single.Instance.battleManager.maxEnemyNum = Single.Instance.gameManager.battleInfo[nowBattleArenaNum][3];
		Single.Instance.battleManager.nowBattleLevel = 1;
		for (int i = 0; i < 6; i++) {
			if (i < Single.Instance.battleManager.maxSlaveNum) {
				int model_kinds = i;
				// Slave i always uses slaveModelData[i], so the first four model entries make up
				// the team.
				GameObject slaveObj = Single.Instance.gameManager.MakeCharacter(Single.Instance.gameManager.slaveModelData[model_kinds], 0);
				slaveObj.transform.position = slaveStartPointTR [i].position;
				slaveObj.transform.localRotation = Quaternion.Euler(0, -90.0f, 0);

				Single.Instance.battleManager.slaveBattleAction [i] = slaveObj.AddComponent<UnitBattleAction> ();
				// The mercenary name is only assigned when the stored index is non-negative; a
				// negative entry leaves myName as it was.
				if (Single.Instance.gameManager.slaveName [model_kinds] >= 0)
					Single.Instance.battleManager.slaveBattleAction [i].myName = Single.Instance.textData.mercenaryName [Single.Instance.gameManager.nowLanguageType] [Single.Instance.gameManager.slaveName [model_kinds]];
				Single.Instance.battleManager.slaveBattleAction [i].MeSetup (true, model_kinds, 0, 0, i);
			} else {
				Single.Instance.battleManager.slaveBattleAction [i] = null;
			}
			
			if (i < Single.Instance.battleManager.maxEnemyNum) {
				int enemyClass = Single.Instance.gameManager.battleInfo [nowBattleArenaNum] [i+10];
				int enemyLevel = Single.Instance.gameManager.battleInfo [nowBattleArenaNum] [i+4];
				// Columns 4-9 hold the enemies' levels and 10-15 their classes as UnitBattleAction
				// numbers them (0 sword and shield, 1 dagger, 2 two-handed sword, 3 two-handed axe,
				// 4 crossbow, 5 mage, 6 healer). The look takes the level and the class in the
				// defense's numbering (1 sword and shield, 2 two blades, 3 two-handed, 4 crossbow,
				// 5 and 6 staff).
				int[] modelClass = { 1, 2, 3, 3, 4, 5, 6 };
				// For example, enemyClass 3 reads modelClass[3] = 3, so two-handed sword and
				// two-handed axe enemies draw from the same look pool. A class outside 0–6 would
				// index past the table.
				GameObject enemyObj = Single.Instance.gameManager.MakeCharacter
					(Single.Instance.gameManager.GetEnemyModelRandomInfo(enemyLevel, modelClass [enemyClass]), 0);
				enemyObj.transform.position = enemyStartPointTR [i].position;
				// Enemies turn to +90 degrees and slaves to -90 so the two sides face each other.
				enemyObj.transform.localRotation = Quaternion.Euler(0, 90.0f, 0);

				Single.Instance.battleManager.enemyBattleAction [i] = enemyObj.AddComponent<UnitBattleAction> ();
				Single.Instance.battleManager.enemyBattleAction [i].MeSetup (false, i, enemyLevel, enemyClass, i);
			} else {
				Single.Instance.battleManager.enemyBattleAction [i] = null;
			}
		}
		StartCoroutine (BattleDelayStart ());
	}

	IEnumerator BattleDelayStart()
	{
		// Gives the spawned units two seconds on screen before the battle manager starts combat.
		yield return new WaitForSeconds (2.0f);
		Single.Instance.battleManager.BattleStart ();
	}

	public void BattleEnd_Victory(string[] slave_name, int[] slave_grade, int[] slave_class, 
		int[] now_level, int[] up_level, int[] now_hp, int[] ago_hp, int[] max_hp)
	{
		StartCoroutine (GameEndUIOutput (true, slave_name, slave_grade, slave_class, 
			now_level, up_level, now_hp, ago_hp, max_hp));
	}

	public void BattleEnd_Defeat(string[] slave_name, int[] slave_grade, int[] slave_class, 
		int[] now_level, int[] up_level, int[] now_hp, int[] ago_hp, int[] max_hp)
	{
		StartCoroutine (GameEndUIOutput (false, slave_name, slave_grade, slave_class, 
			now_level, up_level, now_hp, ago_hp, max_hp));
	}

	/// <summary>
	/// All arrays are indexed by slot and must be at least as long as slave_class, whose length
	/// sets the team size; more than six entries would overrun the six UI slots in the level-up
	/// loop. The waits stage the reveal: background, then the big victory or defeat text, then
	/// slave info, level-ups, reward and menu.
	/// </summary>
	IEnumerator GameEndUIOutput(bool is_victory, string[] slave_name, 
		int[] slave_grade, int[] slave_class, int[] now_level, int[] up_level,
		int[] now_hp, int[] ago_hp, int[] max_hp)
	{
		slaveMaxNum = slave_class.Length;
		slaveName = slave_name;
		slaveGrade = slave_grade;
		slaveLevel = now_level;
		slaveClass = slave_class;
		isSlaveDie = new bool[slaveMaxNum];
		yield return new WaitForSeconds (2.0f);

		//결과 출력 판넬 On
		endUIBack_spriteObj.SetActive (true);
		yield return new WaitForSeconds (0.4f);

		//승리, 패배 상황에 따른 화면 출력
		float text_delay_time = 0.0f;
		if (is_victory == true) {
			uiEffCamera.SetActive (true);
			// Victory also turns on the UI effect camera and holds the text a full second before
			// its tweens start, against half a second on defeat.
			imgBigText2DSprite.sprite2D = Resources.Load("UI/UIImg_Victory", typeof(Sprite)) as Sprite ;
			text_delay_time = 1.0f;
		} else {
			imgBigText2DSprite.sprite2D = Resources.Load("UI/UIImg_Defeat", typeof(Sprite)) as Sprite ;
			text_delay_time = 0.5f;
		}
		imgBigText2DSprite.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		yield return new WaitForSeconds (text_delay_time);
		imgBigTextTS.enabled = true;
		imgBigTextTP.enabled = true;
		yield return new WaitForSeconds (0.4f);

		//출전 노예 캐릭터 및 체력 정보 출력
		for (int i = 0; i < 6; i++) {
			if (i < slaveMaxNum) {
				geSlaveInfoObj [i].SetActive (true);
				geEmptyLabelObj [i].SetActive (false);
				geSlaveClassIconSprite[i].spriteName = "ClassIcon" + slave_class[i].ToString();
				geSlaveNameLabel [i].text = slave_name [i];
				geSlaveNameLabel [i].color = Single.Instance.gameData.gradeColor [slave_grade [i]];
				geSlaveLevelLabel [i].text = "LV " + now_level [i].ToString ();
				geSlaveLevelLabel [i].color = Single.Instance.gameData.gradeColor [slave_grade [i]];
				// Both HP bars are fractions of max HP. For example, now 30, before 90 and max 120
				// give 0.25 and 0.75, so the gap shows the HP lost in this battle.
				geSlaveNowHPSlider [i].value = (float)now_hp [i] / (float)max_hp [i];
				geSlaveAgoHPSlider [i].value = (float)ago_hp [i] / (float)max_hp [i];
				// Zero or negative HP counts as dead; the flag is kept for the statistics panel.
				if (now_hp [i] <= 0) {
					geSlaveDieIconObj [i].SetActive (true);
					isSlaveDie [i] = true;
				} else {
					geSlaveDieIconObj [i].SetActive (false);
					isSlaveDie [i] = false;
				}

			} else {
				geSlaveInfoObj [i].SetActive (false);
				geEmptyLabelObj [i].SetActive (true);
			}
		}

		//자막 모수기
		gameEndSlaveInfoObjTR.localPosition = Vector3.zero;
		yield return new WaitForSeconds (0.2f);

		//레벨업 정보 출력
		for (int i = 0; i < slaveMaxNum; i++) {
			// Only surviving slaves with a positive gain are shown. The one effect object moves to
			// each slot in turn for 0.5 s, and the level label shows the sum, so LV 5 with +2
			// becomes "LV 7".
			if (up_level [i] > 0 && now_hp[i] > 0) {
				slaveLVUpEffObj.transform.localPosition = slaveLVUpEffPos [i];
				slaveLVUpEffObj.SetActive (true);
				geSlaveLVUpLabel [i].text = "LEVEL UP  +" + up_level [i].ToString ();
				geSlaveLVUpLabel [i].gameObject.SetActive (true);
				geSlaveLevelLabel [i].text = "LV " + (now_level [i] + up_level [i]).ToString ();
				yield return new WaitForSeconds (0.5f);
				slaveLVUpEffObj.SetActive (false);
			}
		}

		//승리 보상 출력
		if (is_victory == true) {
			// The reward panel appears only after a victory; its gold and fame labels are not
			// filled here.
			gameEndRewardInfoObjTR.localPosition = Vector3.zero;
			yield return new WaitForSeconds (0.3f);
		}

		//전투 결과 판넬 모수기
		StatisticsRenew();
		gameEndMenuObjTR.localPosition = Vector3.zero;
		yield return null;
	}

	public void GoTown()
	{
		// Puts the panels back off-screen so the UI starts hidden next time, then asks the game
		// manager to change to scene 1.
		gameEndSlaveInfoObjTR.localPosition = new Vector3 (2000.0f, 0.0f, 0.0f);
		gameEndRewardInfoObjTR.localPosition = new Vector3 (3000.0f, 0.0f, 0.0f);
		gameEndMenuObjTR.localPosition = new Vector3 (4000.0f, 0.0f, 0.0f);
		imgBigText2DSprite.transform.localPosition = new Vector3(5000.0f, 0.0f, 0.0f);
		geStatisticsObjTR.localPosition = new Vector3 (4000.0f, 0.0f, 0.0f);
		endUIBack_spriteObj.SetActive (false);
		Single.Instance.gameManager.SceneChange (1, false);
	}

	/// <summary>
	/// Swaps the result panels off-screen and the statistics panel on; GoGameEnd does the reverse,
	/// showing the reward panel whatever the outcome.
	/// </summary>
	public void BattleStatistics()
	{
		gameEndSlaveInfoObjTR.localPosition = new Vector3 (2000.0f, 0.0f, 0.0f);
		gameEndRewardInfoObjTR.localPosition = new Vector3 (3000.0f, 0.0f, 0.0f);
		gameEndMenuObjTR.localPosition = new Vector3 (4000.0f, 0.0f, 0.0f);
		geStatisticsObjTR.localPosition = Vector3.zero;
	}

	public void GoGameEnd()
	{
		gameEndSlaveInfoObjTR.localPosition = Vector3.zero;
		gameEndRewardInfoObjTR.localPosition = Vector3.zero;
		gameEndMenuObjTR.localPosition = Vector3.zero;
		geStatisticsObjTR.localPosition = new Vector3 (4000.0f, 0.0f, 0.0f);
	}

	/// <summary>
	/// Reads all six entries of the battle manager's damage and heal totals, including empty slots,
	/// to find the highest value.
	/// </summary>
	void StatisticsRenew()
	{
		int[] damages = Single.Instance.battleManager.toDamage;
		int[] heals = Single.Instance.battleManager.toHeal;
		int damages_sum = 0;
		int heals_sum = 0;
		int damages_max = 0;
		int heals_max= 0;
		for (int i = 0; i < 6; i++) {
			damages_sum += damages [i];
			heals_sum += heals [i];
			if (damages [i] > damages_max) {
				damages_max = damages [i];
			}
			if (heals [i] > heals_max) {
				heals_max = heals [i];
			}
		}
		for (int i = 0; i < 6; i++) {
			if (i < slaveMaxNum) {
				geSTSlotObj [i].SetActive (true);
				geSTClassIconSprite [i].spriteName = "ClassIcon" + slaveClass [i].ToString ();
				geSTNameLevelLabel [i].text = "LV " + slaveLevel [i].ToString () + "  " + slaveName [i];
				geSTNameLevelLabel [i].color = Single.Instance.gameData.gradeColor [slaveGrade [i]];
				// Bars are scaled against the best slot, not the total. For example, damage 200
				// and 50 give bars of 1.0 and 0.25. When every total is zero the maximum stays 0
				// and the bar is set to 0 instead of dividing by zero.
				geSTDamageSlider [i].value = damages_max > 0 ? (float)damages [i] / (float)damages_max : 0.0f;
				geSTDamageLabel [i].text = damages [i].ToString ();
				geSTHealSlider [i].value = heals_max > 0 ? (float)heals [i] / (float)heals_max : 0.0f;
				geSTHealLabel [i].text = heals [i].ToString ();
				// Uses the death flags cached in GameEndUIOutput, so this must run after that
				// coroutine has filled them.
				geSTDieIconSpriteObj [i].SetActive (isSlaveDie [i]);
			} else {
				geSTSlotObj [i].SetActive (false);
			}
		}
	}
}
