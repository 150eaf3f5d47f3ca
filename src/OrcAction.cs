using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OrcAction : MonoBehaviour
{
	/// <summary>
	/// The declared order (0 to 4) is the index BattleInfoIni and SearchRangeIni read from the base
	/// stat tables. The weapon type also picks the loop AttackCall starts. The three melee types
	/// get a hit effect and may dash, and crossbow and staff get a two-bullet pool.
	/// </summary>
	public enum WeaponType
	{
		meleeWeapon_right,
		meleeWeapon_both,
		meleeWeapon_twoHand,
		crossbow,
		staff
	}

	/// <summary>
	/// Selects which battle manager each switch calls. A value other than 0 or 1 matches no case,
	/// so Summonning would start no targeting at all.
	/// </summary>
	public int nowBattleType = 0; // 0=플렁더    1=디펜스

	public OrcAction.WeaponType myWeaponType;

	/// <summary>
	/// Filled in Start from every child renderer. Summonning and HitAction swap all of their
	/// material shaders to an additive one and back, walking these renderers in the same order both
	/// times.
	/// </summary>
	private Renderer[] myRenderers;
	[Header("아처 및 메이지는 반드시 입력")]
	public GameObject myBulletOrigne;
	public Transform myFirePos;
	/// <summary>
	/// A two-slot pool used in rotation. nowUseBullet goes 0, 1, 0, 1, so the third shot reuses the
	/// first bullet object.
	/// </summary>
	private BulletAction[] myBulletActions;
	private int nowUseBullet;

	[Header("탱커및 밀리 반드시 입력")]
	public GameObject myHitEffOrigne;
	private GameObject myHitEff;

	public bool isLive;

	/// <summary>
	/// Start overwrites these three with components on this object, so whatever is assigned in the
	/// Inspector for them is replaced.
	/// </summary>
	public Animation myAnimation;
	public AnimationClip[] animations;
	public Transform tr;
	public UnityEngine.AI.NavMeshAgent nvAgent;
	public SpriteRenderer myShadow;

	public NPCAction myTarget_Action;
	public int myMakeNum;
	public bool isFightReady;
	/// <summary>
	/// The NPC being chased or attacked, set by GetTarget or Event_GetTarget. Each chase loop,
	/// attack loop and skill reads its isLive and tr without a null check, so a target must be set
	/// before any of them runs.
	/// </summary>
	private NPCAction myTarget;
	/// <summary>
	/// Records the last clip index AniChange crossfaded to. A stop request (-1) leaves it
	/// unchanged.
	/// </summary>
	private int nowAniClipNum;
	public int myClassType;

	/// <summary>
	/// Set by BattleInfoIni to attackDistance minus 0.1 for melee or 0.3 for ranged. A chase ends
	/// once the target is closer than this, and an attack loop only returns to chasing when the
	/// target is farther than attackDistance. The gap keeps the two from flipping back and forth at
	/// one boundary: with attackDistance 2, chasing stops under 1.9 and attacks continue up to 2.
	/// </summary>
	private float trailDistance;
	private float attackDistance;
	private float attackSpeed;
	private float moveSpeed;
	/// <summary>
	/// In defense, GetTarget widens this by 0.2 per failed search up to 12, and sets it to 12 after
	/// a hit. SearchRangeIni puts it back to the base value.
	/// </summary>
	private float searchRange;

	public UISlider myHPSlider;

	/// <summary>
	/// Handle of the repeating defense search. GetTarget stops it through this handle when it finds
	/// a target, so the handle must be set before the coroutine starts.
	/// </summary>
	private IEnumerator Coru_DTargetSearch;
	private IEnumerator Coru_HoldPosCheck;
	/// <summary>
	/// The spot the orc returns to in defense when no target is in range. It is set by
	/// SummonningCall and MoveToLand. isHoldPos is true while the orc stands there and is cleared
	/// once TrailTarget starts a chase.
	/// </summary>
	private Vector3 myHoldPos;
	private bool isHoldPos;

	/// <summary>
	/// Allows only one HitAction flash at a time. Hits that land during the flash still lower HP
	/// but do not start another flash.
	/// </summary>
	private bool isNowHiting;

	/// <summary>
	/// BattleInfoIni resets both to 1000. ImHit and HPAdd keep nowHP between 0 and maxHP, and the
	/// HP slider shows their ratio.
	/// </summary>
	public ulong maxHP;
	public ulong nowHP;

	public TrailRenderer myTrailRender; // 본 꼬랑지 트레일 렌더

	/// <summary>
	/// isDash is true only for the three melee types and allows TrailTarget to start a dash.
	/// isNowDash drives the movement in Update. dashPos is the target's position taken once when
	/// the dash starts, and it does not follow the target afterwards.
	/// </summary>
	private bool isDash;
	public bool isNowDash;
	private Vector3 dashPos;

	public TrailRenderer weaponTrailRender; // 웨폰 꼬랑지 트레일렌더

	/// <summary>
	/// Two skill slots. Zero means an empty slot, and 1 to 16 selects a branch in SkillStartBranch.
	/// Awake replaces this array, so the numbers must be written by other code after the object is
	/// created and before Start, which reads them to build the skill pools.
	/// </summary>
	public int[] mySkillNum;
	/// <summary>
	/// These four arrays are allocated in Summonning, one entry per slot. nowSkillCoolTime counts
	/// whole seconds down from maxSkillCoolTime, and isSkillReady marks a slot waiting for the
	/// attack loop to pick it up.
	/// </summary>
	private int[] mySkillCoolCheckType; // 0=딜레이 사용후 기본      1=준비시간 기본
	private int[] nowSkillCoolTime;
	private int[] maxSkillCoolTime;
	private bool[] isSkillReady;
	/// <summary>
	/// A lock shared by both cooldown timers, so only one skill runs at a time. nowReadySkill holds
	/// the slot of the skill in progress, or -1 when there is none. Skills use it to clear
	/// isSkillReady and to renew the right cooldown.
	/// </summary>
	private bool isSkillIng;
	private int nowReadySkill;

	private IEnumerator Coru_SkillProcess_1;
	private IEnumerator Coru_SkillProcess_2;
	private IEnumerator Coru_Attack;
	private IEnumerator Coru_Trail;

	/// <summary>
	/// State for DotHealCall. A new call replaces the remaining count and the per-tick value
	/// instead of adding to them.
	/// </summary>
	private int dotHealCount;
	private ulong dotHealValuePerTick;
	private IEnumerator Coru_DotHealProcessing;

	/// <summary>
	/// State for the fast shot buff. agoAttackSpeed holds the speed to restore, and isNowFastShot
	/// marks that FastShotCounting is already running.
	/// </summary>
	private int fastShotCount;
	private float agoAttackSpeed;
	private bool isNowFastShot;

	private LiveArrowAction myLiveArrowAction;

	private ParticleSystem expArrowFireEffPS;
	private Transform expArrowFireEffTR;

	private ParticleSystem shockArrowFireEffPS;
	private Transform shockArrowFireEffTR;

	/// <summary>
	/// Each pool has four objects, built only when a slot holds skill 13 or 14. The skill loops
	/// cycle the index through 0 to 3.
	/// </summary>
	private CurveBulletAction[] iceArrows;
	private CurveBulletAction[] energyBalls;

	private GameObject lineEff_BurnningLight_O;
	private LineEff_BurnningLight lineEff_BurnningLight;

	private GameObject lineEff_ChainLightning_O;
	private LineEff_MultiLine lineEff_ChainLightning;

	/// <summary>
	/// Parts of the speech bubble that Start instantiates above the orc. FrameTalking shows the
	/// sprite and label for 2.5 seconds, and the name label stays hidden.
	/// </summary>
	private GameObject talkFrameSprite;
	private UILabel talkFrameLabel;
	private UILabel talkFrameNameLabel;
	private bool isNowFrameTalking;
	private IEnumerator   Coru_FrameTalking;

	private int meaninglessTalkcount;
	private IEnumerator Coru_MoveHoldPosCheck;

	/// <summary>
	/// Used only by the event path. Event_GetTarget scans the first maxTarget entries of
	/// myNpcAction, so maxTarget must not exceed 4 and those entries must be assigned.
	/// </summary>
	public int maxTarget;
	public bool isNowEvent;
	public NPCAction[] myNpcAction = new NPCAction[4];

	private void Awake()
	{
		// Runs before Start and before any other code can set the slots, giving two empty skill
		// slots by default.
		mySkillNum = new int[2];
	}

	private void Start()
	{
		// Resets the unit's per-battle flags and skill state before any coroutine can read them.
		isNowEvent = false;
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
		// myHPSlider must be assigned. It stays hidden until defense summoning shows it, and ImDie
		// hides it again.
		myHPSlider.gameObject.SetActive(false);
		myRenderers = GetComponentsInChildren<Renderer>();
		nowAniClipNum = -1;
		isFightReady = false;
		isLive = true;
		myTarget = null;


		// The components are fetched before BattleInfoIni, which writes stoppingDistance and speed
		// to nvAgent.
		myAnimation = GetComponent<Animation>();
		tr = GetComponent<Transform>();
		nvAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();

		// Adds each shared clip under its own name so AniChange can crossfade by
		// animations[num].name. Every clip number used in this class is an index into this same
		// gameManager array, so that array's order must match those numbers.
		for (int i=0; i<Single.Instance.gameManager.orkAniClips.Length; i++)
		{
			myAnimation.AddClip(Single.Instance.gameManager.orkAniClips[i],Single.Instance.gameManager.orkAniClips[i].name);
		}
		BattleInfoIni();

		animations = Single.Instance.gameManager.orkAniClips;

		// Ranged orcs get two bullets, created at (500, 500, 500) and only moved when fired. They
		// never dash.
		if (this.myWeaponType == OrcAction.WeaponType.crossbow || this.myWeaponType == OrcAction.WeaponType.staff)
		{
			this.nowUseBullet = 0;
			this.isDash = false;
			this.myBulletActions = new BulletAction[2];
			for (int i = 0; i < 2; i++)
			{
				GameObject mybullte = UnityEngine.Object.Instantiate<GameObject>(this.myBulletOrigne, new Vector3(500f, 500f, 500f), Quaternion.identity);
				this.myBulletActions[i] = mybullte.GetComponent<BulletAction>();
				this.myBulletActions[i].MeSetup();
			}
		}
		else
		{
			this.myBulletActions = null;
		}

		// Melee orcs dash and share one hit effect, which starts inactive.
		if (this.myWeaponType == OrcAction.WeaponType.meleeWeapon_both || this.myWeaponType == OrcAction.WeaponType.meleeWeapon_right || this.myWeaponType == OrcAction.WeaponType.meleeWeapon_twoHand)
		{
			this.isDash = true;
			this.myHitEff = UnityEngine.Object.Instantiate<GameObject>(this.myHitEffOrigne, new Vector3(500f, 500f, 500f), Quaternion.identity);
			this.myHitEff.SetActive(false);

			// In camp the two-handed weapon trail starts off. Skill_WheelWind turns it on only for
			// the length of its spins.
			if (this.myWeaponType == OrcAction.WeaponType.meleeWeapon_twoHand && Single.Instance.gameManager.isNowCamp)
			{
				this.weaponTrailRender.enabled = false;
			}
		}
		else
		{
			this.myHitEff = null;
		}

		// Each of skills 10 to 16 needs its own pooled object, built only when either slot holds
		// that number. The skill coroutines use these fields without a null check, so a slot set
		// to one of these numbers after Start would have no pool.
		if (this.mySkillNum[0] == 10 || this.mySkillNum[1] == 10)
		{
			GameObject livearrow = UnityEngine.Object.Instantiate<GameObject>(Single.Instance.gameManager.liveArrow_O, new Vector3(500f, 500f, 500f), Quaternion.identity);
			this.myLiveArrowAction = livearrow.GetComponent<LiveArrowAction>();
		}
		else
		{
			this.myLiveArrowAction = null;
		}

		if (this.mySkillNum[0] == 11 || this.mySkillNum[1] == 11)
		{
			GameObject exparrow = UnityEngine.Object.Instantiate<GameObject>(Single.Instance.gameManager.expArrowFireEff_O, new Vector3(500f, 500f, 500f), Quaternion.Euler(0f, -90f, 0f));
			this.expArrowFireEffPS = exparrow.GetComponent<ParticleSystem>();
			this.expArrowFireEffTR = exparrow.GetComponent<Transform>();
		}
		else
		{
			this.expArrowFireEffPS = null;
			this.expArrowFireEffTR = null;
		}

		if (this.mySkillNum[0] == 12 || this.mySkillNum[1] == 12)
		{
			GameObject shockarrow = UnityEngine.Object.Instantiate<GameObject>(Single.Instance.gameManager.shockArrowFireEff_O, new Vector3(500f, 500f, 500f), Quaternion.Euler(0f, -90f, 0f));
			this.shockArrowFireEffPS = shockarrow.GetComponent<ParticleSystem>();
			this.shockArrowFireEffTR = shockarrow.GetComponent<Transform>();
		}
		else
		{
			this.shockArrowFireEffPS = null;
			this.shockArrowFireEffTR = null;
		}

		if (this.mySkillNum[0] == 13 || this.mySkillNum[1] == 13)
		{
			iceArrows = new CurveBulletAction[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject icearrow = UnityEngine.Object.Instantiate<GameObject>(Single.Instance.gameManager.iceArrow_O, new Vector3(500f, 500f, 500f), Quaternion.identity);
				this.iceArrows[i] = icearrow.GetComponent<CurveBulletAction>();
			}
		}
		else
		{
			iceArrows = null;
		}

		if (this.mySkillNum[0] == 14 || this.mySkillNum[1] == 14)
		{
			energyBalls = new CurveBulletAction[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject energyball = UnityEngine.Object.Instantiate<GameObject>(Single.Instance.gameManager.energyBall_O, new Vector3(500f, 500f, 500f), Quaternion.identity);
				this.energyBalls[i] = energyball.GetComponent<CurveBulletAction>();
			}
		}
		else
		{
			energyBalls = null;
		}

		if (this.mySkillNum[0] == 15 || this.mySkillNum[1] == 15)
		{
			lineEff_BurnningLight_O = Object.Instantiate( Single.Instance.gameManager.burnningLight_O , new Vector3(500f, 500f, 500f), Quaternion.identity );
			lineEff_BurnningLight = lineEff_BurnningLight_O.GetComponent<LineEff_BurnningLight>();
		}
		else
		{
			lineEff_BurnningLight_O = null;
			this.lineEff_BurnningLight = null;
		}

		if (this.mySkillNum[0] == 16 || this.mySkillNum[1] == 16)
		{
			lineEff_ChainLightning_O = Object.Instantiate( Single.Instance.gameManager.chainLightning_O , new Vector3(500f, 500f, 500f), Quaternion.identity );
			lineEff_ChainLightning = lineEff_ChainLightning_O.GetComponent<LineEff_MultiLine>();
		}
		else
		{
			lineEff_ChainLightning_O = null;
			this.lineEff_ChainLightning = null;
		}

		GameObject now_talkframe_O;
		// The bubble becomes a child of the orc, one unit up. The lookups by path work because
		// Unity names an instantiated copy after its prefab plus "(Clone)", so the prefab's name
		// must stay UI_TalkFrame and its children Sprite, Sprite/Label and Name_Label.
		now_talkframe_O = Object.Instantiate(  Single.Instance.gameManager.talkFrameOrg , tr );
		now_talkframe_O.transform.localPosition = new Vector3( 0f , 1f , 0f );

		talkFrameSprite = tr.Find("UI_TalkFrame(Clone)/Sprite").gameObject;
		talkFrameLabel = (tr.Find("UI_TalkFrame(Clone)/Sprite/Label")).gameObject.GetComponent<UILabel>();
		talkFrameNameLabel = (tr.Find("UI_TalkFrame(Clone)/Name_Label")).gameObject.GetComponent<UILabel>();

		talkFrameNameLabel.gameObject.SetActive(false);
		talkFrameSprite.SetActive(false);

		// Starts the idle crossfade. The orc stands until SummonningCall begins the fight.
		AniChange(   0 , 0.2f    );
	}

	private void Update()
	{
		// Update only moves a dash in progress. Normal walking is left to the NavMeshAgent.
		if (this.isNowDash)
		{
			// Dashes move at 20 units per second, ignoring the agent, and stop on the dash point (at
			// 30 fps a step of 0.67 units could jump back and forth over it and never come within
			// the 0.3 units that declare arrival). The attack then starts from that point.
			this.tr.position += (this.dashPos - this.tr.position).normalized * Mathf.Min(Time.deltaTime * 20f, Vector3.Distance(this.dashPos, this.tr.position));
			this.tr.LookAt(this.dashPos);
			float distance = Vector3.Distance(this.dashPos, this.tr.position);
			// On arrival the trail is hidden and the attack starts from this point. isNowEvent
			// routes to the event attack, which deals no skill checks.
			if (distance < 0.3f)
			{
				this.myTrailRender.enabled = false;
				this.isNowDash = false;
				if (this.isNowEvent)
				{
					this.Event_AttackCall();
				}
				else
				{
					this.AttackCall();
				}
			}
		}
	}

	/// <summary>
	/// Restores the slot to its full cooldown. SkillCoolTimeCheckStart will then count it down
	/// again.
	/// </summary>
	private void SkillCoolTimeRenew(int skill_num)
	{
		this.nowSkillCoolTime[skill_num] = this.maxSkillCoolTime[skill_num];
	}

	/// <summary>
	/// Releases the skill lock and restarts each timer whose handle is null and whose slot holds a
	/// skill. SkillStartBranch nulls both handles, so after a skill both timers restart, and a
	/// slot's remaining count carries over from where it stopped.
	/// </summary>
	private void SkillCoolTimeCheckStart()
	{
		this.isSkillIng = false;
		this.nowReadySkill = -1;
		if (this.Coru_SkillProcess_1 == null && this.mySkillNum[0] > 0)
		{
			this.Coru_SkillProcess_1 = this.SkillCoollProcessing_1();
			StartCoroutine(this.Coru_SkillProcess_1);
		}
		if (this.Coru_SkillProcess_2 == null && this.mySkillNum[1] > 0)
		{
			this.Coru_SkillProcess_2 = this.SkillCoollProcessing_2();
			StartCoroutine(this.Coru_SkillProcess_2);
		}
	}

	/// <summary>
	/// Decrements before waiting, so a cooldown of N fires after N-1 seconds. For example 5 becomes
	/// 4 at once, then 3, 2, 1 and 0 one second apart, firing four seconds in. While the other slot
	/// holds the lock, the count keeps falling below zero and the check repeats each second. Type 0
	/// casts at once and type 1 sets isSkillReady for the attack loop. The loop then exits, but the
	/// handle stays set until SkillStartBranch clears it.
	/// </summary>
	private IEnumerator SkillCoollProcessing_1()
	{
		for (;;)
		{
			this.nowSkillCoolTime[0]--;
			if (this.nowSkillCoolTime[0] <= 0 && this.isSkillIng == false)
			{
				this.isSkillIng = true;
				this.nowReadySkill = 0;
				this.nowSkillCoolTime[0] = 0;
				switch (this.mySkillCoolCheckType[0])
				{
					case 0:
						this.SkillStartBranch(0);
						break;
					case 1:
						this.isSkillReady[0] = true;
						break;
				}
				break;
			}
			yield return new WaitForSeconds(1f);
		}
		yield break;
	}

	/// <summary>
	/// The same countdown as the first timer, for slot 1. Both timers share the isSkillIng lock, so
	/// whichever reaches zero first takes it.
	/// </summary>
	private IEnumerator SkillCoollProcessing_2()
	{
		for (;;)
		{
			this.nowSkillCoolTime[1]--;
			if (this.nowSkillCoolTime[1] <= 0 && this.isSkillIng == false)
			{
				this.isSkillIng = true;
				this.nowReadySkill = 1;
				this.nowSkillCoolTime[1] = 0;
				switch (this.mySkillCoolCheckType[1])
				{
					case 0:
						this.SkillStartBranch(1);
						break;
					case 1:
						this.isSkillReady[1] = true;
						break;
				}
				break;
			}
			yield return new WaitForSeconds(1f);
		}
		yield break;
	}


	/// <summary>
	/// Stops both timers and nulls their handles so each can be restarted cleanly once the skill
	/// ends. The timers are stopped before the skill starts, so neither can fire a second skill
	/// during the cast. Heals 1 to 4 start synchronously and the others run as coroutines. A number
	/// outside 1 to 16 matches no case and starts nothing.
	/// </summary>
	private void SkillStartBranch(int myskill_num)
	{

		if (this.Coru_SkillProcess_1 != null)
		{
			base.StopCoroutine(this.Coru_SkillProcess_1);
			this.Coru_SkillProcess_1 = null;
		}
		if (this.Coru_SkillProcess_2 != null)
		{
			base.StopCoroutine(this.Coru_SkillProcess_2);
			this.Coru_SkillProcess_2 = null;
		}

		switch (this.mySkillNum[myskill_num])
		{
			case 1: // 힐1
				this.Skill_NormalHeal_Start(0);
				break;
			case 2: // 힐2
				this.Skill_NormalHeal_Start(1);
				break;
			case 3: // 힐3
				this.Skill_NormalHeal_Start(2);
				break;
			case 4: // 힐4
				this.Skill_NormalHeal_Start(3);
				break;
			case 5: // 휠윈드
				StartCoroutine(this.Skill_WheelWind() );
				return;
			case 6: // 워스톰프
				StartCoroutine(this.Sklill_WarStomp() );
				break;
			case 7: // 베놈어텍
				StartCoroutine(this.Sklill_OneMeleeAttack(7));
				break;
			case 8: // 배틀러어텍
				StartCoroutine(this.Skill_BatterAttack() );
				break;
			case 9: // 패스트샷
				StartCoroutine(this.Skill_FastShotStart() );
				break;
			case 10: // 기꾼의 선물
				StartCoroutine(this.Skill_LiveArrow() );
				break;
			case 11: // 인성폭발
				StartCoroutine(this.Skill_ExplosionArrow() );
				break;
			case 12: // 임폭탄
				StartCoroutine(this.Skill_ShockArrow() );
				break;
			case 13: // 원망의 눈물
				StartCoroutine(this.Skill_IceArrow() );
				break;
			case 14: // 고도투석
				StartCoroutine(this.Skill_EnergyBall() );
				break;
			case 15: // 념글번쩍
				StartCoroutine(this.Skill_BurnningLight() );
				break;
			case 16: // 직선번개
				StartCoroutine(this.Skill_ChainLightning() );
				break;
		}
	}

	/// <summary>
	/// Plays the cast clip and, half a second in, asks the active mode's manager for the cast
	/// effect at the orc's position. Every skill starts this in parallel with its own one-second
	/// wait.
	/// </summary>
	private IEnumerator SkillIconOutput( int skill_key )
	{
		AniChange( 18, 0.2f );
		yield return new WaitForSeconds(0.5f);

		switch (nowBattleType)
		{
			case 0: // 플렁더
				Single.Instance.plunder_BattleManager.SkillStartEffCall( this.tr.position );
				break;
			case 1: // 디펜스
				Single.Instance.defense_BattleManager.SkillStartEffCall( this.tr.position );
				break;
		}

		yield return null;
	}

	/// <summary>
	/// Ends a dash and stops the search, hold, chase and attack coroutines, clearing their handles.
	/// Cooldown timers, fast shot, dot heal and talk coroutines keep running. The heal start calls
	/// it so the orc stops fighting while it casts.
	/// </summary>
	private void MainCoruAllStop()
	{
		if (isNowDash)
		{
			isNowDash = false;
			myTrailRender.enabled = false;
		}

		if (Coru_DTargetSearch != null)
		{
			StopCoroutine(this.Coru_DTargetSearch);
			Coru_DTargetSearch = null;
		}

		if (Coru_HoldPosCheck != null)
		{
			StopCoroutine(this.Coru_HoldPosCheck);
			Coru_HoldPosCheck = null;
		}

		if (this.Coru_Trail != null)
		{
			StopCoroutine(this.Coru_Trail);
			Coru_Trail = null;
		}

		if (this.Coru_Attack != null)
		{
			StopCoroutine(this.Coru_Attack);
			Coru_Attack = null;
		}
	}

	/// <summary>
	/// Fires up to two chain casts. Each cast links the fire point to as many as four NPCs and then
	/// deals 50 to all of them at once through MultiHit. If the current target lives it comes first
	/// and three random others, excluding its number, follow. Otherwise four random NPCs are taken.
	/// A cast that finds nobody ends the skill early.
	/// </summary>
	private IEnumerator Skill_ChainLightning()
	{
		int skill_key = 15;
		this.isSkillReady[nowReadySkill] = false;

		StartCoroutine( this.SkillIconOutput( skill_key ) );
		yield return new WaitForSeconds(1f);



		//============스킬 연출========================
		bool isgo = true;
		int go_num = 0;
		while (isgo)
		{
			// Counts the targets actually found, which can be fewer than four. ActiveSetup
			// receives this count along with the transform array.
			int max_tar_num = 0;

			Transform[] tar_TRs = new Transform[ 4 ];
			ArrayList hit_list = new ArrayList();

			if ( myTarget.isLive )
			{
				NPCAction[] ran_tar = new NPCAction[3];
				int now_tar_num = myTarget.myNumber;

				switch (this.nowBattleType)
				{
					case 0: // 플렁더
						ran_tar = Single.Instance.plunder_BattleManager.GetRanTargets( 3 , true , now_tar_num );
						break;
					case 1: // 디펜스
						ran_tar = Single.Instance.defense_BattleManager.GetRanTargets( 3 , true , now_tar_num );
						break;
				}

				tar_TRs[0] = myTarget.tr;
				max_tar_num++;
				hit_list.Add( myTarget.myNumber );

				for (int i =0; i<3; i++)
				{
					if ( ran_tar[i] != null )
					{
						tar_TRs[ i+1 ] = ran_tar[i].tr;
						max_tar_num++;
						hit_list.Add( ran_tar[i].myNumber );
					}
				}
			}
			else
			{
				NPCAction[] ran_tar = new NPCAction[4];

				switch (this.nowBattleType)
				{
					case 0: // 플렁더
						ran_tar = Single.Instance.plunder_BattleManager.GetRanTargets( 4 , false , -1 );
						break;
					case 1: // 디펜스
						ran_tar = Single.Instance.defense_BattleManager.GetRanTargets( 4 , false , -1 );
						break;
				}

				for (int i=0; i<4; i++)
				{
					if ( ran_tar[i] != null )
					{
						tar_TRs[ i ] = ran_tar[i].tr;
						max_tar_num++;
						hit_list.Add( ran_tar[i].myNumber );
					}
				}
			}


			if (max_tar_num > 0)
			{
				myAnimation["Melee Right Attack 01"].speed = this.attackSpeed;
				AniChange(   23 , 0.2f    );
				this.tr.LookAt( tar_TRs[0].position );

				this.lineEff_ChainLightning_O.gameObject.SetActive(true);
				this.lineEff_ChainLightning.ActiveSetup( this.myFirePos , tar_TRs , max_tar_num);

				// Damage lands 0.2 seconds after the lightning appears. The effect then stays 0.4
				// seconds more, and a second cast follows 0.4 seconds after that.
				yield return new WaitForSeconds(0.2f);

				switch (this.nowBattleType)
				{
					case 0: // 플렁더
						Single.Instance.plunder_BattleManager.MultiHit( hit_list , 50 );
						break;
					case 1: // 디펜스
						Single.Instance.defense_BattleManager.MultiHit( hit_list , 50 , 1 );
						break;
				}

				yield return new WaitForSeconds(0.4f);
				this.lineEff_ChainLightning.DeActive();
				AniChange(   0 , 0.2f    );
				go_num++;
				if (go_num >= 2)
				{
					isgo = false;
				}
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

		// Each skill ends the same way: renew this slot's cooldown, resume targeting (a single
		// GetTarget in plunder, the repeating search in defense), then restart the timers. The
		// renew must come first because SkillCoolTimeCheckStart resets nowReadySkill to -1.
		this.SkillCoolTimeRenew( nowReadySkill );

		switch (this.nowBattleType)
		{
			case 0:
				this.GetTarget();
				break;
			case 1:
				this.Coru_DTargetSearch = this.DefenseTargetSearch();
				StartCoroutine(this.Coru_DTargetSearch);
				break;
		}

		this.SkillCoolTimeCheckStart();

		yield break;
	}

	/// <summary>
	/// Holds a beam on one target, dealing 50 every 0.3 seconds for up to 16 ticks, about 4.8
	/// seconds. When a tick kills the target, the beam jumps to the manager's next target, and the
	/// skill stops early if there is none.
	/// </summary>
	private IEnumerator Skill_BurnningLight()
	{
		int skill_key = 15;
		this.isSkillReady[nowReadySkill] = false;

		StartCoroutine( this.SkillIconOutput( skill_key ) );
		yield return new WaitForSeconds(1f);
		//============스킬 연출========================
		myAnimation["Melee Right Attack 01"].speed = this.attackSpeed;
		AniChange(   23 , 0.2f    );
		NPCAction now_target = myTarget;

		this.lineEff_BurnningLight_O.gameObject.SetActive(true);
		this.lineEff_BurnningLight.ActiveSetup( this.myFirePos , now_target.tr );

		bool isfirst_target = true ;
		bool isgo = true;
		int con_count = 0;

		while (isgo)
		{
			tr.LookAt( now_target.tr );

			// Damage is applied before the death check, so the tick that kills a target also
			// retargets the beam in the same step.
			now_target.HitCall( 50 , null , -1 );

			if ( now_target.isLive == false )
			{
				switch (this.nowBattleType)
				{
					case 0: // 플렁더
						now_target = Single.Instance.plunder_BattleManager.GetNextTarget( now_target );
						break;
					case 1: // 디펜스
						now_target = Single.Instance.defense_BattleManager.GetNextTarget( now_target );
						break;
				}

				if (now_target == null)
				{
					isgo = false;
				}
				else
				{
					tr.LookAt( now_target.tr );
					this.lineEff_BurnningLight.TargetChange( now_target.tr );
				}
			}

			con_count++;

			if (con_count >= 16)
			{
				isgo = false;
			}

			yield return new WaitForSeconds(0.3f);
		}

		this.lineEff_BurnningLight.DeActive();

		this.SkillCoolTimeRenew( nowReadySkill );

		switch (this.nowBattleType)
		{
			case 0:
				this.GetTarget();
				break;
			case 1:
				this.Coru_DTargetSearch = this.DefenseTargetSearch();
				StartCoroutine(this.Coru_DTargetSearch);
				break;
		}

		this.SkillCoolTimeCheckStart();

		yield break;
	}

	/// <summary>
	/// Fires up to four energy balls 0.2 seconds apart. The first goes to myTarget and each later
	/// one to GetNextTarget of the previous pick. A dead pick is skipped but still uses up a turn,
	/// and a null pick ends the volley.
	/// </summary>
	private IEnumerator Skill_EnergyBall()
	{
		int skill_key = 14;
		this.isSkillReady[nowReadySkill] = false;

		StartCoroutine( this.SkillIconOutput( skill_key ) );
		yield return new WaitForSeconds(1f);
		//============스킬 연출========================

		myAnimation["Fly Cast Spell 02"].speed = this.attackSpeed;
		AniChange(   19 , 0.2f    );
		yield return new WaitForSeconds(0.2f);


		NPCAction now_target = null;

		bool isgo = true;
		int gonum = 0;
		int now_bullet_num = 0;

		while (isgo)
		{
			if (gonum == 0)
			{
				now_target = this.myTarget;
			}
			else
			{
				switch (this.nowBattleType)
				{
					case 0: // 플렁더
						now_target = Single.Instance.plunder_BattleManager.GetNextTarget( now_target ); 
						break;
					case 1: // 디펜스
						now_target = Single.Instance.defense_BattleManager.GetNextTarget( now_target );
						break;
				}
			}

			if (now_target == null)
			{
				isgo = false;
			}
			else
			{
				if (now_target.isLive)
				{
					this.energyBalls[ now_bullet_num ].gameObject.SetActive(true);
					this.energyBalls[now_bullet_num].FireSetup( now_target , this.myFirePos.position , now_bullet_num+4 , 2f , false , 20 , 1);
					now_bullet_num++;
					if (now_bullet_num >= 4)
					{
						now_bullet_num = 0;
					}
				}
			}

			gonum++;

			if (gonum >= 4)
			{
				isgo = false;
			}

			yield return new WaitForSeconds(0.2f);
		}

		this.SkillCoolTimeRenew( nowReadySkill );

		switch (this.nowBattleType)
		{
			case 0:
				this.GetTarget();
				break;
			case 1:
				this.Coru_DTargetSearch = this.DefenseTargetSearch();
				StartCoroutine(this.Coru_DTargetSearch);
				break;
		}

		this.SkillCoolTimeCheckStart();

		yield break;
	}

	/// <summary>
	/// Fires up to eight ice arrows 0.3 seconds apart, chaining targets as the energy ball does.
	/// There are only four arrow objects, so the fifth shot reuses arrow 0, the sixth arrow 1, and
	/// so on.
	/// </summary>
	private IEnumerator Skill_IceArrow()
	{
		int skill_key = 13;
		this.isSkillReady[nowReadySkill] = false;

		StartCoroutine( this.SkillIconOutput( skill_key ) );
		yield return new WaitForSeconds(1f);
		//============스킬 연출========================

		myAnimation["Melee Right Attack 01"].speed = this.attackSpeed;
		AniChange(   23 , 0.2f    );


		NPCAction now_target = null;

		bool isgo = true;
		int gonum = 0;
		int now_bullet_num = 0;

		while (isgo)
		{
			if (gonum == 0)
			{
				now_target = this.myTarget;
			}
			else
			{
				switch (this.nowBattleType)
				{
					case 0: // 플렁더
						now_target = Single.Instance.plunder_BattleManager.GetNextTarget( now_target ); 
						break;
					case 1: // 디펜스
						now_target = Single.Instance.defense_BattleManager.GetNextTarget( now_target );
						break;
				}
			}

			if (now_target == null)
			{
				isgo = false;
			}
			else
			{
				if (now_target.isLive)
				{
					this.tr.LookAt( now_target.tr.position );
					this.iceArrows[ now_bullet_num ].gameObject.SetActive(true);
					this.iceArrows[now_bullet_num].FireSetup( now_target , this.myFirePos.position , now_bullet_num , 2f , false , 20 , 1);
					now_bullet_num++;
					if (now_bullet_num >= 4)
					{
						now_bullet_num = 0;
					}
				}
			}

			gonum++;

			if (gonum >= 8)
			{
				isgo = false;
			}

			yield return new WaitForSeconds(0.3f);
		}

		this.SkillCoolTimeRenew( nowReadySkill );

		switch (this.nowBattleType)
		{
			case 0:
				this.GetTarget();
				break;
			case 1:
				this.Coru_DTargetSearch = this.DefenseTargetSearch();
				StartCoroutine(this.Coru_DTargetSearch);
				break;
		}

		this.SkillCoolTimeCheckStart();

		yield break;
	}

	private IEnumerator Skill_ShockArrow()
	{
		int skill_key = 12;
		this.isSkillReady[nowReadySkill] = false;

		StartCoroutine( this.SkillIconOutput( skill_key ) );
		yield return new WaitForSeconds(1f);
		//============스킬 연출========================

		myAnimation["Crossbow Attack"].speed = this.attackSpeed;
		tr.LookAt( myTarget.tr.position );
		AniChange(   10 , 0.2f    );
		// The wait scales with attack speed. With a 1-second clip at speed 1, the hit lands at
		// 0.35 seconds and the skill continues at 1.1 seconds. At speed 2 under fast shot those
		// become 0.175 and 0.55 seconds.
		float waitTime = this.animations[10].length / this.attackSpeed;

		yield return new WaitForSeconds(waitTime*0.35f);

		shockArrowFireEffTR.position = this.myFirePos.position;
		shockArrowFireEffTR.LookAt( myTarget.transform );
		shockArrowFireEffPS.Play();

		// Deals 30 and then applies BadStateBranch(1, 4) to the same target. The manager shows
		// this skill's effect at the target.
		myTarget.HitCall( 30 , null , 0 );
		myTarget.BadStateBranch( 1 , 4 );
		switch (this.nowBattleType)
		{
			case 0:
				Single.Instance.plunder_BattleManager.OneTargetSkillEffCall( myTarget.tr.position , skill_key );
				break;
			case 1:
				Single.Instance.defense_BattleManager.OneTargetSkillEffCall( myTarget.tr.position , skill_key );
				break;
		}

		yield return new WaitForSeconds(waitTime*0.75f);

		AniChange(   -1 , 0.2f    );

		this.SkillCoolTimeRenew( nowReadySkill );

		switch (this.nowBattleType)
		{
			case 0:
				this.GetTarget();
				break;
			case 1:
				this.Coru_DTargetSearch = this.DefenseTargetSearch();
				StartCoroutine(this.Coru_DTargetSearch);
				break;
		}

		this.SkillCoolTimeCheckStart();

		yield break;
	}

	/// <summary>
	/// Uses the crossbow shot timing, but instead of hitting one target it asks the mode's manager
	/// for a splash attack centred on the target's position. The defense call passes one extra
	/// trailing argument.
	/// </summary>
	private IEnumerator Skill_ExplosionArrow()
	{
		int skill_key = 11;
		this.isSkillReady[nowReadySkill] = false;

		StartCoroutine( this.SkillIconOutput( skill_key ) );
		yield return new WaitForSeconds(1f);
		//============스킬 연출========================

		myAnimation["Crossbow Attack"].speed = this.attackSpeed;
		tr.LookAt( myTarget.tr.position );
		AniChange(   10 , 0.2f    );
		float waitTime = this.animations[10].length / this.attackSpeed;

		yield return new WaitForSeconds(waitTime*0.35f);

		expArrowFireEffTR.position = this.myFirePos.position;
		expArrowFireEffTR.LookAt( myTarget.transform );
		expArrowFireEffPS.Play();

		switch (this.nowBattleType)
		{
			case 0:
				Single.Instance.plunder_BattleManager.PushEff_SplashAttack( myTarget.tr.position , 30 , 3f ,
					10 , -1 , -1 );
				break;
			case 1:
				Single.Instance.defense_BattleManager.PushEff_SplashAttack( myTarget.tr.position , 30 , 3f , 10 , -1 , -1 , 1);
				break;
		}
		
		yield return new WaitForSeconds(waitTime*0.75f);

		AniChange(   -1 , 0.2f    );

		this.SkillCoolTimeRenew( nowReadySkill );

		switch (this.nowBattleType)
		{
			case 0:
				this.GetTarget();
				break;
			case 1:
				this.Coru_DTargetSearch = this.DefenseTargetSearch();
				StartCoroutine(this.Coru_DTargetSearch);
				break;
		}

		this.SkillCoolTimeCheckStart();

		yield break;
	}

	/// <summary>
	/// Uses the crossbow shot timing and hands the single pooled live arrow to the target at 35
	/// percent of the clip. What the arrow does after FireSetup is left to LiveArrowAction.
	/// </summary>
	private IEnumerator Skill_LiveArrow()
	{
		int skill_key = 10;
		this.isSkillReady[nowReadySkill] = false;

		StartCoroutine( this.SkillIconOutput( skill_key ) );
		yield return new WaitForSeconds(1f);
		//============스킬 연출========================

		myAnimation["Crossbow Attack"].speed = this.attackSpeed;
		tr.LookAt( myTarget.tr.position );
		AniChange(   10 , 0.2f    );
		float waitTime = this.animations[10].length / this.attackSpeed;

		yield return new WaitForSeconds(waitTime*0.35f);



		myLiveArrowAction.gameObject.SetActive(true);
		
		myLiveArrowAction.FireSetup( myTarget , this.myFirePos.position , 20 , 1 );

		yield return new WaitForSeconds(waitTime*0.75f);

		AniChange(   -1 , 0.2f    );

		this.SkillCoolTimeRenew( nowReadySkill );

		switch (this.nowBattleType)
		{
			case 0:
				this.GetTarget();
				break;
			case 1:
				this.Coru_DTargetSearch = this.DefenseTargetSearch();
				StartCoroutine(this.Coru_DTargetSearch);
				break;
		}

		this.SkillCoolTimeCheckStart();

		yield break;
	}

	/// <summary>
	/// A buff with no attack of its own. After the one-second cast it changes attackSpeed, which
	/// later attack loops and skills read when they set clip speeds and waits.
	/// </summary>
	private IEnumerator Skill_FastShotStart()
	{
		int skill_key = 8;
		this.isSkillReady[nowReadySkill] = false;

		StartCoroutine( this.SkillIconOutput( skill_key ) );
		yield return new WaitForSeconds(1f);
		//============스킬 연출========================

		if (this.isNowFastShot == false)
		{
			this.agoAttackSpeed = this.attackSpeed;
		}
		// Fast shot doubles attackSpeed and adds 3 seconds to the remaining duration. For example,
		// 1.0 becomes 2.0, and after three one-second ticks FastShotCounting restores the saved
		// value. The counting coroutine is only started when none is running, so a recast keeps
		// the speed before the first cast and just extends the count.
		this.attackSpeed = this.agoAttackSpeed * 2f;
		this.fastShotCount += 3;
		if (this.isNowFastShot == false)
		{
			StartCoroutine( this.FastShotCounting() );
		}

		this.SkillCoolTimeRenew( nowReadySkill );

		switch (this.nowBattleType)
		{
			case 0:
				this.GetTarget();
				break;
			case 1:
				this.Coru_DTargetSearch = this.DefenseTargetSearch();
				StartCoroutine(this.Coru_DTargetSearch);
				break;
		}

		this.SkillCoolTimeCheckStart();

		yield break;
	}
	/// <summary>
	/// Ticks once a second. Each tick spends one unit of fastShotCount, and the tick that reaches
	/// zero puts back the speed saved before the first cast.
	/// </summary>
	private IEnumerator FastShotCounting()
	{
		isNowFastShot = true;
		for (;;)
		{
			yield return new WaitForSeconds(1f);
			fastShotCount--;
			if ( fastShotCount <= 0 )
			{
				this.attackSpeed = this.agoAttackSpeed;
				isNowFastShot = false;
				break;
			}
		}
		yield break;
	}

	/// <summary>
	/// Three swings at double attack speed, using clips 4 to 7 (Random.Range excludes 8). Each
	/// swing deals 30 at its halfway point. With a 1-second clip at speed 1, each swing takes 0.5
	/// seconds. The swings stop early if the target dies, and afterwards the four clip speeds go
	/// back to the current attackSpeed.
	/// </summary>
	private IEnumerator Skill_BatterAttack()
	{
		int skill_key = 8;
		this.isSkillReady[nowReadySkill] = false;

		StartCoroutine( this.SkillIconOutput( skill_key ) );
		yield return new WaitForSeconds(1f);
		//============스킬 연출========================

		float skill_atSpeed = this.attackSpeed * 2f;
		myAnimation["Melee Right Attack 02"].speed = skill_atSpeed;
		myAnimation["Melee Right Attack 03"].speed = skill_atSpeed;
		myAnimation["Left Punch Attack"].speed = skill_atSpeed;
		myAnimation["Melee Left Attack 01"].speed = skill_atSpeed;

		bool isGo = true;
		int at_count = 3;

		while (isGo)
		{
			if (myTarget.isLive)
			{
				int num = Random.Range(4 , 8);
				tr.LookAt( myTarget.tr.position );
				AniChange(   num , 0.2f    );
				float waitTime = this.animations[num].length / skill_atSpeed;

				yield return new WaitForSeconds(waitTime*0.5f);
				this.EnemyHitCall( 30 );

				switch (this.nowBattleType)
				{
					case 0:
						Single.Instance.plunder_BattleManager.OneTargetSkillEffCall( myTarget.tr.position , skill_key );
						break;
					case 1:
						Single.Instance.defense_BattleManager.OneTargetSkillEffCall( myTarget.tr.position , skill_key );
						break;
				}

				yield return new WaitForSeconds(waitTime*0.5f);
				AniChange(   -1 , 0.2f    );

				at_count--;
				if (at_count <= 0)
				{
					isGo = false;
				}
			}
			else
			{
				isGo = false;
			}
		}

		myAnimation["Melee Right Attack 02"].speed = this.attackSpeed;
		myAnimation["Melee Right Attack 03"].speed = this.attackSpeed;
		myAnimation["Left Punch Attack"].speed = this.attackSpeed;
		myAnimation["Melee Left Attack 01"].speed = this.attackSpeed;
		this.SkillCoolTimeRenew( nowReadySkill );

		switch (this.nowBattleType)
		{
			case 0:
				this.GetTarget();
				break;
			case 1:
				this.Coru_DTargetSearch = this.DefenseTargetSearch();
				StartCoroutine(this.Coru_DTargetSearch);
				break;
		}

		this.SkillCoolTimeCheckStart();

		yield break;
	}

	/// <summary>
	/// A single heavy swing with clip 4 that deals 90 at halfway, applies BadStateBranch(1, 4) and
	/// shows the effect for the given key. Stopping first and then crossfading restarts clip 4 from
	/// its beginning. If the target is already dead the swing is skipped, but the cooldown is still
	/// renewed.
	/// </summary>
	private IEnumerator Sklill_OneMeleeAttack(int skill_key)
	{
		this.isSkillReady[nowReadySkill] = false;

		StartCoroutine( this.SkillIconOutput( skill_key ) );
		yield return new WaitForSeconds(1f);
		//============스킬 연출========================

		if (this.myTarget.isLive)
		{
			AniChange(   -1 , 0.2f    );
			AniChange(   4 , 0.2f    );
			float waitTime = this.animations[4].length / this.attackSpeed;

			yield return new WaitForSeconds(waitTime*0.5f);
			this.EnemyHitCall( 90 );

			myTarget.BadStateBranch( 1 , 4 );
			switch (this.nowBattleType)
			{
				case 0:
					Single.Instance.plunder_BattleManager.OneTargetSkillEffCall( myTarget.tr.position , skill_key );
					break;
				case 1:
					Single.Instance.defense_BattleManager.OneTargetSkillEffCall( myTarget.tr.position , skill_key );
					break;
			}

			yield return new WaitForSeconds(waitTime*0.5f);
		}

		this.SkillCoolTimeRenew( nowReadySkill );

		switch (this.nowBattleType)
		{
			case 0:
				this.GetTarget();
				break;
			case 1:
				this.Coru_DTargetSearch = this.DefenseTargetSearch();
				StartCoroutine(this.Coru_DTargetSearch);
				break;
		}

		this.SkillCoolTimeCheckStart();

		yield break;
	}

	/// <summary>
	/// Splashes around the orc's own position halfway through clip 22. The wait uses the clip's raw
	/// length and is not divided by attackSpeed.
	/// </summary>
	private IEnumerator Sklill_WarStomp()
	{
		this.isSkillReady[nowReadySkill] = false;
		int skill_key = 6;

		StartCoroutine( this.SkillIconOutput( skill_key ) );
		yield return new WaitForSeconds(1f);
		//============스킬 연출========================

		float waitTime = this.animations[22].length;
		AniChange(   22 , 0.2f    );
		yield return new WaitForSeconds(waitTime*0.5f);

		switch (this.nowBattleType)
		{
			case 0:
				Single.Instance.plunder_BattleManager.PushEff_SplashAttack( this.tr.position , 30 , 3f , 5 , 1 , 4 );
				break;
			case 1:
				Single.Instance.defense_BattleManager.PushEff_SplashAttack( this.tr.position , 30 , 3f , 5 , 1 , 4 , 1);
				break;
		}

		yield return new WaitForSeconds(waitTime*0.5f);

		this.SkillCoolTimeRenew( nowReadySkill );

		switch (this.nowBattleType)
		{
			case 0:
				this.GetTarget();
				break;
			case 1:
				this.Coru_DTargetSearch = this.DefenseTargetSearch();
				StartCoroutine(this.Coru_DTargetSearch);
				break;
		}

		this.SkillCoolTimeCheckStart();

		yield break;
	}

	/// <summary>
	/// Two spins of clip 21, each splashing around the orc at its midpoint, with the weapon trail
	/// lit until both finish. The waits are not scaled by attack speed.
	/// </summary>
	private IEnumerator Skill_WheelWind()
	{
		this.isSkillReady[nowReadySkill] = false;
		int skill_key = 5;
		
		StartCoroutine( this.SkillIconOutput( skill_key ) );
		yield return new WaitForSeconds(1f);
		//============스킬 연출========================

		this.weaponTrailRender.enabled = true; 
		float waitTime = this.animations[21].length;

		for (int i=0; i<2; i++)
		{
			AniChange(   21 , 0.2f    );

			yield return new WaitForSeconds(waitTime*0.5f);

			switch (this.nowBattleType)
			{
				case 0:
					Single.Instance.plunder_BattleManager.PushEff_SplashAttack( this.tr.position , 30 , 3f , -1 ,0 ,0 );
					break;
				case 1:
					Single.Instance.defense_BattleManager.PushEff_SplashAttack( this.tr.position , 30 , 3f , -1 , 0 ,0 , 1);
					break;
			}

			yield return new WaitForSeconds(waitTime*0.5f);
		}

		this.weaponTrailRender.enabled = false; 

		this.SkillCoolTimeRenew( nowReadySkill );

		switch (this.nowBattleType)
		{
			case 0:
				this.GetTarget();
				break;
			case 1:
				this.Coru_DTargetSearch = this.DefenseTargetSearch();
				StartCoroutine(this.Coru_DTargetSearch);
				break;
		}

		this.SkillCoolTimeCheckStart();

		yield break;
	}

	/// <summary>
	/// Heals 1 to 4 map to skill rows 1 to 4, each with its own pointFactor (1, 1, 2, 3) and a heal
	/// value read from column 4 of that row. The manager returns the list of heal targets, and
	/// defense passes an extra 0.9 argument.
	/// </summary>
	private void Skill_NormalHeal_Start(int type)
	{
		int pointFactor = 0 ;
		int skillValue = 0;
		int myskill_num = 0;
		this.isSkillReady[nowReadySkill] = false;

		switch (type)
		{
			case 0: // 힐1
				pointFactor = 1;
				skillValue =  (Single.Instance.gameData.skillData[1])[4];
				myskill_num = 1;
				break;
			case 1: // 힐2
				pointFactor = 1;
				skillValue =  (Single.Instance.gameData.skillData[2])[4];
				myskill_num = 2;
				break;
			case 2: // 힐3
				pointFactor = 2;
				skillValue =  (Single.Instance.gameData.skillData[3])[4];
				myskill_num = 3;
				break;
			case 3: // 힐4
				pointFactor = 3;
				skillValue =  (Single.Instance.gameData.skillData[4])[4];
				myskill_num = 4;
				break;
		}


		ArrayList target_list = new ArrayList();

		switch (this.nowBattleType)
		{
			case 0: // 플렁더
				target_list = Single.Instance.plunder_BattleManager.GetHealTarget( pointFactor );
				break;
			case 1: // 디펜스
				target_list = Single.Instance.defense_BattleManager.GetHealTarget( pointFactor , 0.9f );
				break;
		}


		// The first entry of the heal list is a sentinel. A value of -1 means there is no one to
		// heal. In that case the skill's cooldown is renewed and the timers restart. A heal cast
		// when ready leaves the main chase and attack coroutines running, so the orc simply keeps
		// fighting; one picked up between swings has ended the attack loop, so the fight starts
		// over.
		int check_point = (int)target_list[0];

		if ( check_point == -1 )
		{
			if (this.mySkillCoolCheckType[nowReadySkill] == 1)
			{
				switch (this.nowBattleType)
				{
					case 0:
						this.GetTarget();
						break;
					case 1:
						this.Coru_DTargetSearch = this.DefenseTargetSearch();
						StartCoroutine(this.Coru_DTargetSearch);
						break;
				}
			}
			this.SkillCoolTimeRenew( nowReadySkill );
			this.SkillCoolTimeCheckStart();
			return;
		}

		// Only a real heal stops the fighting coroutines. Skill_NormalHeal restarts targeting when
		// it finishes.
		this.MainCoruAllStop();

		StartCoroutine( this.Skill_NormalHeal( myskill_num , target_list , skillValue ) );
	}

	/// <summary>
	/// Faces the first target in the list and casts. Heal 4 pushes one heal every 0.2 seconds in
	/// list order, while the others push all heals together after 0.6 seconds. For three targets,
	/// heal 4 lands at 0.2, 0.4 and 0.6 seconds after the turn, and the others land at 0.6.
	/// </summary>
	private IEnumerator Skill_NormalHeal( int skill_key , ArrayList target_list , int heal_value )
	{
		StartCoroutine( this.SkillIconOutput( skill_key ) );
		yield return new WaitForSeconds(1f);
		//============스킬 연출========================


		Vector3 look_pos = Vector3.zero;
		switch (this.nowBattleType)
		{
			case 0:
				this.tr.LookAt( Single.Instance.plunder_BattleManager.GetOrcPos((int)target_list[0] ) );
				break;
			case 1:
				this.tr.LookAt( Single.Instance.defense_BattleManager.GetOrcPos((int)target_list[0] ) );
				break;
		}
		AniChange(   19 , 0.2f    );
		if (skill_key == 4)
		{
			yield return new WaitForSeconds(0.2f);
		}
		else
		{
			yield return new WaitForSeconds(0.6f);
		}

		for (int i=0; i<target_list.Count; i++)
		{
			switch (this.nowBattleType)
			{
				case 0: // 플렁더
					Single.Instance.plunder_BattleManager.PushEff_NormalHeal( skill_key , (int)target_list[i] , heal_value );
					break;
				case 1: // 디펜스
					Single.Instance.defense_BattleManager.PushEff_NormalHeal( skill_key , (int)target_list[i] , heal_value );
					break;
			}

			if (skill_key == 4)
			{
				yield return new WaitForSeconds(0.2f);
			}
		}
		yield return new WaitForSeconds(0.5f);

		this.SkillCoolTimeRenew( nowReadySkill );

		switch (this.nowBattleType)
		{
			case 0:
				this.GetTarget();
				break;
			case 1:
				this.Coru_DTargetSearch = this.DefenseTargetSearch();
				StartCoroutine(this.Coru_DTargetSearch);
				break;
		}

		this.SkillCoolTimeCheckStart();

		yield break;
	}







	/// <summary>
	/// Adds first and then clamps to maxHP, so overhealing fills the bar exactly. Healing a dead
	/// orc still raises nowHP, since isLive is not checked here.
	/// </summary>
	public void HPAdd( ulong heal_point )
	{
		this.nowHP += heal_point;
		if (this.nowHP > this.maxHP)
		{
			this.nowHP = this.maxHP;
		}
		this.myHPSlider.value = (float)this.nowHP / (float)this.maxHP;
	}

	/// <summary>
	/// Restarting replaces the remaining ticks instead of stacking them. Count 5 with value 20
	/// heals 100 over five seconds. A count of 0 still heals once, because the check comes after
	/// the first decrement.
	/// </summary>
	public void DotHealCall( int count_num , ulong heal_value )
	{
		if (this.Coru_DotHealProcessing != null)
		{
			StopCoroutine(this.Coru_DotHealProcessing);
			this.Coru_DotHealProcessing = null;
		}
		this.dotHealCount = count_num;
		this.dotHealValuePerTick = heal_value;
		this.Coru_DotHealProcessing = DotHealProcessing();
		base.StartCoroutine(this.Coru_DotHealProcessing);
	}
	/// <summary>
	/// The first tick waits a full second. The effect call always goes to the defense manager,
	/// whatever nowBattleType holds.
	/// </summary>
	private IEnumerator DotHealProcessing()
	{
		for (;;)
		{
			yield return new WaitForSeconds(1f);
			Single.Instance.defense_BattleManager.DotHealEffCall( tr.position );
			this.HPAdd(this.dotHealValuePerTick);
			this.dotHealCount--;
			if ( this.dotHealCount <= 0 )
			{
				this.Coru_DotHealProcessing = null;
				break;
			}
		}
		yield break;
	}

	/// <summary>
	/// Loads the base stats for this weapon type's index into the shared tables. The agent stops
	/// 0.2 short of trailDistance, so arrival is judged inside the chase range: with trailDistance
	/// 1.9 the agent stops at 1.7.
	/// </summary>
	private void BattleInfoIni()
	{
		this.maxHP = 1000;
		this.nowHP = this.maxHP;
		switch (this.myWeaponType)
		{
			case OrcAction.WeaponType.meleeWeapon_right:
				this.attackDistance = Single.Instance.gameData.baseAttackRange[0];
				this.trailDistance = this.attackDistance - 0.1f;
				this.attackSpeed = Single.Instance.gameData.baseAttackSpeed[0];
				this.moveSpeed = Single.Instance.gameData.baseMoveSpeed[0];
				this.searchRange = Single.Instance.gameData.baseSearchRange[0];
				break;
			case OrcAction.WeaponType.meleeWeapon_both:
				this.attackDistance = Single.Instance.gameData.baseAttackRange[1];
				this.trailDistance = this.attackDistance - 0.1f;
				this.attackSpeed = Single.Instance.gameData.baseAttackSpeed[1];
				this.moveSpeed = Single.Instance.gameData.baseMoveSpeed[1];
				this.searchRange = Single.Instance.gameData.baseSearchRange[1];
				break;
			case OrcAction.WeaponType.meleeWeapon_twoHand:
				this.attackDistance = Single.Instance.gameData.baseAttackRange[2];
				this.trailDistance = this.attackDistance - 0.1f;
				this.attackSpeed = Single.Instance.gameData.baseAttackSpeed[2];
				this.moveSpeed = Single.Instance.gameData.baseMoveSpeed[2];
				this.searchRange = Single.Instance.gameData.baseSearchRange[2];
				break;
			case OrcAction.WeaponType.crossbow:
				// The crossbow reads index 3 of the base stat tables, as in SearchRangeIni.
				this.attackDistance = Single.Instance.gameData.baseAttackRange[3];
				this.trailDistance = this.attackDistance - 0.3f;
				this.attackSpeed = Single.Instance.gameData.baseAttackSpeed[3];
				this.moveSpeed = Single.Instance.gameData.baseMoveSpeed[3];
				this.searchRange = Single.Instance.gameData.baseSearchRange[3];
				break;
			case OrcAction.WeaponType.staff:
				this.attackDistance = Single.Instance.gameData.baseAttackRange[4];
				this.trailDistance = this.attackDistance - 0.3f;
				this.attackSpeed = Single.Instance.gameData.baseAttackSpeed[4];
				this.moveSpeed = Single.Instance.gameData.baseMoveSpeed[4];
				this.searchRange = Single.Instance.gameData.baseSearchRange[4];
				break;
		}
		// The starting speed is seeded as the value fast shot restores, so a first cast doubles
		// from the base stat.
		this.agoAttackSpeed = this.attackSpeed;
		this.nvAgent.stoppingDistance = this.trailDistance - 0.2f;
		this.nvAgent.speed = this.moveSpeed;
	}

	/// <summary>
	/// Index -1 stops every clip at once. Other indexes crossfade by clip name over the given time,
	/// so each index must exist in animations.
	/// </summary>
	private void AniChange(  int num, float time    )
	{
		if (num == -1)
		{
			this.myAnimation.Stop();
			return;
		}
		this.myAnimation.CrossFade( this.animations[num].name , time );
		this.nowAniClipNum = num;
	}

	/// <summary>
	/// The entry point that places and starts a spawned orc. The start position also becomes its
	/// hold position.
	/// </summary>
	public void SummonningCall( Vector3 start_pos )
	{
		this.myHoldPos = start_pos;
		StartCoroutine( this.Summonning( start_pos ) );
	}
	/// <summary>
	/// Flashes every material to an additive shader for 0.1 seconds while the orc appears, then
	/// restores each saved shader name in the same enumeration order. The skill arrays are built
	/// one second later. A skill's check type comes from column 8 of its row and its cooldown in
	/// seconds from column 6. Targeting starts only after that.
	/// </summary>
	private IEnumerator Summonning(  Vector3 start_pos  )
	{
		this.isHoldPos = true;
		ArrayList shaderOrigne = new ArrayList();
		for (int i = 0; i < myRenderers.Length; i++)
		{
			// Renderer.materials returns this renderer's own material instances, so the shader
			// swap changes only this orc.
			foreach (Material mat in myRenderers[i].materials)
			{

				shaderOrigne.Add(mat.shader.name);
				mat.shader = Shader.Find("Mobile/Particles/Additive");
			}
		}
		this.tr.position = start_pos;
		this.nvAgent.enabled = true;
		this.myTrailRender.enabled = false;

		if (this.myWeaponType == OrcAction.WeaponType.meleeWeapon_twoHand)
		{
			this.weaponTrailRender.enabled = false;
		}

		yield return new WaitForSeconds(0.1f);

		this.isFightReady = true;

		int runnum = 0;
		for (int i = 0; i < myRenderers.Length; i++)
		{
			foreach (Material mat in myRenderers[i].materials)
			{
				mat.shader = Shader.Find((string)shaderOrigne[runnum]);
				runnum++;
			}
		}
		yield return new WaitForSeconds(1f);


		// These arrays exist only from this point on. Attack loops call SkillReadyCheckInAttack,
		// so no attack may start before summoning reaches here.
		this.isSkillReady = new bool[2];
		this.mySkillCoolCheckType = new int[2]; 
		this.nowSkillCoolTime = new int[2];
		this.maxSkillCoolTime = new int[2];

		for (int i = 0; i < 2; i++)
		{
			this.isSkillReady[i] = false;

			if (this.mySkillNum[i] != 0)
			{
				this.mySkillCoolCheckType[i] = Single.Instance.gameData.skillData[this.mySkillNum[i]][8];
				this.nowSkillCoolTime[i] = Single.Instance.gameData.skillData[this.mySkillNum[i]][6];
				this.maxSkillCoolTime[i] = this.nowSkillCoolTime[i];
			}
		}

		SkillCoolTimeCheckStart();

		// Defense keeps searching every half second and shows the HP bar. Plunder searches once
		// and then relies on the chase and attack chain to find later targets.
		if (nowBattleType == 1)
		{
			Coru_DTargetSearch = this.DefenseTargetSearch();
			StartCoroutine(this.Coru_DTargetSearch);

			this.myHPSlider.gameObject.SetActive( true );
		}
		else if ( nowBattleType == 0)
		{
			GetTarget();
		}

		yield break;
	}

	public void HitCall( ulong damage )
	{
		if (this.isLive == false)
		{
			return;
		}
		this.ImHit(damage);
	}
	/// <summary>
	/// Clamps damage to the remaining HP so the unsigned subtraction cannot wrap. With 30 HP and a
	/// hit of 50, damage becomes 30, HP ends at 0 and isLive turns false at once. The death itself
	/// waits for HitAction.
	/// </summary>
	private void ImHit(ulong damage)
	{
		if (this.isLive == false)
		{
			return;
		}
		if (damage > this.nowHP)
		{
			damage = this.nowHP;
		}
		this.nowHP -= damage;
		if (this.nowHP <= 0ul)
		{
			this.nowHP = 0ul;
			this.isLive = false;
		}
		this.myHPSlider.value = (float)this.nowHP / (float)this.maxHP;
		if (this.isNowHiting == false)
		{
			this.isNowHiting = true;
			StartCoroutine(this.HitAction());
		}
	}

	/// <summary>
	/// Flashes white for 0.1 seconds, then waits until half of clip 17 has passed in total. A
	/// lethal hit calls ImDie only after this wait.
	/// </summary>
	private IEnumerator HitAction()
	{
		ArrayList shaderOrigne = new ArrayList();
		for (int i = 0; i < myRenderers.Length; i++)
		{
			foreach (Material mat in myRenderers[i].materials)
			{
				shaderOrigne.Add(mat.shader.name);
				mat.shader = Shader.Find("Mobile/Particles/Additive");
			}
		}
		yield return new WaitForSeconds(0.1f);
		int runnum = 0;
		for (int i = 0; i < myRenderers.Length; i++)
		{
			foreach (Material mat in myRenderers[i].materials)
			{

				mat.shader = Shader.Find((string)shaderOrigne[runnum]);
				runnum++;
			}
		}

		yield return new WaitForSeconds(this.animations[17].length*0.5f-0.1f);

		if (this.isLive == false)
		{
			this.ImDie();
		}
		else
		{
			this.isNowHiting = false;
		}

		yield break;
	}

	/// <summary>
	/// StopAllCoroutines ends every loop on this orc, including cooldowns, dot heal and talk.
	/// Zeroing the agent's speed, radius and turning keeps the body in place without blocking
	/// others. The shadow becomes one of bloods[0] or bloods[1] (the integer Random.Range excludes
	/// 2), scaled up and shifted.
	/// </summary>
	private void ImDie()
	{
		bool isBlood = true;
		base.StopAllCoroutines();
		this.myHPSlider.gameObject.SetActive(false);
		this.fastShotCount = 0;
		this.isNowFastShot = false;
		this.isNowDash = false;
		this.nvAgent.speed = 0f;
		this.nvAgent.radius = 0f;
		this.nvAgent.angularSpeed = 0f;
		this.nowHP = 0;
		myAnimation["Die"].speed = 2f;
		AniChange(   16 , 0.2f    );
		if (isBlood)
		{
			this.myShadow.GetComponent<SpriteRenderer>().sprite = Single.Instance.gameManager.bloods[Random.Range(0 , 2)];
			this.myShadow.transform.localScale = new Vector3(2f, 2f, 1f);
		}
		else
		{
			this.myShadow.transform.localScale = new Vector3(2f , 2f , 1f);
			this.myShadow.GetComponent<SpriteRenderer>().sprite = Single.Instance.gameManager.bloods[Random.Range(2 , 4)];
		}
		this.myShadow.transform.localPosition = new Vector3(0f , 0f , 0.7f);
	}

	/// <summary>
	/// Public reset of the search range to the weapon's base value. GetTarget raises it to 12 after
	/// each successful defense search.
	/// </summary>
	public void SearchRangeIni()
	{
		switch (this.myWeaponType)
		{
			case OrcAction.WeaponType.meleeWeapon_right:
				this.searchRange = Single.Instance.gameData.baseSearchRange[0];
				break;
			case OrcAction.WeaponType.meleeWeapon_both:
				this.searchRange = Single.Instance.gameData.baseSearchRange[1];
				break;
			case OrcAction.WeaponType.meleeWeapon_twoHand:
				this.searchRange = Single.Instance.gameData.baseSearchRange[2];
				break;
			case OrcAction.WeaponType.crossbow:
				this.searchRange = Single.Instance.gameData.baseSearchRange[3];
				break;
			case OrcAction.WeaponType.staff:
				this.searchRange = Single.Instance.gameData.baseSearchRange[4];
				break;
		}
	}



	/// <summary>
	/// Runs until GetTarget stops it through Coru_DTargetSearch after a successful search. It never
	/// ends by itself.
	/// </summary>
	private IEnumerator DefenseTargetSearch()
	{
		for (;;)
		{
			this.GetTarget();
			yield return new WaitForSeconds(0.5f);
		}
	}

	/// <summary>
	/// Plunder searches the whole field, and finding nobody idles the orc, halts its agent and
	/// calls BattleEnd. Defense searches within searchRange. On a miss it grows the range by 0.2 up
	/// to 12, so a base of 5 reaches 12 after about 35 misses, roughly 17.5 seconds. If the orc is
	/// not at its hold position, it also starts walking back there.
	/// </summary>
	private void GetTarget()
	{
		NPCAction action = null;
		switch (this.nowBattleType)
		{
			case 0:
				action = Single.Instance.plunder_BattleManager.NearNPC( this.tr.position );
				break;
			case 1:
				action = Single.Instance.defense_BattleManager.NearNPC( this.tr.position , this.searchRange);
				break;
		}
		if (action != null)
		{
			// On a hit in defense, the search and the walk home are stopped before chasing so they
			// cannot issue agent destinations against TrailTarget.
			this.myTarget = action;
			if (this.nowBattleType == 1)
			{
				if (this.Coru_DTargetSearch != null)
				{
					StopCoroutine(this.Coru_DTargetSearch);
					this.Coru_DTargetSearch = null;
				}
				if (this.Coru_HoldPosCheck != null)
				{
					StopCoroutine(this.Coru_HoldPosCheck);
					this.Coru_HoldPosCheck = null;
				}
				this.searchRange = 12f;
			}

			Coru_Trail = TrailTarget();
			StartCoroutine(this.Coru_Trail);
		}
		else
		{
			if ( this.nowBattleType == 0 )
			{
				this.AniChange(   0 , 0.2f);
				this.nvAgent.speed = 0f;
				Single.Instance.gameManager.BattleEnd();
			}
			else if ( this.nowBattleType == 1 )
			{
				if (this.searchRange < 12f)
				{
					this.searchRange += 0.2f;
				}
				if (this.isHoldPos == false && this.Coru_HoldPosCheck == null)
				{
					this.Coru_HoldPosCheck = this.HoldPosCheck();
					StartCoroutine( this.Coru_HoldPosCheck );
				}
			}
		}
	}

	/// <summary>
	/// The agent stops within 0.8, and arrival is declared under 1 on checks every 0.4 seconds. The
	/// normal chase stopping distance is then restored. The defense search keeps running meanwhile
	/// and ends this walk if it finds a target.
	/// </summary>
	private IEnumerator HoldPosCheck()
	{
		this.nvAgent.stoppingDistance = 0.8f;
		this.nvAgent.destination = this.myHoldPos;
		AniChange(   2 , 0.2f    );

		for (;;)
		{
			yield return new WaitForSeconds(0.4f);

			float now_distance = Vector3.Distance(this.tr.position , this.myHoldPos);
			if (now_distance < 1f)
			{
				AniChange(   0 , 0.2f    );
				this.isHoldPos = true;
				this.nvAgent.stoppingDistance = this.trailDistance - 0.2f;
				this.Coru_HoldPosCheck = null;
				break;
			}
		}
		yield break;
	}

	/// <summary>
	/// Melee orcs may dash. Random.Range(0, 11) gives 0 to 10, so values 6 to 10, a chance of 5 in
	/// 11, start a dash when the target is farther than 3. Otherwise the chase polls every 0.4
	/// seconds, re-pathing to the target, until it is inside trailDistance or dead.
	/// </summary>
	private IEnumerator TrailTarget()
	{
		AniChange(   2 , 0.2f    );
		this.isHoldPos = false;
		this.nvAgent.stoppingDistance = this.trailDistance - 0.2f;
		if (this.isDash)
		{
			int randomDash = Random.Range(0, 11);
			if ( randomDash > 5 )
			{
				this.dashPos = myTarget.tr.position;
				float distance = Vector3.Distance(tr.position, dashPos);
				if (distance > 3f)
				{
					this.myTrailRender.enabled = true;
					// The agent also paths toward the dash point while Update moves the transform.
					// This coroutine then ends and Update starts the attack on arrival.
					this.nvAgent.destination = dashPos;
					if (this.Coru_Trail != null)
					{
						Coru_Trail = null;
					}
					this.isNowDash = true;
					yield break;
				}
			}
		}

		for (;;)
		{
			// A dead target sends plunder to a fresh GetTarget and defense back to the repeating
			// search. The handle is cleared because this coroutine is ending.
			if (this.myTarget.isLive == false)
			{
				switch (this.nowBattleType)
				{
					case 0:
						Coru_Trail = null;
						GetTarget();
						break;
					case 1:
						this.Coru_DTargetSearch = this.DefenseTargetSearch();
						if (this.Coru_Trail != null)
						{
							this.Coru_Trail = null;
						}
						StartCoroutine(this.Coru_DTargetSearch);
						break;
					default:
						if (this.Coru_Trail != null)
						{
							this.Coru_Trail = null;
						}
						break;
				}
				break;
			}
			float distance2 = Vector3.Distance( this.tr.position , this.myTarget.tr.position );
			if (distance2 < this.trailDistance)
			{
				if (this.Coru_Trail != null)
				{
					Coru_Trail = null;
				}
				this.AttackCall();
				break;
			}
			this.nvAgent.destination = this.myTarget.tr.position;
			yield return new WaitForSeconds(0.4f);
		}
		yield break;
	}

	/// <summary>
	/// The dead-target check comes first so a dash or chase that arrives after its target died goes
	/// back to searching instead of swinging. The handle is stored so MainCoruAllStop can end the
	/// loop.
	/// </summary>
	private void AttackCall()
	{
		if ( this.myTarget.isLive == false )
		{
			switch (this.nowBattleType)
			{
				case 0:
					this.GetTarget();
					return;
				case 1:
					this.Coru_DTargetSearch = this.DefenseTargetSearch();
					StartCoroutine(this.Coru_DTargetSearch);
					return;
			}
		}
		switch (this.myWeaponType)
		{
			case OrcAction.WeaponType.meleeWeapon_right:
				Coru_Attack = Attack_Melee_Right();
				StartCoroutine(this.Coru_Attack);
				break;
			case OrcAction.WeaponType.meleeWeapon_both:
				Coru_Attack = Attack_Melee_Both();
				StartCoroutine(this.Coru_Attack);
				break;
			case OrcAction.WeaponType.meleeWeapon_twoHand:
				Coru_Attack = Attack_Melee_Twohand();
				StartCoroutine(this.Coru_Attack);
				break;
			case OrcAction.WeaponType.crossbow:
				Coru_Attack = Attack_Crossbow();
				StartCoroutine(this.Coru_Attack);
				break;
			case OrcAction.WeaponType.staff:
				Coru_Attack = Attack_Staff();
				StartCoroutine(this.Coru_Attack);
				break;
		}
	}






	/// <summary>
	/// Class types 0 and 1 deal no damage through this path, but every class shows the hit effect
	/// one unit above the target. Turning the effect off and on restarts it when hits come quickly.
	/// </summary>
	private void EnemyHitCall(int damage)
	{
		this.myHitEff.SetActive(false);
		if (this.myClassType == 0 || this.myClassType == 1)
		{

		}
		else
		{
			this.myTarget.HitCall(damage , null , 0 );
		}
		this.myHitEff.transform.position = new Vector3(this.myTarget.tr.position.x , this.myTarget.tr.position.y + 1f , this.myTarget.tr.position.z);
		this.myHitEff.SetActive(true);
	}

	/// <summary>
	/// Slot 0 wins when both slots are ready.
	/// </summary>
	private int SkillReadyCheckInAttack()
	{
		for (int i =0; i<2; i++)
		{
			if (this.isSkillReady[i] == true)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Each pass first yields to a pending skill, then swings a random clip from 4, 5 or 11 (a roll
	/// of 3 is remapped to 11). Damage lands at the swing's halfway point. After the swing, a dead
	/// target restarts the search and a target beyond attackDistance restarts the chase. Otherwise
	/// the loop swings again.
	/// </summary>
	private IEnumerator Attack_Melee_Right()
	{
		myAnimation["Right Punch Attack"].speed = this.attackSpeed;
		myAnimation["Melee Right Attack 02"].speed = this.attackSpeed;
		myAnimation["Melee Right Attack 03"].speed = this.attackSpeed;

		for (;;)
		{
			int ready_skill_num = this.SkillReadyCheckInAttack();
			if (ready_skill_num > -1)
			{
				if (Coru_Attack != null)
				{
					Coru_Attack = null;
				}
				this.SkillStartBranch( ready_skill_num );
				yield break;
			}

			int num = Random.Range(3 , 6);
			if ( num == 3 )
			{
				num = 11;
			}

			this.tr.LookAt( this.myTarget.tr.position );
			this.AniChange(   num , 0.2f    );

			float waitTime = this.animations[num].length / this.attackSpeed;

			yield return new WaitForSeconds(waitTime*0.5f);

			this.EnemyHitCall(20);

			yield return new WaitForSeconds(waitTime*0.5f);
			this.AniChange(   -1 , 0.2f    );

			if (this.myTarget.isLive == false)
			{
				switch (this.nowBattleType)
				{
					case 0:
						if (this.Coru_Attack != null)
						{
							this.Coru_Attack = null;
						}
						this.GetTarget();
						yield break;
					case 1:
						this.Coru_DTargetSearch = this.DefenseTargetSearch();
						if (this.Coru_Attack != null)
						{
							this.Coru_Attack = null;
						}
						StartCoroutine(this.Coru_DTargetSearch);
						yield break;
				}
			}
			float distance = Vector3.Distance(this.tr.position , this.myTarget.tr.position);
			if (distance > this.attackDistance)
			{
				Coru_Trail = this.TrailTarget();
				if (this.Coru_Attack != null)
				{
					Coru_Attack = null;
				}
				StartCoroutine(this.Coru_Trail);
				break;
			}
		}
		yield break;
	}

	/// <summary>
	/// The same swing cycle as the right-hand loop, drawing clips 4 to 7.
	/// </summary>
	private IEnumerator Attack_Melee_Both()
	{
		myAnimation["Melee Right Attack 02"].speed = this.attackSpeed;
		myAnimation["Melee Right Attack 03"].speed = this.attackSpeed;
		myAnimation["Left Punch Attack"].speed = this.attackSpeed;
		myAnimation["Melee Left Attack 01"].speed = this.attackSpeed;

		for (;;)
		{
			int ready_skill_num = this.SkillReadyCheckInAttack();
			if (ready_skill_num > -1)
			{
				if (Coru_Attack != null)
				{
					Coru_Attack = null;
				}
				this.SkillStartBranch( ready_skill_num );
				yield break;
			}

			int num = Random.Range(4 , 8);


			this.tr.LookAt( this.myTarget.tr.position );
			this.AniChange(   num , 0.2f    );

			float waitTime = this.animations[num].length / this.attackSpeed;

			yield return new WaitForSeconds(waitTime*0.5f);

			this.EnemyHitCall(20);

			yield return new WaitForSeconds(waitTime*0.5f);
			this.AniChange(   -1 , 0.2f    );

			if (this.myTarget.isLive == false)
			{
				switch (this.nowBattleType)
				{
					case 0:
						if (this.Coru_Attack != null)
						{
							this.Coru_Attack = null;
						}
						this.GetTarget();
						yield break;
					case 1:
						this.Coru_DTargetSearch = this.DefenseTargetSearch();
						if (this.Coru_Attack != null)
						{
							this.Coru_Attack = null;
						}
						StartCoroutine(this.Coru_DTargetSearch);
						yield break;
				}
			}
			float distance = Vector3.Distance(this.tr.position , this.myTarget.tr.position);
			if (distance > this.attackDistance)
			{
				Coru_Trail = this.TrailTarget();
				if (this.Coru_Attack != null)
				{
					Coru_Attack = null;
				}
				StartCoroutine(this.Coru_Trail);
				break;
			}
		}
		yield break;
	}

	/// <summary>
	/// The same swing cycle, drawing clip 8 or 9.
	/// </summary>
	private IEnumerator Attack_Melee_Twohand()
	{
		myAnimation["TH Sword Melee Attack 01"].speed = this.attackSpeed;
		myAnimation["TH Sword Melee Attack 02"].speed = this.attackSpeed;

		for (;;)
		{
			int ready_skill_num = this.SkillReadyCheckInAttack();
			if (ready_skill_num > -1)
			{
				if (Coru_Attack != null)
				{
					Coru_Attack = null;
				}
				this.SkillStartBranch( ready_skill_num );
				yield break;
			}

			int num = Random.Range(8 , 10);

			this.tr.LookAt( this.myTarget.tr.position );
			this.AniChange(   num , 0.2f    );

			float waitTime = this.animations[num].length / this.attackSpeed;

			yield return new WaitForSeconds(waitTime*0.5f);

			this.EnemyHitCall(20);

			yield return new WaitForSeconds(waitTime*0.5f);
			this.AniChange(   -1 , 0.2f    );

			if (this.myTarget.isLive == false)
			{
				switch (this.nowBattleType)
				{
					case 0:
						if (this.Coru_Attack != null)
						{
							this.Coru_Attack = null;
						}
						this.GetTarget();
						yield break;
					case 1:
						this.Coru_DTargetSearch = this.DefenseTargetSearch();
						if (this.Coru_Attack != null)
						{
							this.Coru_Attack = null;
						}
						StartCoroutine(this.Coru_DTargetSearch);
						yield break;
				}
			}
			float distance = Vector3.Distance(this.tr.position , this.myTarget.tr.position);
			if (distance > this.attackDistance)
			{
				Coru_Trail = this.TrailTarget();
				if (this.Coru_Attack != null)
				{
					Coru_Attack = null;
				}
				StartCoroutine(this.Coru_Trail);
				break;
			}
		}
		yield break;
	}

	/// <summary>
	/// Fires at 35 percent of the clip and waits another 75 percent, so one shot cycle lasts 110
	/// percent of clip length divided by attackSpeed.
	/// </summary>
	private IEnumerator Attack_Crossbow()
	{
		myAnimation["Crossbow Attack"].speed = this.attackSpeed;
		for (;;)
		{
			int ready_skill_num = this.SkillReadyCheckInAttack();
			if (ready_skill_num > -1)
			{
				if (Coru_Attack != null)
				{
					Coru_Attack = null;
				}
				this.SkillStartBranch( ready_skill_num );
				yield break;
			}

			this.tr.LookAt( this.myTarget.tr.position );
			this.AniChange(   10 , 0.2f    );

			float waitTime = this.animations[10].length / this.attackSpeed;

			yield return new WaitForSeconds(waitTime*0.35f);

			this.BulletFire(20);

			yield return new WaitForSeconds(waitTime*0.75f);
			this.AniChange(   -1 , 0.2f    );

			if (this.myTarget.isLive == false)
			{
				switch (this.nowBattleType)
				{
					case 0:
						if (this.Coru_Attack != null)
						{
							this.Coru_Attack = null;
						}
						this.GetTarget();
						yield break;
					case 1:
						this.Coru_DTargetSearch = this.DefenseTargetSearch();
						if (this.Coru_Attack != null)
						{
							this.Coru_Attack = null;
						}
						StartCoroutine(this.Coru_DTargetSearch);
						yield break;
				}
			}
			float distance = Vector3.Distance(this.tr.position , this.myTarget.tr.position);
			if (distance > this.attackDistance)
			{
				Coru_Trail = this.TrailTarget();
				if (this.Coru_Attack != null)
				{
					Coru_Attack = null;
				}
				StartCoroutine(this.Coru_Trail);
				break;
			}
		}
		yield break;
	}

	/// <summary>
	/// The same cycle as melee, drawing clips 13 to 15, but it fires a bullet at the halfway point
	/// instead of striking.
	/// </summary>
	private IEnumerator Attack_Staff()
	{
		myAnimation["Fly Melee Right Attack 01"].speed = this.attackSpeed;
		myAnimation["Fly Melee Right Attack 02"].speed = this.attackSpeed;
		myAnimation["Fly Melee Right Attack 03"].speed = this.attackSpeed;

		for (;;)
		{
			int ready_skill_num = this.SkillReadyCheckInAttack();
			if (ready_skill_num > -1)
			{
				if (Coru_Attack != null)
				{
					Coru_Attack = null;
				}
				this.SkillStartBranch( ready_skill_num );
				yield break;
			}

			int num = Random.Range(13 , 16);

			this.tr.LookAt( this.myTarget.tr.position );
			this.AniChange(   num , 0.2f    );

			float waitTime = this.animations[num].length / this.attackSpeed;

			yield return new WaitForSeconds(waitTime*0.5f);

			this.BulletFire(20);

			yield return new WaitForSeconds(waitTime*0.5f);
			this.AniChange(   -1 , 0.2f    );

			if (this.myTarget.isLive == false)
			{
				switch (this.nowBattleType)
				{
					case 0:
						if (this.Coru_Attack != null)
						{
							this.Coru_Attack = null;
						}
						this.GetTarget();
						yield break;
					case 1:
						this.Coru_DTargetSearch = this.DefenseTargetSearch();
						if (this.Coru_Attack != null)
						{
							this.Coru_Attack = null;
						}
						StartCoroutine(this.Coru_DTargetSearch);
						yield break;
				}
			}
			float distance = Vector3.Distance(this.tr.position , this.myTarget.tr.position);
			if (distance > this.attackDistance)
			{
				Coru_Trail = this.TrailTarget();
				if (this.Coru_Attack != null)
				{
					Coru_Attack = null;
				}
				StartCoroutine(this.Coru_Trail);
				break;
			}
		}
		yield break;
	}

	/// <summary>
	/// Fires from the two-bullet pool in turn and passes the damage on as an int.
	/// </summary>
	private void BulletFire(ulong damage)
	{
		this.myBulletActions[this.nowUseBullet].gameObject.SetActive(true);
		this.myBulletActions[this.nowUseBullet].FireSetup( this.myTarget.gameObject , this.myFirePos.position , (int)damage , 2 );
		this.nowUseBullet++;
		if (this.nowUseBullet >= 2)
		{
			this.nowUseBullet = 0;
		}
	}

	private IEnumerator HitDelayCall( int aninum , float speed )
	{
		yield return null;
	}

	private IEnumerator DelayAction()
	{
		yield return new WaitForSeconds(5f);
		yield break;
	}

	/// <summary>
	/// A hard stop for outside callers. It stops animation and every coroutine, cooldowns included,
	/// and halts the agent. Event_GetTarget resumes the agent when it finds no target.
	/// </summary>
	public void ActionStop()
	{
		this.AniChange(   -1 , 0.2f    );
		base.StopAllCoroutines();
		this.nvAgent.Stop();
	}

	public void MeaninglessCall( int talk_num )
	{
		// isNowFrameTalking is never set to true here, so a new line replaces the one showing,
		// as the raid's talk expects.
		if (this.isNowFrameTalking)
		{
			return;
		}

		// Stops the previous bubble's coroutine first so its timed hide cannot cut the new line
		// short.
		if (Coru_FrameTalking != null)
		{
			StopCoroutine(this.Coru_FrameTalking);
			Coru_FrameTalking = null;
		}
		Coru_FrameTalking = this.FrameTalking( talk_num );
		StartCoroutine( Coru_FrameTalking );
	}

	/// <summary>
	/// The line is chosen by the current language and talk_num from the shared text table. The
	/// bubble hides again after 2.5 seconds.
	/// </summary>
	private IEnumerator FrameTalking( int talk_num )
	{
		this.talkFrameSprite.SetActive( true );

		this.talkFrameLabel.text = Single.Instance.textData.passerbyMeaninglessTalk[
			Single.Instance.gameManager.nowLanguageType][talk_num];

		yield return new WaitForSeconds( 2.5f );

		this.talkFrameSprite.SetActive( false );

		this.isNowFrameTalking = false;
		this.Coru_FrameTalking = null;

		yield break;
	}

	public void EventSetup()
	{
		this.myTrailRender.enabled = false;
	}

	/// <summary>
	/// Moves the hold position and walks there, restarting any earlier walk check.
	/// </summary>
	public void MoveToLand( Vector3 move_pos )
	{
		this.myHoldPos = move_pos;
		this.nvAgent.destination = move_pos;
		if (this.Coru_MoveHoldPosCheck != null)
		{
			StopCoroutine(this.Coru_MoveHoldPosCheck);
			Coru_MoveHoldPosCheck = null;
		}
		Coru_MoveHoldPosCheck = this.MoveHoldPosCheck();
		StartCoroutine(this.Coru_MoveHoldPosCheck);
	}
	/// <summary>
	/// Arrival is under 2 on checks every 0.2 seconds, with the agent stopping within 1.9.
	/// stoppingDistance stays 1.9 until TrailTarget, HoldPosCheck or Event_TrailTarget sets it
	/// again.
	/// </summary>
	private IEnumerator MoveHoldPosCheck()
	{
		this.nvAgent.stoppingDistance = 1.9f;
		AniChange(   2 , 0.2f    );

		for (;;)
		{
			yield return new WaitForSeconds(0.2f);

			float now_distance = Vector3.Distance(this.tr.position , this.myHoldPos);
			if (now_distance < 2f)
			{
				AniChange(   0 , 0.2f    );
				this.Coru_MoveHoldPosCheck = null;
				break;
			}
		}
		yield break;
	}



	//=====================eventE
	public void Event_GetTarget()
	{
		// Marks the event mode so a finished dash leads to the event attack. It targets the first
		// live entry in list order, and with no one left it stops everything and idles.
		isNowEvent = true;

		for (int i = 0; i < this.maxTarget; i++)
		{
			if (this.myNpcAction[i].isLive)
			{
				this.myTarget = this.myNpcAction[i];
				StartCoroutine(Event_TrailTarget());
				return;
			}
		}

		ActionStop();
		this.AniChange( 0 , 0.2f);
		this.nvAgent.Resume();
	}

	/// <summary>
	/// Only right-hand and two-handed melee dash here, and without the random roll, whenever the
	/// target is farther than 3. Other types walk in, polling every 0.4 seconds.
	/// </summary>
	private IEnumerator Event_TrailTarget()
	{
		AniChange(   2 , 0.2f    );
		this.nvAgent.stoppingDistance = this.trailDistance - 0.2f;

		if (this.myWeaponType == OrcAction.WeaponType.meleeWeapon_right || this.myWeaponType == OrcAction.WeaponType.meleeWeapon_twoHand)
		{
			this.dashPos = myTarget.tr.position;
			float distance = Vector3.Distance(tr.position, dashPos);
			if (distance > 3f)
			{
				this.myTrailRender.enabled = true;
				this.nvAgent.destination = dashPos;
				this.isNowDash = true;
				yield break;
			}
		}

		for (;;)
		{
			if (this.myTarget.isLive == false)
			{
				Event_GetTarget();
				break;
			}
			float distance2 = Vector3.Distance( this.tr.position , this.myTarget.tr.position );
			if (distance2 < this.trailDistance)
			{
				this.Event_AttackCall();
				break;
			}
			this.nvAgent.destination = this.myTarget.tr.position;
			yield return new WaitForSeconds(0.4f);
		}
		yield break;
	}

	/// <summary>
	/// A dead target goes straight back to the event search instead of to a mode switch.
	/// </summary>
	private void Event_AttackCall()
	{
		if ( this.myTarget.isLive == false )
		{
			this.Event_GetTarget();
			return;
		}
		switch (this.myWeaponType)
		{
			case OrcAction.WeaponType.meleeWeapon_right:
				Coru_Attack = Event_Attack_Melee_Right();
				StartCoroutine(this.Coru_Attack);
				break;
			case OrcAction.WeaponType.meleeWeapon_both:
				Coru_Attack = Event_Attack_Melee_Both();
				StartCoroutine(this.Coru_Attack);
				break;
			case OrcAction.WeaponType.meleeWeapon_twoHand:
				Coru_Attack = Event_Attack_Melee_Twohand();
				StartCoroutine(this.Coru_Attack);
				break;
			case OrcAction.WeaponType.crossbow:
				Coru_Attack = Event_Attack_Crossbow();
				StartCoroutine(this.Coru_Attack);
				break;
			case OrcAction.WeaponType.staff:
				Coru_Attack = Event_Attack_Staff();
				StartCoroutine(this.Coru_Attack);
				break;
		}
	}

	/// <summary>
	/// The target takes the hit through HitCall_Event, with no damage amount passed, and the hit
	/// effect is shown above it.
	/// </summary>
	private void Event_EnemyHitCall(ulong damage)
	{
		this.myHitEff.SetActive(false);
		
		this.myTarget.HitCall_Event();
		this.myHitEff.transform.position = new Vector3(this.myTarget.tr.position.x , this.myTarget.tr.position.y + 1f , this.myTarget.tr.position.z);
		this.myHitEff.SetActive(true);
	}

	/// <summary>
	/// The event swing loops match the normal ones except that they never check for skills, and a
	/// dead target always returns to Event_GetTarget.
	/// </summary>
	private IEnumerator Event_Attack_Melee_Right()
	{
		myAnimation["Right Punch Attack"].speed = this.attackSpeed;
		myAnimation["Melee Right Attack 02"].speed = this.attackSpeed;
		myAnimation["Melee Right Attack 03"].speed = this.attackSpeed;

		for (;;)
		{
			int num = Random.Range(3 , 6);
			if ( num == 3 )
			{
				num = 11;
			}

			this.tr.LookAt( this.myTarget.tr.position );
			this.AniChange(   num , 0.2f    );

			float waitTime = this.animations[num].length / this.attackSpeed;

			yield return new WaitForSeconds(waitTime*0.5f);

			this.Event_EnemyHitCall(20);

			yield return new WaitForSeconds(waitTime*0.5f);
			this.AniChange(   -1 , 0.2f    );
			if (this.myTarget.isLive == false)
			{
				if (this.Coru_Attack != null)
				{
					this.Coru_Attack = null;
				}
				Event_GetTarget();
				break;
			}
			float distance = Vector3.Distance(this.tr.position , this.myTarget.tr.position);
			if (distance > this.attackDistance)
			{
				Coru_Trail = Event_TrailTarget();
				if (this.Coru_Attack != null)
				{
					Coru_Attack = null;
				}
				StartCoroutine(this.Coru_Trail);
				break;
			}
		}
		yield break;
	}

	private IEnumerator Event_Attack_Melee_Both()
	{
		myAnimation["Melee Right Attack 02"].speed = this.attackSpeed;
		myAnimation["Melee Right Attack 03"].speed = this.attackSpeed;
		myAnimation["Left Punch Attack"].speed = this.attackSpeed;
		myAnimation["Melee Left Attack 01"].speed = this.attackSpeed;

		for (;;)
		{
			int num = Random.Range(4 , 8);


			this.tr.LookAt( this.myTarget.tr.position );
			this.AniChange(   num , 0.2f    );

			float waitTime = this.animations[num].length / this.attackSpeed;

			yield return new WaitForSeconds(waitTime*0.5f);

			this.Event_EnemyHitCall(20);

			yield return new WaitForSeconds(waitTime*0.5f);

			this.AniChange(   -1 , 0.2f    );
			if (this.myTarget.isLive == false)
			{
				if (this.Coru_Attack != null)
				{
					this.Coru_Attack = null;
				}
				Event_GetTarget();
				break;
			}
			float distance = Vector3.Distance(this.tr.position , this.myTarget.tr.position);
			if (distance > this.attackDistance)
			{
				Coru_Trail = Event_TrailTarget();
				if (this.Coru_Attack != null)
				{
					Coru_Attack = null;
				}
				StartCoroutine(this.Coru_Trail);
				break;
			}
		}
		yield break;
	}

	private IEnumerator Event_Attack_Melee_Twohand()
	{
		myAnimation["TH Sword Melee Attack 01"].speed = this.attackSpeed;
		myAnimation["TH Sword Melee Attack 02"].speed = this.attackSpeed;

		for (;;)
		{
			int num = Random.Range(8 , 10);

			this.tr.LookAt( this.myTarget.tr.position );
			this.AniChange(   num , 0.2f    );

			float waitTime = this.animations[num].length / this.attackSpeed;

			yield return new WaitForSeconds(waitTime*0.5f);

			this.Event_EnemyHitCall(20);

			yield return new WaitForSeconds(waitTime*0.5f);

			this.AniChange(   -1 , 0.2f    );
			if (this.myTarget.isLive == false)
			{
				if (this.Coru_Attack != null)
				{
					this.Coru_Attack = null;
				}
				Event_GetTarget();
				break;
			}
			float distance = Vector3.Distance(this.tr.position , this.myTarget.tr.position);
			if (distance > this.attackDistance)
			{
				Coru_Trail = Event_TrailTarget();
				if (this.Coru_Attack != null)
				{
					Coru_Attack = null;
				}
				StartCoroutine(this.Coru_Trail);
				break;
			}
		}
		yield break;
	}

	/// <summary>
	/// As with the normal crossbow, the shot fires at 35 percent and the cycle lasts 110 percent of
	/// the clip divided by attackSpeed.
	/// </summary>
	private IEnumerator Event_Attack_Crossbow()
	{
		myAnimation["Crossbow Attack"].speed = this.attackSpeed;

		for (;;)
		{
			this.tr.LookAt( this.myTarget.tr.position );
			this.AniChange(   10 , 0.2f    );

			float waitTime = this.animations[10].length / this.attackSpeed;

			yield return new WaitForSeconds(waitTime*0.35f);

			this.Event_BulletFire(20);

			yield return new WaitForSeconds(waitTime*0.75f);

			this.AniChange(   -1 , 0.2f    );
			if (this.myTarget.isLive == false)
			{
				if (this.Coru_Attack != null)
				{
					this.Coru_Attack = null;
				}
				Event_GetTarget();
				break;
			}
			float distance = Vector3.Distance(this.tr.position , this.myTarget.tr.position);
			if (distance > this.attackDistance)
			{
				Coru_Trail = Event_TrailTarget();
				if (this.Coru_Attack != null)
				{
					Coru_Attack = null;
				}
				StartCoroutine(this.Coru_Trail);
				break;
			}
		}
		yield break;
	}

	private IEnumerator Event_Attack_Staff()
	{
		myAnimation["Fly Melee Right Attack 01"].speed = this.attackSpeed;
		myAnimation["Fly Melee Right Attack 02"].speed = this.attackSpeed;
		myAnimation["Fly Melee Right Attack 03"].speed = this.attackSpeed;

		for (;;)
		{
			int num = Random.Range(13 , 16);

			this.tr.LookAt( this.myTarget.tr.position );
			this.AniChange(   num , 0.2f    );

			float waitTime = this.animations[num].length / this.attackSpeed;

			yield return new WaitForSeconds(waitTime*0.5f);

			this.Event_BulletFire(20);

			yield return new WaitForSeconds(waitTime*0.5f);

			this.AniChange(   -1 , 0.2f    );
			if (this.myTarget.isLive == false)
			{
				if (this.Coru_Attack != null)
				{
					this.Coru_Attack = null;
				}
				Event_GetTarget();
				break;
			}
			float distance = Vector3.Distance(this.tr.position , this.myTarget.tr.position);
			if (distance > this.attackDistance)
			{
				Coru_Trail = Event_TrailTarget();
				if (this.Coru_Attack != null)
				{
					Coru_Attack = null;
				}
				StartCoroutine(this.Coru_Trail);
				break;
			}
		}
		yield break;
	}

	/// <summary>
	/// Passes fixed values of 40 and 0 to FireSetup and then marks the bullet as an event bullet.
	/// It rotates through the same two-bullet pool as BulletFire.
	/// </summary>
	private void Event_BulletFire(ulong damage)
	{
		this.myBulletActions[this.nowUseBullet].gameObject.SetActive(true);
		this.myBulletActions[this.nowUseBullet].FireSetup( this.myTarget.gameObject , this.myFirePos.position , 40 , 0 );
		this.myBulletActions[this.nowUseBullet].isEvent = true;
		this.nowUseBullet++;
		if (this.nowUseBullet >= 2)
		{
			this.nowUseBullet = 0;
		}
	}
	//=====================eventE
}
