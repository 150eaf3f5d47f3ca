/*
 * Drives one non-player humanoid unit in several game modes, chosen in Start from the game
 * manager's battle type and tutorial flag. In battle type 1 outside the tutorial, the unit waits
 * inactive until DefenseActive places it and sets its stats from its grade. It then plays a
 * summoning flash and cycles through coroutines: DOrcSearch polls for a target, TrailTarget chases
 * it, and a weapon-specific attack loop swings until the target dies or leaves range, then hands
 * control back. In other modes it runs an idle routine and can flee from nearby enemies. Each
 * running behaviour is kept in a Coru_ field, so stuns, retargeting and death can stop exactly
 * those coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Start reads prefabs, clips and battle settings from Single.Instance, so those managers must
/// exist before any unit starts.
/// </summary>
public class NPCAction : MonoBehaviour
{
	public int myNumber;
	/// <summary>
	/// Grade 0, 1 or 2, set by DefenseActive: 1 and 2 multiply HP and damage, and 2 also hides the
	/// own HP bar, drives the boss bar, halves stuns and sets isBossDie on death.
	/// </summary>
	public int myGrade;
	/// <summary>
	/// Copied from the game manager in Start; 1 selects the defense behaviour in Start, BadStateEnd
	/// and ImDie.
	/// </summary>
	public int nowBattleType;
	/// <summary>
	/// False while pooled, while summoning and after death; HitCall and HitCall_Event ignore hits
	/// while it is false.
	/// </summary>
	public bool isLive;
	
	/// <summary>
	/// Start maps between this and myClassType in one direction or the other, depending on
	/// isDynamic.
	/// </summary>
	public enum WeaponType
	{
		meleeWeapon_right = 0,
		meleeWeapon_both = 1,
		meleeWeapon_twoHand = 2,
		crossbow = 3,
		staff = 4
	};
	/// <summary>
	/// Set in the inspector; IdleActionCall turns it into one of the Hold, Hold_Action or Move
	/// coroutines.
	/// </summary>
	public enum IdleType
	{
		hold_idle_1 = 0,
		hold_idle_2 = 1,
		hold_sitting = 2,
		hold_talk_1 = 3,
		hold_talk_2 = 4,
		hold_talk_3 = 5,
		hold_work_1 = 6,
		hold_work_2 = 7,
		move_wayToway = 8,
		move_wayToScreenOut = 9
	};
	public IdleType myIdleType;
	
	/// <summary>
	/// move_wayToway walks these in a loop; move_wayToScreenOut spawns at element 0 and walks them
	/// back and forth, so it needs at least two.
	/// </summary>
	[Header("Move 계열 반드시 값 입력")]
	public Transform[] myWayPoint;
	/// <summary>
	/// Element 0 is how long the first clip of a Hold_Action cycle plays, and element 1 how long
	/// the third clip plays.
	/// </summary>
	[Header("hold_talk, hold_work 계열 선택시 반드시 값입력")]
	public float[] holdActionDelayTime = new float[2];
	
	/// <summary>
	/// Seconds the ScreenOut walker stays parked at (500, 500, 500) before appearing at its first
	/// waypoint.
	/// </summary>
	[Header("Move_wayToScreenOut 시 반드시 값 입력")]
	public float moveStartDelayTime;
	
	public Animation myAnimation;
	/// <summary>
	/// Set in Start to the shared clip array, so every number passed to AniChange is an index into
	/// that array's order.
	/// </summary>
	public AnimationClip[] animations;
	public Transform tr;
	public UnityEngine.AI.NavMeshAgent nvAgent;
	
	public SpriteRenderer myShadow;
	public MeshRenderer myFearFace;
	
	/// <summary>
	/// Last clip started by AniChange; HitAction cross-fades back to it. AniChange(-1) stops
	/// playback without changing it.
	/// </summary>
	private int nowAniClipNum;
	private bool isNowHiting;
	/// <summary>
	/// Holds the idle routine so FindedOrc can stop it before fleeing.
	/// </summary>
	private IEnumerator Coru_IdleAction;
	private IEnumerator Coru_OrcSearch;
	/// <summary>
	/// Destination of the current flight; ArriveCheck and ArriveCheck_Event measure against it.
	/// </summary>
	public Vector3 runawayPoint;
	/// <summary>
	/// Collected once in Start; both loops of each flash must see the renderers and materials in
	/// the same order.
	/// </summary>
	private Renderer[] myRenderers;
	
	public UISlider myHpSlider;
	public UISprite myHpSlider_back;
	public UISprite myHpSlider_fore;
	
	/// <summary>
	/// RunToRunpoint_Event picks one of these with Random.Range(0, 5), so all five slots must be
	/// set.
	/// </summary>
	public Transform[] eventRunawayPoint = new Transform[5];
	
	///////////////////////////////// dynamic object data ///////////////////////////////
	
	public int myClassType;
	/// <summary>
	/// Unsigned, so ImHit and ImHit_Event clamp damage to nowHP before subtracting.
	/// </summary>
	public ulong maxHP;
	public ulong nowHP;
	public int nowDamage;
	public int nowDef;
	public bool isFearFace;
	public WeaponType myWeaponType;
	
	[Header("아처 및 메이지는 반드시 입력")]
	public GameObject myBulletOrigne;
	public Transform myFirePos;
	/// <summary>
	/// Two pooled bullets that BulletFire uses in turn; only crossbow and staff units in the
	/// defense create them.
	/// </summary>
	private BulletAction[] myBulletActions;
	private int nowUseBullet;
	
	[Header("탱커및 밀리 반드시 입력")]
	public GameObject myHitEffOrigne;
	/// <summary>
	/// One shared effect, moved to each hit point. It exists only for melee units in the defense,
	/// where Start creates it.
	/// </summary>
	private GameObject myHitEff;
	
	private Vector3 cristalPos;
	/// <summary>
	/// Crystal data copied from the defense battle manager in Start; CristalAttack and Update use
	/// it.
	/// </summary>
	private CristalAction cristalAction;
	
	/// <summary>
	/// While isGoNext is set, Update sends the agent on to cristalPos once the unit gets within 2
	/// units of this point.
	/// </summary>
	public Vector3 nextMovePos;
	private bool isGoNext;
	
	/// <summary>
	/// Attack coroutines start when the target is nearer than this value and stop only beyond
	/// attackDistance. Because trail is the smaller value, the unit does not flip between chasing
	/// and attacking at the edge.
	/// </summary>
	public float trailDistance;
	public float attackDistance;
	public float attackSpeed;
	public float moveSpeed;
	
	/// <summary>
	/// Current opponent in the defense; trail, attack, curse and bullet code all read it.
	/// </summary>
	private MercenaryAction myTarget;
	/// <summary>
	/// Once true, HitCall no longer switches targets. BadStateBranch clears it, and DGetTarget and
	/// TargetChange set it.
	/// </summary>
	private bool isNowTargetTM;
	private float attackDelayTime;
	
	/// <summary>
	/// Handles of the running defense coroutines. Code that stops one sets it to null, and a
	/// coroutine that hands over control nulls its own handle.
	/// </summary>
	private IEnumerator Coru_DOrcSearch;
	private IEnumerator Coru_DTrail;
	private IEnumerator Coru_DAttack;
	private IEnumerator Coru_FarCristalCheck;
	private IEnumerator Coru_CristalAttack;
	
	public GameObject sturnEffObj;
	/// <summary>
	/// Remaining stun seconds; above zero means a stun is counting down, which blocks retargeting
	/// in HitCall.
	/// </summary>
	private int sturringCount;
	/// <summary>
	/// Stuns since the last DefenseActive; grade 2 units recover at once from the fourth one on.
	/// </summary>
	private int sturnTotalCount;
	
	public GameObject curseConEffObj;
	public ParticleSystem curseConPs;
	/// <summary>
	/// Set by StartCurse and cleared in ImDie, so a unit is cursed at most once per life.
	/// </summary>
	private bool isNowCurse;
	
	private GameObject talkFrameSprite;
	private UILabel talkFrameLabel;
	private UILabel talkFrameNameLabel;
	private bool isNowFrameTalking;
	private IEnumerator Coru_FrameTalking;
	private int meaninglessTalkcount;
	
	/// <summary>
	/// Set before Start; true means the unit is built at runtime and needs its components, effects
	/// and HP bar created.
	/// </summary>
	public bool isDynamic;
	private UnitBaseInfo myUnitBaseInfo;
	
	/// <summary>
	/// Passed to the target's HitCall; Start sets it to 0 for melee, 1 for crossbow and 2 for
	/// staff.
	/// </summary>
	private int myHitSoundType;
	
	
	/// <summary>
	/// Sets up the unit. Dynamic units build their own effects, agent, HP bar and fear face from
	/// the shared prefabs. Placed units map their preset weapon to a class type. In the defense,
	/// outside the tutorial, the unit stays inactive until DefenseActive is called.
	/// </summary>
	private void Start()
	{
		isNowCurse = false;
		if(isDynamic)	// 등장할때 사용무기 정함
		{
			// Dynamic class types 1 to 6 choose the weapon, and both 5 and 6 become staff. Any
			// other value keeps the serialized weapon and leaves the hit sound at 0.
			switch(myClassType)
			{
				case 1 : 
					myWeaponType = NPCAction.WeaponType.meleeWeapon_right;
					myHitSoundType = 0;
					break;
				case 2 : 
					myWeaponType = NPCAction.WeaponType.meleeWeapon_both;
					myHitSoundType = 0;
					break;
				case 3 : 
					myWeaponType = NPCAction.WeaponType.meleeWeapon_twoHand;
					myHitSoundType = 0;
					break;
				case 4 : 
					myWeaponType = NPCAction.WeaponType.crossbow;
					myHitSoundType = 1;
					break;
				case 5 : 
					myWeaponType = NPCAction.WeaponType.staff;
					myHitSoundType = 2;
					break;
				case 6 : 
					myWeaponType = NPCAction.WeaponType.staff;
					myHitSoundType = 2;
					break;
			}
			
			attackDelayTime = 0.5f;
			
			// Effects are created as children so they follow the unit, then hidden until a stun or
			// curse shows them.
			sturnEffObj = MonoBehaviour.Instantiate(Single.Instance.gameManager.sturnEff_O, gameObject.transform);
			sturnEffObj.transform.localPosition = new Vector3(0, 1.5f, 0);
			sturnEffObj.SetActive(false);
			
			curseConEffObj = MonoBehaviour.Instantiate(Single.Instance.gameManager.curseConEff_O, gameObject.transform);
			curseConEffObj.transform.parent = gameObject.transform;
			curseConEffObj.transform.localPosition = new Vector3(0, 0.1f, 0);
			curseConPs = curseConEffObj.GetComponent<ParticleSystem>();
			curseConEffObj.SetActive(false);
			
			// Dynamic units come without these components. An angular speed of 1200 and an
			// acceleration of 100 make the agent's turns and starts almost instant.
			myAnimation = gameObject.AddComponent<Animation>();
			nvAgent = gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
			nvAgent.angularSpeed = 1200;
			nvAgent.acceleration = 100;
			
			myUnitBaseInfo = GetComponent<UnitBaseInfo>();
			
			myFirePos = myUnitBaseInfo.myFirePos;
			myShadow = myUnitBaseInfo.myShadow.GetComponent<SpriteRenderer>();
			
			GameObject hp_slider = MonoBehaviour.Instantiate(Single.Instance.gameManager.monHPSlider, gameObject.transform);
			hp_slider.transform.localPosition = new Vector3(0, 1.2f, 0);
			// These paths depend on Instantiate naming the copy with a "(Clone)" suffix; renaming
			// the prefab or its children breaks the lookups.
			myHpSlider = gameObject.transform.Find("UI_MonHPSlider(Clone)/Slider").gameObject.GetComponent<UISlider>();
			myHpSlider_back = gameObject.transform.Find("UI_MonHPSlider(Clone)/Slider/BackGround").gameObject.GetComponent<UISprite>();
			myHpSlider_fore = gameObject.transform.Find("UI_MonHPSlider(Clone)/Slider/Foreground").gameObject.GetComponent<UISprite>();
			
			myFearFace = MonoBehaviour.Instantiate(
								Single.Instance.gameManager.orcFearFace,
								myUnitBaseInfo.dummy_Head.transform
							).GetComponent<MeshRenderer>();
			
			// Placed relative to the head dummy, turned 180 degrees around Y, so it moves with the
			// head.
			myFearFace.gameObject.transform.localRotation = Quaternion.Euler(0, 180, 0);
			myFearFace.gameObject.transform.localPosition = new Vector3(0, 0.122f, 0.298f);
			
			myFearFace.gameObject.SetActive(false);
			// With this set, stuns, hits, flights and death show the fear face.
			isFearFace = true;
		}
		else
		{
			// Placed units take class type 0 to 4 from their weapon. MyBattleDataSetup reads
			// whatever class type ends up here.
			switch(myWeaponType)
			{
				case NPCAction.WeaponType.meleeWeapon_right : 
					myClassType = 0;
					myHitSoundType = 0;
					break;
				case NPCAction.WeaponType.meleeWeapon_both : 
					myClassType = 1;
					myHitSoundType = 0;
					break;
				case NPCAction.WeaponType.meleeWeapon_twoHand : 
					myClassType = 2;
					myHitSoundType = 0;
					break;
				case NPCAction.WeaponType.crossbow : 
					myClassType = 3;
					myHitSoundType = 1;
					break;
				case NPCAction.WeaponType.staff : 
					myClassType = 4;
					myHitSoundType = 2;
					break;
			}
			
			
			attackDelayTime = 0.5f;
			
			// Only moved here, so placed units must already have sturnEffObj assigned in the
			// inspector.
			sturnEffObj.transform.localPosition = new Vector3(-0.3f, -0.8f, 0);
			
			myAnimation = GetComponent<Animation>();
			nvAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		}
		
		// Every unit gets a speech bubble, found by its clone path and hidden until FrameTalking
		// shows it.
		GameObject talk_frame = MonoBehaviour.Instantiate(Single.Instance.gameManager.talkFrameOrg, gameObject.transform);
		talk_frame.transform.localPosition = new Vector3(0, 1.0f, 0);
		
		talkFrameSprite = gameObject.transform.Find("UI_TalkFrame(Clone)/Sprite").gameObject;
		talkFrameLabel = gameObject.transform.Find("UI_TalkFrame(Clone)/Sprite/Label").gameObject.GetComponent<UILabel>();
		talkFrameNameLabel = gameObject.transform.Find("UI_TalkFrame(Clone)/Name_Label").gameObject.GetComponent<UILabel>();
		
		talkFrameNameLabel.gameObject.SetActive(false);
		talkFrameSprite.SetActive(false);
		
		// Gathered after the child objects above exist. GetComponentsInChildren skips inactive
		// children by default, so only renderers active at this moment are flashed later.
		myRenderers = gameObject.GetComponentsInChildren<Renderer>();
		isNowHiting = false;
		nowAniClipNum = -1;
		runawayPoint = new Vector3(0,0,0);
		tr = GetComponent<Transform>();
		
		// Clips are registered under their own names, which CrossFade and the myAnimation["..."]
		// lookups use.
		for(int i = 0 ; i < Single.Instance.gameManager.npcAniClips.Length ; i++)	// 애니 준비
		{
			myAnimation.AddClip(Single.Instance.gameManager.npcAniClips[i], Single.Instance.gameManager.npcAniClips[i].name);
		}
		
		animations = Single.Instance.gameManager.npcAniClips;
		
		if(Single.Instance.gameManager.isNowTutorial)
		{
			myHpSlider.gameObject.SetActive(false);
		}

		// Clip 7 is the one Hold(2) also plays; it stays until a mode routine picks another.
		AniChange(7, 0.2f);
		
		nowBattleType = Single.Instance.gameManager.nowBattleType;
		
		if(!Single.Instance.gameManager.isNowTutorial && nowBattleType == 1)
		{
			isLive = false;
			
			cristalPos = Single.Instance.defense_BattleManager.cristalPos;
			cristalAction = Single.Instance.defense_BattleManager.cristalAction;
			isGoNext = false;
			
			// The unit waits inactive for DefenseActive. That method starts a coroutine, which
			// needs an active object, so the caller must activate the unit first.
			gameObject.SetActive(false);
			
			// Two bullets are parked far off at (500, 500, 500) and reused in turn by BulletFire.
			if(myWeaponType == WeaponType.crossbow || myWeaponType == WeaponType.staff)
			{
				nowUseBullet = 0;
				myBulletActions = new BulletAction[2];
				
				for(int i = 0 ; i < 2 ; i++)
				{
					GameObject myBullet = null;
					
					if(myWeaponType == WeaponType.crossbow)
					{
						myBullet = MonoBehaviour.Instantiate(Single.Instance.gameManager.bulletObj[0], 
												new Vector3(500, 500, 500), Quaternion.identity);
					}
					else
					{
						myBullet = MonoBehaviour.Instantiate(Single.Instance.gameManager.bulletObj[2],
												new Vector3(500, 500, 500), Quaternion.identity);
					}
					
					myBulletActions[i] = myBullet.GetComponent<BulletAction>();
					myBulletActions[i].MeSetup();
				}
			}
			
			if(myWeaponType == WeaponType.meleeWeapon_both || myWeaponType == WeaponType.meleeWeapon_right || 
				myWeaponType == WeaponType.meleeWeapon_twoHand)
			{
				// Picks one of three melee hit effects, indices 0, 2 or 3, at random for this
				// unit.
				int[] hitEffNums = new int[3]{0, 2, 3};
				
				myHitEff = MonoBehaviour.Instantiate(Single.Instance.gameManager.meleeHitEffObj[hitEffNums[UnityEngine.Random.Range(0 , 3)]], 
										new Vector3(500, 500, 500), Quaternion.identity);
				myHitEff.SetActive(false);
			}
			
			// Loads range, trail distance, attack speed and move speed for the weapon.
			// DefenseActive calls it again on each spawn.
			DistanceIni();
		}
		else
		{
			// Tutorial, town and plunder units get a flat 100 HP and start their idle routine
			// immediately.
			nowHP = 100;
			// maxHP equals the starting HP, so the HP fraction starts at 1.
			maxHP = nowHP;
			isLive = true;
			IdleActionCall(myIdleType);
		}
	}
	
	/// <summary>
	/// Always stops all five defense coroutines, even for a dead unit. A live unit is then halted
	/// in place. Type 1 is a stun: if no stun is counting, it starts BadState_Strun; otherwise it
	/// only resets the remaining count to time, so one countdown runs. Other types leave the unit
	/// halted with nothing to resume it.
	/// </summary>
	public void BadStateBranch(int type, int time)
	{
		if(Coru_DOrcSearch != null)
		{
			StopCoroutine(Coru_DOrcSearch);
			Coru_DOrcSearch = null;
		}
		if(Coru_DTrail != null)
		{
			StopCoroutine(Coru_DTrail);
			Coru_DTrail = null;
		}
		if(Coru_DAttack != null)
		{
			StopCoroutine(Coru_DAttack);
			Coru_DAttack = null;
		}
		if(Coru_CristalAttack != null)
		{
			StopCoroutine(Coru_CristalAttack);
			Coru_CristalAttack = null;
		}
		if(Coru_FarCristalCheck != null)
		{
			StopCoroutine(Coru_FarCristalCheck);
			Coru_FarCristalCheck = null;
		}
		
		if(isLive)
		{
			nvAgent.speed = 0;
			nvAgent.Stop();
			nvAgent.destination = tr.position;
			// Cleared so the first hit after the stun may pull the unit onto its attacker through
			// HitCall.
			isNowTargetTM = false;
			switch(type)
			{
				case 1 : 
						if(sturringCount <= 0)
						{
							StartCoroutine(BadState_Strun(time));
						}
						else
						{
							sturringCount = time;
						}
						break;
			}
		}
		else
		{
			
		}
	}
	
	/// <summary>
	/// Counts the stun down in whole seconds and calls BadStateEnd at zero. It always waits at
	/// least one second, even when the count is already 0.
	/// </summary>
	private IEnumerator BadState_Strun(int time)
	{
		sturnTotalCount++;
		sturringCount = time;
		
		if(myGrade == 2)
		{
			if(sturnTotalCount >= 4)
			{
				// BadStateBranch has already stopped the agent and every behaviour coroutine, so
				// the unit takes them up again at once.
				sturringCount = 0;
				BadStateEnd();
				yield break;
			}
			// Grade 2 stuns are halved and truncated: a time of 5 lasts 2 s, and a time of 1
			// becomes 0 but still lasts one tick.
			sturringCount = (int)((float)sturringCount * 0.5f);
		}
		
		sturnEffObj.gameObject.SetActive(true);
		
		if(isFearFace)
		{
			myFearFace.gameObject.SetActive(true);
		}
		
		AniChange(32, 0.2f);
		
		// When BadStateBranch renews a running stun, it only raises sturringCount, which lengthens
		// this loop.
		while(true)
		{
			yield return new WaitForSeconds(1.0f);
			sturringCount--;
			
			if(sturringCount <= 0)
			{
				BadStateEnd();
				
				sturnEffObj.gameObject.SetActive(false);
				if(isFearFace)
				{
					myFearFace.gameObject.SetActive(false);
				}
				
				yield break;
			}
		}
	}
	
	/// <summary>
	/// Restores a fixed agent speed of 3, not moveSpeed. In the defense it restarts the target
	/// search; in other modes it only plays clip 2.
	/// </summary>
	private void BadStateEnd()
	{
		nvAgent.speed = 3;
		nvAgent.Resume();
		
		if(nowBattleType == 1)	// 기획전 디펜스 일때
		{
			Coru_DOrcSearch = DOrcSearch();
			StartCoroutine(Coru_DOrcSearch);
			
			Coru_FarCristalCheck = FarPCCheck();
			StartCoroutine(Coru_FarCristalCheck);
		}
		else			// 스테이지 디펜스 일때
		{
			AniChange(2, 0.2f);
		}
	}
	
	/// <summary>
	/// Resets a pooled unit for a new spawn. The order matters: DistanceIni resets attackDistance
	/// and agent speed, and only after it do the grade 2 extras (+1 range, speed 5) apply. Because
	/// of this the +1 does not pile up over reuses.
	/// </summary>
	public void DefenseActive(Vector3 start_point, int my_grade)
	{
		sturnTotalCount = 0;
		
		myGrade = my_grade;
		switch(my_grade)
		{
			case 0 : 
				
				// Grade sets body scale and HP bar style. Grade 2 hides its own bar because ImHit
				// drives the boss bar instead.
				gameObject.transform.localScale = new Vector3(1, 1, 1);
				myHpSlider.transform.localScale = new Vector3(1, 1, 1);
				
				myHpSlider_fore.spriteName = "MonHPBar_Bar";
				myHpSlider_back.spriteName = "MonHPBar_Back";
				
				break;
			case 1 : 
				
				gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
				myHpSlider.transform.localScale = new Vector3(2, 1.6f, 1);
				
				myHpSlider_fore.spriteName = "HeroHPBar_Bar";
				myHpSlider_back.spriteName = "HeroHPBar_Back";
				
				break;
			case 2 : 
				
				gameObject.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
				myHpSlider.gameObject.SetActive(false);
				
				break;
		}
		
		// The unit is moved before the agent is re-enabled, so the agent starts from the spawn
		// point.
		tr.position = start_point;
		
		isLive = false;
		isNowTargetTM = false;
		isNowHiting = false;
		sturringCount = 0;
		
		if(isFearFace)
		{
			myFearFace.gameObject.SetActive(false);
		}
		
		// Cleared for the spawn; TrailTarget sets its own stopping distance when chasing.
		nvAgent.stoppingDistance = 0;
		MyBattleDataSetup(my_grade);
		nvAgent.enabled = true;
		AniChange(0, 0.2f);
		DistanceIni();
		
		if(my_grade == 2)
		{
			attackDistance += 1f;
			nvAgent.speed = 5;
		}
		
		StartCoroutine(Summoning());
	}
	
	/// <summary>
	/// Element 0 of the manager's data is base HP, 1 is damage and 2 is defense. Grade 1 gives ×30
	/// HP and ×2 damage. Grade 2 gives ×50 and ×3.5, then a level factor, then ×0.8 damage when not
	/// isNowTry. Example: base 100 HP, 10 damage, grade 2, level 2, not a try: HP 5000×0.8=4000,
	/// damage 35×0.5=17.5→17, then ×0.8→13.
	/// </summary>
	private void MyBattleDataSetup(int my_grade)
	{
		int[] monData = Single.Instance.defense_BattleManager.GetMonBattleData(myClassType);
		
		ulong now_max_hp = (ulong)(monData[0]);
		
		if(my_grade == 1)
		{
			now_max_hp *= 30;
			monData[1] = (int)((float)monData[1] * 2f);
		}
		else if(my_grade == 2)
		{
			now_max_hp *= 50;
			monData[1] = (int)((float)monData[1] * 3.5f);
			
			// Levels outside 1 to 5 keep the plain grade 2 multipliers.
			switch(Single.Instance.defense_BattleManager.nowDefenseBattleLevel)
			{
			case 1 : 
				
				now_max_hp = (ulong)((float)now_max_hp * 0.7f);
				monData[1] = (int)((float)monData[1] * 0.4f);
				
				break;
			case 2 : 
				
				now_max_hp = (ulong)((float)now_max_hp * 0.8f);
				monData[1] = (int)((float)monData[1] * 0.5f);
				
				break;
			case 3 : 
				
				now_max_hp = (ulong)((float)now_max_hp * 0.9f);
				monData[1] = (int)((float)monData[1] * 0.6f);
				
				break;
			case 4 : 
				
				now_max_hp = (ulong)((float)now_max_hp * 0.9f);
				monData[1] = (int)((float)monData[1] * 0.7f);
				
				break;
			case 5 : 
				
				now_max_hp = (ulong)((float)now_max_hp * 0.9f);
				monData[1] = (int)((float)monData[1] * 0.8f);
				
				break;
			}
			
			if(!Single.Instance.defense_BattleManager.isNowTry)
			{
				monData[1] = (int)((float)monData[1] * 0.8f);
			}
		}
		
		nowHP = now_max_hp;
		maxHP = nowHP;
		nowDamage = monData[1];
		
		nowDef = monData[2];
	}
	
	/// <summary>
	/// Flashes the body with an additive shader for 0.2 s, then restores each material's shader by
	/// name in the same order. Half a second later it starts the search coroutines. isLive turns on
	/// 0.1 s after that, so hits during the summoning are ignored.
	/// </summary>
	private IEnumerator Summoning()
	{
		// 소환 오디오 넣기.
		Single.Instance.soundManager.SummonSoundOn();
		Single.Instance.defense_BattleManager.SummoningEffCall(transform.position);
		
		if(myGrade != 2)
		{
			myHpSlider.gameObject.SetActive(true);
		}
		
		// Filled even for grade 2, whose own bar stays hidden.
		myHpSlider.value = (float)nowHP / (float)maxHP;
		
		ArrayList shaderOrigne = new ArrayList();
		for(int i = 0 ; i < myRenderers.Length ; i++)
		{
			foreach (Material cur_mat in myRenderers[i].materials)
			{
				shaderOrigne.Add(cur_mat.shader.name);
				cur_mat.shader = Shader.Find("Mobile/Particles/Additive");
			}
		}
		
		yield return new WaitForSeconds(0.2f);
		
		int runnum = 0;
		for(int i = 0 ; i < myRenderers.Length ; i++)
		{
			foreach (Material cur_mat in myRenderers[i].materials)
			{
				cur_mat.shader = Shader.Find((string)shaderOrigne[runnum]);
				runnum++;
			}
		}
		
		yield return new WaitForSeconds(0.5f);
		
		Coru_DOrcSearch = DOrcSearch();
		StartCoroutine(Coru_DOrcSearch);
		
		Coru_FarCristalCheck = FarPCCheck();
		StartCoroutine(Coru_FarCristalCheck);
		
		yield return new WaitForSeconds(0.1f);
		
		isLive = true;
		yield return null;
	}	
	
	private IEnumerator FarPCCheck()
	{
		yield return null;
	}
	
	/// <summary>
	/// Each weapon case sets its attack clip speeds, then loops: face the crystal, play a random
	/// attack clip, deal the hit halfway through the clip, wait out the rest, stop the clip. It
	/// leaves when the crystal is no longer live. Melee always deals 20 to the crystal; ranged
	/// fires a bullet with nowDamage. Each case loops until it returns, so none falls through.
	/// </summary>
	private IEnumerator CristalAttack()
	{
		if(!cristalAction.isLive)
		{
			Coru_CristalAttack = null;
			yield break;
		}
		
		switch(myWeaponType)
		{
		case WeaponType.meleeWeapon_right : 
			
			myAnimation["Melee Right Attack 01"].speed = attackSpeed;
			myAnimation["Melee Right Attack 02"].speed = attackSpeed;
			myAnimation["Melee Right Attack 03"].speed = attackSpeed;
				
			while(true)
			{
				// Random.Range with ints excludes the upper bound, so this picks clip 21, 22 or
				// 23.
				int animationNum = UnityEngine.Random.Range(21, 24);
				tr.LookAt(cristalAction.tr.position);
				AniChange(animationNum, 0.2f);
				// The clips play at attackSpeed, so dividing by it gives the real playback time: a
				// 1.2 s clip at speed 1.5 takes 0.8 s.
				float waitTime = animations[animationNum].length / attackSpeed;
				yield return new WaitForSeconds(waitTime * 0.5f);
				
				CristalHitCall(20);
				
				yield return new WaitForSeconds(waitTime * 0.5f);
				AniChange(-1, 0.2f);
				
				if(!cristalAction.isLive)
				{
					Coru_CristalAttack = null;
					yield break;
				}
			}
			
		case WeaponType.meleeWeapon_both : 
			
			myAnimation["Melee Right Attack 02"].speed = attackSpeed;
			myAnimation["Melee Right Attack 03"].speed = attackSpeed;
			myAnimation["Left Punch Attack"].speed = attackSpeed;
			myAnimation["Melee Left Attack 01"].speed = attackSpeed;
				
			while(true)
			{
				int animationNum = UnityEngine.Random.Range(22, 26);
				tr.LookAt(cristalAction.tr.position);
				AniChange(animationNum, 0.2f);
				float waitTime = animations[animationNum].length / attackSpeed;
				yield return new WaitForSeconds(waitTime * 0.5f);
				
				CristalHitCall(20);
				
				yield return new WaitForSeconds(waitTime * 0.5f);
				AniChange(-1, 0.2f);
				
				if(!cristalAction.isLive)
				{
					Coru_CristalAttack = null;
					yield break;
				}
			}
			
		case WeaponType.meleeWeapon_twoHand : 
			
			myAnimation["TH Sword Melee Attack 01"].speed = attackSpeed;
			myAnimation["TH Sword Melee Attack 02"].speed = attackSpeed;
				
			while(true)
			{
				int animationNum = UnityEngine.Random.Range(26, 28);
				tr.LookAt(cristalAction.tr.position);
				AniChange(animationNum, 0.2f);
				float waitTime = animations[animationNum].length / attackSpeed;
				yield return new WaitForSeconds(waitTime * 0.5f);
				
				CristalHitCall(20);
				
				yield return new WaitForSeconds(waitTime * 0.5f);
				AniChange(-1, 0.2f);
				
				if(!cristalAction.isLive)
				{
					Coru_CristalAttack = null;
					yield break;
				}
			}
			
		case WeaponType.crossbow : 
			
			myAnimation["Crossbow Shoot Attack"].speed = attackSpeed;
				
			while(true)
			{
				tr.LookAt(cristalAction.tr.position);
				AniChange(28, 0.2f);
				float waitTime = animations[28].length / attackSpeed;
				// The crossbow shoots at 35% of the playback time and waits another 75%, so one
				// shot takes 1.1 times the clip time.
				yield return new WaitForSeconds(waitTime * 0.35f);
				
				BulletFire(nowDamage, true);
				yield return new WaitForSeconds(waitTime * 0.75f);
				AniChange(-1, 0.2f);
				
				if(!cristalAction.isLive)
				{
					Coru_CristalAttack = null;
					yield break;
				}
			}
			
		case WeaponType.staff : 
			
			myAnimation["Fly Melee Right Attack 01"].speed = attackSpeed;
			myAnimation["Fly Melee Right Attack 02"].speed = attackSpeed;
			myAnimation["Fly Melee Right Attack 03"].speed = attackSpeed;
				
			while(true)
			{
				int animationNum = UnityEngine.Random.Range(29, 32);
				tr.LookAt(cristalAction.tr.position);
				AniChange(animationNum, 0.2f);
				float waitTime = animations[animationNum].length / attackSpeed;
				yield return new WaitForSeconds(waitTime * 0.5f);
				
				
				BulletFire(nowDamage, true);
				yield return new WaitForSeconds(waitTime * 0.5f);
				AniChange(-1, 0.2f);
				
				if(!cristalAction.isLive)
				{
					Coru_CristalAttack = null;
					yield break;
				}
			}   
			
		default :
			yield return null;
			yield break;
		}
	}
	
	/// <summary>
	/// Polls for a target every 0.5 s. When DGetTarget finds one, it stops this coroutine, which
	/// then ends at its next yield.
	/// </summary>
	private IEnumerator DOrcSearch()
	{
		while(true)
		{
			DGetTarget();
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	/// <summary>
	/// NearTMOrc returning null just means no target yet, and the search keeps polling.
	/// </summary>
	private void DGetTarget()
	{
		MercenaryAction target = Single.Instance.defense_BattleManager.NearTMOrc(tr.position);
		
		if(target == null)
		{
			return;
		}
		
		if(Coru_DOrcSearch != null)
		{
			StopCoroutine(Coru_DOrcSearch);
			Coru_DOrcSearch = null;
		}
		
		myTarget = target;
		nvAgent.destination = myTarget.tr.position;
		AniChange(2, 0.2f);
		
		// A target of class 0 or 1 locks the unit on it: hits from other attackers no longer
		// retarget it.
		if(myTarget.myClassType == 0 || myTarget.myClassType == 1)
		{
			isNowTargetTM = true;
		}
		
		Coru_DTrail = TrailTarget();
		StartCoroutine(Coru_DTrail);
	}
	
	/// <summary>
	/// Forces a new target. It stops search, trail and attack first, so only the new trail runs.
	/// </summary>
	public void TargetChange(MercenaryAction target_orc)
	{
		isNowTargetTM = true;
		
		if(Coru_DOrcSearch != null)
		{
			StopCoroutine(Coru_DOrcSearch);
			Coru_DOrcSearch = null;
		}
		
		if(Coru_DTrail != null)
		{
			StopCoroutine(Coru_DTrail);
			Coru_DTrail = null;
		}
		
		if(Coru_DAttack != null)
		{
			StopCoroutine(Coru_DAttack);
			Coru_DAttack = null;
		}
		
		myTarget = target_orc;
		Coru_DTrail = TrailTarget();
		StartCoroutine(Coru_DTrail);
	}
	
	/// <summary>
	/// Stops the agent 0.2 below the trail distance, so it halts inside attack range. Example:
	/// range 2.0 gives trail 1.9 and stopping 1.7. Every 0.4 s it checks the target: a dead target
	/// restarts the search, and one closer than trailDistance hands over to AttackCall.
	/// </summary>
	private IEnumerator TrailTarget()
	{
		nvAgent.stoppingDistance = trailDistance - 0.2f;

		while(true)
		{
			if(!myTarget.isLive)
			{
				// Stops any search still running before starting a new one, so two searches never
				// poll at once.
				if(Coru_DOrcSearch != null)
				{
					StopCoroutine(Coru_DOrcSearch);
					Coru_DOrcSearch = null;
				}
				
				Coru_DOrcSearch = DOrcSearch();
				Coru_DTrail = null;
				StartCoroutine(Coru_DOrcSearch);
				
				yield break;
			}
			
			float distance = Vector3.Distance(tr.position, myTarget.tr.position);
			
			if(distance < trailDistance)
			{
				Coru_DTrail = null;
				AttackCall();
				
				yield break;
			}
			else
			{
				nvAgent.destination = myTarget.tr.position;
				AniChange(2, 0.2f);
			}
			yield return new WaitForSeconds(0.4f);
		}
	}
	
	/// <summary>
	/// Only grade 0 units that are not yet cursed can be cursed. The threshold is the target's HP
	/// fraction: 30%, 40% or 50% for amulet levels 1 to 3. Any other level keeps 0 and never
	/// triggers. Example: level 2, target at 35/100 = 0.35 &lt; 0.4 starts the curse.
	/// </summary>
	private void CurseCheck()
	{
		if(isNowCurse)
		{
			return;
		}
		
		if(myGrade != 0)
		{
			return;
		}
		
		int curse_level = Single.Instance.defense_BattleManager.curseAmuletLevel;
		
		if(curse_level > 0)
		{
			float hp_per_value = 0;
			float nowHPPer = (float)myTarget.nowHP / (float)myTarget.maxHP;
			
			switch(curse_level)
			{
				case 1 : 
						hp_per_value = 0.3f;
						break;
				case 2 : 
						hp_per_value = 0.4f;
						break;
				case 3 : 
						hp_per_value = 0.5f;
						break;
			}
			
			if(nowHPPer < hp_per_value)
			{
				StartCurse();
			}
		}
	}
	
	/// <summary>
	/// Starts the attack coroutine that matches the weapon. If the target died meanwhile, it goes
	/// back to searching.
	/// </summary>
	private void AttackCall()
	{
		if(!myTarget.isLive)
		{
			Coru_DOrcSearch = DOrcSearch();
			StartCoroutine(Coru_DOrcSearch);
			return;
		}
		
		switch(myWeaponType)
		{
		case WeaponType.meleeWeapon_right : 
			Coru_DAttack = Attack_Melee_Right();
			StartCoroutine(Coru_DAttack);
			break;
			
		case WeaponType.meleeWeapon_both : 
			Coru_DAttack = Attack_Melee_Both();
			StartCoroutine(Coru_DAttack);
			break;
			
		case WeaponType.meleeWeapon_twoHand : 
			Coru_DAttack = Attack_Melee_Twohand();
			StartCoroutine(Coru_DAttack);
			break;
			
		case WeaponType.crossbow : 
			Coru_DAttack = Attack_Crossbow();
			StartCoroutine(Coru_DAttack);
			break;
			
		case WeaponType.staff : 
			Coru_DAttack = Attack_Staff();
			StartCoroutine(Coru_DAttack);
			break;
		}
	}
	
	/// <summary>
	/// Turning the effect off and on again restarts it at the new hit point, even if it is still
	/// playing from the last hit.
	/// </summary>
	private void EnemyHitCall(int damage)
	{
		myHitEff.SetActive(false);
		myTarget.HitCall(damage, myHitSoundType);
		myHitEff.transform.position = new Vector3(myTarget.tr.position.x, (myTarget.tr.position.y + 1f), myTarget.tr.position.z);
		myHitEff.SetActive(true);
	}
	
	private void CristalHitCall(int damage)
	{
		myHitEff.SetActive(false);
		cristalAction.HitCall(damage);
		myHitEff.transform.position = new Vector3(cristalAction.tr.position.x, (cristalAction.tr.position.y + 1f), cristalAction.tr.position.z);
		myHitEff.SetActive(true);
	}
	
	/// <summary>
	/// Each swing first checks the curse, then deals the hit halfway through the clip. After the
	/// clip it goes back to trailing if the target is beyond attackDistance, or back to searching
	/// if the target died. The wait for each swing uses the current attackSpeed, while the clip
	/// speeds are set only when this coroutine starts.
	/// </summary>
	private IEnumerator Attack_Melee_Right()
	{
		myAnimation["Melee Right Attack 01"].speed = attackSpeed;
		myAnimation["Melee Right Attack 02"].speed = attackSpeed;
		myAnimation["Melee Right Attack 03"].speed = attackSpeed;
		
		while(true)
		{
			CurseCheck();
			int animationNum = UnityEngine.Random.Range(21, 24);
			tr.LookAt(myTarget.tr.position);
			AniChange(animationNum, 0.2f);
			float waitTime = animations[animationNum].length / attackSpeed;
			
			yield return new WaitForSeconds(waitTime * 0.5f);
			
			EnemyHitCall(nowDamage);
			
			yield return new WaitForSeconds(waitTime * 0.5f);
			AniChange(-1, 0.2f);
			
			if(myTarget.isLive)
			{
				float distance2 = Vector3.Distance(tr.position, myTarget.tr.position);
				
				if(distance2 > attackDistance)
				{
					Coru_DTrail = TrailTarget();
					Coru_DAttack = null;
					StartCoroutine(Coru_DTrail);
					
					yield break;
				}
			}
			else
			{
				Coru_DOrcSearch = DOrcSearch();
				Coru_DAttack = null;
				StartCoroutine(Coru_DOrcSearch);
				
				yield break;
			}
		}
	}
	
	private IEnumerator Attack_Melee_Both()
	{
		myAnimation["Melee Right Attack 02"].speed = attackSpeed;
		myAnimation["Melee Right Attack 03"].speed = attackSpeed;
		myAnimation["Left Punch Attack"].speed = attackSpeed;
		myAnimation["Melee Left Attack 01"].speed = attackSpeed;
		
		while(true)
		{
			CurseCheck();
			// Picks clip 22, 23, 24 or 25; the upper bound is excluded.
			int animationNum = UnityEngine.Random.Range(22, 26);
			tr.LookAt(myTarget.tr.position);
			AniChange(animationNum, 0.2f);
			float waitTime = animations[animationNum].length / attackSpeed;
			
			yield return new WaitForSeconds(waitTime * 0.5f);
			
			EnemyHitCall(nowDamage);
			
			yield return new WaitForSeconds(waitTime * 0.5f);
			AniChange(-1, 0.2f);
			
			if(myTarget.isLive)
			{
				float distance2 = Vector3.Distance(tr.position, myTarget.tr.position);
				
				if(distance2 > attackDistance)
				{
					Coru_DTrail = TrailTarget();
					Coru_DAttack = null;
					StartCoroutine(Coru_DTrail);
					
					yield break;
				}
			}
			else
			{
				Coru_DOrcSearch = DOrcSearch();
				Coru_DAttack = null;
				StartCoroutine(Coru_DOrcSearch);
				
				yield break;
			}
		}
	}
	
	private IEnumerator Attack_Melee_Twohand()
	{
		myAnimation["TH Sword Melee Attack 01"].speed = attackSpeed;
		myAnimation["TH Sword Melee Attack 02"].speed = attackSpeed;
		
		while(true)
		{
			CurseCheck();
			// Picks clip 26 or 27.
			int animationNum = UnityEngine.Random.Range(26, 28);
			tr.LookAt(myTarget.tr.position);
			AniChange(animationNum, 0.2f);
			float waitTime = animations[animationNum].length / attackSpeed;
			
			yield return new WaitForSeconds(waitTime * 0.5f);
			
			EnemyHitCall(nowDamage);
			
			yield return new WaitForSeconds(waitTime * 0.5f);
			AniChange(-1, 0.2f);
			
			if(myTarget.isLive)
			{
				float distance2 = Vector3.Distance(tr.position, myTarget.tr.position);
				
				if(distance2 > attackDistance)
				{
					Coru_DTrail = TrailTarget();
					Coru_DAttack = null;
					StartCoroutine(Coru_DTrail);
				
					yield break;
				}
			}
			else
			{
				Coru_DOrcSearch = DOrcSearch();
				Coru_DAttack = null;
				StartCoroutine(Coru_DOrcSearch);
				
				yield break;
			}
		}
	}
	
	/// <summary>
	/// Same cycle as the melee loops, but the shot goes out at 35% of the playback time and the
	/// swing lasts 1.1 playback times in all.
	/// </summary>
	private IEnumerator Attack_Crossbow()
	{
		myAnimation["Crossbow Shoot Attack"].speed = attackSpeed;
		
		while(true)
		{
			CurseCheck();

			tr.LookAt(myTarget.tr.position);
			AniChange(28, 0.2f);
			float waitTime = animations[28].length / attackSpeed;
			
			yield return new WaitForSeconds(waitTime * 0.35f);
			
			BulletFire(nowDamage, false);
			yield return new WaitForSeconds(waitTime * 0.75f);
			AniChange(-1, 0.2f);
			
			if(myTarget.isLive)
			{
				float distance2 = Vector3.Distance(tr.position, myTarget.tr.position);
				
				if(distance2 > attackDistance)
				{
					Coru_DTrail = TrailTarget();
					StartCoroutine(Coru_DTrail);
					Coru_DAttack = null;
					
					yield break;
				}
			}
			else
			{
				Coru_DOrcSearch = DOrcSearch();
				StartCoroutine(Coru_DOrcSearch);
				Coru_DAttack = null;
				
				yield break;
			}
		}
	}
	
	private IEnumerator Attack_Staff()
	{
		myAnimation["Fly Melee Right Attack 01"].speed = attackSpeed;
		myAnimation["Fly Melee Right Attack 02"].speed = attackSpeed;
		myAnimation["Fly Melee Right Attack 03"].speed = attackSpeed;
		
		while(true)
		{
			CurseCheck();
			// Picks clip 29, 30 or 31, and fires a bullet instead of a direct hit.
			int animationNum = UnityEngine.Random.Range(29, 32);
			tr.LookAt(myTarget.tr.position);
			AniChange(animationNum, 0.2f);
			float waitTime = animations[animationNum].length / attackSpeed;
			
			yield return new WaitForSeconds(waitTime * 0.5f);
			
			BulletFire(nowDamage, false);
			yield return new WaitForSeconds(waitTime * 0.5f);
			AniChange(-1, 0.2f);
			
			if(myTarget.isLive)
			{
				float distance2 = Vector3.Distance(tr.position, myTarget.tr.position);
				
				if(distance2 > attackDistance)
				{
					Coru_DTrail = TrailTarget();
					Coru_DAttack = null;
					StartCoroutine(Coru_DTrail);
				
					yield break;
				}
			}
			else
			{
				Coru_DOrcSearch = DOrcSearch();
				Coru_DAttack = null;
				StartCoroutine(Coru_DOrcSearch);
				yield break;
			}
		}
	}
	
	/// <summary>
	/// Uses the two pooled bullets in turn: 0, 1, 0, 1. A third shot reuses bullet 0 even if it is
	/// still flying. The bullet always aims at myTarget.
	/// </summary>
	private void BulletFire(int damage, bool iscristal)
	{
		myBulletActions[nowUseBullet].gameObject.SetActive(true);
		myBulletActions[nowUseBullet].FireSetup(myTarget.gameObject, myFirePos.position, damage, 3);
		
		nowUseBullet++;
		if(nowUseBullet >= 2)
		{
			nowUseBullet = 0;
		}
	}
	
	/// <summary>
	/// Reads base stats from the game data arrays at the index for each weapon: 0, 1 and 2 for
	/// melee, 4 for crossbow, 5 for staff. The trail margin is 0.1 for melee and 0.3 for ranged.
	/// Example: crossbow range 6 gives trail 5.7.
	/// </summary>
	public void DistanceIni()
	{
		switch(myWeaponType)
		{
			case WeaponType.meleeWeapon_right : 
				attackDistance = Single.Instance.gameData.baseAttackRange[0];
				trailDistance = attackDistance - 0.1f;
				attackSpeed = Single.Instance.gameData.baseAttackSpeed[0];
				moveSpeed = Single.Instance.gameData.baseMoveSpeed[0];
				break;
				
			case WeaponType.meleeWeapon_both : 
				attackDistance = Single.Instance.gameData.baseAttackRange[1];
				trailDistance = attackDistance - 0.1f;
				attackSpeed = Single.Instance.gameData.baseAttackSpeed[1];
				moveSpeed = Single.Instance.gameData.baseMoveSpeed[1];
				break;
				
			case WeaponType.meleeWeapon_twoHand : 
				attackDistance = Single.Instance.gameData.baseAttackRange[2];
				trailDistance = attackDistance - 0.1f;
				attackSpeed = Single.Instance.gameData.baseAttackSpeed[2];
				moveSpeed = Single.Instance.gameData.baseMoveSpeed[2];
				break;
				
			case WeaponType.crossbow : 
				attackDistance = Single.Instance.gameData.baseAttackRange[4];
				trailDistance = attackDistance - 0.3f;
				attackSpeed = Single.Instance.gameData.baseAttackSpeed[4];
				moveSpeed = Single.Instance.gameData.baseMoveSpeed[4];
				break;
				
			case WeaponType.staff : 
				attackDistance = Single.Instance.gameData.baseAttackRange[5];
				trailDistance = attackDistance - 0.3f;
				attackSpeed = Single.Instance.gameData.baseAttackSpeed[5];
				moveSpeed = Single.Instance.gameData.baseMoveSpeed[5];
				break;
		}
		
		// Set last, so callers that want a different speed must set it after this call, as
		// DefenseActive does for grade 2.
		nvAgent.speed = moveSpeed;
	}
	
	void Update()
	{
		if(isGoNext)
		{
			// Once within 2 units of nextMovePos, the agent is sent on to the crystal and the
			// check turns off.
			float distance = Vector3.Distance(tr.position, nextMovePos);
			
			if(distance < 2)
			{
				nvAgent.destination = cristalPos;
				isGoNext = false;
			}
		}
	}
	
	public void AniChange(int num, float time)
	{
		//stop 
		if(num == -1)
		{
			// Stops every clip but keeps nowAniClipNum, so HitAction can still cross-fade back to
			// the last real clip.
			myAnimation.Stop();
			return;
		}
		
		myAnimation.CrossFade(animations[num].name, time);
		nowAniClipNum = num;
	}
	
	//-------------------------------------------------------------------------
	private void IdleActionCall(NPCAction.IdleType idletype)
	{
		// The hold_idle_2 and hold_sitting members pass 2 and 1 to Hold, the reverse of their
		// order in the enum.
		switch(idletype)
		{
			case NPCAction.IdleType.hold_idle_1 : 
				Coru_IdleAction = Hold(0);
				break;
				
			case NPCAction.IdleType.hold_idle_2 : 
				Coru_IdleAction = Hold(2);
				break;
				
			case NPCAction.IdleType.hold_sitting : 
				Coru_IdleAction = Hold(1);
				break;
				
			case NPCAction.IdleType.hold_talk_1 : 
				Coru_IdleAction = Hold_Action(0);
				break;
				
			case NPCAction.IdleType.hold_talk_2 : 
				Coru_IdleAction = Hold_Action(1);
				break;
				
			case NPCAction.IdleType.hold_talk_3 : 
				Coru_IdleAction = Hold_Action(2);
				break;
				
				
			case NPCAction.IdleType.hold_work_1 : 
				Coru_IdleAction = Hold_Action(3);
				break;
				
			case NPCAction.IdleType.hold_work_2 : 
				Coru_IdleAction = Hold_Action(4);
				break;
				
			case NPCAction.IdleType.move_wayToway : 
				Coru_IdleAction = Move_WayToWay(0);
				break;
				
			case NPCAction.IdleType.move_wayToScreenOut : 
				Coru_IdleAction = Move_WayToScreenOut(0);
				break;
		}
		
		StartCoroutine(Coru_IdleAction);
	}
	
	/// <summary>
	/// Starts one pose clip and ends after one frame. The clip it started stays the current
	/// animation.
	/// </summary>
	private IEnumerator Hold(int type)
	{
		//hold_idle_0
		if(type == 0)
		{
			AniChange(0, 0.2f);
		}
		//hold_sitting
		else if(type == 1)
		{
			AniChange(3, 0.2f);
		}
		//hold_idle_1
		else if(type == 2)
		{
			AniChange(7, 0.2f);
		}
		yield return null;
	}
	
	/// <summary>
	/// Loops four steps until stopped: clip [0] for holdActionDelayTime[0] s, clip [1] for its
	/// length, clip [2] for holdActionDelayTime[1] s, clip [3] for its length. Example: type 3
	/// plays 14, 15, 5, 14.
	/// </summary>
	private IEnumerator Hold_Action(int type)
	{
		int[] talktype = new int[4];
		float[] delaytime = new float[2];
		
		switch(type)
		{
		case 0 : 
			talktype = new int[4]{7, 4, 5, 8};
			break;
			
		case 1 : 
			talktype = new int[4]{5, 11, 7, 10};
			break;
			
		case 2 : 
			talktype = new int[4]{12, 7, 5, 13};
			break;
			
		case 3 : 
			talktype =  new int[4]{14, 15, 5, 14};
			break;
			
		case 4 : 
			talktype =  new int[4]{16, 17, 7, 16};
			break;
		}
		
		bool isGo = true;
		
		while(isGo)
		{
			AniChange(talktype[0], 1f);
			yield return new WaitForSeconds(holdActionDelayTime[0]);
			AniChange(talktype[1], 0.5f);
			yield return new WaitForSeconds(animations[talktype[1]].length);
			AniChange(talktype[2], 0.5f);
			yield return new WaitForSeconds(holdActionDelayTime[1]);
			AniChange(talktype[3], 0.5f);
			yield return new WaitForSeconds(animations[talktype[3]].length);
		}
	}
	
	/// <summary>
	/// Walks the waypoints in order and wraps back to 0 after the last. Every 0.5 s it checks
	/// whether it is within 1 unit of the current one. With three points the order is 0, 1, 2, 0,
	/// 1, and so on. It needs at least one waypoint.
	/// </summary>
	private IEnumerator Move_WayToWay(int type)
	{
		int now_des_tnum = 0;
		bool is_check = true;
		
		AniChange(1, 0.5f);
		
		while(true)
		{
			nvAgent.destination = myWayPoint[now_des_tnum].position;
			
			is_check = true;
			while(is_check)
			{
				float distance = Vector3.Distance(tr.position, myWayPoint[now_des_tnum].position);
				
				if(distance < 1)
				{
					is_check = false;
					now_des_tnum++;
					
					if(now_des_tnum >= myWayPoint.Length)
					{
						now_des_tnum = 0;
					}
				}
				
				yield return new WaitForSeconds(0.5f);
			}
		}
	}
	
	/// <summary>
	/// Walks back and forth over the waypoints, resting 3 to 9 s at each end. With four points: 1,
	/// 2, 3, rest, 2, 1, 0, rest, 1, 2, 3. The index overshoots by one and is then reflected.
	/// </summary>
	private IEnumerator Move_WayToScreenOut(int type)
	{
		tr.position = new Vector3(500, 500, 500);
		yield return new WaitForSeconds(moveStartDelayTime);
		
		tr.position = myWayPoint[0].position;
		
		int now_des_tnum = 1;
		bool is_check = true;
		int add_num = 1;
		
		AniChange(1, 0.5f);
		
		while(true)
		{
			nvAgent.destination = myWayPoint[now_des_tnum].position;
			
			is_check = true;
			while(is_check)
			{
				float distance = Vector3.Distance(tr.position, myWayPoint[now_des_tnum].position);
				
				if(distance < 1)
				{
					is_check = false;
					now_des_tnum += add_num;
					
					if(now_des_tnum <= -1)
					{
						now_des_tnum = 1;
						add_num *= -1;
						
						int stay_time = UnityEngine.Random.Range(3, 10);
						yield return new WaitForSeconds(stay_time);
					}
					
					if(now_des_tnum >= myWayPoint.Length)
					{
						int stay_time = UnityEngine.Random.Range(3, 10);
						// Turning at the far end continues from the second-to-last point, because
						// the last one was just reached.
						now_des_tnum = myWayPoint.Length - 2;
						add_num *= -1;
						yield return new WaitForSeconds(stay_time);
					}
				}
				
				yield return new WaitForSeconds(0.5f);
			}
		}
	}
	
	/// <summary>
	/// Starts the flee routine used in plunder battles: poll for nearby enemies, flee to a random
	/// run point, cower, then poll again.
	/// </summary>
	public void SearchStart()
	{
		StartCoroutine(OrcSearch());
	}
	
	/// <summary>
	/// Checks every 0.5 s and ends as soon as an enemy is near.
	/// </summary>
	private IEnumerator OrcSearch()
	{
		while(true)
		{
			bool isnear = Single.Instance.plunder_BattleManager.IsNearOrc(tr.position);
			
			if(isnear)
			{
				FindedOrc();
				yield break;
			}
			
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	private void FindedOrc()
	{
		if(Coru_IdleAction != null)
		{
			StopCoroutine(Coru_IdleAction);
			Coru_IdleAction = null;
		}
		
		RunToRunpoint();
	}
	
	/// <summary>
	/// Runs at a fixed speed of 3 toward a random point from the plunder battle manager.
	/// </summary>
	private void RunToRunpoint()
	{
		if(isFearFace)
		{
			myFearFace.gameObject.SetActive(true);
		}
		AniChange(2, 0.2f);
		nvAgent.speed = 3;
		runawayPoint = Single.Instance.plunder_BattleManager.RandomRunPoint();
		nvAgent.destination = runawayPoint;
		StartCoroutine(ArriveCheck());
	}
	
	/// <summary>
	/// Checks every 0.2 s and counts the unit as arrived within 0.5 units.
	/// </summary>
	private IEnumerator ArriveCheck()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.2f);
			
			float run_distance = Vector3.Distance(tr.position, runawayPoint);
			
			if(run_distance < 0.5f)
			{
				StartCoroutine(HoldCring());
				yield break;
			}
		}
	}
	
	/// <summary>
	/// Cowers on clip 18 for 2 s, then searches again, so an enemy that is still near sets off the
	/// next flight at once.
	/// </summary>
	private IEnumerator HoldCring()
	{
		nvAgent.destination = tr.position;
		AniChange(18, 0.2f);
		
		yield return new WaitForSeconds(2f);
		
		SearchStart();
		yield return null;
	}
	
	//-----------------------------------------
	//					HIT
	//-----------------------------------------
	public void HitCall(int damage, MercenaryAction change_target, int hit_type)
	{
		// Ignored while not live, which covers pooled, summoning and dead units. An unlocked,
		// unstunned unit switches to the attacker when one is given.
		if(!isLive)
		{
			return;
		}
		
		StartCoroutine(ImHit(damage, hit_type));
		
		if(!isNowTargetTM)
		{
			if(sturringCount <= 0)	// 스턴상태가 아닐때 
			{
				if(change_target != null)
				{
					isNowTargetTM = true;
					TargetChange(change_target);
				}
			}
		}
	}
	
	/// <summary>
	/// Damage is clamped to the remaining HP so the unsigned subtraction cannot wrap. Example: 30
	/// HP and 50 damage gives 0 HP and clears isLive. A hit_type of -1 plays no sound. If a hit
	/// reaction is already playing, later hits only lower HP and the bar.
	/// </summary>
	private IEnumerator ImHit(int i_damage, int hit_type)
	{
		if(!isLive)
		{
			yield break;
		}
		
		ulong damage = (ulong)(i_damage);
		
		if(damage > nowHP)
		{
			damage = nowHP;
		}
		nowHP -= damage;
		
		if(nowHP <= 0)
		{
			nowHP = 0;
			isLive = false;
		}
		
		float hp_value = (float)nowHP / (float)maxHP;
		myHpSlider.value = hp_value;
		
		if(hit_type > -1)
		{
			Single.Instance.soundManager.HitFXCall(hit_type);
		}
		
		if(myGrade == 2)
		{
			Single.Instance.defense_BattleUIManager.bossHPSlider.value = hp_value;
		}
		
		if(!isNowHiting)
		{
			isNowHiting = true;
			StartCoroutine(HitAction());
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Grade 0 units freeze during the reaction. The body flashes for 0.15 s and the fear face
	/// shows for 0.2 s. The final wait makes the reaction about half the clip length plus 0.05 s: a
	/// 1.0 s clip gives 0.55 s. Death is handled here, after the reaction, and the saved agent
	/// speed is restored only for a unit that is still live.
	/// </summary>
	private IEnumerator HitAction()
	{
		float nowNVSpeed = nvAgent.speed;
		
		if(myGrade == 0)
		{
			nvAgent.speed = 0;
		}
		
		myAnimation["Take Damage"].speed = 2f;
		myAnimation.CrossFade(animations[19].name, 0.1f);
		
		ArrayList shaderOrigne = new ArrayList();
		for(int i = 0 ; i < myRenderers.Length ; i++)
		{
			foreach (Material cur_mat in myRenderers[i].materials)
			{
				shaderOrigne.Add(cur_mat.shader.name);
				cur_mat.shader = Shader.Find("Mobile/Particles/Additive");
			}
		}
		
		yield return new WaitForSeconds(0.15f);
		
		int runnum = 0;
		for(int i = 0 ; i < myRenderers.Length ; i++)
		{
			foreach (Material cur_mat in myRenderers[i].materials)
			{
				cur_mat.shader = Shader.Find((string)shaderOrigne[runnum]);
				runnum++;
			}
		}
		
		if(isFearFace)
		{
			myFearFace.gameObject.SetActive(true);
		}
		
		yield return new WaitForSeconds(0.2f);
		
		if(isFearFace)
		{
			myFearFace.gameObject.SetActive(false);
		}
		
        yield return new WaitForSeconds(animations[19].length * 0.5f - 0.3f);
		
		
		
		if(!isLive)
		{
			ImDie();
			yield break;
		}
		
		nvAgent.speed = nowNVSpeed;
		myAnimation.CrossFade(animations[nowAniClipNum].name, 0.1f);
		isNowHiting = false;
		yield return null;
	}
	
	/// <summary>
	/// Death grants experience for the current battle level in the defense, stops every behaviour,
	/// and swaps the shadow for a random blood sprite from index 0 or 1. The unit deactivates after
	/// 3 s so it can be pooled again.
	/// </summary>
	private void ImDie()
	{
		// The hit flag is cleared so a later spawn can play hit reactions again.
		isNowHiting = false;
		
		if(isFearFace)
		{
			myFearFace.gameObject.SetActive(true);
		}
		
		sturnEffObj.gameObject.SetActive(false);
		bool isBloodShadow = true;
		
		// StopAllCoroutines cancels every behaviour, so the handles are nulled to match.
		StopAllCoroutines();
		Coru_CristalAttack = null;
		Coru_DOrcSearch = null;
		Coru_DTrail = null;
		Coru_DAttack = null;
		Coru_FarCristalCheck = null;
		
		myHpSlider.gameObject.SetActive(false);
		// Disabling the agent keeps the body where it fell; DefenseActive enables it again.
		nvAgent.enabled = false;
		
		nowHP = 0;
		myAnimation["Die"].speed = 2f;
		AniChange(20, 0.2f);
		
		if(isBloodShadow)
		{
			myShadow.GetComponent<SpriteRenderer>().sprite = Single.Instance.gameManager.bloods[UnityEngine.Random.Range(0, 2)];
			myShadow.transform.localScale = new Vector3(2f, 2f, 1f);
		}
		else
		{
			myShadow.transform.localScale = new Vector3(2f, 2f, 1f);
			myShadow.GetComponent<SpriteRenderer>().sprite = Single.Instance.gameManager.bloods[UnityEngine.Random.Range(2, 4)];
		}
		
		myShadow.transform.localPosition = new Vector3(0, 0, 0.7f);
		
		// Only battle type 1 gives experience and reports wave progress, boss death and gold.
		if(nowBattleType == 1)
		{
			// Experience comes from the table entry for the current defense battle level.
			Single.Instance.gameManager.GetExp(Single.Instance.gameData.monGetExp[Single.Instance.defense_BattleManager.nowDefenseBattleLevel], false);
			
			if(myGrade >= 2)
			{
				Single.Instance.defense_BattleManager.isBossDie = true;
			}
			else if(myGrade == 0)
			{
			}
			
			Single.Instance.defense_BattleManager.WaveEndCheck();
			Single.Instance.defense_BattleUIManager.GoldGetCheck(tr.localPosition, myGrade);
		}
		
		isNowCurse = false;
		// isNowCurse is cleared so the next spawn can be cursed again.
		StartCoroutine(CoDefenseInActive());
	}
	
	/// <summary>
	/// Waits 3 s, puts back the normal shadow sprite and position, then deactivates the unit for
	/// pooling.
	/// </summary>
	private IEnumerator CoDefenseInActive()
	{
		yield return new WaitForSeconds(3.0f);
		
		myShadow.GetComponent<SpriteRenderer>().sprite = Single.Instance.gameManager.shodow;
		myShadow.transform.localPosition = new Vector3(0, 0, 0f);
		
		curseConEffObj.SetActive(false);
		gameObject.SetActive(false);
		yield return null;
	}
	
	/// <summary>
	/// Does the same reset at once, without waiting.
	/// </summary>
	public void DefenseInActive()
	{
		myShadow.GetComponent<SpriteRenderer>().sprite = Single.Instance.gameManager.shodow;
		myShadow.transform.localPosition = new Vector3(0, 0, 0f);
		
		curseConEffObj.SetActive(false);
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Halts every routine, including idle and flight. The agent stop is skipped for an agent that
	/// is not placed on a NavMesh.
	/// </summary>
	public void ActionStop()
	{
		StopAllCoroutines();
		AniChange(-1, 0.2f);
		
		if(nvAgent.isOnNavMesh)
		{
			nvAgent.Stop();
		}
	}
	
	/// <summary>
	/// Starts a new bubble, replacing any that is still counting down.
	/// </summary>
	public void MeaninglessCall(int talk_num)
	{
		if(isNowFrameTalking)
		{
			return;
		}
		
		if(Coru_FrameTalking != null)
		{
			StopCoroutine(Coru_FrameTalking);
			Coru_FrameTalking = null;
		}
		
		Coru_FrameTalking = FrameTalking(talk_num);
		StartCoroutine(Coru_FrameTalking);
	}
	
	/// <summary>
	/// Shows a line picked from the text table by the current language and talk_num, then hides it
	/// after 2.5 s.
	/// </summary>
	private IEnumerator FrameTalking(int talk_num)
	{
		talkFrameSprite.SetActive(true);
		
		talkFrameLabel.text = Single.Instance.textData.passerbyMeaninglessTalk[Single.Instance.gameManager.nowLanguageType][talk_num];
		yield return new WaitForSeconds(2.5f);
		
		talkFrameSprite.SetActive(false);
		isNowFrameTalking = false;
		Coru_FrameTalking = null;
		yield return null;
	}
	
	
	/// <summary>
	/// Stops everything, then flees between the event run points until stopped again.
	/// </summary>
	public void OrcFindRun()
	{
		ActionStop();
		RunToRunpoint_Event();
	}
	
	/// <summary>
	/// The agent is resumed here because ActionStop stopped it. The fear face is always forced on
	/// for this flight.
	/// </summary>
	private void RunToRunpoint_Event()
	{
		nvAgent.Resume();
		isFearFace = true;
		
		if(isFearFace)
		{
			myFearFace.gameObject.SetActive(true);
		}
		AniChange(2, 0.2f);
		nvAgent.speed = 3;
		runawayPoint = eventRunawayPoint[UnityEngine.Random.Range(0, 5)].position;
		nvAgent.destination = runawayPoint;
		StartCoroutine(ArriveCheck_Event());
	}
	
	/// <summary>
	/// Same arrival test as ArriveCheck: checks every 0.2 s, within 0.5 units.
	/// </summary>
	private IEnumerator ArriveCheck_Event()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.2f);
			
			float run_distance = Vector3.Distance(tr.position, runawayPoint);
			
			if(run_distance < 0.5f)
			{
				StartCoroutine(HoldCring_Event());
				yield break;
			}
		}
	}
	
	/// <summary>
	/// Cowers for 3 s and then flees to another random event point, with no check for enemies.
	/// </summary>
	private IEnumerator HoldCring_Event()
	{
		nvAgent.destination = tr.position;
		AniChange(18, 0.2f);
		
		yield return new WaitForSeconds(3f);
		
		RunToRunpoint_Event();
		yield return null;
	}
	
	/// <summary>
	/// Event hits do fixed damage, do not retarget and do not touch any HP bar.
	/// </summary>
	public void HitCall_Event()
	{
		if(!isLive)
		{
			return;
		}
		
		StartCoroutine(ImHit_Event());
	}
	
	/// <summary>
	/// Each hit takes 40 HP, so a unit with the 100 HP that Start gives outside the defense goes
	/// 60, 20, 0 and dies on the third hit. The hit sound is picked at random from 0 and 1.
	/// </summary>
	private IEnumerator ImHit_Event()
	{
		Single.Instance.soundManager.HitFXCall(UnityEngine.Random.Range(0, 2));
		
		ulong damage = 40;
		
		if(!isLive)
		{
			yield break;
		}
		
		if(damage > nowHP)
		{
			damage = nowHP;
		}
		nowHP -= damage;
		
		if(nowHP <= 0)
		{
			nowHP = 0;
			isLive = false;
		}
		
		if(!isNowHiting)
		{
			isNowHiting = true;
			StartCoroutine(HitAction_Event());
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Always freezes the unit, whatever its grade, and has no fear face flash. The waits add up to
	/// about half the clip length plus 0.05 s, the same as HitAction.
	/// </summary>
	private IEnumerator HitAction_Event()
	{
		float nowNVSpeed = nvAgent.speed;
		nvAgent.speed = 0;
		
		myAnimation["Take Damage"].speed = 2f;
		myAnimation.CrossFade(animations[19].name, 0.1f);
		
		ArrayList shaderOrigne = new ArrayList();
		for(int i = 0 ; i < myRenderers.Length ; i++)
		{
			foreach (Material cur_mat in myRenderers[i].materials)
			{
				shaderOrigne.Add(cur_mat.shader.name);
				cur_mat.shader = Shader.Find("Mobile/Particles/Additive");
			}
		}
		
		yield return new WaitForSeconds(0.15f);
		
		int runnum = 0;
		for(int i = 0 ; i < myRenderers.Length ; i++)
		{
			foreach (Material cur_mat in myRenderers[i].materials)
			{
				cur_mat.shader = Shader.Find((string)shaderOrigne[runnum]);
				runnum++;
			}
		}
		
        yield return new WaitForSeconds(animations[19].length * 0.5f - 0.1f);
		
		if(!isLive)
		{
			ImDie_Event();
			yield break;
		}
		
		nvAgent.speed = nowNVSpeed;
		myAnimation.CrossFade(animations[nowAniClipNum].name, 0.1f);
		isNowHiting = false;
		yield return null;
	}
	
	/// <summary>
	/// Same teardown as ImDie, but with no rewards, no HP bar change and no deactivation, so the
	/// body stays in place.
	/// </summary>
	private void ImDie_Event()
	{
		isNowHiting = false;
		
		if(isFearFace)
		{
			myFearFace.gameObject.SetActive(true);
		}
		
		sturnEffObj.gameObject.SetActive(false);
		bool isBloodShadow = true;
		
		StopAllCoroutines();
		Coru_CristalAttack = null;
		Coru_DOrcSearch = null;
		Coru_DTrail = null;
		Coru_DAttack = null;
		Coru_FarCristalCheck = null;
		
		nvAgent.enabled = false;
		
		nowHP = 0;
		myAnimation["Die"].speed = 2f;
		AniChange(20, 0.2f);
		
		if(isBloodShadow)
		{
			myShadow.GetComponent<SpriteRenderer>().sprite = Single.Instance.gameManager.bloods[UnityEngine.Random.Range(0, 2)];
			myShadow.transform.localScale = new Vector3(2f, 2f, 1f);
		}
		else
		{
			myShadow.transform.localScale = new Vector3(2f, 2f, 1f);
			myShadow.GetComponent<SpriteRenderer>().sprite = Single.Instance.gameManager.bloods[UnityEngine.Random.Range(2, 4)];
		}
		
		myShadow.transform.localPosition = new Vector3(0, 0, 0.7f);
	}

	/// <summary>
	/// Stops all behaviour and holds position. After a random 1 to 3 s it plays clip 13.
	/// </summary>
	public void WeVictory()
	{
		AniChange(0, 0.2f);
		
		StopAllCoroutines();
		Coru_CristalAttack = null;
		Coru_DOrcSearch = null;
		Coru_DTrail = null;
		Coru_DAttack = null;
		Coru_FarCristalCheck = null;
		
		nvAgent.destination = tr.position;
		StartCoroutine(VictoryDelayAction());
	}
	
	private IEnumerator VictoryDelayAction()
	{
		int ran_second = UnityEngine.Random.Range(1, 4);
		
		yield return new WaitForSeconds(ran_second);
		
		AniChange(13, 0.2f);
		yield return null;
	}
	
	//====================================
	// curse =============================
	//====================================
	private void StartCurse()
	{
		// The halved attack speed lasts until DistanceIni reloads it on the next DefenseActive.
		// Swings started after this wait twice as long.
		isNowCurse = true;
		Single.Instance.defense_BattleManager.CurseStartCall(tr.position);
		attackSpeed = attackSpeed * 0.5f;
		curseConEffObj.SetActive(true);
		curseConPs.Play();
	}
}
