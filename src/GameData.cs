/*
 * Holds the game's lookup tables as public fields and makes them reachable to other scripts
 * through Single.Instance.gameData. Awake registers this component first and then calls DataSetup
 * to fill the tables. The other scripts read the fields directly. Most tables are jagged arrays
 * whose outer length is fixed when the object is created, while each row stays null until
 * something assigns it.
 */
using UnityEngine;

// 데이터 관리에 관한 스크립트
public partial class GameData : MonoBehaviour {

	void Awake()
	{
		// Registration comes before DataSetup, so the shared reference is already set while the
		// tables are being filled. Because Unity runs Awake before any Start in the scene, scripts
		// that read the data in Start find it ready.
		Single.Instance.gameData = this;
		DataSetup();
	}

	void Start () {
	
	}

	float BASE_ATTACK_VALUE;	// 기준: 등급* 강화레벨*1.3
	float BASE_GOLD_VALUE;		//기준: 등급*강화레벨


	/// <summary>
	/// These arrays have no initializer, so their contents come from whatever is assigned on the
	/// component, such as Inspector values, or from code.
	/// </summary>
	public float[] baseAttackRange;
	public float[] baseAttackSpeed;		// 몬스터, 용병 만들 때 인덱스값
	public float[] baseMoveSpeed;
	public float[] baseSearchRange;

	public string[]	sceneName;			// 살면서 유일하게 하드코딩하는 부분...

	// Sprite, 몬스터 종류가 늘어나면 여기다가 추가해준다.

	public string[]	humanMaleBodyName;
	public string[]	humanFemaleBodyName;
	public string[]	orcMaleBodyName;
	public string[]	orcFemaleBodyName;

	public string humanMaleHairName;
	public int[]	humanMaleHairInfo;		//성별(0), 색(1), 스타일(2)
	public string humanFemaleHairName;
	public int[]	humanFemaleHairInfo;		//성별(0), 색(1), 스타일(2)
	public string orcMaleHairName;
	public int[]	orcMaleHairInfo;		//성별(0), 색(1), 스타일(2)
	public string orcFemaleHairName;
	public int[]	orcFemaleHairInfo;		//성별(0), 색(1), 스타일(2)

	/// <summary>
	/// Only the outer array is allocated. For example, itemData[5] is null until a row is stored
	/// there, and itemData[2000] throws IndexOutOfRangeException.
	/// </summary>
	public int[][]	itemData = new int[2000][];
	public int[][]	itemMakeData = new int[200][];
	public int[][]	resourceGetData = new int[50][];					//채집,채굴할때 아이템 r데이터 넘버 뽑는다.

	public int[][] humanMaleBodyInfo = new int[30][];						//하위, 상위 
	public int[][] humanFemaleBodyInfo = new int[30][];						//하위
	public int[][] orcMaleBodyInfo = new int[5][];						//하위
	public int[][] orcFemaleBodyInfo = new int[5][];						//하위

	public string[] weaponAdressName;
	public int[][]	weaponInfo = new int[22][];
	public int[] weaponAddPositionInfo;
	public int[][]	weaponItemModelData = new int[300][];
	
	public string[] headAdressName;
	public string[] earHornAdressName;
	public string[] faceAdressName;
	public int[] faceMaxNum;
	public string[] jawBeardAdressName;
	
	public int[][]	clothesItemModelData = new int[300][];
	
	public string[] shieldAdressName;
	public int[][]	shieldItemModelData = new int[100][];
	
	public int[][] 	headItemModelData = new int[100][];
	
	public string[] backAdressName;
	public int[][]	headInfo = new int[12][];
	public int[][]	earHornInfo = new int[4][];
	
	public int[][]	jawBeardInfo = new int[2][];
	public int[][]	shieldInfo = new int[2][];
	public int[][]	backInfo = new int[11][];
	
	public int[][]	NPCModelData = new int[100][];

	public UnityEngine.Color ableColor;
	public UnityEngine.Color unAbleColor;
	public UnityEngine.Color fameColor;

	// 0 무기, 1 갑옷, 2 방패, 3 머리
	public UIAtlas[] itemIconAtlas = new UIAtlas[4];
	
	
	public int[][]	orcData = new int[100][];
	public int[][]	employData = new int[100][];
	public int[][]	gradeAddValue = new int[10][];
	public int[][]	skillData = new int[100][];
	public int[][]	skillValuePerLevel = new int[100][];
	/// <summary>
	/// These are flat arrays with 500 entries that start at zero. Any level lookup above 499
	/// throws.
	/// </summary>
	public int[] stateAddPerLevel = new int[500];
	public int[] goldBalancePerLevel = new int[500];
	
	public int[][] talkEventInfo = new int[5000][];
	public string[][] talkEventText = new string[4][];
	public int[][] talkEvent_OnceInfo = new int[100][];
	
	public UnityEngine.Color[] gradeColor = new UnityEngine.Color[10];
	public int[] mercenaryLevelBalance = new int[500];
	
	/// <summary>
	/// Each of the 20 outer slots is itself null until assigned, and so are the rows inside it.
	/// </summary>
	public int[][][] itemMakeData_AnvilWorkbench = new int[20][][];
	
	/// <summary>
	/// With ID = index-1, monster ID 5 reads row monBaseBattleData[4].
	/// </summary>
	public int[][] monBaseBattleData = new int[500][];	//레벨, hp, 공격력, 방어력		// ID = index-1
	public int[] stageTotalWave = new int[300];
	/// <summary>
	/// These ulong entries default to 0 until they are filled.
	/// </summary>
	public ulong[] needLevel = new ulong[500];
	public ulong[] monGetExp = new ulong[500];		//잡으면 얻는 경험치
	
	public int[][]	defenseItemDropInfo = new int[300][];		//수호방어전 보상 정보들
	public int[][] dropNeedItemInfo = new int[10][];
	public int[][] dropEquipItemInfo = new int[20][];
	
	public int[][] scrollDropInfo = new int[10][];
	
	public int[][] inventoryUnlockCurrency = new int[20][];
	
	
	
	public int[][] stageAtArea = new int[50][];
	
	//수호방어전 보상
	public int[][] bestWaveGetRewardData = new int[300][];
	
	public int[][] pubMercenaryStartModeling_M = new int[40][];
	public int[][] pubMercenaryStartModeling_W = new int[40][];
	
	public int[][] pcSkillInfo = new int[50][];
	
	public int[][] getFameValueAtLevel = new int[50][];
	public int[] tradeNeedFame = new int[200];
	
	public int[][] fameTradeList = new int[10][];
	public int[][] relicChangeList = new int[10][];
	public int[][] itemBuyList = new int[10][];
	/// <summary>
	/// This array has 10 rows, the same outer length as itemBuyList, so both accept indices 0 to 9.
	/// </summary>
	public int[][] itemBuyList_Price = new int[10][];
	

}
