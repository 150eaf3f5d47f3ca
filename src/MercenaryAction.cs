/*
 * Runs one combat unit through setup, targeting, attacks, skills, buffs, damage and death, in
 * either of two battle modes that talk to different battle managers (nowBattleType 0 or 1).
 * MeSetup must run first: it reads the unit's saved rows from the shared game manager, picks a
 * weapon type, adds its components, and builds pooled bullets, effects and UI. FightCall or
 * SummonningCall then starts a chain of coroutines: target search, then TrailTarget (a nav-agent
 * chase, or a dash that Update drives), then a weapon-specific attack loop, then back to search
 * when the target dies or moves out of range. Two cooldown coroutines run beside that chain and
 * either start a skill at once or set a ready flag for the attack loop; every skill coroutine ends
 * by resetting its cooldown, restarting targeting and restarting the cooldown loops. Coroutine
 * handles are kept in fields so a new loop can stop the old one, and isSkillIng with nowReadySkill
 * lets only one skill slot claim its turn at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;

/// <summary>
/// Each MeSetup call adds new Animation, NavMeshAgent and CapsuleCollider components, and it
/// expects a UnitBaseInfo already on the same GameObject.
/// </summary>
public class MercenaryAction : MonoBehaviour 
{
	/// <summary>
	/// MeSetup maps item type numbers onto these five values: 20 and 21 both become staff, 22 and
	/// 23 both become crossbow, and any other type becomes meleeWeapon_both.
	/// </summary>
	public enum WeaponType
	{
		meleeWeapon_right, meleeWeapon_both, meleeWeapon_twoHand, crossbow, staff
	}

	/// <summary>
	/// Index of this unit in the game manager's per-unit tables (slaveStateData, slaveBattleData,
	/// defenseMHoldPos) and in the UI manager's damage and heal totals.
	/// </summary>
	public int myMecenaryNum;

	private UnitBaseInfo myUnitBaseInfo;
	/// <summary>
	/// 0 routes every call to plunder_BattleManager and 1 to defense_BattleManager; it has to be
	/// set from outside before FightCall or SummonningCall, because any other value starts no
	/// targeting there.
	/// </summary>
	public int nowBattleType;
	public WeaponType myWeaponType;
	/// <summary>
	/// The raw item type is kept beside the enum because two subtypes share one enum value but
	/// still need different bullets and animations (20 and 21 for staff, 22 and 23 for crossbow).
	/// </summary>
	public int myWeaponTypeNum;

	//캐릭터별 죽음효과
	private GameObject myFearFace;

	//특정 효과 처리 용도
	private Renderer[] myRenderers;

	[Header("아처 및 메이지는 반드시 입력")]
	//아처 및 메이지 용도
	public GameObject myBulletOrigne;		//총알
	public Transform myFirePos;				//발사 위치
	/// <summary>
	/// A ring of two pooled bullets, used only by ranged weapons; it stays null for melee.
	/// </summary>
	private BulletAction[] myBulletActions;		//총알 컨트롤
	/// <summary>
	/// Alternates 0, 1, 0 in BulletFire so a second shot can start while the first bullet is still
	/// in flight.
	/// </summary>
	private int nowUseBullet;				//현재 사용중인 총알

	[Header("탱커및 밀리 반드시 입력")]
	//탱커 및 밀리 용도
	public GameObject myHitEffOrigne;		//타격시 효과
	private GameObject myHitEff;

	[Header("전 투 관 련 ==================================================")]
	//전투 관련
	public bool isLive;
	public Animation myAnimation;			//몸체 애니매이션 컨트롤러
	/// <summary>
	/// MeSetup replaces this with the game manager's shared clip array, so every index in the
	/// number table below points into that array.
	/// </summary>
	public AnimationClip[] animations;		//해당 캐릭터 최대 25개의 애니매이션 효과를 갖게 된다.

	public Transform tr;
	public NavMeshAgent nvAgent;
	public SpriteRenderer myShadow;
	public CapsuleCollider my_coll;
	public NPCAction myTarget_Action;
	public int myMakeNum;
	public bool isFightReady;

	private NPCAction myTarget;
	/// <summary>
	/// Index of the clip most recently cross-faded; AniChange(-1) stops playback but leaves this
	/// value alone.
	/// </summary>
	private int nowAniClipNum;
	public int myClassType;
	/// <summary>
	/// The chase ends when the unit is closer than this. It is attackDistance minus 0.1 for melee
	/// and minus 0.3 for ranged, so an attack starts inside range and the attack loop's own check
	/// against attackDistance does not send the unit straight back to chasing.
	/// </summary>
	private float trailDistance;
	private float attackDistance;
	/// <summary>
	/// Works as the playback multiplier for attack clips and as the divisor for attack wait times.
	/// The fast shot, speed-up and passive skill each add to it, and the two timed buffs later take
	/// back the same amount they added.
	/// </summary>
	public float attackSpeed;
	private float moveSpeed;
	/// <summary>
	/// In defense mode it grows by 0.2 after each failed search until it reaches 12, and it jumps
	/// to 12 once a target is found; SearchRangeIni puts back the weapon's base value.
	/// </summary>
	private float searchRange;

	public int maxHP;
	public int nowHP;
	public int nowDamage;
	public int nowDefense;

	/// <summary>
	/// Percent chance, from 0 to 100, that TrailTarget starts a dash instead of an ordinary chase.
	/// </summary>
	public int dashRateAddNum;

	/* 데 미 지  애 니 메 이 션 용  */
	private IEnumerator Coru_DTargetSearch;
	private IEnumerator Coru_HoldPosCheck;
	/// <summary>
	/// The point the unit walks back to in defense mode when no enemy is in range; FightCall,
	/// SummonningCall and MoveToLand set it.
	/// </summary>
	private Vector3 myHoldPos;
	/// <summary>
	/// True while the unit is standing at its hold point, which keeps GetTarget from starting
	/// another HoldPosCheck walk.
	/// </summary>
	private bool isHoldPos;
	/// <summary>
	/// Lets only one HitAction flash run at a time; HitAction clears it unless the unit has died.
	/// </summary>
	private bool isNowHiting;

	public TrailRenderer myTrailRender;
	/// <summary>
	/// Whether TrailTarget rolls for a dash at all. MeSetup turns it on for melee, and DashConStart
	/// can force it on for a limited time.
	/// </summary>
	private bool isDash;
	/// <summary>
	/// While set, Update moves the unit toward dashPos itself every frame.
	/// </summary>
	public bool isNowDash;
	/// <summary>
	/// The target's position captured when the dash starts; it is not updated if the target moves
	/// during the dash.
	/// </summary>
	private Vector3 dashPos;

	public TrailRenderer weaponTrailRender;

	/* 스 킬 용 변 수  */
	public int[] mySkillNum;						//스킬 넘버
	/// <summary>
	/// Used as the column index into skillValuePerLevel, and FightCall subtracts it from the base
	/// cooldown.
	/// </summary>
	public int[] mySkillLevel;

	/* 애 니 메 이 션 넘 버  */
	//0은 대기		1은 도망			2는 걷기			3은 전투대기			4는 공격4			5는 공격 5			6은 데미지
	//7은 방어 		8는 방어데미지		9은 석궁쏘기		10은 특수공격 두손		11은 근접공격1		12은 근접 2		13은 근접3 (스핀)
	//14는 마법 범위 캐스팅 (전방위)	15는 마법공격(정면)	16은 죽음 17은 펀치 1		18은 펀치 2		19는 스킬캐스팅	20은 손든 2
	//21은 도끼 내려찍기	22은 정조준		23은 발차기		24는 시무륵			25는 맷집

	private int[] mySkillCoolCheckType;
	/// <summary>
	/// Seconds left before each slot may fire; the cooldown coroutines count it down.
	/// </summary>
	private int[] nowSkillCoolTime;
	/// <summary>
	/// The value SkillCoolTimeRenew copies back into nowSkillCoolTime after a skill has run.
	/// </summary>
	private int[] maxSkillCoolTime;
	/// <summary>
	/// Set for skills whose check type is 1 once their cooldown ends; the attack loops read it
	/// before each swing or shot.
	/// </summary>
	private bool[] isSkillReady;
	/// <summary>
	/// Claimed by whichever cooldown loop reaches zero first, so the other slot waits even though
	/// its own count has run out.
	/// </summary>
	private bool isSkillIng;
	/// <summary>
	/// Slot index 0 or 1 of the skill being run, and -1 when none; skill coroutines use it to clear
	/// their ready flag and reset their cooldown.
	/// </summary>
	private int nowReadySkill;		//현재 진행또는 준비중인 스킬의 넘버

	private IEnumerator Coru_SkillProcess_1;
	private IEnumerator Coru_SkillProcess_2;
	private IEnumerator Coru_Attack;

	private IEnumerator Coru_Trail;

	/// <summary>
	/// Number of one-second heal ticks left for the heal-over-time effect started by DotHealCall.
	/// </summary>
	private int dotHealCount;
	private int dotHealValuePerTick;
	private IEnumerator Coru_DotHealProcessing;

	/// <summary>
	/// Seconds left on the fast-shot bonus; casting again while it runs adds more seconds.
	/// </summary>
	private int fastShotCount;
	private float addAttackSpeed;
	private bool isNowFastShot;

	private LiveArrowAction myLiveArrowAction;

	private ParticleSystem expArrowFireEffPS;
	private Transform expArrowFireEffTR;

	private ParticleSystem shockArrowFireEffPS;
	private Transform shockArrowFireEffTR;

	private CurveBulletAction[] iceArrows;
	private CurveBulletAction[] energyBalls;

	private GameObject lineEff_BurnningLight_O;
	private LineEff_BurnningLight lineEff_BurnningLight;

	private GameObject lineEff_ChainLightning_O;
	private LineEff_MultiLine lineEff_ChainLightning;

	/* U I   렉 션 용  */
	private GameObject infoUIObj;
	public UISlider myHP_Slider;
	public UILabel myName_Label;
	public UILabel myLevel_Label;
	public UISprite myClassIcon_Sprite;
	public string myName;
	public GameObject selectMe;

	private GameObject talkFrameSprite;
	private UILabel talkFrameLabel;
	private bool isNowFrameTalking;
	private IEnumerator Coru_FrameTalking;

	/* 가 호 전 투 시 용  */
	private IEnumerator Coru_MoveHoldPosCheck;

	/* B O S S  전 투 스 킬  */
	/* 보 호 막 용 */
	private GameObject shieldEff;
	private ParticleSystem shieldEffPS;
	public bool isNowShield;
	/// <summary>
	/// Seconds of full damage immunity left; ShieldContinueCount takes one away each second.
	/// </summary>
	public int shieldCount;
	private IEnumerator Coru_ShieldContinueCount;

	/* 회 피 상 승  */
	private GameObject dashConEff;
	private ParticleSystem dashConEffPS;
	/// <summary>
	/// Seconds left on the forced-dash buff; a second call while it runs replaces the value instead
	/// of adding to it.
	/// </summary>
	public int dashConCount;
	private IEnumerator Coru_DashConCount;
	/// <summary>
	/// The dash flag and dash rate saved when the forced-dash buff starts, so they can be put back
	/// when it ends.
	/// </summary>
	private bool ago_dash;
	private int ago_dashAddNum;

	/// <summary>
	/// Two instances of the same effect, one under each hand dummy.
	/// </summary>
	private GameObject[] speedUpConEff = new GameObject[2];
	private ParticleSystem[] speedUpConEffPS = new ParticleSystem[2];
	public int speedUpcount;
	private IEnumerator Coru_SpeedUpConCount;
	/// <summary>
	/// The speed that was added is stored so exactly that amount is taken back when the buff ends.
	/// </summary>
	private float sUpAddSpeed;
	private bool isNowSpeedUpBuff;

	private GameObject attackUpConEff;
	private ParticleSystem attackUpConEffPS;
	public int attackUpCount;
	private IEnumerator Coru_AttackUpConCount;
	/// <summary>
	/// The damage added by the attack buff, stored so the same amount is taken away when the buff
	/// expires.
	/// </summary>
	private int addAttackValue;
	private bool isNowAttackUpBuff;

	/* 방 어 력  상 승  */
	public float damageReduce;

	/* 장 신 구  용  */
	private bool isHaveShieldRing;
	/// <summary>
	/// Seconds of shield the shield ring grants when the unit's HP reaches zero.
	/// </summary>
	private int shieldRingCount;

	private bool isHaveRivivalRing;
	/// <summary>
	/// True while a revival is still available; ImDie's revival and RivivalCoolCountCall both clear
	/// it.
	/// </summary>
	private bool isNowRivival;

	public bool isHaveProvokeRing;

	private bool isHaveLifeDrainRing;
	/// <summary>
	/// Fraction of each attack's nowDamage returned as healing: 0.25 or 0.4, chosen by ring key in
	/// MeSetup.
	/// </summary>
	private float lifedrainRate;
	private ParticleSystem lifeDrainEffPs;

	/* 대 시  추 가 데 미 지  */
	private float dashDamageAddRate;
	/// <summary>
	/// A one-shot flag set when a dash lands; the next melee hit uses the bonus and then clears it.
	/// </summary>
	private bool isNowDashDamageAdd;
	private int dashDamageSkillLevel;

	/// <summary>
	/// Passed to the target's HitCall to choose a hit sound: 0 for melee, 1 for crossbow, 2 for
	/// staff.
	/// </summary>
	private int myHitSoundType;

	/// <summary>
	/// Gives the skill arrays their two slots before MeSetup, or anything else, writes into them.
	/// </summary>
	void Awake()
	{
		mySkillNum = new int[2];
		mySkillLevel = new int[2];
	}
	void Start () 
	{
	
	}

	/// <summary>
	/// Setup order matters here: the weapon type must be settled before BattleInfoIni reads ranges
	/// by weapon type, and before the bullets, trails and hit effects are chosen; the skill slots
	/// must be settled before the skill-specific pools are built.
	/// </summary>
	public void MeSetup(int slave_num)
	{
		isNowDashDamageAdd = false;

		dashDamageAddRate = 0;
		// Builds the dash damage bonus from passive skill 19 at 0.4 per level; for example, level
		// 3 gives 1.2, so a dash hit deals nowDamage × 2.2.
		dashDamageSkillLevel = Single.Instance.gameManager.pcSkillLevel[19];
		if(dashDamageSkillLevel > 0) 
		{
			for(int a = 0; a < dashDamageSkillLevel; a++)dashDamageAddRate += 0.4f; 
		}

		isHaveLifeDrainRing = false; 
		isHaveProvokeRing = false;
		isHaveShieldRing = false;
		isHaveRivivalRing = false;
		// The unit starts with one revival available; the revival ring only takes effect if ring
		// key 754 is equipped further down.
		isNowRivival = true;
		addAttackValue = 0;
		isNowAttackUpBuff = false;

		isNowSpeedUpBuff = false;

		myMecenaryNum = slave_num;
		isNowShield = false;
		ago_dash = false;
		ago_dashAddNum = 0;
		shieldCount = 0;
		dashConCount = 0;
		dashRateAddNum = 0;
		myLiveArrowAction = null;
		fastShotCount = 0;
		isNowFastShot = false;
		dotHealCount = 0;
		dotHealValuePerTick = 0;
		nowReadySkill = -1;
		isSkillIng = false;
		Coru_SkillProcess_1 = null;
		Coru_SkillProcess_2 = null;

		isNowHiting = false;

		// Renderers are collected before any effect or UI child is instantiated under this object,
		// so the hit and summon flashes only touch the body's own renderers.
		myRenderers = GetComponentsInChildren<Renderer>();

		nowAniClipNum = -1;
		isFightReady = false;
		isLive = true;
		myTarget = null;
		// Clips are added under their own names, which is what lets calls like
		// myAnimation["Crossbow Attack"] and AniChange find them.
		myAnimation = gameObject.AddComponent<Animation>();
		tr = GetComponent<Transform>();
		nvAgent = gameObject.AddComponent<NavMeshAgent>();
		myUnitBaseInfo = GetComponent<UnitBaseInfo>();
		// Overwrites any fire position set in the inspector with the one from UnitBaseInfo.
		myFirePos = myUnitBaseInfo.myFirePos;

		/* 전 투 에 서  필 요 한  애 니 메 이 션 을  컴 포 넌 트 화  함 */
		//=================================================
		for(int a = 0; a < Single.Instance.gameManager.orkAniClips.Length; a++)
		{
			myAnimation.AddClip(Single.Instance.gameManager.orkAniClips[a],Single.Instance.gameManager.orkAniClips[a].name);
		}
		//=================================================

		int weapon_key = Single.Instance.gameManager.slaveStateData[slave_num][12];
		// Keys above 9999999 are cut down to their first three digits, so 15012345 becomes "150"
		// and then 150. The reduced key is also the one later passed to IsSkillActiveOfWeapon.
		if(weapon_key > 9999999)
		{
			weapon_key = int.Parse(weapon_key.ToString().Substring(0, 3));
		}

		if(weapon_key > 1)
		{
			// Column 3 of the item row holds the item type number; only types 15 and 18 to 23 have
			// their own case below.
			myWeaponTypeNum = Single.Instance.gameData.itemData[weapon_key][3];
			// 15 검 / 18 단검 / 19 양손검 / 20 마법완드 / 21 지팡이 / 22 석궁 / 23 장궁
			switch(myWeaponTypeNum)
			{
			case 15: myWeaponType = WeaponType.meleeWeapon_right; myHitSoundType = 0; break;
			case 18: myWeaponType = WeaponType.meleeWeapon_both; myHitSoundType = 0; break;
			case 19: myWeaponType = WeaponType.meleeWeapon_twoHand; myHitSoundType = 0; break;
			case 20: myWeaponType = WeaponType.staff; myHitSoundType = 2; break;
			case 21: myWeaponType = WeaponType.staff; myHitSoundType = 2; break;
			case 22: myWeaponType = WeaponType.crossbow; myHitSoundType = 1; break;
			case 23: myWeaponType = WeaponType.crossbow; myHitSoundType = 1; break;
			// Unknown item types are treated as dual-wield melee, the same as having no weapon.
			default: myWeaponType = WeaponType.meleeWeapon_both; myHitSoundType = 0; break;
			}
		}
		else
		{
			myWeaponType = WeaponType.meleeWeapon_both;
			myWeaponTypeNum = 18;
			myHitSoundType = 0;
		}

		// The shadow sprite is swapped for a blood sprite in ImDie.
		myShadow = myUnitBaseInfo.myShadow.GetComponent<SpriteRenderer>();

		gameObject.tag = "Mercenary_Defense";
		gameObject.name = "Mercenary" + slave_num;
		// A trigger capsule is added here, and FightCall disables it when combat starts.
		my_coll = gameObject.AddComponent<CapsuleCollider>();
		my_coll.isTrigger = true;
		my_coll.center = new Vector3(0, 1, 0);
		my_coll.height = 2;
		my_coll.radius = 0.7f;
		// Reads HP, damage, range and speed values that depend on myWeaponType, which is why it
		// comes after the weapon switch.
		BattleInfoIni();

		// The same array whose clips were added above, so animations[n].name always matches a clip
		// the Animation component holds.
		animations = Single.Instance.gameManager.orkAniClips;

		//실드 이펙트
		//========================================================
		shieldEff = Instantiate(Single.Instance.gameManager.pcSkillEff_O[3], transform);
		// Buff effects are built once, hidden, and later toggled by the shield, dash, speed and
		// attack buff methods.
		shieldEff.transform.localPosition = new Vector3(0, 1, 0);
		shieldEff.SetActive(false);
		shieldEffPS = shieldEff.GetComponent<ParticleSystem>();
		//========================================================

		//드 레 스 이 펙 트  
		//========================================================
		dashConEff = Instantiate(Single.Instance.gameManager.pcSkillEff_O[5], transform);
		dashConEffPS = dashConEff.GetComponent<ParticleSystem>();
		dashConEff.SetActive(false);

		//========================================================

		//스 피 드 업 
		for(int a = 0; a < 2; a++)
		{
			if(a == 0) speedUpConEff[a] = Instantiate(Single.Instance.gameManager.pcSkillEff_O[6], myUnitBaseInfo.dummy_LeftHand);
			else speedUpConEff[a] = Instantiate(Single.Instance.gameManager.pcSkillEff_O[6], myUnitBaseInfo.dummy_RightHand);

			speedUpConEff[a].transform.localPosition = Vector3.zero;
			speedUpConEffPS[a] = speedUpConEff[a].GetComponent<ParticleSystem>();
			speedUpConEff[a].SetActive(false);
		}
		//========================================================

		//어 택 업 
		//========================================================
		attackUpConEff = Instantiate(Single.Instance.gameManager.pcSkillEff_O[7], transform);
		attackUpConEffPS = attackUpConEff.GetComponent<ParticleSystem>();
		attackUpConEff.SetActive(false);

		//========================================================

		/* 원 거 리  일 경 우  총 알 생 성 */
		//=================================================
		if(myWeaponType == WeaponType.crossbow || myWeaponType == WeaponType.staff)
		{
			// Ranged units never dash; the later melee block is the only place that turns isDash
			// on.
			nowUseBullet = 0;
			isDash = false;
			myBulletActions = new BulletAction[2];

			GameObject mybullet = null;

			// Item types 22 and 23 share bullet prefab 0, while 20 and 21 each get their own.
			switch(myWeaponTypeNum)
			{
			case 20: mybullet = Single.Instance.gameManager.bulletObj[2]; break;
			case 21: mybullet = Single.Instance.gameManager.bulletObj[3]; break;
			case 22: mybullet = Single.Instance.gameManager.bulletObj[0]; break;
			case 23: mybullet = Single.Instance.gameManager.bulletObj[0]; break;
			}

			for(int a = 0; a < 2; a++)
			{
				// Both bullets are parked at (500,500,500) until BulletFire moves and fires them.
				GameObject bullet = Instantiate(mybullet,new Vector3(500, 500, 500), Quaternion.identity);
				myBulletActions[a] = bullet.GetComponent<BulletAction>();
				myBulletActions[a].MeSetup();
			}
		}
		else myBulletActions = null;

		/* 대 쉬  변 수  */
		//==================================================
		if(myWeaponType == WeaponType.meleeWeapon_both || myWeaponType == WeaponType.meleeWeapon_right || myWeaponType == WeaponType.meleeWeapon_twoHand)
		{
			// Melee dash chance: ring 750 adds 35, ring 757 adds 55, and passive skill 18 adds 5
			// per level. With ring 757 and level 2 the chance is 65, so TrailTarget's rolls from
			// 36 to 100 dash.
			isDash = true;
			dashRateAddNum = 0;
			if(Single.Instance.gameManager.slaveStateData[slave_num][13] == 750)
			{
				dashRateAddNum += 35; 
			}
			else if(Single.Instance.gameManager.slaveStateData[slave_num][13] == 757)
			{
				dashRateAddNum += 55;
			}
			if(Single.Instance.gameManager.pcSkillLevel[18] > 0)			//대시 스킬이 있다면
			{
				dashRateAddNum += 5 * Single.Instance.gameManager.pcSkillLevel[18];
			}

			// The trail stays disabled until a dash starts, and it is turned off again when the
			// dash ends.
			GameObject trailObj = Instantiate(Single.Instance.gameManager.meleeTrailRender_0,gameObject.transform);
			myTrailRender = trailObj.GetComponent<TrailRenderer>();
			myTrailRender.enabled = false;

			// Types 15, 18 and 19 have their own hit effect; any other melee type leaves
			// myHitEffOrigne as set in the inspector.
			switch(myWeaponTypeNum)
			{
			case 15: myHitEffOrigne = Single.Instance.gameManager.meleeHitEffObj[2];break;
			case 18: myHitEffOrigne = Single.Instance.gameManager.meleeHitEffObj[0];break;
			case 19: myHitEffOrigne = Single.Instance.gameManager.meleeHitEffObj[3];break;
			}

			// A single hit effect instance, moved onto each struck target and restarted by
			// EnemyHitCall.
			myHitEff = Instantiate(myHitEffOrigne, new Vector3(500, 500, 500), Quaternion.identity);
			myHitEff.SetActive(false);

			// Only the two-handed weapon takes its weapon trail from UnitBaseInfo; Skill_WheelWind
			// turns that trail on while it spins.
			if(myWeaponType == WeaponType.meleeWeapon_twoHand)
			{
				weaponTrailRender = myUnitBaseInfo.myTwoHandTrailRender;
				weaponTrailRender.enabled = false;
			}
		}
		else myHitEff = null;
		//=================================================

		/* 스 킬  북  관 련  */

		//첫번째 스킬
		if(Single.Instance.gameManager.slaveStateData[myMecenaryNum][14] > 1)
		{
			// Rows 14 and 15 hold skill book keys, and values of 0 or 1 mean an empty slot. The
			// key is split into a skill id and level, and the skill is kept only if the equipped
			// weapon allows it; otherwise the slot id stays 0.
			int[] skill_data = Single.Instance.gameData.ConvertSkillBookToSkillIDAndLevel(Single.Instance.gameManager.slaveStateData[myMecenaryNum][14]);

			//해당 무기에 해당 데이터가 유효한지 검사함
			if(Single.Instance.gameData.IsSkillActiveOfWeapon(weapon_key, skill_data[0]))
			{
				// Both slots are then checked the same way, and an id of 0 later means the slot
				// has no skill and no cooldown loop.
				mySkillNum[0] = skill_data[0];
				mySkillLevel[0] = skill_data[1];
			}
			else mySkillNum[0] = 0;
		}
		else mySkillNum[0] = 0;

		//두번째 스킬
		if(Single.Instance.gameManager.slaveStateData[myMecenaryNum][15] > 1)
		{
			int[] skill_data = Single.Instance.gameData.ConvertSkillBookToSkillIDAndLevel(Single.Instance.gameManager.slaveStateData[myMecenaryNum][15]);

			//해당 무기에 해당 데이터가 유효한지 검사함
			if(Single.Instance.gameData.IsSkillActiveOfWeapon(weapon_key, skill_data[0]))
			{
				mySkillNum[1] = skill_data[0];
				mySkillLevel[1] = skill_data[1];
			}
			else mySkillNum[1] = 0;
		}
		else mySkillNum[1] = 0;



		//리  브 애 로 우  스 킬  
		if(mySkillNum[0] == 10 || mySkillNum[1] == 10)
		{
			// Each skill-specific object below is built only when one of the two slots holds that
			// skill id (10 to 16) and is parked at (500,500,500) until the skill fires it.
			GameObject liveArrowObj = Instantiate(Single.Instance.gameManager.liveArrow_O, new Vector3(500, 500, 500), Quaternion.identity);
			myLiveArrowAction = liveArrowObj.GetComponent<LiveArrowAction>();
		}
		else myLiveArrowAction = null;

		//익 플 로 전  애 로 우  
		if(mySkillNum[0] == 11 || mySkillNum[1] == 11)
		{
			GameObject expArrowObj = Instantiate(Single.Instance.gameManager.expArrowFireEff_O, new Vector3(500, 500, 500), Quaternion.Euler(0, -90, 0));
			expArrowFireEffPS = expArrowObj.GetComponent<ParticleSystem>();
			expArrowFireEffTR = expArrowObj.GetComponent<Transform>();
		}
		else 
		{
			expArrowFireEffPS = null;
			expArrowFireEffTR = null;
		}

		//쇼 크 웨  어 로 우  
		if(mySkillNum[0] == 12 || mySkillNum[1] == 12)
		{
			GameObject shockArrowObj = Instantiate(Single.Instance.gameManager.shockArrowFireEff_O, new Vector3(500, 500, 500), Quaternion.Euler(0, -90, 0));
			shockArrowFireEffPS = shockArrowObj.GetComponent<ParticleSystem>();
			shockArrowFireEffTR = shockArrowObj.GetComponent<Transform>();
		}
		else 
		{
			shockArrowFireEffPS = null;
			shockArrowFireEffTR = null;
		}

		//아 이 스  웨  어 로 우   
		if(mySkillNum[0] == 13 || mySkillNum[1] == 13)
		{
			// Four pooled objects are reused in turn; the skill's index wraps back to 0 after 3.
			iceArrows = new CurveBulletAction[4];
			for(int a = 0; a < 4; a++)
			{
				GameObject arrow_o = Instantiate(Single.Instance.gameManager.iceArrow_O, new Vector3(500, 500, 500), Quaternion.identity);
				iceArrows[a] = arrow_o.GetComponent<CurveBulletAction>();
			}
		}
		else 
		{
			iceArrows = null;
		}

		//에 너 지  볼  
		if(mySkillNum[0] == 14 || mySkillNum[1] == 14)
		{
			energyBalls = new CurveBulletAction[4];
			for(int a = 0; a < 4; a++)
			{
				GameObject energyBall_o = Instantiate(Single.Instance.gameManager.energyBall_O, new Vector3(500, 500, 500), Quaternion.identity);
				energyBalls[a] = energyBall_o.GetComponent<CurveBulletAction>();
			}
		}
		else 
		{
			energyBalls = null;
		}


		//작 열 광선 
		if(mySkillNum[0] == 15 || mySkillNum[1] == 15)
		{
			Debug.Log("작 열 광 선 만 듬");
			lineEff_BurnningLight_O = Instantiate(Single.Instance.gameManager.burnningLight_O, new Vector3(500, 500, 500), Quaternion.identity);
			lineEff_BurnningLight = lineEff_BurnningLight_O.GetComponent<LineEff_BurnningLight>();
		}
		else
		{
			lineEff_BurnningLight_O = null;
			lineEff_BurnningLight = null;
		}
		if(mySkillNum[0] == 16 || mySkillNum[1] == 16)
		{
			lineEff_ChainLightning_O = Instantiate(Single.Instance.gameManager.chainLightning_O, new Vector3(500, 500, 500), Quaternion.identity);
			lineEff_ChainLightning = lineEff_ChainLightning_O.GetComponent<LineEff_MultiLine>();
		}
		else
		{
			lineEff_ChainLightning = null;
			lineEff_ChainLightning = null;
		}

		/* U I   구 성 */
		//=====================================
		infoUIObj = Instantiate(Single.Instance.gameManager.slaveInfoUIOrg, gameObject.transform);

		// The info panel is placed at one of two local positions depending on the unit's break
		// flag.
		if(Single.Instance.gameManager.isSlaveBreakTime[slave_num] == true)
		{
			infoUIObj.transform.localPosition = new Vector3(-0.156f, 1.181f, 0.062f);
		}
		else
		{
			infoUIObj.transform.localPosition = new Vector3(0.29f, 1.45f, 0.46f);
		}

		// Find paths include "(Clone)" because Unity names an instantiated object after its prefab
		// with that suffix; renaming the prefab breaks every path here.
		myHP_Slider = gameObject.transform.Find("UI_SlaveInfo(Clone)/Slider").gameObject.GetComponent<UISlider>();
		myName_Label = gameObject.transform.Find("UI_SlaveInfo(Clone)/Name_Label").gameObject.GetComponent<UILabel>();
		myLevel_Label = gameObject.transform.Find("UI_SlaveInfo(Clone)/Level_Label").gameObject.GetComponent<UILabel>();
		myClassIcon_Sprite = gameObject.transform.Find("UI_SlaveInfo(Clone)/ClassIcon_Sprite").gameObject.GetComponent<UISprite>();
		
		talkFrameSprite = gameObject.transform.Find("UI_SlaveInfo(Clone)/TalkBack_Sprite").gameObject;
		talkFrameLabel = gameObject.transform.Find("UI_SlaveInfo(Clone)/TalkBack_Sprite/Talk_Label").gameObject.GetComponent<UILabel>();

		selectMe = gameObject.transform.Find("UI_SlaveInfo(Clone)/SelectMe_Sprite").gameObject;
		selectMe.SetActive(false);

		talkFrameSprite.SetActive(false);

		//체 력 바
		HPBarRenew();

		//이 름 
		myName_Label.text = Single.Instance.textData.mercenaryName[(int)Single.Instance.gameManager.nowLanguageType][Single.Instance.gameManager.slaveName[slave_num]];
		// Name text comes from the mercenary name table for the current language, and its colour
		// comes from the grade stored in column 0.
		myName_Label.color = Single.Instance.gameData.gradeColor[Single.Instance.gameManager.slaveStateData[slave_num][0]];

		//레 벨
		myLevel_Label.text = "LV " + (Single.Instance.gameManager.slaveStateData[slave_num][1] + Single.Instance.gameManager.slaveStateData[slave_num][16]).ToString();
		// The level shown is column 1 plus column 16, so 20 and 3 display as "LV 23".
		myLevel_Label.color = Single.Instance.gameData.gradeColor[Single.Instance.gameManager.slaveStateData[slave_num][0]];

		//클 래 스 
		myClassIcon_Sprite.gameObject.SetActive(false);
		
		//======================================

		//얼 굴
		//=======================================
		myFearFace = Instantiate(Single.Instance.gameManager.mercenaryFearFace, myUnitBaseInfo.dummy_Head.transform);
		// The fear face stays hidden until ImDie shows it.
		myFearFace.transform.localPosition = new Vector3(0, 0, 0.278f);
		myFearFace.transform.localRotation = Quaternion.Euler(0, 180, 0);
		myFearFace.SetActive(false);

		//=======================================

		//장 신 구 
		//=======================================
		int ring_key = Single.Instance.gameManager.slaveStateData[slave_num][13];
		// Column 13 is the ring key, the same column used for the dash bonus above. Only 753 to
		// 756 and 760 set a ring flag here; other keys leave every ring flag false.
		if(ring_key > 1)
		{
			//실 드 
			if(ring_key == 753)
			{
				// The shield ring fires once HP reaches zero and then recharges, as
				// ShieldRingCounting shows.
				isHaveShieldRing = true;
				shieldRingCount = 5;
			}
			//부 활 
			else if(ring_key == 754)
			{
				isHaveRivivalRing = true;
			}
			//도 발 
			else if(ring_key == 755)
			{
				// The provoke loop starts here, before combat, and runs until the unit dies.
				isHaveProvokeRing = true;
				StartCoroutine(AroundProvoke());
			}
			//에 너 지  체 인지 
			else if(ring_key == 756 || ring_key == 760)
			{
				// Key 756 gives a drain rate of 0.25 and key 760 gives 0.4.
				isHaveLifeDrainRing = true;
				if(ring_key == 756)
				{
					lifedrainRate = 0.25f;
				}
				else if(ring_key == 760)
				{
					lifedrainRate = 0.4f;
				}
				else
				{
					lifedrainRate = 0.4f;
				}

				// Spawned at the unit's position, then reparented and placed 0.7 above the unit's
				// origin.
				GameObject chargeUpObj = Instantiate(Single.Instance.gameManager.lifeDrainEff_O, gameObject.transform.position, Quaternion.Euler(90, 0, 0));
				chargeUpObj.transform.parent = gameObject.transform;
				chargeUpObj.transform.localPosition = new Vector3(0, 0.7f, 0);
				lifeDrainEffPs = chargeUpObj.GetComponent<ParticleSystem>();
			}
		}
		//=======================================
		AniChange(0, 0.2f);
	}

	/// <summary>
	/// Starts combat from where the unit already stands: that spot becomes the hold point and is
	/// shared through defenseMHoldPos.
	/// </summary>
	public void FightCall()
	{
		my_coll.enabled = false;
		selectMe.SetActive(false);

		myHoldPos = transform.position;
		Single.Instance.gameManager.defenseMHoldPos[myMecenaryNum] = myHoldPos;

		/* 스 킬 체 크  변 수 */
		//=========================================
		isSkillReady = new bool[2];
		// Cooldown arrays are rebuilt on every call, so any earlier ready flags are dropped.
		mySkillCoolCheckType = new int[2];
		nowSkillCoolTime = new int[2];
		maxSkillCoolTime = new int[2];

		for(int a = 0; a < 2; a++)
		{
			isSkillReady[a] = false;

			if(mySkillNum[a] == 0)
			{
				
			}
			else
			{
				// Column 8 of the skill data picks the check type: 0 fires the skill as soon as
				// its cooldown ends, and 1 waits for the attack loop to pick it up.
				mySkillCoolCheckType[a] = Single.Instance.gameData.skillData[mySkillNum[a]][8];
				// The base cooldown in column 6 shrinks by one second per skill level; for
				// example, base 12 at level 3 gives 9.
				nowSkillCoolTime[a] = Single.Instance.gameData.skillData[mySkillNum[a]][6] - mySkillLevel[a];
				maxSkillCoolTime[a] = nowSkillCoolTime[a];
			}
		}

		// The cooldown loops are started only when at least one slot holds a skill.
		if(mySkillNum[0] + mySkillNum[1] > 0)
		{
			Debug.Log("스 킬 쿨 타 임 체 크 호 출");

			SkillCoolTimeCheckStart();
		}

		//=========================================

		if(nowBattleType == 1)
		{
			// Any search loop still running is stopped first, so only one DefenseTargetSearch
			// runs.
			if(Coru_DTargetSearch != null)
			{
				StopCoroutine(Coru_DTargetSearch);
				Coru_DTargetSearch = null;
			}
			Coru_DTargetSearch = DefenseTargetSearch();
			StartCoroutine(Coru_DTargetSearch);
		}
		else if(nowBattleType == 0)
		{
			// Plunder mode searches once, and GetTarget then either chases or ends the battle.
			GetTarget();
		}
	}

	/* 관 련  루 틴 */
	//=======================================================================
	void Update () 
	{
		// Dash movement bypasses the nav agent and moves the transform at 15 units per second
		// toward the fixed dashPos; a 6-unit dash takes about 0.4 s.
		if(isNowDash)
		{
			tr.position += (dashPos - tr.position).normalized * Time.deltaTime * 15;
			tr.LookAt(dashPos);

			float distance = Vector3.Distance(dashPos, tr.position);
			// Within 0.3 of dashPos the dash ends, the dash damage bonus is armed if the passive
			// is learned, and an attack starts at once.
			if(distance < 0.3f)
			{
				myTrailRender.enabled = false;
				isNowDash = false;
				if(dashDamageSkillLevel > 0)
				{
					isNowDashDamageAdd = true;	
				}
				AttackCall();
			}
		}
	}

	/* 스 킬 관 련 루 틴 */
	//=======================================================================
	private void SkillCoolTimeRenew(int skill_num)
	{
		// A negative index, which happens when no slot is claimed, resets both cooldowns.
		if(skill_num < 0)
		{
			Debug.Log("스 킬 넘 이 0 보 다 작 아 서 리 턴, 나 는  = " + myMecenaryNum);
			nowSkillCoolTime[0] = maxSkillCoolTime[0];
			nowSkillCoolTime[1] = maxSkillCoolTime[1];
		}
		else nowSkillCoolTime[skill_num] = maxSkillCoolTime[skill_num];
	}

	/// <summary>
	/// Frees the skill claim and restarts only the cooldown loops whose handle is null.
	/// SkillStartBranch clears both handles, so after a skill both loops start again, while a loop
	/// that ended by setting a ready flag keeps its handle and is not started twice.
	/// </summary>
	private void SkillCoolTimeCheckStart()
	{
		isSkillIng = false;
		nowReadySkill = -1;

		if(Coru_SkillProcess_1 == null && mySkillNum[0] > 0)
		{
			Coru_SkillProcess_1 = SkillCoollProcessing_1();
			StartCoroutine(Coru_SkillProcess_1); 
		}
		if(Coru_SkillProcess_2 == null && mySkillNum[1] > 0)
		{
			Coru_SkillProcess_2 = SkillCoollProcessing_2();
			StartCoroutine(Coru_SkillProcess_2);
		}
	}

	/// <summary>
	/// The count goes down before the first wait, so a cooldown of 9 reaches 0 after 8 one-second
	/// waits. While the other slot holds the claim, this slot keeps counting below zero and is
	/// reset to 0 once it claims its turn.
	/// </summary>
	private IEnumerator SkillCoollProcessing_1()
	{
		while(true)
		{
			nowSkillCoolTime[0] -= 1;
			if(nowSkillCoolTime[0] <=0 && isSkillIng == false)
			{
				isSkillIng = true;
				nowReadySkill = 0;
				nowSkillCoolTime[0] = 0;

				// Check type 0 starts the skill from inside this coroutine; type 1 only sets the
				// flag that the attack loop reads.
				switch(mySkillCoolCheckType[0])
				{
				case 0: SkillStartBranch(0); break;
				case 1: isSkillReady[0] = true; break;
				}
				// The loop ends either way; its handle stays set until SkillStartBranch clears it.
				yield break;
			}
			yield return new WaitForSeconds(1);
		}
	}

	/// <summary>
	/// Same as the slot 0 loop, for slot 1.
	/// </summary>
	private IEnumerator SkillCoollProcessing_2()
	{
		while(true)
		{
			nowSkillCoolTime[1] -= 1;
			if(nowSkillCoolTime[1] <=0 && isSkillIng == false)
			{
				isSkillIng = true;
				nowReadySkill = 1;
				nowSkillCoolTime[1] = 0;

				switch(mySkillCoolCheckType[1])
				{
				case 0: SkillStartBranch(1); break;
				case 1: isSkillReady[1] = true; break;
				}
				yield break;
			}
			yield return new WaitForSeconds(1);
		}
	}

	private void SkillStartBranch(int myskill_num)
	{
		// Both cooldown loops are stopped so neither counts during the skill; the skill coroutine
		// restarts them when it finishes.
		if(Coru_SkillProcess_1 != null)
		{
			StopCoroutine(Coru_SkillProcess_1);
			Coru_SkillProcess_1 = null;
		}

		if(Coru_SkillProcess_2 != null)
		{
			StopCoroutine(Coru_SkillProcess_2);
			Coru_SkillProcess_2 = null;
		}

		// myskill_num is the slot (0 or 1) and skill_num is the skill id read from that slot.
		int skill_num = mySkillNum[myskill_num];
		int skill_level = mySkillLevel[myskill_num];

		// Ids 1 to 4 are heals that first check for a target, and ids 5 to 16 start their own
		// coroutines; any other id starts nothing.
		switch(skill_num)
		{
		case 1: Skill_NormalHeal_Start(0, skill_level); break;			//치 료 
		case 2: Skill_NormalHeal_Start(1, skill_level); break;			//광 역 치 료 
		case 3: Skill_NormalHeal_Start(2, skill_level); break;			//지 속 치 료 
		case 4: Skill_NormalHeal_Start(3, skill_level); break;			//지 속 광 역 치 료 
		case 5: StartCoroutine(Skill_WheelWind(skill_level)); break;			//회 오 리 베 기 
		case 6: StartCoroutine(Sklill_WarStomp(skill_level)); break;			//대 지 가 르 기 
		case 7: StartCoroutine(Sklill_OneMeleeAttack(7, skill_level)); break;			//검 기 
		case 8: StartCoroutine(Skill_BatterAttack(skill_level)); break;			//전 력 난 타 
		case 9: StartCoroutine(Skill_FastShotStart(skill_level)); break;			//연 사 
		case 10: StartCoroutine(Skill_LiveArrow(skill_level)); break;			//라 이 브  애 로 우   
		case 11: StartCoroutine(Skill_ExplosionArrow(skill_level)); break;			//익 스 플 로 전  애 로 우  
		case 12: StartCoroutine(Skill_ShockArrow(skill_level)); break;			//쇼 크  애 로 우   
		case 13: StartCoroutine(Skill_IceArrow(skill_level)); break;			//아 이 스  애 로 우   
		case 14: StartCoroutine(Skill_EnergyBall(skill_level)); break;			//에 너 지  볼  
		case 15: StartCoroutine(Skill_BurnningLight(skill_level)); break;			//작 열 광 선   
		case 16: StartCoroutine(Skill_ChainLightning(skill_level)); break;			//체 인 라 이 트 닝  
		}
	}

	/// <summary>
	/// Shared cast lead-in for ranged, magic and heal skills: plays clip 18, then after 0.5 s plays
	/// the start sound and effect through the current mode's manager.
	/// </summary>
	private IEnumerator SkillIconOutput(int skill_key)
	{
		AniChange(18, 0.2f);
		yield return new WaitForSeconds(0.5f);
		Single.Instance.soundManager.SkillStartSoundOn();
		switch(nowBattleType)
		{
		case 0: Single.Instance.plunder_BattleManager.SkillStartEffCall(tr.position); break;
		case 1: Single.Instance.defense_BattleManager.SkillStartEffCall(tr.position); break;
		}
		yield return null;
	}

	/// <summary>
	/// Stops the dash and the search, hold, chase and attack coroutines; only the heal start calls
	/// it, before casting.
	/// </summary>
	private void MainCoruAllStop()
	{
		if(isNowDash)
		{
			isNowDash = false;
			myTrailRender.enabled = false;
		}

		if(Coru_DTargetSearch != null)
		{
			StopCoroutine(Coru_DTargetSearch);
			Coru_DTargetSearch = null;
		}

		if(Coru_HoldPosCheck != null)
		{
			StopCoroutine(Coru_HoldPosCheck);
			Coru_HoldPosCheck = null;
		}

		if(Coru_Trail != null)
		{
			StopCoroutine(Coru_Trail);
			Coru_Trail = null;
		}
		if(Coru_Attack != null)
		{
			StopCoroutine(Coru_Attack);
			Coru_Attack = null;
		}
	}

	/// <summary>
	/// Two rounds of lightning after a one-second cast, each hitting up to four targets: the live
	/// current target plus up to three random others, or four random targets if the current one is
	/// dead. A round with no targets ends the skill early.
	/// </summary>
	private IEnumerator Skill_ChainLightning(int skill_level)
	{
		int skill_key = 16;
		isSkillReady[nowReadySkill] = false;
		StartCoroutine(SkillIconOutput(skill_key));
		
		yield return new WaitForSeconds(1);
		

		// Skill damage is a per-level percent of nowDamage, truncated; for example, 200 × 150 ×
		// 0.01 gives 300.
		float damage_rate = Single.Instance.gameData.skillValuePerLevel[skill_key][skill_level] * 0.01f;
		int skill_damage = (int)(nowDamage * damage_rate);
		bool isgo = true;
		int go_num = 0;

		while(isgo)
		{
			int max_tar_num = 0;
			Transform[] tar_TRs = new Transform[4];
			ArrayList hit_list = new ArrayList();

			// Four slots are filled: slot 0 is the current target and slots 1 to 3 are neighbours
			// that exclude its number.
			if(myTarget.isLive)
			{
				
				NPCAction[] near_targets = new NPCAction[3];
				int now_tar_num = myTarget.myNumber;

				switch(nowBattleType)
				{
				case 0: near_targets = Single.Instance.plunder_BattleManager.GetRanTargets(3, true, now_tar_num); break;
				case 1: near_targets = Single.Instance.defense_BattleManager.GetRanTargets(3, true, now_tar_num); break;
				}

				tar_TRs[0] = myTarget.tr;
				max_tar_num ++;

				hit_list.Add(myTarget.myNumber);

				for(int a = 0; a < 3; a++)
				{
					if(near_targets[a] != null)
					{
						tar_TRs[a + 1] = near_targets[a].tr;
						max_tar_num ++;
						hit_list.Add(near_targets[a].myNumber);
					}
				}
			}
			else
			{
				NPCAction[] near_targets = new NPCAction[4];

				switch(nowBattleType)
				{
				case 0: near_targets = Single.Instance.plunder_BattleManager.GetRanTargets(4, false, -1); break;
				case 1: near_targets = Single.Instance.defense_BattleManager.GetRanTargets(4, false, -1); break;
				}

				for(int a = 0; a < 4; a++)
				{
					if(near_targets[a] != null)
					{
						tar_TRs[a] = near_targets[a].tr;
						max_tar_num ++;
						hit_list.Add(near_targets[a].myNumber);
					}
				}
			}

			// Each round lasts 0.2 s before the hit and 0.4 s after it, with another 0.4 s before
			// round two.
			if(max_tar_num > 0)
			{
				myAnimation["Melee Right Attack 01"].speed = attackSpeed;
				AniChange(23, 0.2f);
				tr.LookAt(tar_TRs[0].position);

				lineEff_ChainLightning_O.gameObject.SetActive(true);
				lineEff_ChainLightning.ActiveSetup(myFirePos, tar_TRs, max_tar_num);
				Single.Instance.soundManager.MageSkillSoundOn(22);
				yield return new WaitForSeconds(0.2f);

				switch(nowBattleType)
				{
				case 0: Single.Instance.plunder_BattleManager.MultiHit(hit_list, skill_damage); break;
				case 1: Single.Instance.defense_BattleManager.MultiHit(hit_list, skill_damage, myMecenaryNum); break;
				}

				yield return new WaitForSeconds(0.4f);

				lineEff_ChainLightning.DeActive();
				AniChange(0, 0.2f);

				go_num ++;
				if(go_num >= 2)isgo = false;
				else
				{
					yield return new WaitForSeconds(0.4f);
				}
			}
			else 
			{
				isgo = false;
			}
		}

		// This closing block repeats at the end of every skill: reset the used slot's cooldown,
		// restart targeting for the mode, and restart the cooldown loops.
		SkillCoolTimeRenew(nowReadySkill);
		switch(nowBattleType)
		{
		case 0: GetTarget(); break;
		case 1: Coru_DTargetSearch = DefenseTargetSearch(); StartCoroutine(Coru_DTargetSearch); break;
		}
		SkillCoolTimeCheckStart();

		yield return null;
	}

	/// <summary>
	/// A beam that ticks skill damage every 0.3 s for at most 16 ticks, about 4.8 s. Whenever the
	/// current target dies it moves on through GetNextTarget, and it stops when no next target
	/// comes back.
	/// </summary>
	private IEnumerator Skill_BurnningLight(int skill_level)
	{
		int skill_key = 15;
		isSkillReady[nowReadySkill] = false;
		StartCoroutine(SkillIconOutput(skill_key));
		yield return new WaitForSeconds(1);
		

		float damage_rate = Single.Instance.gameData.skillValuePerLevel[skill_key][skill_level] * 0.01f;
		int skill_damage = (int)(nowDamage * damage_rate);
		
		myAnimation["Melee Right Attack 01"].speed = attackSpeed;
		AniChange(23, 0.2f);

		// Held locally so the beam can move between targets without changing myTarget.
		NPCAction now_target = myTarget;

		lineEff_BurnningLight_O.gameObject.SetActive(true);
		lineEff_BurnningLight.ActiveSetup(myFirePos, now_target.tr);

		bool isfirst_target = true;
		bool isgo = true;
		int con_count = 0;

		while(isgo)
		{
			tr.LookAt(now_target.tr);
			now_target.HitCall(skill_damage, null, -1);
			Single.Instance.soundManager.MageSkillSoundOn(21);
			// The damage total is added to the defense UI manager in both battle modes.
			Single.Instance.defense_BattleUIManager.mercenaryTotalDamage[myMecenaryNum] += (ulong)skill_damage;

			if(!now_target.isLive)
			{
				switch(nowBattleType)
				{
				case 0: 
					if(isfirst_target) now_target = Single.Instance.plunder_BattleManager.GetNextTarget(now_target);
					else now_target = Single.Instance.plunder_BattleManager.GetNextTarget(now_target);

					if(now_target == null)isgo = false;
					else
					{
						tr.LookAt(now_target.tr);
						lineEff_BurnningLight.TargetChange(now_target.tr);
					}
					break;

				case 1: 
					if(isfirst_target) now_target = Single.Instance.defense_BattleManager.GetNextTarget(now_target);
					else now_target = Single.Instance.defense_BattleManager.GetNextTarget(now_target);

					if(now_target == null)isgo = false;
					else
					{
						tr.LookAt(now_target.tr);
						lineEff_BurnningLight.TargetChange(now_target.tr);
					}
					break;
				}
			}

			// The tick count rises whether or not the target changed, so 16 is a hard cap on hits.
			con_count ++;
			if(con_count >= 16)isgo = false;
			yield return new WaitForSeconds(0.3f);
		}

		lineEff_BurnningLight.DeActive();

		SkillCoolTimeRenew(nowReadySkill);
		switch(nowBattleType)
		{
		case 0: GetTarget(); break;
		case 1: Coru_DTargetSearch = DefenseTargetSearch(); StartCoroutine(Coru_DTargetSearch); break;
		}
		SkillCoolTimeCheckStart();
		yield return null;
	}

	/// <summary>
	/// Up to four energy balls, 0.2 s apart: the first at myTarget and each later one at
	/// GetNextTarget of the one before. A null target ends the volley, and a dead target just skips
	/// its shot.
	/// </summary>
	private IEnumerator Skill_EnergyBall(int skill_level)
	{
		int skill_key = 14;
		isSkillReady[nowReadySkill] = false;
		StartCoroutine(SkillIconOutput(skill_key));
		yield return new WaitForSeconds(1);
		

		float damage_rate = Single.Instance.gameData.skillValuePerLevel[skill_key][skill_level] * 0.01f;
		int skill_damage = (int)(nowDamage * damage_rate);
		
		myAnimation["Fly Cast Spell 02"].speed = attackSpeed;
		AniChange(19, 0.2f);
		yield return new WaitForSeconds(0.2f);
		Single.Instance.soundManager.MageSkillSoundOn(20);

		NPCAction now_target = null;
		bool isgo = true;
		int gonum = 0;

		int now_bullet_num = 0;

		while(isgo)
		{
			if(gonum == 0)now_target = myTarget;
			else
			{
				switch(nowBattleType)
				{
				case 0: now_target = Single.Instance.plunder_BattleManager.GetNextTarget(now_target); break;
				case 1: now_target = Single.Instance.defense_BattleManager.GetNextTarget(now_target); break;
				}
			}

			if(now_target == null)isgo = false;
			else
			{
				if(now_target.isLive)
				{
					// The pool index advances only when a ball is actually fired, and it wraps
					// after 3.
					energyBalls[now_bullet_num].gameObject.SetActive(true);
					energyBalls[now_bullet_num].FireSetup(now_target, myFirePos.position, now_bullet_num + 4, 2.0f, false, skill_damage, myMecenaryNum);
					now_bullet_num ++;
					if(now_bullet_num >= 4)now_bullet_num = 0;
				}
			}

			gonum ++;
			if(gonum >= 4)isgo = false;
			yield return new WaitForSeconds(0.2f);
		}

		SkillCoolTimeRenew(nowReadySkill);
		switch(nowBattleType)
		{
		case 0: GetTarget(); break;
		case 1: Coru_DTargetSearch = DefenseTargetSearch(); StartCoroutine(Coru_DTargetSearch); break;
		}
		SkillCoolTimeCheckStart();
		yield return null;
	}

	/// <summary>
	/// Same pattern as the energy ball but with eight shots 0.3 s apart, using a pool of four
	/// arrows whose index wraps after 3.
	/// </summary>
	private IEnumerator Skill_IceArrow(int skill_level)
	{
		int skill_key = 13;
		isSkillReady[nowReadySkill] = false;
		StartCoroutine(SkillIconOutput(skill_key));
		yield return new WaitForSeconds(1);
		

		float damage_rate = Single.Instance.gameData.skillValuePerLevel[skill_key][skill_level] * 0.01f;
		int skill_damage = (int)(nowDamage * damage_rate);
		
		myAnimation["Melee Right Attack 01"].speed = attackSpeed;
		AniChange(23, 0.2f);

		NPCAction now_target = null;
		bool isgo = true;
		int gonum = 0;

		int now_bullet_num = 0;

		while(isgo)
		{
			if(gonum == 0)now_target = myTarget;
			else
			{
				switch(nowBattleType)
				{
				case 0: now_target = Single.Instance.plunder_BattleManager.GetNextTarget(now_target); break;
				case 1: now_target = Single.Instance.defense_BattleManager.GetNextTarget(now_target); break;
				}
			}

			if(now_target == null)isgo = false;
			else
			{
				if(now_target.isLive)
				{
					tr.LookAt(now_target.tr);
					iceArrows[now_bullet_num].gameObject.SetActive(true);
					iceArrows[now_bullet_num].FireSetup(now_target, myFirePos.position, now_bullet_num, 2.0f, false, skill_damage, myMecenaryNum);
					now_bullet_num ++;
					if(now_bullet_num >= 4)now_bullet_num = 0;
				}
			}

			gonum ++;
			if(gonum >= 8)isgo = false;
			yield return new WaitForSeconds(0.3f);
		}

		SkillCoolTimeRenew(nowReadySkill);
		switch(nowBattleType)
		{
		case 0: GetTarget(); break;
		case 1: Coru_DTargetSearch = DefenseTargetSearch(); StartCoroutine(Coru_DTargetSearch); break;
		}
		SkillCoolTimeCheckStart();
		yield return null;
	}

	/// <summary>
	/// A single crossbow shot. waitTime is the clip length divided by attackSpeed, so a 1.0 s clip
	/// at speed 2 gives 0.5 s; the hit lands at 35% of that and the skill ends 75% later, 110% in
	/// total.
	/// </summary>
	private IEnumerator Skill_ShockArrow(int skill_level)
	{
		int skill_key = 12;
		isSkillReady[nowReadySkill] = false;
		StartCoroutine(SkillIconOutput(skill_key));
		yield return new WaitForSeconds(1);


		float damage_rate = Single.Instance.gameData.skillValuePerLevel[skill_key][skill_level] * 0.01f;
		int skill_damage = (int)(nowDamage * damage_rate);
		
		myAnimation["Crossbow Attack"].speed = attackSpeed;
		tr.LookAt(myTarget.tr.position);
		AniChange(10, 0.2f);
		
		float waitTime = animations[10].length / attackSpeed;
		
		yield return new WaitForSeconds(waitTime * 0.35f);
		Single.Instance.soundManager.RangeSkillSoundOn(19);
		shockArrowFireEffTR.position = myFirePos.position;
		shockArrowFireEffTR.LookAt(myTarget.transform);
		shockArrowFireEffPS.Play();

		// Damage goes straight to the target with no projectile, and then the status effect is
		// applied.
		myTarget.HitCall(skill_damage, null, -1);
		Single.Instance.defense_BattleUIManager.mercenaryTotalDamage[myMecenaryNum] += (ulong)skill_damage;
		myTarget.BadStateBranch(1, 4);

		switch(nowBattleType)
		{
		case 0: Single.Instance.plunder_BattleManager.OneTargetSkillEffCall(myTarget.tr.position, skill_key); break;
		case 1: Single.Instance.defense_BattleManager.OneTargetSkillEffCall(myTarget.tr.position, skill_key); break;
		}

		
		yield return new WaitForSeconds(waitTime * 0.75f);

		AniChange(-1, 0.2f);

		SkillCoolTimeRenew(nowReadySkill);
		switch(nowBattleType)
		{
		case 0: GetTarget(); break;
		case 1: Coru_DTargetSearch = DefenseTargetSearch(); StartCoroutine(Coru_DTargetSearch); break;
		}
		SkillCoolTimeCheckStart();
		yield return null;
	}

	private IEnumerator Skill_ExplosionArrow(int skill_level)
	{
		int skill_key = 11;
		isSkillReady[nowReadySkill] = false;
		StartCoroutine(SkillIconOutput(skill_key));
		yield return new WaitForSeconds(1);


		float damage_rate = Single.Instance.gameData.skillValuePerLevel[skill_key][skill_level] * 0.01f;
		int skill_damage = (int)(nowDamage * damage_rate);
		
		myAnimation["Crossbow Attack"].speed = attackSpeed;
		tr.LookAt(myTarget.tr.position);
		AniChange(10, 0.2f);
		
		float waitTime = animations[10].length / attackSpeed;
		
		yield return new WaitForSeconds(waitTime * 0.35f);

		expArrowFireEffTR.position = myFirePos.position;
		expArrowFireEffTR.LookAt(myTarget.transform);
		expArrowFireEffPS.Play();
		Single.Instance.soundManager.RangeSkillSoundOn(18);
		switch(nowBattleType)
		{
		// The splash is centred on the target's position and goes through the current mode's
		// manager; only defense mode passes the unit number.
		case 0: Single.Instance.plunder_BattleManager.PushEff_SplashAttack(myTarget.tr.position, skill_damage, 3.0f, 10, -1, -1); break;
		case 1: Single.Instance.defense_BattleManager.PushEff_SplashAttack(myTarget.tr.position, skill_damage, 3.0f, 10, -1, -1, myMecenaryNum); break;
		}
		
		yield return new WaitForSeconds(waitTime * 0.75f);
		
		AniChange(-1, 0.2f);
		SkillCoolTimeRenew(nowReadySkill);
		switch(nowBattleType)
		{
		case 0: GetTarget(); break;
		case 1: Coru_DTargetSearch = DefenseTargetSearch(); StartCoroutine(Coru_DTargetSearch); break;
		}
		SkillCoolTimeCheckStart();
		yield return null;
	}

	private IEnumerator Skill_LiveArrow(int skill_level)
	{
		int skill_key = 10;
		isSkillReady[nowReadySkill] = false;
		StartCoroutine(SkillIconOutput(skill_key));
		yield return new WaitForSeconds(1);


		myAnimation["Crossbow Attack"].speed = attackSpeed;
		tr.LookAt(myTarget.tr.position);
		AniChange(10, 0.2f);
		
		float waitTime = animations[10].length / attackSpeed;
		
		yield return new WaitForSeconds(waitTime * 0.35f);

		// Damage is computed after the draw delay, so a nowDamage change during the delay is
		// included.
		float damage_rate = Single.Instance.gameData.skillValuePerLevel[skill_key][skill_level] * 0.01f;
		int skill_damage = (int)(nowDamage * damage_rate);
		
		myLiveArrowAction.gameObject.SetActive(true);
		myLiveArrowAction.FireSetup(myTarget, myFirePos.position, skill_damage, myMecenaryNum);
		Single.Instance.soundManager.RangeSkillSoundOn(16);
		yield return new WaitForSeconds(waitTime * 0.75f);
		
		AniChange(-1, 0.2f);

		SkillCoolTimeRenew(nowReadySkill);
		switch(nowBattleType)
		{
		case 0: GetTarget(); break;
		case 1: Coru_DTargetSearch = DefenseTargetSearch(); StartCoroutine(Coru_DTargetSearch); break;
		}
		SkillCoolTimeCheckStart();
		yield return null;
	}

	private IEnumerator Skill_FastShotStart(int skill_level)
	{
		int skill_key = 9;
		isSkillReady[nowReadySkill] = false;
		StartCoroutine(SkillIconOutput(skill_key));
		yield return new WaitForSeconds(1);
		
		Single.Instance.soundManager.RangeSkillSoundOn(17);
		// Adds 1.5 attack speed unless a fast shot already runs. The duration in seconds stacks
		// into fastShotCount, and only one counting loop runs.
		addAttackSpeed = 1.5f;
		if(!isNowFastShot)attackSpeed += addAttackSpeed;
		// Duration in seconds comes from the skill table. This skill has no attack animation and
		// returns right after the one-second cast.
		fastShotCount += Single.Instance.gameData.skillValuePerLevel[skill_key][skill_level];

		if(!isNowFastShot)StartCoroutine(FastShotCounting());

		SkillCoolTimeRenew(nowReadySkill);
		switch(nowBattleType)
		{
		case 0: GetTarget(); break;
		case 1: Coru_DTargetSearch = DefenseTargetSearch(); StartCoroutine(Coru_DTargetSearch); break;
		}

		SkillCoolTimeCheckStart();
		yield return null;
	}

	private IEnumerator FastShotCounting()
	{
		isNowFastShot = true;
		while(true)
		{
			yield return new WaitForSeconds(1.0f);
			fastShotCount -- ;
			if(fastShotCount <= 0)
			{
				// Takes back exactly the amount added at the start. The melee and staff loops read
				// attackSpeed again on each swing, but the crossbow loop sets its speed only when
				// it starts.
				attackSpeed -= addAttackSpeed;
				isNowFastShot = false;
				yield break;
			}
		}
	}

	/// <summary>
	/// Three quick strikes at double attack speed, each with a random clip from 4 to 7, and no cast
	/// delay. Each strike hits at 50% of its wait, plays a sound at 70% and finishes at 100%; it
	/// stops early if the target dies.
	/// </summary>
	private IEnumerator Skill_BatterAttack(int skill_level)
	{
		int skill_key = 8;
		isSkillReady[nowReadySkill] = false;
		Single.Instance.soundManager.SkillStartSoundOn();
		switch(nowBattleType)
		{
		case 0: Single.Instance.plunder_BattleManager.SkillStartEffCall(tr.position); break;
		case 1: Single.Instance.defense_BattleManager.SkillStartEffCall(tr.position); break;
		}
		// The speeds of the four clips are doubled for the combo and set back to plain attackSpeed
		// afterwards.
		float skill_atSpeed = attackSpeed * 2.0f;
		
		myAnimation["Melee Right Attack 02"].speed = skill_atSpeed;
		myAnimation["Melee Right Attack 03"].speed = skill_atSpeed;
		myAnimation["Left Punch Attack"].speed = skill_atSpeed;
		myAnimation["Melee Left Attack 01"].speed = skill_atSpeed;

		bool isGo = true;
		int at_count = 3;

		float damage_rate = Single.Instance.gameData.skillValuePerLevel[skill_key][skill_level] * 0.01f;
		int skill_damage = (int)(nowDamage * damage_rate);
		
		while(isGo)
		{
			if(myTarget.isLive)
			{
				int anilink = Random.Range(4, 8);
				tr.LookAt(myTarget.tr.position);
				AniChange(anilink, 0.2f);
				
				float waitTime = animations[anilink].length / skill_atSpeed;
				
				yield return new WaitForSeconds(waitTime * 0.5f);

				EnemyHitCall(skill_damage);
				Single.Instance.defense_BattleUIManager.mercenaryTotalDamage[myMecenaryNum] += (ulong)skill_damage;
				switch(nowBattleType)
				{
				case 0: Single.Instance.plunder_BattleManager.OneTargetSkillEffCall(myTarget.tr.position, skill_key); break;
				case 1: Single.Instance.defense_BattleManager.OneTargetSkillEffCall(myTarget.tr.position, skill_key); Single.Instance.soundManager.MeleeSkillSoundOn(15);break;
				}
				
				yield return new WaitForSeconds(waitTime * 0.2f);
				Single.Instance.soundManager.HitFXCall(0);
				yield return new WaitForSeconds(waitTime * 0.3f);
				AniChange(-1, 0.2f);

				at_count --;
				if(at_count <= 0)
				{
					isGo = false;
				}
			}
			else
			{
				isGo = false;
			}
		}

		myAnimation["Melee Right Attack 02"].speed = attackSpeed;
		myAnimation["Melee Right Attack 03"].speed = attackSpeed;
		myAnimation["Left Punch Attack"].speed = attackSpeed;
		myAnimation["Melee Left Attack 01"].speed = attackSpeed;

		SkillCoolTimeRenew(nowReadySkill);
		switch(nowBattleType)
		{
		case 0: GetTarget(); break;
		case 1: Coru_DTargetSearch = DefenseTargetSearch(); StartCoroutine(Coru_DTargetSearch); break;
		}
		SkillCoolTimeCheckStart();
		yield return null;
	}

	private IEnumerator Sklill_OneMeleeAttack(int skill_key, int skill_level)
	{
		isSkillReady[nowReadySkill] = false;
		Single.Instance.soundManager.SkillStartSoundOn();
		switch(nowBattleType)
		{
		case 0: Single.Instance.plunder_BattleManager.SkillStartEffCall(tr.position); break;
		case 1: Single.Instance.defense_BattleManager.SkillStartEffCall(tr.position); break;
		}
		// If the target is already dead, the strike is skipped and only the closing cooldown and
		// targeting steps run.
		if(myTarget.isLive)
		{
			float damage_rate = Single.Instance.gameData.skillValuePerLevel[skill_key][skill_level] * 0.01f;
			int skill_damage = (int)(nowDamage * damage_rate);

			// Stops the current clip first, then fades into attack clip 4.
			AniChange(-1, 0.2f);
			AniChange(4, 0.2f);

			float waitTime = animations[4].length / attackSpeed;
			
			yield return new WaitForSeconds(waitTime * 0.5f);

			EnemyHitCall(skill_damage);
			Single.Instance.defense_BattleUIManager.mercenaryTotalDamage[myMecenaryNum] += (ulong)skill_damage;
			myTarget.BadStateBranch(1, 4);
			
			switch(nowBattleType)
			{
			case 0: Single.Instance.plunder_BattleManager.OneTargetSkillEffCall(myTarget.tr.position, skill_key); break;
			case 1: Single.Instance.defense_BattleManager.OneTargetSkillEffCall(myTarget.tr.position, skill_key); Single.Instance.soundManager.MeleeSkillSoundOn(14);break;
			}
			
			yield return new WaitForSeconds(waitTime * 0.5f);
		}

		SkillCoolTimeRenew(nowReadySkill);
		switch(nowBattleType)
		{
		case 0: GetTarget(); break;
		case 1: Coru_DTargetSearch = DefenseTargetSearch(); StartCoroutine(Coru_DTargetSearch); break;
		}
		SkillCoolTimeCheckStart();
		yield return null;
	}

	/// <summary>
	/// Splash hit around the unit itself, halfway through clip 22. The wait uses the clip length
	/// unscaled, so attack speed does not change this skill's timing.
	/// </summary>
	private IEnumerator Sklill_WarStomp(int skill_level)
	{
		isSkillReady[nowReadySkill] = false;
		int skill_key = 6;
		
		Single.Instance.soundManager.SkillStartSoundOn();
		switch(nowBattleType)
		{
		case 0: Single.Instance.plunder_BattleManager.SkillStartEffCall(tr.position); break;
		case 1: Single.Instance.defense_BattleManager.SkillStartEffCall(tr.position); break;
		}
		
		float damage_rate = Single.Instance.gameData.skillValuePerLevel[skill_key][skill_level] * 0.01f;
		int skill_damage = (int)(nowDamage * damage_rate);
		
		float waitTime = animations[22].length;

		AniChange(22, 0.2f);

		yield return new WaitForSeconds(waitTime * 0.5f);

		switch(nowBattleType)
		{
		case 0: Single.Instance.plunder_BattleManager.PushEff_SplashAttack(tr.position, skill_damage, 4.0f, 5, 1, 4); break;
		case 1: Single.Instance.defense_BattleManager.PushEff_SplashAttack(tr.position, skill_damage, 4.0f, 5, 1, 4, myMecenaryNum); break;
		}
		
		yield return new WaitForSeconds(waitTime * 0.5f);

		SkillCoolTimeRenew(nowReadySkill);
		switch(nowBattleType)
		{
		case 0: GetTarget(); break;
		case 1: Coru_DTargetSearch = DefenseTargetSearch(); StartCoroutine(Coru_DTargetSearch); break;
		}
		SkillCoolTimeCheckStart();
		yield return null;
	}

	/// <summary>
	/// Three spins of clip 21, each sending a splash around the unit's position halfway through;
	/// the weapon trail stays on for all three spins.
	/// </summary>
	private IEnumerator Skill_WheelWind(int skill_level)
	{
		isSkillReady[nowReadySkill] = false;
		int skill_key = 5;

		Single.Instance.soundManager.SkillStartSoundOn();
		switch(nowBattleType)
		{
		case 0: Single.Instance.plunder_BattleManager.SkillStartEffCall(tr.position); break;
		case 1: Single.Instance.defense_BattleManager.SkillStartEffCall(tr.position); break;
		}
		weaponTrailRender.enabled = true;
		float waitTime = animations[21].length;

		float damage_rate = Single.Instance.gameData.skillValuePerLevel[skill_key][skill_level] * 0.01f;
		int skill_damage = (int)(nowDamage * damage_rate);
		
		for(int a = 0; a < 3; a ++)
		{
			AniChange(21, 0.2f);

			Single.Instance.soundManager.MeleeSkillSoundOn(12);
			yield return new WaitForSeconds(waitTime * 0.5f);

			switch(nowBattleType)
			{
			case 0: Single.Instance.plunder_BattleManager.PushEff_SplashAttack(tr.position, skill_damage, 4.0f, -1, 0, 0); break;
			case 1: Single.Instance.defense_BattleManager.PushEff_SplashAttack(tr.position, skill_damage, 4.0f, -1, 0, 0, myMecenaryNum); break;
			}
			
			yield return new WaitForSeconds(waitTime * 0.5f);
		}

		weaponTrailRender.enabled = false;

		SkillCoolTimeRenew(nowReadySkill);
		switch(nowBattleType)
		{
		case 0: GetTarget(); break;
		case 1: Coru_DTargetSearch = DefenseTargetSearch(); StartCoroutine(Coru_DTargetSearch); break;
		}
		SkillCoolTimeCheckStart();
		yield return null;
	}

	private void Skill_NormalHeal_Start(int type, int skill_level)
	{
		int target_num = 0;
		float skill_heal_value = 0.0f;
		int start_skill_key = 0;

		// Skill ids 1 to 4 map to types 0 to 3. Types 0 and 1 ask for one target, type 2 for two
		// and type 3 for three, and each reads its percent from its own skill row.
		switch(type)
		{
		case 0: target_num = 1; skill_heal_value = Single.Instance.gameData.skillValuePerLevel[1][skill_level] * 0.01f; 	start_skill_key = 1;	break;
		case 1: target_num = 1; skill_heal_value = Single.Instance.gameData.skillValuePerLevel[2][skill_level] * 0.01f; 	start_skill_key = 2;	break;
		case 2: target_num = 2; skill_heal_value = Single.Instance.gameData.skillValuePerLevel[3][skill_level] * 0.01f; 	start_skill_key = 3;	break;
		case 3: target_num = 3; skill_heal_value = Single.Instance.gameData.skillValuePerLevel[4][skill_level] * 0.01f; 	start_skill_key = 4;	break;
		}

		ArrayList target_list = new ArrayList();
		// The heal amount is column 11 of the battle data times the percent; for example, 500 ×
		// 0.3 gives 150.
		int heal_value = (int)(Single.Instance.gameManager.slaveBattleData[myMecenaryNum][11] * skill_heal_value);

		switch(nowBattleType)
		{
		case 0: target_list = Single.Instance.plunder_BattleManager.GetHealTarget(target_num); break;
		case 1: target_list = Single.Instance.defense_BattleManager.GetHealTarget(target_num, 0.9f); break;
		}

		// A first element of -1 means the manager found nobody to heal; the cooldown is then reset
		// and the loops restarted without casting.
		int first_target = (int)target_list[0];

		if(first_target == -1)
		{
			SkillCoolTimeRenew(nowReadySkill);
			SkillCoolTimeCheckStart();
		}
		else
		{
			// Movement and attack coroutines are stopped before casting, and Skill_NormalHeal
			// restarts targeting when it ends.
			MainCoruAllStop();
			StartCoroutine(Skill_NormalHeal(start_skill_key, target_list, heal_value));
		}
	}	

	private IEnumerator Skill_NormalHeal(int skill_key, ArrayList target_list, int heal_value)
	{
		StartCoroutine(SkillIconOutput(skill_key));
		yield return new WaitForSeconds(1);
		Vector3 look_pos = Vector3.zero;
		switch(nowBattleType)
		{
		case 0: tr.LookAt(Single.Instance.plunder_BattleManager.GetOrcPos((int)target_list[0])); break;
		case 1: tr.LookAt(Single.Instance.defense_BattleManager.GetOrcPos((int)target_list[0])); break;
		}
		AniChange(19, 0.2f);
		// Skill 4 waits 0.2 s before the heal and another 0.2 s between targets; the others wait
		// 0.6 s once and then heal every target together.
		if(skill_key == 4)yield return new WaitForSeconds(0.2f);
		else yield return new WaitForSeconds(0.6f);

		switch(skill_key)
		{
		case 1: Single.Instance.soundManager.HealerSkillSoundOn(0); break;
		case 2: Single.Instance.soundManager.HealerSkillSoundOn(1); break;
		case 3: Single.Instance.soundManager.HealerSkillSoundOn(10); break;
		}

		for(int a = 0; a < target_list.Count; a ++)
		{
			switch(nowBattleType)
			{
			case 0: Single.Instance.plunder_BattleManager.PushEff_NormalHeal(skill_key, (int)target_list[a], heal_value); break;
			case 1: 
				Single.Instance.defense_BattleManager.PushEff_NormalHeal(skill_key, (int)target_list[a], heal_value);
				if(skill_key == 4)Single.Instance.soundManager.HealerSkillSoundOn(11);
				// Heal totals are recorded only in defense mode.
				Single.Instance.defense_BattleUIManager.mercenaryTotalHeal[myMecenaryNum] += (ulong)heal_value;
				break;
			}
			if(skill_key == 4)yield return new WaitForSeconds(0.2f);
		}
		
		yield return new WaitForSeconds(0.5f);

		SkillCoolTimeRenew(nowReadySkill);
		switch(nowBattleType)
		{
		case 0: GetTarget(); break;
		case 1: Coru_DTargetSearch = DefenseTargetSearch(); StartCoroutine(Coru_DTargetSearch); break;
		}
		SkillCoolTimeCheckStart();
		yield return null;
	}

	/// <summary>
	/// Adds HP, caps it at maxHP and refreshes the bar.
	/// </summary>
	public void HPAdd(int heal_point)
	{
		nowHP += heal_point;
		if(nowHP > maxHP)nowHP = maxHP;
		HPBarRenew();
	}
	public void DotHealCall(int count_num, int heal_value)
	{
		// A new call replaces any heal-over-time already running, rather than adding to it.
		if(Coru_DotHealProcessing != null)
		{
			StopCoroutine(Coru_DotHealProcessing);
			Coru_DotHealProcessing = null;
		}

		dotHealCount = count_num;
		dotHealValuePerTick = heal_value;
		Coru_DotHealProcessing = DotHealProcessing();
		StartCoroutine(Coru_DotHealProcessing);
	}
	private IEnumerator DotHealProcessing()
	{
		while(true)
		{
			yield return new WaitForSeconds(1);
			Single.Instance.defense_BattleManager.DotHealEffCall(tr.position);
			HPAdd(dotHealValuePerTick);

			// count_num ticks of heal_value, one per second: count 5 with value 20 heals 100 over
			// 5 s.
			dotHealCount -= 1;
			if(dotHealCount <= 0)
			{
				Coru_DotHealProcessing = null;
				yield break;
			}
		}
	}

	private void BattleInfoIni()
	{
		// Battle data columns: 7 is max HP, 8 is current HP, 0 is damage and 1 is defense.
		maxHP = Single.Instance.gameManager.slaveBattleData[myMecenaryNum][7];
		nowHP = Single.Instance.gameManager.slaveBattleData[myMecenaryNum][8];
		nowDamage = Single.Instance.gameManager.slaveBattleData[myMecenaryNum][0];
		nowDefense = Single.Instance.gameManager.slaveBattleData[myMecenaryNum][1];

		// Melee types read table rows 0, 1 and 3, and both ranged types read row 4; staff then
		// attacks 0.2 slower than crossbow.
		switch(myWeaponType)
		{
		case WeaponType.meleeWeapon_right:
			attackDistance = Single.Instance.gameData.baseAttackRange[0];
			trailDistance = attackDistance - 0.1f;
			attackSpeed = Single.Instance.gameData.baseAttackSpeed[0];
			moveSpeed = Single.Instance.gameData.baseMoveSpeed[0];
			searchRange = Single.Instance.gameData.baseSearchRange[0];
			break;
		case WeaponType.meleeWeapon_both:
			attackDistance = Single.Instance.gameData.baseAttackRange[1];
			trailDistance = attackDistance - 0.1f;
			attackSpeed = Single.Instance.gameData.baseAttackSpeed[1];
			moveSpeed = Single.Instance.gameData.baseMoveSpeed[1];
			searchRange = Single.Instance.gameData.baseSearchRange[1];
			break;
		case WeaponType.meleeWeapon_twoHand:
			attackDistance = Single.Instance.gameData.baseAttackRange[3];
			trailDistance = attackDistance - 0.1f;
			attackSpeed = Single.Instance.gameData.baseAttackSpeed[3];
			moveSpeed = Single.Instance.gameData.baseMoveSpeed[3];
			searchRange = Single.Instance.gameData.baseSearchRange[3];
			break;
		case WeaponType.crossbow:
			attackDistance = Single.Instance.gameData.baseAttackRange[4];
			trailDistance = attackDistance - 0.3f;
			attackSpeed = Single.Instance.gameData.baseAttackSpeed[4];
			moveSpeed = Single.Instance.gameData.baseMoveSpeed[4];
			searchRange = Single.Instance.gameData.baseSearchRange[4];
			break;
		case WeaponType.staff:
			attackDistance = Single.Instance.gameData.baseAttackRange[4];
			trailDistance = attackDistance - 0.3f;
			attackSpeed = Single.Instance.gameData.baseAttackSpeed[4] - 0.2f;
			moveSpeed = Single.Instance.gameData.baseMoveSpeed[4];
			searchRange = Single.Instance.gameData.baseSearchRange[4];
			break;
		}

		// Passive skill 20 adds 0.075 attack speed per level; level 4 adds 0.3.
		if(Single.Instance.gameManager.pcSkillLevel[20] > 0)
		{
			int have_skillLevel = Single.Instance.gameManager.pcSkillLevel[20];
			float atSpeed_plus = 0;
			for(int a = 0; a < have_skillLevel; a++)
			{
				atSpeed_plus += 0.075f;
			}
			attackSpeed += atSpeed_plus;
		}

		// The agent stops 0.2 short of trailDistance, so it halts inside the chase threshold: an
		// attack range of 2.0 gives a trail distance of 1.9 and a stopping distance of 1.7.
		nvAgent.stoppingDistance = trailDistance - 0.2f;
		nvAgent.speed = moveSpeed;
		nvAgent.angularSpeed = 1200;
		nvAgent.acceleration = 100;
	}

	/// <summary>
	/// Index -1 stops every clip; any other index cross-fades to that clip by name over the given
	/// time.
	/// </summary>
	private void AniChange(int num, float time)
	{
		if(num == -1)
		{
			myAnimation.Stop();
			return;
		}

		myAnimation.CrossFade(animations[num].name, time);
		nowAniClipNum = num;
	}

	/// <summary>
	/// The alternative to FightCall for a unit that enters mid-battle: it is placed at start_pos,
	/// which also becomes its hold point.
	/// </summary>
	public void SummonningCall(Vector3 start_pos)
	{
		myHoldPos = start_pos;
		StartCoroutine(Summonning(start_pos));
	}

	private IEnumerator Summonning(Vector3 start_pos)
	{
		//쉐 이 더  백 업 
		isHoldPos = true;

		//================================
		ArrayList shaderOrigne = new ArrayList();
		// Renderer.materials returns this renderer's own material instances, so swapping shaders
		// only affects this unit. Original shader names are stored in the same order they are
		// visited.
		for(int a = 0; a < myRenderers.Length; a ++)
		{
			foreach(Material mat in myRenderers[a].materials)
			{
				shaderOrigne.Add(mat.shader.name);
				mat.shader = Shader.Find("Mobile/Particles/Additive");
			}
		}
		//=================================

		tr.position = start_pos;
		nvAgent.enabled = true;
		if(isDash)myTrailRender.enabled = false;
		if(myWeaponType == WeaponType.meleeWeapon_twoHand)weaponTrailRender.enabled = false;

		yield return new WaitForSeconds(0.1f);
		// Combat readiness is flagged after a 0.1 s flash, before the shaders come back.
		isFightReady = true;

		//=================================
		int runnum = 0;
		// Restores the shaders by walking the renderers in the same order used when saving them.
		for(int a = 0; a < myRenderers.Length; a ++)
		{
			foreach(Material mat in myRenderers[a].materials)
			{
				mat.shader = Shader.Find(shaderOrigne[runnum] as string);
				runnum ++;
			}
		}
		//=================================

		yield return new WaitForSeconds(1);

		/* 스 킬 체 크  변 수 */
		//=========================================
		isSkillReady = new bool[2];
		mySkillCoolCheckType = new int[2];
		nowSkillCoolTime = new int[2];
		maxSkillCoolTime = new int[2];
		
		for(int a = 0; a < 2; a++)
		{
			isSkillReady[a] = false;
			
			if(mySkillNum[a] == 0)
			{
				
			}
			else
			{
				mySkillCoolCheckType[a] = Single.Instance.gameData.skillData[mySkillNum[a]][8];
				// Unlike FightCall, the skill level is not subtracted from the base cooldown here.
				nowSkillCoolTime[a] = Single.Instance.gameData.skillData[mySkillNum[a]][6];
				maxSkillCoolTime[a] = nowSkillCoolTime[a];
			}
		}
		
		SkillCoolTimeCheckStart();
		//=========================================


		if(nowBattleType == 1)
		{
			// In defense mode the search loop starts and the HP bar is shown; plunder mode
			// searches once.
			Coru_DTargetSearch = DefenseTargetSearch();
			StartCoroutine(Coru_DTargetSearch);
			myHP_Slider.gameObject.SetActive(true);
		}
		else if(nowBattleType == 0)
		{
			GetTarget();
		}
		yield return null;
	}
	/* H I T  관 련 */
	//=======================================================
	public void HitCall(int damage, int hit_type)
	{
		// Public entry point for incoming damage; ImHit repeats the alive check.
		if(!isLive) return;
		ImHit(damage, hit_type);
	}

	private void ImHit(int damage, int hit_type)
	{
		if(!isLive) return;
		// An active shield blocks the hit completely, with no HP loss, sound or flash.
		if(isNowShield) return;

		// Defense is taken off first, then damageReduce takes its fraction of what remains: 100
		// damage against defense 30 with a reduction of 0.2 gives 70 minus 14, so 56.
		damage -= nowDefense;
		/* 방 어 력  스 킬 적 용 */
		damage -= (int)(damage * damageReduce);
		// Hits weaker than defense still deal 1; for example, 20 against 30 gives -10, then -8,
		// then 1.
		if(damage <= 0) damage = 1;
		if(damage > nowHP) damage = nowHP;
		nowHP -= damage;

		if(nowHP <= 0) 
		{
			nowHP = 0;
			/* 실 드 링 */
			if(isHaveShieldRing)
			{
				// With the shield ring, a hit that brings HP to zero leaves the unit alive at 0
				// HP, shielded for shieldRingCount seconds.
				ShieldRingUse();
			}
			else isLive = false;
		}

		float hp_rate = (float)nowHP / (float)maxHP;

		Single.Instance.soundManager.HitFXCall_Enemy(hit_type);

		// In defense auto-battle, HP below 30% asks the quick slot for a shield, and HP from 30%
		// up to 70% asks for a heal.
		if(hp_rate < 0.3f)
		{
			if(Single.Instance.gameManager.nowBattleType == 1 && Single.Instance.defense_BattleUIManager.isNowAutoBattleOn)
			{
				Single.Instance.gameManager.ui_quickSlot.AutoBattle_ShieldCall();
			}
		}
		else if(hp_rate < 0.7f)
		{
			if(Single.Instance.gameManager.nowBattleType == 1 && Single.Instance.defense_BattleUIManager.isNowAutoBattleOn)
			{
				Single.Instance.gameManager.ui_quickSlot.AutoBattle_HealCall();
			}
		}

		myHP_Slider.value = hp_rate;

		// Only one flash runs at a time; death is not processed here but at the end of HitAction,
		// so a lethal hit plays out first.
		if(!isNowHiting)
		{
			isNowHiting = true;
			StartCoroutine(HitAction());
		}
	}

	private IEnumerator HitAction()
	{
		ArrayList shaderOrigne = new ArrayList();
		for(int a = 0; a < myRenderers.Length; a ++)
		{
			foreach(Material mat in myRenderers[a].materials)
			{
				shaderOrigne.Add(mat.shader.name);
				mat.shader = Shader.Find("Mobile/Particles/Additive");
			}
		}
		
		yield return new WaitForSeconds(0.1f);
		
		int runnum = 0;
		for(int a = 0; a < myRenderers.Length; a ++)
		{
			foreach(Material mat in myRenderers[a].materials)
			{
				mat.shader = Shader.Find(shaderOrigne[runnum] as string);
				runnum ++;
			}
		}
		// Waits half of clip 17's length minus the 0.1 s flash; a 1.0 s clip gives 0.4 s.
		yield return new WaitForSeconds(animations[17].length * 0.5f - 0.1f);

		// Death is handled here rather than in ImHit, and the flag stays set after death, so later
		// hits start no new flash.
		if(!isLive)ImDie();
		else
		{
			isNowHiting = false;
		}
		yield return null;
	}

	private void ImDie()
	{
		bool blood = true;

		// Every coroutine stops, including buff counters and the provoke loop, which is why each
		// buff effect is hidden by hand below.
		StopAllCoroutines();
		myHP_Slider.gameObject.SetActive(false);
		fastShotCount = 0;
		isNowFastShot = false;
		isNowDash = false;

		nvAgent.speed = 0;
		nvAgent.radius = 0;
		nvAgent.angularSpeed = 0;

		nowHP = 0;
		myAnimation["Die"].speed = 2;

		AniChange(16, 0.2f);
		myFearFace.SetActive(true);

		if(blood)
		{
			// Random.Range with int bounds excludes the maximum, so this picks blood sprite 0 or
			// 1.
			myShadow.GetComponent<SpriteRenderer>().sprite = Single.Instance.gameManager.bloods[Random.Range(0, 2)];
			myShadow.transform.localScale = new Vector3(2, 2, 1);
		}
		else
		{
			myShadow.transform.localScale = new Vector3(2, 2, 1);
			myShadow.GetComponent<SpriteRenderer>().sprite = Single.Instance.gameManager.bloods[Random.Range(2, 4)];
		}

		myShadow.transform.localPosition = new Vector3(0, 0, 0.7f);

		shieldEff.SetActive(false);
		dashConEff.SetActive(false);
		speedUpConEff[0].SetActive(false);
		speedUpConEff[1].SetActive(false);
		attackUpConEff.SetActive(false);

		if(lineEff_BurnningLight != null)lineEff_BurnningLight.DeActive();
		infoUIObj.transform.localPosition = new Vector3(0.29f, 0, 0.46f);

		// A death in defense mode while isNowTry is set costs 150 from column 3, floored at 0, and
		// the row is saved at once.
		if(Single.Instance.defense_BattleManager.isNowTry)
		{
			Single.Instance.gameManager.slaveStateData[myMecenaryNum][3] -= 150;
			if(Single.Instance.gameManager.slaveStateData[myMecenaryNum][3] < 0)Single.Instance.gameManager.slaveStateData[myMecenaryNum][3] = 0;
		}

		Single.Instance.gameManager.SlaveStateDataSave(myMecenaryNum, Single.Instance.gameManager.slaveStateData[myMecenaryNum]);
		Single.Instance.defense_BattleManager.MercenaryAllDieCheck();

		//부 활 에 대 한  체 크 
		//===============================
		if(isHaveRivivalRing)
		{
			// The revival timer starts after StopAllCoroutines, so it survives it, and it is used
			// at most once until RivivalCoolCount turns it back on.
			if(isNowRivival)
			{
				StartCoroutine(RivivalCount());
			}
		}
		//===============================
	}

	/// <summary>
	/// After 10 s the defense manager is asked to revive this unit where it died.
	/// </summary>
	private IEnumerator RivivalCount()
	{
		isNowRivival = false;

		yield return new WaitForSeconds(10);
		Single.Instance.defense_BattleManager.MercenaryRevivalCall(myMecenaryNum, transform.position);
		yield return null;
	}

	/// <summary>
	/// Blocks revival for 300 s, after which a revival is allowed again.
	/// </summary>
	public void RivivalCoolCountCall()
	{
		isNowRivival = false;
		StartCoroutine(RivivalCoolCount());
	}
	private IEnumerator RivivalCoolCount()
	{
		yield return new WaitForSeconds(300);
		isNowRivival = true;
		yield return null;
	}

	/// <summary>
	/// Puts back the weapon's base search range, using the same table rows as BattleInfoIni.
	/// </summary>
	public void SearchRangeIni()
	{
		switch(myWeaponType)
		{
		case WeaponType.meleeWeapon_right: searchRange = Single.Instance.gameData.baseSearchRange[0]; break;
		case WeaponType.meleeWeapon_both: searchRange = Single.Instance.gameData.baseSearchRange[1]; break;
		case WeaponType.meleeWeapon_twoHand: searchRange = Single.Instance.gameData.baseSearchRange[3]; break;
		case WeaponType.crossbow: searchRange = Single.Instance.gameData.baseSearchRange[4]; break;
		case WeaponType.staff: searchRange = Single.Instance.gameData.baseSearchRange[4]; break;
		}
	}

	/// <summary>
	/// Calls GetTarget every 0.5 s; GetTarget stops this loop once it finds a target.
	/// </summary>
	private IEnumerator DefenseTargetSearch()
	{
		while(true)
		{
			GetTarget();
			yield return new WaitForSeconds(0.5f);
		}
	}

	private void GetTarget()
	{
		// The target found, or null; plunder mode searches without a range, and defense mode
		// searches within searchRange.
		NPCAction target = null;
		
		switch(nowBattleType)
		{
		case 0: target = Single.Instance.plunder_BattleManager.NearNPC(tr.position); break;
		case 1: target = Single.Instance.defense_BattleManager.NearNPC(tr.position, searchRange); break;
		}
		
		// Finding a target stops the defense search and hold-walk loops and starts the chase.
		if(target != null)
		{
			myTarget = target;

			if(nowBattleType == 1)
			{
				if(Coru_DTargetSearch != null)
				{
					StopCoroutine(Coru_DTargetSearch);
					Coru_DTargetSearch = null;
				}
				if(Coru_HoldPosCheck != null)
				{
					StopCoroutine(Coru_HoldPosCheck);
					Coru_HoldPosCheck = null;
				}
				// After a target is found, the range stays at 12 until SearchRangeIni resets it.
				searchRange = 12;
			}

			Coru_Trail = TrailTarget();
			StartCoroutine(Coru_Trail);
		}
		else 
		{
			// In plunder mode, finding no target ends the battle.
			if(nowBattleType == 0)
			{
				AniChange(0, 0.2f);
				nvAgent.speed = 0;
				Single.Instance.gameManager.BattleEnd();
			}
			else if(nowBattleType == 1)
			{
				// Each failed defense search widens the range by 0.2, so going from 8 to 12 takes
				// 20 searches, about 10 s.
				if(searchRange < 12) 
				{
					searchRange += 0.2f;
				}

				// If the unit is not already at its hold point, it walks back there.
				if(!isHoldPos && Coru_HoldPosCheck == null)
				{
					Coru_HoldPosCheck = HoldPosCheck();
					StartCoroutine(Coru_HoldPosCheck);
				}
			}
		}
	}

	private IEnumerator HoldPosCheck()
	{
		// A small stopping distance of 0.8 lets the agent get inside the 1-unit arrival check
		// below.
		nvAgent.stoppingDistance = 0.8f;
		nvAgent.destination = myHoldPos;
		float first_distance = Vector3.Distance(tr.position, myHoldPos);
		// The walk clip is played only when the unit starts more than one unit away.
		if(first_distance > 1)AniChange(2, 0.2f);
		while(true)
		{
			yield return new WaitForSeconds(0.4f);
			float now_distance = Vector3.Distance(tr.position, myHoldPos);
			// On arrival it goes idle, marks itself as holding and sets the chase stopping
			// distance back.
			if(now_distance < 1)
			{
				AniChange(0, 0.2f);
				isHoldPos = true;
				nvAgent.stoppingDistance = trailDistance - 0.2f;
				Coru_HoldPosCheck = null;
				yield break;
			}
		}
	}

	private IEnumerator TrailTarget()
	{
		AniChange(2, 0.2f);
		/* 거 리  체 크 */
		/* 공 격  실 행 */
		isHoldPos = false;
		// The stopping distance is reset in case a hold-walk had lowered it.
		nvAgent.stoppingDistance = trailDistance - 0.2f;
		/* 대 시  체 크 */
		//================================
		if(isDash)
		{
			// Random.Range(1, 101) returns 1 to 100, so a rate of 100 always dashes and a rate of
			// 0 never does.
			int dash_roll = Random.Range(1, 101);
			if(dash_roll > 100 - dashRateAddNum)
			{
				dashPos = myTarget.tr.position;
				float dash_distance = Vector3.Distance(tr.position, dashPos);

				// Targets three units away or closer are always chased normally; a longer dash
				// hands control to Update and ends this coroutine.
				if(dash_distance > 3)
				{
					myTrailRender.enabled = true;
					nvAgent.destination = dashPos;
					if(Coru_Trail != null)Coru_Trail = null;
					isNowDash = true;
					Single.Instance.soundManager.MeleeSkillSoundOn(23);
					yield break;
				}
			}
		}
		//================================

		while(true)
		{
			/* 어 트 렉 션  체 크  */
			//====================================
			if(!myTarget.isLive)
			{
				switch(nowBattleType)
				{
				case 0:
					Coru_Trail = null;
					GetTarget();
					yield break;
				case 1:
					Coru_DTargetSearch = DefenseTargetSearch();
					if(Coru_Trail != null)Coru_Trail = null;
					StartCoroutine(Coru_DTargetSearch);
					yield break;
				default:
					if(Coru_Trail != null)Coru_Trail = null;
					yield break;
				}
			}
			//====================================

			float distance = Vector3.Distance(tr.position, myTarget.tr.position);

			// Inside trailDistance the attack starts; otherwise the destination is refreshed every
			// 0.4 s to follow the moving target.
			if(distance < trailDistance)
			{
				if(Coru_Trail != null)Coru_Trail = null;
				AttackCall();
				yield break;
			}
			else
			{
				nvAgent.destination = myTarget.tr.position;
				yield return new WaitForSeconds(0.4f);
			}
		}
	}

	private void AttackCall()
	{
		if(!myTarget.isLive)	//예외처리
		{
			switch(nowBattleType)
			{
			case 0:
				GetTarget();
				return;
			case 1:
				Coru_DTargetSearch = DefenseTargetSearch();
				StartCoroutine(Coru_DTargetSearch);
				return;
			}
		}

		switch(myWeaponType)
		{
		case WeaponType.meleeWeapon_right: Coru_Attack = Attack_Melee_Right();  StartCoroutine(Coru_Attack); break;
		case WeaponType.meleeWeapon_both: Coru_Attack = Attack_Melee_Both();  StartCoroutine(Coru_Attack); break;
		case WeaponType.meleeWeapon_twoHand: Coru_Attack = Attack_Melee_Twohand();  StartCoroutine(Coru_Attack); break;
		case WeaponType.crossbow: Coru_Attack = Attack_Crossbow();  StartCoroutine(Coru_Attack); break;
		case WeaponType.staff: Coru_Attack = Attack_Staff();  StartCoroutine(Coru_Attack); break;
		}
	}

	private void EnemyHitCall(int damage)
	{
		// Deactivating first makes SetActive(true) below restart the effect even if it was still
		// playing.
		myHitEff.SetActive(false);
		// Class types 0 and 1 pass themselves to the target as the attacker; other classes pass
		// null.
		if(myClassType == 0 || myClassType == 1)
		{
			myTarget.HitCall(damage, this, myHitSoundType);
		}
		else
		{
			myTarget.HitCall(damage, null, myHitSoundType);
		}

		Single.Instance.defense_BattleUIManager.mercenaryTotalDamage[myMecenaryNum] += (ulong)damage;
		myHitEff.transform.position = new Vector3(myTarget.tr.position.x, myTarget.tr.position.y + 1, myTarget.tr.position.z);
		myHitEff.SetActive(true);
	}

	/// <summary>
	/// Slot 0 is checked first, so it wins when both slots are ready.
	/// </summary>
	private int SkillReadyCheckInAttack()
	{
		for(int a = 0; a < 2; a ++)
		{
			if(isSkillReady[a])return a;
		}
		return -1;
	}

	/// <summary>
	/// A loop of single swings. Before each swing it checks for a ready skill; the hit lands at
	/// half of the clip's time, and afterwards the loop looks for a new target if this one is dead,
	/// or chases again if it moved beyond attackDistance.
	/// </summary>
	private IEnumerator Attack_Melee_Right()
	{
		myAnimation["Right Punch Attack"].speed = attackSpeed;
		myAnimation["Melee Right Attack 02"].speed = attackSpeed;
		myAnimation["Melee Right Attack 03"].speed = attackSpeed;
		
		while(true)
		{
			int skill_ready_num = SkillReadyCheckInAttack();
			if(skill_ready_num > -1)
			{
				if(Coru_Attack != null)Coru_Attack = null;
				SkillStartBranch(skill_ready_num);
				yield break;
			}
			
			int anilink = Random.Range(3, 6);
			// Random.Range(3, 6) gives 3, 4 or 5, and 3 is swapped for clip 11, so the swings use
			// clips 11, 4 and 5.
			if(anilink == 3)anilink = 11;
			tr.LookAt(myTarget.tr.position);
			AniChange(anilink, 0.2f);
			
			float waitTime = animations[anilink].length / attackSpeed;
			
			yield return new WaitForSeconds(waitTime * 0.5f);
			// The dash bonus applies to one hit only; for example, nowDamage 100 with a rate of
			// 1.2 deals 220.
			if(isNowDashDamageAdd)
			{
				int dash_damage = nowDamage + (int)(nowDamage * dashDamageAddRate);
				EnemyHitCall(dash_damage);
				isNowDashDamageAdd = false;
			}
			else
			{
				EnemyHitCall(nowDamage);
			}
			// Life drain is based on plain nowDamage, even when the hit carried the dash bonus.
			if(isHaveLifeDrainRing)
			{
				LifeDrain(nowDamage);
			}
			
			yield return new WaitForSeconds(waitTime * 0.5f);
			AniChange(-1, 0.2f);

			if(!myTarget.isLive)
			{
				switch(nowBattleType)
				{
				case 0:
					if(Coru_Attack != null)Coru_Attack = null;
					GetTarget();
					yield break;
				case 1:
					Coru_DTargetSearch = DefenseTargetSearch();
					if(Coru_Attack != null)Coru_Attack = null;
					StartCoroutine(Coru_DTargetSearch);
					yield break;
				}
			}
			float distance = Vector3.Distance(tr.position, myTarget.tr.position);
			if(distance > attackDistance)
			{
				Coru_Trail = TrailTarget();
				if(Coru_Attack != null)Coru_Attack = null;
				StartCoroutine(Coru_Trail);
				yield break;
			}
		}
	}
	
	/// <summary>
	/// Same loop as the right-hand weapon, using random clips 4 to 7.
	/// </summary>
	private IEnumerator Attack_Melee_Both()
	{
		myAnimation["Melee Right Attack 02"].speed = attackSpeed;
		myAnimation["Melee Right Attack 03"].speed = attackSpeed;
		myAnimation["Left Punch Attack"].speed = attackSpeed;
		myAnimation["Melee Left Attack 01"].speed = attackSpeed;
		
		while(true)
		{
			int skill_ready_num = SkillReadyCheckInAttack();
			if(skill_ready_num > -1)
			{
				if(Coru_Attack != null)Coru_Attack = null;
				SkillStartBranch(skill_ready_num);
				yield break;
			}

			int anilink = Random.Range(4, 8);
			tr.LookAt(myTarget.tr.position);
			AniChange(anilink, 0.2f);
			
			float waitTime = animations[anilink].length / attackSpeed;
			
			yield return new WaitForSeconds(waitTime * 0.5f);
			
			if(isNowDashDamageAdd)
			{
				int dash_damage = nowDamage + (int)(nowDamage * dashDamageAddRate);
				EnemyHitCall(dash_damage);
				isNowDashDamageAdd = false;
			}
			else
			{
				EnemyHitCall(nowDamage);
			}
			if(isHaveLifeDrainRing)
			{
				LifeDrain(nowDamage);
			}
			
			yield return new WaitForSeconds(waitTime * 0.5f);
			AniChange(-1, 0.2f);

			if(!myTarget.isLive)
			{
				switch(nowBattleType)
				{
				case 0:
					if(Coru_Attack != null)Coru_Attack = null;
					GetTarget();
					yield break;
				case 1:
					Coru_DTargetSearch = DefenseTargetSearch();
					if(Coru_Attack != null)Coru_Attack = null;
					StartCoroutine(Coru_DTargetSearch);
					yield break;
				}
			}
			float distance = Vector3.Distance(tr.position, myTarget.tr.position);
			if(distance > attackDistance)
			{
				Coru_Trail = TrailTarget();
				if(Coru_Attack != null)Coru_Attack = null;
				StartCoroutine(Coru_Trail);
				yield break;
			}
		}
	}
	/// <summary>
	/// Same loop, using clip 8 or 9.
	/// </summary>
	private IEnumerator Attack_Melee_Twohand()
	{
		myAnimation["TH Sword Melee Attack 01"].speed = attackSpeed;
		myAnimation["TH Sword Melee Attack 02"].speed = attackSpeed;
		
		while(true)
		{
			int skill_ready_num = SkillReadyCheckInAttack();
			if(skill_ready_num > -1)
			{
				if(Coru_Attack != null)Coru_Attack = null;
				SkillStartBranch(skill_ready_num);
				yield break;
			}

			int anilink = Random.Range(8, 10);
			tr.LookAt(myTarget.tr.position);
			AniChange(anilink, 0.2f);
			
			float waitTime = animations[anilink].length / attackSpeed;
			
			yield return new WaitForSeconds(waitTime * 0.5f);
			
			if(isNowDashDamageAdd)
			{
				int dash_damage = nowDamage + (int)(nowDamage * dashDamageAddRate);
				EnemyHitCall(dash_damage);
				isNowDashDamageAdd = false;
			}
			else
			{
				EnemyHitCall(nowDamage);
			}
			if(isHaveLifeDrainRing)
			{
				LifeDrain(nowDamage);
			}
			
			yield return new WaitForSeconds(waitTime * 0.5f);
			AniChange(-1, 0.2f);

			if(!myTarget.isLive)
			{
				switch(nowBattleType)
				{
				case 0:
					if(Coru_Attack != null)Coru_Attack = null;
					GetTarget();
					yield break;
				case 1:
					Coru_DTargetSearch = DefenseTargetSearch();
					if(Coru_Attack != null)Coru_Attack = null;
					StartCoroutine(Coru_DTargetSearch);
					yield break;
				}
			}
			float distance = Vector3.Distance(tr.position, myTarget.tr.position);
			if(distance > attackDistance)
			{
				Coru_Trail = TrailTarget();
				if(Coru_Attack != null)Coru_Attack = null;
				StartCoroutine(Coru_Trail);
				yield break;
			}
		}
	}
	private IEnumerator Attack_Crossbow()
	{
		float waitTime = 0;

		// waitTime is computed once, before the loop, so speed buffs that change during the loop
		// do not affect its timing.
		switch(myWeaponTypeNum)
		{
		case 22: 
			myAnimation["Crossbow Attack"].speed = attackSpeed;		//10
			waitTime = animations[10].length / attackSpeed;
			break;
		case 23: 
			// Longbow clips play 1.4 times faster, but the wait still divides by attackSpeed
			// alone: a 1.4 s clip at speed 1 plays in 1.0 s while each shot cycle waits 0.35 × 1.4
			// plus 0.75 × 1.4, which is 1.54 s.
			myAnimation["Longbow Shoot Attack 01"].speed = attackSpeed * 1.4f;	//25
			waitTime = animations[25].length / attackSpeed;
			break;
		}

		
		while(true)
		{
			int skill_ready_num = SkillReadyCheckInAttack();
			if(skill_ready_num > -1)
			{
				if(Coru_Attack != null)Coru_Attack = null;
				SkillStartBranch(skill_ready_num);
				yield break;
			}

			tr.LookAt(myTarget.tr.position);
			switch(myWeaponTypeNum)
			{
			case 22: AniChange(10, 0.2f); break;
			case 23: AniChange(25, 0.2f); break;
			}

			yield return new WaitForSeconds(waitTime * 0.35f);

			BulletFire(nowDamage);
			if(isHaveLifeDrainRing)
			{
				LifeDrain(nowDamage);
			}

			yield return new WaitForSeconds(waitTime * 0.75f);
			
			AniChange(-1, 0.2f);

			if(!myTarget.isLive)
			{
				switch(nowBattleType)
				{
				case 0:
					if(Coru_Attack != null)Coru_Attack = null;
					GetTarget();
					yield break;
				case 1:
					Coru_DTargetSearch = DefenseTargetSearch();
					if(Coru_Attack != null)Coru_Attack = null;
					StartCoroutine(Coru_DTargetSearch);
					yield break;
				}
			}
			float distance = Vector3.Distance(tr.position, myTarget.tr.position);
			if(distance > attackDistance)
			{
				Coru_Trail = TrailTarget();
				if(Coru_Attack != null)Coru_Attack = null;
				StartCoroutine(Coru_Trail);
				yield break;
			}
		}
	}
	/// <summary>
	/// Same loop as the melee weapons, using random clips 13 to 15 and firing a bullet instead of a
	/// direct hit.
	/// </summary>
	private IEnumerator Attack_Staff()
	{
		myAnimation["Fly Melee Right Attack 01"].speed = attackSpeed;
		myAnimation["Fly Melee Right Attack 02"].speed = attackSpeed;
		myAnimation["Fly Melee Right Attack 03"].speed = attackSpeed;
		
		while(true)
		{
			int skill_ready_num = SkillReadyCheckInAttack();
			if(skill_ready_num > -1)
			{
				if(Coru_Attack != null)Coru_Attack = null;
				SkillStartBranch(skill_ready_num);
				yield break;
			}
			
			int anilink = Random.Range(13, 16);
			tr.LookAt(myTarget.tr.position);
			AniChange(anilink, 0.2f);
			
			float waitTime = animations[anilink].length / attackSpeed;
			
			yield return new WaitForSeconds(waitTime * 0.5f);

			BulletFire(nowDamage);
			if(isHaveLifeDrainRing)
			{
				LifeDrain(nowDamage);
			}

			yield return new WaitForSeconds(waitTime * 0.5f);
			AniChange(-1, 0.2f);

			if(!myTarget.isLive)
			{
				switch(nowBattleType)
				{
				case 0:
					if(Coru_Attack != null)Coru_Attack = null;
					GetTarget();
					yield break;
				case 1:
					Coru_DTargetSearch = DefenseTargetSearch();
					if(Coru_Attack != null)Coru_Attack = null;
					StartCoroutine(Coru_DTargetSearch);
					yield break;
				}
			}
			float distance = Vector3.Distance(tr.position, myTarget.tr.position);
			if(distance > attackDistance)
			{
				Coru_Trail = TrailTarget();
				if(Coru_Attack != null)Coru_Attack = null;
				StartCoroutine(Coru_Trail);
				yield break;
			}
		}
	}

	private void BulletFire(int damage)
	{
		// Damage is counted when the bullet is fired, not when it lands.
		Single.Instance.defense_BattleUIManager.mercenaryTotalDamage[myMecenaryNum] += (ulong)damage;
		myBulletActions[nowUseBullet].gameObject.SetActive(true);
		myBulletActions[nowUseBullet].FireSetup(myTarget.gameObject, myFirePos.position, damage, 2);
		nowUseBullet ++;
		if(nowUseBullet >= 2)nowUseBullet = 0;
	}

	private IEnumerator HitDelayCall(int aninum, float speed)
	{
		yield return null;
	}

	private IEnumerator DelayAction()
	{
		yield return new WaitForSeconds(5);
		yield return null;
	}

	/// <summary>
	/// Freezes the unit: stops its animation, every coroutine and the nav agent.
	/// </summary>
	public void ActionStop()
	{
		AniChange(-1, 0.2f);
		StopAllCoroutines();
		nvAgent.Stop();
	}

	/// <summary>
	/// Grants the shield, then starts the recharge timer.
	/// </summary>
	private void ShieldRingUse()
	{
		ShiedlPush(shieldRingCount);
		StartCoroutine(ShieldRingCounting());
	}

	private IEnumerator ShieldRingCounting()
	{
		isHaveShieldRing = false;
		bool is_go = true;
		// The ring stays disabled for 60 steps of 5 s, 300 s in total, and is then re-armed.
		int count = 60;

		while(is_go)
		{
			yield return new WaitForSeconds(5);
			count --;
			if(count <= 0)
			{
				is_go = false;
			}
		}

		isHaveShieldRing = true;

		yield return null;
	}

	/// <summary>
	/// If a shield is already up, the new seconds are added to the remaining ones: 3 left plus 5
	/// gives 8.
	/// </summary>
	public void ShiedlPush(int shield_count)
	{
		if(isNowShield)
		{
			shieldCount += shield_count;
			return;
		}

		ShieldStart(shield_count);
	}

	/// <summary>
	/// Overwrites the remaining count and starts a counter only when none is running.
	/// </summary>
	public void ShieldStart(int shield_count)
	{
		isNowShield = true;
		shieldCount = shield_count;

		shieldEff.SetActive(true);
		shieldEffPS.Play();

		if(Coru_ShieldContinueCount == null)
		{
			Coru_ShieldContinueCount = ShieldContinueCount();
			StartCoroutine(Coru_ShieldContinueCount);
		}
	}

	/// <summary>
	/// Takes one second off per tick and clears the shield and its effect at zero.
	/// </summary>
	private IEnumerator ShieldContinueCount()
	{
		bool is_go = true;

		while(is_go)
		{
			yield return new WaitForSeconds(1.0f);
			shieldCount -- ;
			if(shieldCount <= 0)
			{
				isNowShield = false; shieldEff.SetActive(false); is_go = false;
			}

		}

		Coru_ShieldContinueCount = null;
		yield return null;
	}

	/// <summary>
	/// Ranged units ignore this buff. While it is running, a new call only resets the remaining
	/// time, so the saved dash settings stay the unit's own originals.
	/// </summary>
	public void DashConStart(int dash_con_count)
	{
		if(myWeaponType == WeaponType.crossbow || myWeaponType == WeaponType.staff)
		{
			return;
		}

		if(dashConCount > 0)
		{
			dashConCount = dash_con_count;
			return;
		}



		dashConCount = dash_con_count;

		ago_dash = isDash;
		ago_dashAddNum = dashRateAddNum;

		// Forcing the rate to 100 makes every TrailTarget roll a dash for targets more than three
		// units away.
		dashRateAddNum = 100;
		isDash = true;


		dashConEff.SetActive(true);
		dashConEffPS.Play();

		if(Coru_DashConCount == null)
		{
			Coru_DashConCount = DashConCount();
			StartCoroutine(Coru_DashConCount);
		}
	}
	/// <summary>
	/// Puts back the saved dash flag and rate when the count runs out.
	/// </summary>
	private IEnumerator DashConCount()
	{
		bool is_go = true;
		
		while(is_go)
		{
			yield return new WaitForSeconds(1.0f);
			dashConCount -- ;
			if(dashConCount <= 0)
			{
				isDash = ago_dash;
				dashRateAddNum = ago_dashAddNum;
				dashConEff.SetActive(false);
				is_go = false;
			}
			
		}
		
		Coru_DashConCount = null;
		yield return null;
	}

	/// <summary>
	/// A new call while active refreshes the duration but adds speed only once, +0.75.
	/// </summary>
	public void SpeedUpConStart(int speed_up_count)
	{
		speedUpcount = speed_up_count;

		if(isNowSpeedUpBuff)return;

		sUpAddSpeed = 0.75f;
		attackSpeed += sUpAddSpeed;
		isNowSpeedUpBuff = true;

		for(int a = 0; a < 2; a++)
		{
			speedUpConEff[a].SetActive(true);
			speedUpConEffPS[a].Play();
		}

		if(Coru_SpeedUpConCount == null)
		{
			Coru_SpeedUpConCount = SpeedUpConCount();
			StartCoroutine(Coru_SpeedUpConCount);
		}
	}

	/// <summary>
	/// Takes back the stored speed and hides both hand effects at zero.
	/// </summary>
	private IEnumerator SpeedUpConCount()
	{
		bool is_go = true;
		
		while(is_go)
		{
			yield return new WaitForSeconds(1.0f);
			speedUpcount -- ;
			if(speedUpcount <= 0)
			{
				attackSpeed -= sUpAddSpeed;
				for(int a = 0; a < 2; a++)
				{
					speedUpConEff[a].SetActive(false);
				}
				isNowSpeedUpBuff = false;
				is_go = false;
			}
			
		}
		
		Coru_SpeedUpConCount = null;
		yield return null;
	}

	/// <summary>
	/// A new call while active refreshes the duration only. The bonus equals the base damage from
	/// column 0, so 120 becomes 240.
	/// </summary>
	public void AttackUpConStart(int attack_up_count)
	{
		attackUpCount = attack_up_count;

		if(isNowAttackUpBuff)return;

		addAttackValue = Single.Instance.gameManager.slaveBattleData[myMecenaryNum][0];
		nowDamage += addAttackValue;
		isNowAttackUpBuff = true;
		attackUpConEff.SetActive(true);
		attackUpConEffPS.Play();

		if(Coru_AttackUpConCount == null)
		{
			Coru_AttackUpConCount = AttackUpConCount();
			StartCoroutine(Coru_AttackUpConCount);
		}
	}

	/// <summary>
	/// Takes back the stored bonus and hides the effect at zero.
	/// </summary>
	private IEnumerator AttackUpConCount()
	{
		bool is_go = true;
		
		while(is_go)
		{
			yield return new WaitForSeconds(1.0f);
			attackUpCount -- ;
			if(attackUpCount <= 0)
			{
				nowDamage -= addAttackValue;
				attackUpConEff.SetActive(false);
				isNowAttackUpBuff = false;
				is_go = false;
			}
			
		}
		
		Coru_AttackUpConCount = null;
		yield return null;
	}

	/// <summary>
	/// Ignored while a bubble is already showing; each bubble lasts 2.5 s.
	/// </summary>
	public void MeaninglessCall(int talk_num)
	{
		if(isNowFrameTalking)return;
		isNowFrameTalking = true;

		if(Coru_FrameTalking != null)
		{
			StopCoroutine(Coru_FrameTalking);
			Coru_FrameTalking = null;
		}
		Coru_FrameTalking = FrameTalking(talk_num);
		StartCoroutine(Coru_FrameTalking);
	}

	/// <summary>
	/// Talk text comes from the table for the current language, indexed by talk_num.
	/// </summary>
	private IEnumerator FrameTalking(int talk_num)
	{
		talkFrameSprite.SetActive(true);
		talkFrameLabel.text = Single.Instance.textData.passerbyMeaninglessTalk[(int)Single.Instance.gameManager.nowLanguageType][talk_num];
		yield return new WaitForSeconds(2.5f);
		talkFrameSprite.SetActive(false);
		isNowFrameTalking = false;
		Coru_FrameTalking = null;
		yield return null;
	}

	/// <summary>
	/// Sets the slider to the HP fraction, 0 to 1.
	/// </summary>
	private void HPBarRenew()
	{
		myHP_Slider.value = (float)nowHP / (float)maxHP;
	}

	/* 가 호  루 틴 */
	//===============================================
	public void MoveToLand(Vector3 go_pos)
	{
		// Moves the hold point and restarts the walk there, replacing any walk already running.
		myHoldPos = go_pos;
		if(Coru_HoldPosCheck != null)
		{
			StopCoroutine(Coru_HoldPosCheck);
			Coru_HoldPosCheck = null;
		}
		Coru_HoldPosCheck = HoldPosCheck();
		StartCoroutine(Coru_HoldPosCheck);
	}
	//===============================================

	//UI 및 표시 관련
	//===============================================
	public void MyLevelColorCahnge(int color_type)
	{
		// Type 0 restores the grade colour at size 12; type 1 gives orange and type 2 green, both
		// at size 16.
		switch(color_type)
		{
		case 0:
			myLevel_Label.color = Single.Instance.gameData.gradeColor[Single.Instance.gameManager.slaveStateData[myMecenaryNum][0]];
			myLevel_Label.fontSize = 12;
			break;
		case 1:
			myLevel_Label.color = new Color(1f, 0.51f, 0.0f);
			myLevel_Label.fontSize = 16;
			break;
		case 2:
			myLevel_Label.color = new Color(0.0f, 1f, 0.0f);
			myLevel_Label.fontSize = 16;
			break;
		}
	}

	/// <summary>
	/// Replaces the level text with a raw number; MyLevelOutput writes the level back.
	/// </summary>
	public void MyLevelBattleInfoOutput(ulong battle_value)
	{
		myLevel_Label.text = battle_value.ToString();
	}

	/// <summary>
	/// Same level formula as MeSetup: column 1 plus column 16.
	/// </summary>
	public void MyLevelOutput()
	{
		myLevel_Label.text = "LV " + (Single.Instance.gameManager.slaveStateData[myMecenaryNum][1] + Single.Instance.gameManager.slaveStateData[myMecenaryNum][16]).ToString();
	}
	
	//===============================================

	//아 이 템  효 과
	/* 도 발  반 지  */
	//===============================================
	private IEnumerator AroundProvoke()
	{
		// Every 5 s while the unit is alive, it asks the defense manager to provoke around this
		// unit's position.
		bool is_go = true;
		while(is_go)
		{
			yield return new WaitForSeconds(5);
			if(isLive)
			{
				Single.Instance.defense_BattleManager.AroundProvoke(this, gameObject.transform.position);
			}
			else
			{
				is_go = false;
			}
		}
	}

	/// <summary>
	/// Heals a truncated fraction of the damage: 200 × 0.25 gives 50.
	/// </summary>
	private void LifeDrain(int damage)
	{
		lifeDrainEffPs.Play();
		int life_drain_point = (int)(damage * lifedrainRate);
		HPAdd(life_drain_point);
	}
	//===============================================
}
