/*
 * Runs one orc NPC: it crossfades clips from a shared list, moves it with a NavMeshAgent, and
 * chains coroutines into simple behaviour states. In a tutorial, Start gives it 100 HP and an idle
 * routine (standing, talk/work loops or waypoint walks), and other scripts can make it flee, cower
 * and take fixed scripted hits. Otherwise it deactivates itself until DefenseActive places it,
 * loads stats and plays a summon flash, then loops search, trail and attack against mercenaries
 * from the defense battle manager. Each running coroutine is kept in an IEnumerator field so a
 * transition can stop the previous one; stun and death stop them all.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;

public class OrcNPCAction : MonoBehaviour {

	public int myNumber;
	/// <summary>
	/// Copied from the game manager in Start; the value 1 makes BadStateEnd restart target search
	/// and makes ImDie report to the wave check.
	/// </summary>
	public int nowBattleType;

	/// <summary>
	/// Only read by IdleActionCall, which runs only in the tutorial branch of Start.
	/// </summary>
	public enum IdleType { hold_idle_1, hold_idle_2, hold_sitting, hold_talk_1, hold_talk_2, hold_talk_3, hold_work_1, hold_work_2, move_wayToway, move_wayToScreenOut }
	/// <summary>
	/// False while pooled or still summoning; HitCall, ImHit and their event versions ignore hits
	/// while it is false, and Summoning sets it true as its last step.
	/// </summary>
	public bool isLive;

	public IdleType myIdleType;
	/// <summary>
	/// Move_WayToWay visits these in order and wraps; Move_WayToScreenOut starts at index 0 and
	/// patrols back and forth, so it needs at least two points.
	/// </summary>
	[Header("Move 계열 반드시 값 입력")]
	public Transform[] myWayPoint;
	[Header("Move_wayToScreenOut 시 반드시 값 입력")]
	public float moveStartDelayTime;

	public Animation myAnimation; //나의 animation
	/// <summary>
	/// Replaced in Start by the game manager's shared clip list; AniChange and every wait that
	/// reads a clip length index into it.
	/// </summary>
	public AnimationClip[] animations;

	public Transform tr; //나의 Transform

	public NavMeshAgent nvAgent; //나의 navMeshAgent
	public SpriteRenderer myShadow; //나의 그림자

	/// <summary>
	/// Start maps these in declaration order to myClassType 0 to 4; the value also picks the attack
	/// coroutine and the stat indices in DistanceIni.
	/// </summary>
	public enum WeaponType { meleeWeapon_right, meleeWeapon_both, meleeWeapon_twoHand, crossbow, staff }
	public WeaponType myWeaponType;
	public int myClassType = 0;
	public int maxHP = 0;
	public int nowHP = 0;
	public int nowDamage = 0;
	public int nowDef = 0;

	public bool isFearFace; //무서운 표정 여부
	public MeshRenderer myFearFace; //무서운 얼굴 mesh 

	[Header("아처 및 메이지는 반드시 입력")]
	public GameObject myBulletOrigne; //불릿 cs
	/// <summary>
	/// Two pooled bullets, created in Start only for crossbow and staff, used in turn by
	/// BulletFire.
	/// </summary>
	private BulletAction[] myBulletActions;//불릿 cs
	private int nowUseBullet;//현재 사용하는 불릿이 누군지
	public Transform myFirePos;//불릿이 발사될 위치


	[Header("탱커및 밀리 반드시 입력")]
	public GameObject myHitEffOrigne;
	/// <summary>
	/// One reused hit effect, created in Start only for the three melee weapon types.
	/// </summary>
	private GameObject myHitEff;

	/// <summary>
	/// Guards HitAction so overlapping hits start only one flash and stagger at a time.
	/// </summary>
	private bool isNowHiting; //히트액션 애니메이션 중인지
	/// <summary>
	/// Index of the last clip crossfaded; HitAction returns to it after the stagger, and
	/// AniChange(-1) leaves it unchanged.
	/// </summary>
	private int nowAniClipNum; //현재 진행중인 애니메이션 클립이 몇번째인지
	private IEnumerator Coru_IdleAction;
	private IEnumerator Coru_OrcSearch; //적이 나랑 너무가깝다면 무섭지?
	/// <summary>
	/// Filled by RunToRunpoint and RunToRunpoint_Event and compared against in the arrival checks.
	/// </summary>
	[HideInInspector]
	public Vector3 runawayPoint; //무서울때 도망칠곳
	private Renderer[] myRenderers;
	public UISlider myHpSlider;

	//아래부터 방어 때의 코드

	private Vector3 cristalPos;
	private CristalAction cristalAction;
	public Vector3 nextMovePos;
	private bool isGoNext;
	/// <summary>
	/// DistanceIni sets this 0.1 (melee) or 0.3 (ranged) below attackDistance; trailing stops once
	/// closer than it and attacking goes back to trailing only beyond attackDistance, so the gap
	/// between them keeps the orc from switching every check.
	/// </summary>
	public float trailDistance; //이거랑 attackDistance가 크면 진동있음!!!!!!!! 주의
	public float attackDistance;
	/// <summary>
	/// Each attack sets its clips' playback speed to this and divides clip length by it; 2.0 halves
	/// every swing.
	/// </summary>
	public float attackSpeed; //얼마의 공격 속도로 공격을 하는지
	public float moveSpeed; //얼마의 속도로 움직이는지
	private IEnumerator Coru_DOrcSearch;
	private IEnumerator Coru_DTrail;
	private IEnumerator Coru_DAttack;
	private IEnumerator Coru_FarCristalCheck;
	private MercenaryAction myTarget;
	/// <summary>
	/// True while the target is a mercenary of class type 0 or 1, or after a retarget by HitCall;
	/// while true, further hits do not change the target.
	/// </summary>
	private bool isNowTargetTM; 
	private float attackDelayTime;
	private IEnumerator Coru_CristalAttack;
	//아래로는 공격을 받을때 기능

	public GameObject sturnEffObj; //스턴 당했을때 나오는 효과
	/// <summary>
	/// Seconds of stun left; above zero the orc counts as stunned, and HitCall will not retarget.
	/// </summary>
	private int sturringCount;

	/// <summary>
	/// Found in Start by path under the talk frame instantiated there.
	/// </summary>
	private GameObject talkFrameSprite; //대화창
	private UILabel talkFrameLabel; //대화판
	private UILabel talkFrameNameLabel;

	private bool isNowFrameTalking;
	private IEnumerator Coru_FrameTalking;
	private int meaninglessTalkcount;
	[Header("hold_talk, hold_work 계열 선택시 반드시 값입력")]
	public float[] holdActionDelayTime = new float[2];
	/// <summary>
	/// RunToRunpoint_Event picks an index from 0 to 4, so all five entries must be set.
	/// </summary>
	public Transform[] eventRunawayPoint = new Transform[5];
	/// <summary>
	/// Start sets class type, builds the talk bubble and clip set, then splits: outside the
	/// tutorial the object is hidden and waits for DefenseActive, inside it starts its idle
	/// routine.
	/// </summary>
	void Start()
	{
		//여기 웨폰 클래스타입에 따른 클래스 타입 이닛 있음!!
		switch (myWeaponType) {
		case WeaponType.meleeWeapon_right:
			myClassType = 0;
			break;
		case WeaponType.meleeWeapon_both:
			myClassType = 1;
			break;
		case WeaponType.meleeWeapon_twoHand:
			myClassType = 2;
			break;
		case WeaponType.crossbow:
			myClassType = 3;
			break;
		case WeaponType.staff:
			myClassType = 4;
			break;
		}
				
		attackDelayTime = 0.5f;
		sturnEffObj.transform.localPosition = new Vector3 (-0.3f, -0.8f, 0.0f);
		// The bubble is parented to this orc, so it follows it and is found below by a child path.
		GameObject talkFrameOrigne = Instantiate (Single.Instance.gameManager.talkFrameOrg, gameObject.transform);
		talkFrameOrigne.transform.localPosition = new Vector3 (0.0f, 1.0f, 0.0f);
		// Unity names an instantiated copy with a "(Clone)" suffix, which is why the paths below
		// include it.
		talkFrameSprite = gameObject.transform.Find ("UI_TalkFrame(Clone)/Sprite").gameObject;
		talkFrameLabel = gameObject.transform.Find ("UI_TalkFrame(Clone)/Sprite/Label").gameObject.GetComponent<UILabel> ();
		talkFrameNameLabel = gameObject.transform.Find ("UI_TalkFrame(Clone)/Name_Label").gameObject.GetComponent<UILabel> ();

		talkFrameNameLabel.gameObject.SetActive (false);//이름은 일단 넣어논다
		talkFrameSprite.SetActive (false);


		//여기서 대화프레임 참조 (하딩)  Single.Instance.gameManager.talkFrameOrg  에다가 담아둠

		myRenderers = GetComponentsInChildren<Renderer>();

		isNowHiting = false;
		nowAniClipNum = -1;
		runawayPoint = new Vector3 (0.0f, 0.0f, 0.0f);

		myAnimation = GetComponent<Animation> ();
		tr = GetComponent<Transform> ();
		nvAgent = GetComponent<NavMeshAgent> (); //여기서 네비게이션 참조

		// Adding each shared clip under its own name is what lets AniChange crossfade by name and
		// lets the attack code set speeds through myAnimation with a clip name.
		for (int i = 0; i < Single.Instance.gameManager.npcAniClips.Length; i++) {
			myAnimation.AddClip (Single.Instance.gameManager.npcAniClips [i], Single.Instance.gameManager.npcAniClips [i].name);
		}
		animations = Single.Instance.gameManager.npcAniClips;

		if (Single.Instance.gameManager.isNowTutorial) {
			myHpSlider.gameObject.SetActive (false);//튜토리얼이라면 HpBar를 꺼준다.
		}
		// Uses the clip list assigned just above, so this call must stay after it.
		AniChange (7, 0.2f);
		nowBattleType = Single.Instance.gameManager.nowBattleType;

		if (!Single.Instance.gameManager.isNowTutorial) {
			isLive = false; //활성화시키기전까지는 살아있지 않아.
			cristalPos = Single.Instance.defense_BattleManager.cristalPos; //여기서 크리스탈 포지션 참조
			cristalAction = Single.Instance.defense_BattleManager.cristalAction; //여기서 크리스탈 액션 참조
			isGoNext = false;
			// Deactivating does not end this method; the bullet and hit-effect setup below still
			// runs now.
			this.gameObject.SetActive (false);

			if (myWeaponType == WeaponType.crossbow || myWeaponType == WeaponType.staff) {//아처나 메이지라면 불릿 오브젝트 만들어놓는데 2개만들어논다
				nowUseBullet = 0; //현재 사용하는 불릿셋
				myBulletActions = new BulletAction[2]; //불릿이원큐
				for (int i = 0; i < 2; i++)
				{
					// Bullets and the hit effect are created at a far position and only moved when
					// used.
					GameObject newBullet = Instantiate(myBulletOrigne, new Vector3(500, 500, 500), Quaternion.identity);
					myBulletActions[i] = newBullet.GetComponent<BulletAction>();
					myBulletActions[i].MeSetup();
				}
			}
			if (myWeaponType == WeaponType.meleeWeapon_both || myWeaponType == WeaponType.meleeWeapon_right || myWeaponType == WeaponType.meleeWeapon_twoHand)//탱커나 밀리라면 타격 이펙트 오브젝트 만들어 놓습니다.
			{
				myHitEff = Instantiate (myHitEffOrigne, new Vector3 (500, 500, 500), Quaternion.identity);
				myHitEff.SetActive(false);
			}
			// Needs nvAgent, which was fetched above, because it ends by setting the agent's
			// speed.
			DistanceIni ();//거리 설정해주고
		}else{
			// The tutorial orc is live at once with fixed HP and never runs MyBattleDataSetup.
			nowHP = 100;
			isLive = true;
			IdleActionCall(myIdleType);
		}
	}

	/// <summary>
	/// Applies a bad status: every defense coroutine is stopped first, even if the orc is dead. A
	/// live orc is then frozen in place and loses its melee-target lock. Type 1 is a stun lasting
	/// time seconds; if a stun is already counting, the counter is only reset to time (3 seconds
	/// left plus a new 2-second stun gives 2, not 5), so just one BadState_Strun loop runs. Other
	/// types only freeze.
	/// </summary>
	public void BadStateBranch(int type, int time){
		if (Coru_DOrcSearch != null) {
			StopCoroutine (Coru_DOrcSearch);
			Coru_DOrcSearch = null;
		}

		if (Coru_DTrail != null) {
			StopCoroutine (Coru_DTrail);
			Coru_DTrail = null;
		}

		if (Coru_DAttack != null) {
			StopCoroutine (Coru_DAttack);
			Coru_DAttack = null;
		}

		if (Coru_CristalAttack != null) {
			StopCoroutine (Coru_CristalAttack);
			Coru_CristalAttack = null;
		}

		if (Coru_FarCristalCheck != null) {
			StopCoroutine (Coru_FarCristalCheck);
			Coru_FarCristalCheck = null;
		}

		if (isLive) {
			nvAgent.speed = 0.0f;
			nvAgent.Stop ();
			nvAgent.destination = tr.position;
			isNowTargetTM = false;

			switch (type) {
			case 1:
				if (sturringCount <= 0) {
					StartCoroutine (BadState_Strun (time));
				}else {
					sturringCount = time;
				}
				break;
			}
		}else {
		}
	}

	/// <summary>
	/// Counts the stun down in whole seconds; time 3 ends after the third one-second wait.
	/// BadStateEnd runs before the stun effect and fear face are hidden.
	/// </summary>
	private IEnumerator BadState_Strun(int time){//스턴 상태이상
		this.sturringCount = time;
		sturnEffObj.gameObject.SetActive (true);//스턴 효과 보여주자
		if (isFearFace) {//만약 무서운 상태라면 다시 무서운 표정 나오게 하자
			myFearFace.gameObject.SetActive (true);
		}
		AniChange (32, 0.2f);
		while (true) {
			yield return new WaitForSeconds (1.0f);
			sturringCount--;
			if (sturringCount <= 0) {
				BadStateEnd ();
				sturnEffObj.gameObject.SetActive (false);
				if (isFearFace) {
					myFearFace.gameObject.SetActive (false);
				}
				yield break;
			}
		}
	}

	/// <summary>
	/// Ends a stun with agent speed 3.0; in battle type 1 the search starts from scratch, since
	/// BadStateBranch dropped the old target chain, otherwise only the run clip is played.
	/// </summary>
	private void BadStateEnd(){
		nvAgent.speed = 3.0f;
		nvAgent.Resume ();

		if (nowBattleType == 1) {
			Coru_DOrcSearch = DOrcSearch ();
			StartCoroutine (Coru_DOrcSearch);
			Coru_FarCristalCheck = FarPCCheck ();
			StartCoroutine (Coru_FarCristalCheck);
		}else {
			this.AniChange (2, 0.2f); //토벌은 애니메이션 넣어줘
		}
	}

	/// <summary>
	/// Respawns a pooled orc at start_point: per-life flags and the stun count are reset, stats are
	/// loaded, the agent is enabled, and Summoning makes it live about 0.8 seconds later.
	/// </summary>
	public void DefenseActive(Vector3 start_point){//방어에서 소환되는 몹인 경우
		tr.position = start_point;//포지션 강제셋팅

		isLive = false; //활성화시키기전까지는 살아있지 않아.
		isNowTargetTM = false;
		isNowHiting = false;
		sturringCount = 0;
		if (isFearFace) {
			myFearFace.gameObject.SetActive (false);
		}
		nvAgent.stoppingDistance = 0f;

		MyBattleDataSetup();

		nvAgent.enabled = true;
		AniChange (0, 0.2f);
		nvAgent.speed = 3.0f;
		StartCoroutine (Summoning());
	}

	/// <summary>
	/// GetMonBattleData returns at least three values used as HP, damage and defense; maxHP equals
	/// HP so the bar starts full.
	/// </summary>
	private void MyBattleDataSetup(){//활성화시 전투정보 셋업
		int[] setBD = Single.Instance.defense_BattleManager.GetMonBattleData (myClassType);
		nowHP = setBD [0];
		maxHP = nowHP;
		nowDamage = setBD [1];
		nowDef = setBD [2];
	}

	/// <summary>
	/// Plays the spawn flash, then starts the defense search about 0.1 seconds before isLive is
	/// set, so the orc can pick a target before it can be hit.
	/// </summary>
	private IEnumerator Summoning(){  //디펜스
		Single.Instance.defense_BattleManager.SummoningEffCall (transform.position);
		myHpSlider.gameObject.SetActive (true);
		myHpSlider.value = (float)nowHP / (float)maxHP;
		//병사 활성화

		//소환하기 전 모델링 변경
		System.Collections.ArrayList shaderOrigne = new System.Collections.ArrayList ();
		// Shader names are saved in the exact renderer and material order used by the restore loop
		// below; the two loops must walk the same lists or materials get the wrong shader back.
		for (int i = 0; i < myRenderers.Length; i++) {
			foreach (Material m in myRenderers[i].materials) {
				shaderOrigne.Add (m.shader.name);
				m.shader = Shader.Find ("Mobile/Particles/Additive");
			}
		}

		yield return new WaitForSeconds (0.2f);
		int runnum = 0;
		for (int i = 0; i < myRenderers.Length; i++) {
			foreach (Material m in myRenderers[i].materials) {
				m.shader = Shader.Find (shaderOrigne [runnum] as string);
				runnum++;
			}
		}
		yield return new WaitForSeconds (0.5f);
		Coru_DOrcSearch = DOrcSearch ();
		StartCoroutine (Coru_DOrcSearch);
		Coru_FarCristalCheck = FarPCCheck ();
		StartCoroutine (Coru_FarCristalCheck);
		yield return new WaitForSeconds (0.1f);

		isLive = true;
		yield return null;
	}

	private IEnumerator FarPCCheck(){
		yield return null;
	}

	/// <summary>
	/// Attacks the crystal on the same timing as the mercenary attacks, with a fixed 20 for melee
	/// hits, until the crystal's isLive turns false.
	/// </summary>
	private IEnumerator CristalAttack(){
		if (cristalAction.isLive == false) {//이미 죽어있다면
			Coru_CristalAttack = null;
			yield break;
		}

		switch (myWeaponType) {
		case WeaponType.meleeWeapon_right:
			myAnimation ["Melee Right Attack 01"].speed = attackSpeed;
			myAnimation ["Melee Right Attack 02"].speed = attackSpeed;
			myAnimation ["Melee Right Attack 03"].speed = attackSpeed;
			while (true) {
				// Random.Range with ints excludes the upper bound, so this picks 21, 22 or 23.
				int ranAttack = Random.Range (21, 24);
				this.tr.LookAt (cristalAction.tr.position);
				AniChange (ranAttack, 0.2f);
				float waitTime = animations [ranAttack].length / attackSpeed;
				yield return new WaitForSeconds (waitTime * 0.5f);
				CristalHitCall (20); //타켓 데미지 하드코딩함
				yield return new WaitForSeconds (waitTime * 0.5f);
				AniChange (-1, 0.2f);
				if (cristalAction.isLive == false) {//만약 타겟이 죽어있다면
					Coru_CristalAttack = null;
					yield break;
				}
			}

		case WeaponType.meleeWeapon_both:
			myAnimation ["Melee Right Attack 02"].speed = attackSpeed;
			myAnimation ["Melee Right Attack 03"].speed = attackSpeed;
			myAnimation ["Left Punch Attack"].speed = attackSpeed;
			myAnimation ["Melee Left Attack 01"].speed = attackSpeed;
			while (true) {
				int ranAttack = Random.Range (22, 26);
				this.tr.LookAt (cristalAction.tr.position);
				AniChange (ranAttack, 0.2f);
				float waitTime = animations [ranAttack].length / attackSpeed;
				yield return new WaitForSeconds (waitTime * 0.5f);
				CristalHitCall (20); //타켓 데미지 하드코딩함
				yield return new WaitForSeconds (waitTime * 0.5f);
				AniChange (-1, 0.2f);
				if (cristalAction.isLive == false) {//만약 타겟이 죽어있다면
					Coru_CristalAttack = null;
					yield break;
				}
			}

		case WeaponType.meleeWeapon_twoHand:
			myAnimation ["TH Sword Melee Attack 01"].speed = attackSpeed;
			myAnimation ["TH Sword Melee Attack 02"].speed = attackSpeed;
			while (true) {
				int ranAttack = Random.Range (26, 28);
				this.tr.LookAt (cristalAction.tr.position);
				AniChange (ranAttack, 0.2f);
				float waitTime = animations [ranAttack].length / attackSpeed;
				yield return new WaitForSeconds (waitTime * 0.5f);
				CristalHitCall (20); //타켓 데미지 하드코딩함
				yield return new WaitForSeconds (waitTime * 0.5f);
				AniChange (-1, 0.2f);
				if (cristalAction.isLive == false) {//만약 타겟이 죽어있다면
					Coru_CristalAttack = null;
					yield break;
				}
			}


		case WeaponType.crossbow:
			myAnimation ["Crossbow Shoot Attack"].speed = attackSpeed;
			while (true) {
				this.tr.LookAt (cristalAction.tr.position);
				AniChange (28, 0.2f);
				// The wait's two fractions, 0.35 and 0.75, add up to 1.1 of the clip's length.
				float waitTime = animations [28].length / attackSpeed;
				yield return new WaitForSeconds (waitTime * 0.35f);
				BulletFire (nowDamage, true);
				yield return new WaitForSeconds (waitTime * 0.75f);
				AniChange (-1, 0.2f);
				if (cristalAction.isLive == false) {//만약 타겟이 죽어있다면
					Coru_CristalAttack = null;
					yield break;
				}
			}

		case WeaponType.staff:
			myAnimation ["Fly Melee Right Attack 01"].speed = attackSpeed;
			myAnimation ["Fly Melee Right Attack 02"].speed = attackSpeed;
			myAnimation ["Fly Melee Right Attack 03"].speed = attackSpeed;
			while (true) {
				int ranAttack = Random.Range (29, 32);
				this.tr.LookAt (cristalAction.tr.position);
				AniChange (ranAttack, 0.2f);
				float waitTime = animations [ranAttack].length / attackSpeed;
				yield return new WaitForSeconds (waitTime * 0.5f);
				BulletFire (nowDamage, true);
				yield return new WaitForSeconds (waitTime * 0.5f);
				AniChange (-1, 0.2f);
				if (cristalAction.isLive == false) {//만약 타겟이 죽어있다면
					Coru_CristalAttack = null;
					yield break;
				}
			}
		default:
			yield return null;
			break;
		}
	}

	/// <summary>
	/// Polls for a target every 0.5 seconds; DGetTarget stops this coroutine from inside once it
	/// finds one.
	/// </summary>
	private IEnumerator DOrcSearch(){ //타켓 검색
		while (true) {
			DGetTarget ();
			yield return new WaitForSeconds (0.5f);
		}
	}

	/// <summary>
	/// NearTMOrc is given this orc's position; null leaves the search running. A found target stops
	/// the search, sets the agent's destination and run clip, and hands over to TrailTarget.
	/// </summary>
	private void DGetTarget(){
		MercenaryAction target = Single.Instance.defense_BattleManager.NearTMOrc (tr.position);
		if(target == null) { //타겟을 전혀 찾지 못한것
			return;
		} else { //타겟을 찾아낸 경우
			if (Coru_DOrcSearch != null) {
				StopCoroutine (Coru_DOrcSearch);
				Coru_DOrcSearch = null;
			}
			myTarget = target;
			nvAgent.destination = myTarget.tr.position;
			AniChange (2, 0.2f); //달려가는 애니메이션
			// isNowTargetTM is only set true here, not cleared, so a lock from an earlier target
			// stays.
			if (myTarget.myClassType == 0 || myTarget.myClassType == 1) {
				isNowTargetTM = true;
			}
			Coru_DTrail = TrailTarget ();
			StartCoroutine (Coru_DTrail);
		}
	}

	/// <summary>
	/// Stops search, trail and attack before starting a new trail, so only one chain runs against
	/// the new target.
	/// </summary>
	private void TargetChange(MercenaryAction target_orc){//인접 몬스터에게서 맞았을때 타겟을 바꾸는 펑션임
		isNowTargetTM = true;
		if (Coru_DOrcSearch != null) {
			StopCoroutine (Coru_DOrcSearch);
			Coru_DOrcSearch = null;
		}

		if (Coru_DTrail != null) {
			StopCoroutine (Coru_DTrail);
			Coru_DTrail = null;
		}

		if (Coru_DAttack != null) {
			StopCoroutine (Coru_DAttack);
			Coru_DAttack = null;
		}

		myTarget = target_orc;
		Coru_DTrail = TrailTarget ();
		StartCoroutine (Coru_DTrail);
	}

	/// <summary>
	/// Chases myTarget, checking every 0.4 seconds. Example: attackDistance 2.0 gives trailDistance
	/// 1.9 and stoppingDistance 1.7, so the agent halts about 1.7 away and attacking starts once
	/// the distance is under 1.9. A dead target sends the orc back to searching.
	/// </summary>
	private IEnumerator TrailTarget(){
		nvAgent.stoppingDistance = (trailDistance - 0.2f);
		while (true) {
			if (!myTarget.isLive) {//타겟이 죽었다면 다시 서치로 올라간다.
				if (Coru_DOrcSearch != null) {
					StopCoroutine (Coru_DOrcSearch);
					Coru_DOrcSearch = null;
				}
				Coru_DOrcSearch = DOrcSearch ();
				Coru_DTrail = null;
				StartCoroutine (Coru_DOrcSearch);
				yield break;
			}
			float distance = Vector3.Distance (tr.position, myTarget.tr.position);
			if (distance < trailDistance) { //trail하다보니 가까워진 경우
				Coru_DTrail = null;
				AttackCall ();
				yield break;
			}else { //달려가서 타겟과의 거리를 좁혀야 하는 경우
				nvAgent.destination = myTarget.tr.position;
				AniChange (2, 0.2f); //달려가는 애니메이션
			}
			yield return new WaitForSeconds (0.4f);
		}
	}

	/// <summary>
	/// Dead targets restart the search; otherwise the attack coroutine is chosen by weapon type and
	/// stored so it can be stopped later.
	/// </summary>
	private void AttackCall(){
		if (!myTarget.isLive) {
			Coru_DOrcSearch = DOrcSearch ();
			StartCoroutine (Coru_DOrcSearch);
			return;
		}
		switch (myWeaponType) {
		case WeaponType.meleeWeapon_right:
			Coru_DAttack = Attack_Melee_Right ();
			StartCoroutine (Coru_DAttack);
			break;
		case WeaponType.meleeWeapon_both:
			Coru_DAttack = Attack_Melee_Both ();
			StartCoroutine (Coru_DAttack);
			break;
		case WeaponType.meleeWeapon_twoHand:
			Coru_DAttack = Attack_Melee_Twohand ();
			StartCoroutine (Coru_DAttack);
			break;
		case WeaponType.crossbow:
			Coru_DAttack = Attack_Crossbow ();
			StartCoroutine (Coru_DAttack);
			break;
		case WeaponType.staff:
			Coru_DAttack = Attack_Staff ();
			StartCoroutine (Coru_DAttack);
			break;
		}
	}

	/// <summary>
	/// Damage is applied first, then the hit effect is turned off and on so it restarts 1 unit
	/// above the target.
	/// </summary>
	private void EnemyHitCall(int damage){
		myHitEff.SetActive (false);
		myTarget.HitCall (damage, 0);
		myHitEff.transform.position = new Vector3 (myTarget.tr.position.x, myTarget.tr.position.y + 1.0f, myTarget.tr.position.z);
		myHitEff.SetActive (true);
	}

	/// <summary>
	/// Same as EnemyHitCall but aimed at the crystal.
	/// </summary>
	private void CristalHitCall(int damage){
		myHitEff.SetActive (false);
		cristalAction.HitCall (damage);
		myHitEff.transform.position = new Vector3(cristalAction.tr.position.x, cristalAction.tr.position.y+1.0f, cristalAction.tr.position.z);
		myHitEff.SetActive (true);

	}

	/// <summary>
	/// Attack loop for right-hand melee. waitTime is the clip length scaled by attackSpeed; the hit
	/// lands halfway. Example: a 1.2 s clip at attackSpeed 1.5 gives waitTime 0.8, a hit at 0.4 s
	/// and the next swing at 0.8 s. After each swing a dead target returns to search, and a target
	/// beyond attackDistance returns to trailing.
	/// </summary>
	IEnumerator Attack_Melee_Right(){
		myAnimation ["Melee Right Attack 01"].speed = attackSpeed;
		myAnimation ["Melee Right Attack 02"].speed = attackSpeed;
		myAnimation ["Melee Right Attack 03"].speed = attackSpeed;
		while (true) {
			int ranAttack = Random.Range (21, 24);
			this.tr.LookAt (myTarget.tr.position);
			AniChange (ranAttack, 0.2f);
			float waitTime = animations [ranAttack].length / attackSpeed;
			yield return new WaitForSeconds (waitTime * 0.5f);
			EnemyHitCall (nowDamage);
			yield return new WaitForSeconds (waitTime * 0.5f);
			AniChange (-1, 0.2f);
			if (myTarget.isLive == false) {//만약 타겟이 죽어있다면
				Coru_DOrcSearch = DOrcSearch ();
				Coru_DAttack = null;
				StartCoroutine (Coru_DOrcSearch);
				yield break;
			}
			float distance = Vector3.Distance (tr.position, myTarget.tr.position);
			if (distance > attackDistance) {
				Coru_DTrail = TrailTarget ();
				Coru_DAttack = null;
				StartCoroutine (Coru_DTrail);
				yield break;
			}
		}
	}

	/// <summary>
	/// Same cycle as Attack_Melee_Right, picking clip 22, 23, 24 or 25.
	/// </summary>
	IEnumerator Attack_Melee_Both(){
		myAnimation ["Melee Right Attack 02"].speed = attackSpeed;
		myAnimation ["Melee Right Attack 03"].speed = attackSpeed;
		myAnimation ["Left Punch Attack"].speed = attackSpeed;
		myAnimation ["Melee Left Attack 01"].speed = attackSpeed;
		while (true) {
			int ranAttack = Random.Range (22, 26);
			this.tr.LookAt (myTarget.tr.position);
			AniChange (ranAttack, 0.2f);
			float waitTime = animations [ranAttack].length / attackSpeed;
			yield return new WaitForSeconds (waitTime *  0.5f);
			EnemyHitCall (nowDamage);
			yield return new WaitForSeconds (waitTime *  0.5f);
			AniChange (-1, 0.2f);
			if (myTarget.isLive == false) {//만약 타겟이 죽어있다면
				Coru_DOrcSearch = DOrcSearch ();
				Coru_DAttack = null;
				StartCoroutine (Coru_DOrcSearch);
				yield break;
			}
			float distance = Vector3.Distance (tr.position, myTarget.tr.position);
			if (distance > attackDistance) {
				Coru_DTrail = TrailTarget ();
				Coru_DAttack = null;
				StartCoroutine (Coru_DTrail);
				yield break;
			}
		}
	}

	/// <summary>
	/// Same cycle as Attack_Melee_Right, picking clip 26 or 27.
	/// </summary>
	IEnumerator Attack_Melee_Twohand(){
		myAnimation ["TH Sword Melee Attack 01"].speed = attackSpeed;
		myAnimation ["TH Sword Melee Attack 02"].speed = attackSpeed;
		while (true) {
			int ranAttack = Random.Range (26, 28);
			this.tr.LookAt (myTarget.tr.position);
			AniChange (ranAttack, 0.2f);
			float waitTime = animations [ranAttack].length / attackSpeed;
			yield return new WaitForSeconds (waitTime * 0.5f);
			EnemyHitCall (nowDamage);
			yield return new WaitForSeconds (waitTime * 0.5f);
			AniChange (-1, 0.2f);
			if (myTarget.isLive == false) {//만약 타겟이 죽어있다면
				Coru_DOrcSearch = DOrcSearch ();
				Coru_DAttack = null;
				StartCoroutine (Coru_DOrcSearch);
				yield break;
			}
			float distance = Vector3.Distance (tr.position, myTarget.tr.position);
			if (distance > attackDistance) {
				Coru_DTrail = TrailTarget ();
				Coru_DAttack = null;
				StartCoroutine (Coru_DTrail);
				yield break;
			}
		}
	}

	/// <summary>
	/// Same death and range checks as the melee loops, but with one clip, and the bolt leaves at 35
	/// percent of waitTime.
	/// </summary>
	IEnumerator Attack_Crossbow(){
		myAnimation ["Crossbow Shoot Attack"].speed = attackSpeed;
		while (true) {
			this.tr.LookAt (myTarget.tr.position);
			AniChange (28, 0.2f);
			float waitTime = animations [28].length / attackSpeed;
			yield return new WaitForSeconds (waitTime * 0.35f);
			BulletFire (nowDamage, false);
			yield return new WaitForSeconds (waitTime * 0.75f);
			AniChange (-1, 0.2f);
			if (myTarget.isLive == false) {//만약 타겟이 죽어있다면
				Coru_DOrcSearch = DOrcSearch ();
				StartCoroutine (Coru_DOrcSearch);
				Coru_DAttack = null;
				yield break;
			}
			float distance = Vector3.Distance (tr.position, myTarget.tr.position);
			if (distance > attackDistance) {
				Coru_DTrail = TrailTarget ();
				StartCoroutine (Coru_DTrail);
				Coru_DAttack = null;
				yield break;
			}
		}
	}

	/// <summary>
	/// Same cycle as the melee loops, picking clip 29, 30 or 31 and firing a bullet at the halfway
	/// point.
	/// </summary>
	IEnumerator Attack_Staff(){
		myAnimation ["Fly Melee Right Attack 01"].speed = attackSpeed;
		myAnimation ["Fly Melee Right Attack 02"].speed = attackSpeed;
		myAnimation ["Fly Melee Right Attack 03"].speed = attackSpeed;
		while (true) {
			int ranAttack = Random.Range (29, 32);
			this.tr.LookAt (myTarget.tr.position);
			AniChange (ranAttack, 0.2f);
			float waitTime = animations [ranAttack].length / attackSpeed;
			yield return new WaitForSeconds (waitTime * 0.5f);
			BulletFire (nowDamage, false);
			yield return new WaitForSeconds (waitTime * 0.5f);
			AniChange (-1, 0.2f);
			if (myTarget.isLive == false) {//만약 타겟이 죽어있다면
				Coru_DOrcSearch = DOrcSearch ();
				Coru_DAttack = null;
				StartCoroutine (Coru_DOrcSearch);
				yield break;
			}
			float distance = Vector3.Distance (tr.position, myTarget.tr.position);
			if (distance > attackDistance) {
				Coru_DTrail = TrailTarget ();
				Coru_DAttack = null;
				StartCoroutine (Coru_DTrail);
				yield break;
			}
		}
	}

	/// <summary>
	/// Uses the two pooled bullets in turn, 0, 1, 0, 1, so a third shot reuses bullet 0 with a
	/// fresh FireSetup.
	/// </summary>
	private void BulletFire(int damage, bool iscristal){ //레인지 타입은 불릿 쏘기
		myBulletActions[nowUseBullet].gameObject.SetActive (true); //사용하는 불릿을 활성화 시킨다
		myBulletActions[nowUseBullet].FireSetup (myTarget.gameObject, this.myFirePos.position, damage, 3); //damage타입, 1은 밀리 2는 레인지 3은 마법
		nowUseBullet++;
		if (nowUseBullet >= 2) {
			nowUseBullet = 0;
		}
	}

	/// <summary>
	/// Reads base range, attack speed and move speed from the game data arrays: melee types use
	/// indices 0, 1 and 2, crossbow 4 and staff 5. Example: a crossbow range of 6.0 gives
	/// trailDistance 5.7, and TrailTarget then stops the agent at 5.5.
	/// </summary>
	public void DistanceIni(){
		switch (myWeaponType) {
		case WeaponType.meleeWeapon_right:
			attackDistance = Single.Instance.gameData.baseAttackRange [0];
			trailDistance = attackDistance - 0.1f;
			attackSpeed = Single.Instance.gameData.baseAttackSpeed [0];
			moveSpeed = Single.Instance.gameData.baseMoveSpeed [0];
			break;
		case WeaponType.meleeWeapon_both:
			attackDistance = Single.Instance.gameData.baseAttackRange [1];
			trailDistance = attackDistance - 0.1f;
			attackSpeed = Single.Instance.gameData.baseAttackSpeed [1];
			moveSpeed = Single.Instance.gameData.baseMoveSpeed [1];
			break;
		case WeaponType.meleeWeapon_twoHand:

			attackDistance = Single.Instance.gameData.baseAttackRange [2];
			trailDistance = attackDistance - 0.1f;
			attackSpeed = Single.Instance.gameData.baseAttackSpeed [2];
			moveSpeed = Single.Instance.gameData.baseMoveSpeed [2];
			break;
		case WeaponType.crossbow:
			attackDistance = Single.Instance.gameData.baseAttackRange [4];
			trailDistance = attackDistance - 0.3f;
			attackSpeed = Single.Instance.gameData.baseAttackSpeed [4];
			moveSpeed = Single.Instance.gameData.baseMoveSpeed [4];
			break;
		case WeaponType.staff:
			attackDistance = Single.Instance.gameData.baseAttackRange [5];
			trailDistance = attackDistance - 0.3f;
			attackSpeed = Single.Instance.gameData.baseAttackSpeed [5];
			moveSpeed = Single.Instance.gameData.baseMoveSpeed [5];
			break;
		}
		nvAgent.speed = moveSpeed;
	}

	/// <summary>
	/// Once within 2 units of nextMovePos, the agent is sent on to the crystal and the flag is
	/// cleared, so this happens only once per set.
	/// </summary>
	void Update(){
		if (isGoNext) {
			float distance = Vector3.Distance (tr.position, nextMovePos); //거리 계산
			if (distance < 2.0f) {
				nvAgent.destination = cristalPos; 
				isGoNext = false;
			}
		}
	}

	/// <summary>
	/// -1 stops every clip; any other value crossfades to that entry of animations by name over
	/// time seconds and records it for HitAction.
	/// </summary>
	public void AniChange(int num, float time){
		if (num == -1) {
			myAnimation.Stop ();
		}else {
			myAnimation.CrossFade (animations [num].name, time);
			nowAniClipNum = num;
		}
	}

	/// <summary>
	/// Stores the idle coroutine so FindedOrc can stop it; hold_idle_2 maps to Hold(2) and
	/// hold_sitting to Hold(1).
	/// </summary>
	private void IdleActionCall(IdleType idletype){
		switch (idletype) {
		case IdleType.hold_idle_1:
			this.Coru_IdleAction = Hold (0);
			break;
		case IdleType.hold_idle_2:
			Coru_IdleAction = Hold (2);
			break;
		case IdleType.hold_sitting:
			this.Coru_IdleAction = Hold (1);
			break;
		case IdleType.hold_talk_1:
			this.Coru_IdleAction = Hold_Action (0);
			break;
		case IdleType.hold_talk_2:
			this.Coru_IdleAction = Hold_Action (1);
			break;
		case IdleType.hold_talk_3:
			this.Coru_IdleAction = Hold_Action (2);
			break;
		case IdleType.hold_work_1:
			this.Coru_IdleAction = Hold_Action (3);
			break;
		case IdleType.hold_work_2:
			this.Coru_IdleAction = Hold_Action (4);
			break;
		case IdleType.move_wayToway:
			Coru_IdleAction = Move_WayToWay (0);
			break;
		case IdleType.move_wayToScreenOut:
			Coru_IdleAction = Move_WayToScreenOut (0);
			break;
		}
		StartCoroutine (this.Coru_IdleAction);
	}

	/// <summary>
	/// Crossfades one clip and ends; it does not loop anything itself.
	/// </summary>
	private IEnumerator Hold(int type){//기본 홀드 액션
		switch (type) {
		case 0:
			this.AniChange (0, 0.2f);
			break;
		case 1:
			this.AniChange(3, 0.2f);
			break;
		case 2:
			AniChange (7, 0.2f);
			break;
		}
		yield return null;
	}

	/// <summary>
	/// Repeats a four-step cycle until stopped: clip a for holdActionDelayTime[0], clip b for its
	/// own length, clip c for holdActionDelayTime[1], clip d for its own length. Example: type 3
	/// with delays 2 and 3 plays 14 for 2 s, 15 for its length, 5 for 3 s, 14 for its length. A
	/// type outside 0 to 4 leaves all four entries 0.
	/// </summary>
	private IEnumerator Hold_Action(int type){
		int[] talktype = new int[4];
		float[] delaytime = new float[2];

		switch (type) {
		case 0:
			talktype = new int[4] { 7, 4, 5, 8 };
			break;
		case 1:
			talktype = new int[4] { 5, 11, 7, 10 };
			break;
		case 2:
			talktype = new int[4] { 12, 7, 5, 13 };
			break;
		case 3:
			talktype = new int[4] { 14, 15, 5, 14 };
			break;
		case 4:
			talktype = new int[4] { 16, 17, 7, 16 };
			break;
		}
		bool isGo = true;

		while (isGo) {
			AniChange (talktype [0], 1.0f);
			yield return new WaitForSeconds (holdActionDelayTime [0]);
			AniChange (talktype [1], 0.5f);
			yield return new WaitForSeconds (animations [talktype[1]].length);
			AniChange (talktype [2], 0.5f);
			yield return new WaitForSeconds (holdActionDelayTime [1]);
			AniChange (talktype [3], 0.5f);
			yield return new WaitForSeconds (animations [talktype[3]].length);
		}
	}

	/// <summary>
	/// Walks the waypoints in order and wraps, checking every 0.5 seconds and counting a point as
	/// reached within 1 unit; with three points the order is 0, 1, 2, 0, and so on.
	/// </summary>
	private IEnumerator Move_WayToWay(int type){ //이동하면서 홀따당
		int now_des_tnum = 0;
		bool is_check = true;
		AniChange (1, 0.5f);
		while (true) {
			nvAgent.destination = myWayPoint [now_des_tnum].position;
			is_check = true;
			while (is_check) {
				float distance = Vector3.Distance (tr.position, myWayPoint [now_des_tnum].position);
				if (distance < 1.0f) {
					is_check = false;
					now_des_tnum++;
					if (now_des_tnum >= myWayPoint.Length) {
						now_des_tnum = 0;
					}
				}
				yield return new WaitForSeconds (0.5f);
			}
		}
	}

	/// <summary>
	/// Parks the orc far away for moveStartDelayTime, places it at point 0, then patrols back and
	/// forth with a 3 to 9 second pause at each end. With four points: 1, 2, 3, then index 4 turns
	/// it back to 2, then 1, 0, then index -1 turns it forward to 1.
	/// </summary>
	private IEnumerator Move_WayToScreenOut(int type){
		tr.position = new Vector3 (500, 500, 500);
		yield return new WaitForSeconds (moveStartDelayTime);
		tr.position = myWayPoint[0].position;

		//첫번째 포인트는 스타트 지점이라고 가정하고 시작
		int now_des_tnum = 1;
		bool is_check = true;
		int add_num = 1;

		AniChange (1, 0.5f);
		while (true) {
			nvAgent.destination = myWayPoint [now_des_tnum].position;
			is_check = true;
			while (is_check) {
				float distance = Vector3.Distance (tr.position, myWayPoint [now_des_tnum].position);
				if (distance < 1.0f) {
					is_check = false;
					now_des_tnum += add_num;

					if (now_des_tnum <= -1) {
						now_des_tnum = 1;
						add_num *= -1;
						int stay_time = Random.Range (3, 10);
						yield return new WaitForSeconds (stay_time);
					}

					if (now_des_tnum >= myWayPoint.Length) {
						int stay_time = Random.Range (3, 10);
						now_des_tnum = myWayPoint.Length-2;
						add_num *= -1;
						yield return new WaitForSeconds (stay_time);
					}
				}
				yield return new WaitForSeconds (0.5f);
			}
		}
	}

	/// <summary>
	/// Starts OrcSearch; HoldCring calls this again, so fleeing repeats as long as an orc is near.
	/// </summary>
	public void SearchStart(){
		StartCoroutine (OrcSearch ());
	}

	/// <summary>
	/// Polls the plunder manager every 0.5 seconds and hands over to FindedOrc on the first hit.
	/// </summary>
	private IEnumerator OrcSearch(){
		//0.5초마다 주변 오크 탐지
		while (true) {
			bool isnear = Single.Instance.plunder_BattleManager.IsNearOrc (tr.position);
			if (isnear) { //오크를 찾았다! : 오크를 찾은건 도망다니는 오크 투 (둘이서 도망다니다가 오크를 만나면 찾은것 ?)
				FindedOrc ();
				yield break;
			} else {
				yield return new WaitForSeconds (0.5f);
			}
		}
	}

	/// <summary>
	/// The idle coroutine must stop first, or its waypoint or talk loop would keep changing
	/// destination and clips while fleeing.
	/// </summary>
	private void FindedOrc(){//오크를 찾은 상태
		if (Coru_IdleAction != null) { //현재 아이들액션을 실행하는중이라면
			StopCoroutine (Coru_IdleAction);
			Coru_IdleAction = null;
		}
		//도망다녀~
		RunToRunpoint();
	}

	/// <summary>
	/// Shows the fear face if enabled and runs at speed 3.0 to a random point from the plunder
	/// manager.
	/// </summary>
	private void RunToRunpoint(){ //도망 가는 위치로 가!
		if (isFearFace) {
			myFearFace.gameObject.SetActive (true);
		}
		AniChange(2, 0.2f); //그립포즈 달리기
		nvAgent.speed = 3.0f;
		runawayPoint = Single.Instance.plunder_BattleManager.RandomRunPoint ();
		nvAgent.destination = runawayPoint;
		StartCoroutine (ArriveCheck ());
	}

	/// <summary>
	/// Checks every 0.2 seconds and counts arrival within 0.5 units, then starts cowering.
	/// </summary>
	private IEnumerator ArriveCheck(){
		float run_distance;

		while (true) {
			yield return new WaitForSeconds (0.2f);
			run_distance = Vector3.Distance (tr.position, runawayPoint);

			if (run_distance < 0.5f) {
				StartCoroutine (HoldCring ());
				yield break;
			}
		}
	}

	/// <summary>
	/// Setting the destination to its own position stops the agent; after 2 seconds of cowering the
	/// search starts again.
	/// </summary>
	private IEnumerator HoldCring(){
		nvAgent.destination = tr.position;
		AniChange (18, 0.2f);
		yield return new WaitForSeconds (2.0f);
		SearchStart ();
		yield return null;
	}
		
	/// <summary>
	/// Damage goes through ImHit. The target changes to the attacker only when there is no
	/// melee-target lock, no stun and a non-null attacker.
	/// </summary>
	public void HitCall(int damage, MercenaryAction change_target){
		if (isLive == false) { //내가 죽었으면 맞지 않는다.
			return;
		}
		StartCoroutine (ImHit (damage));
		if (isNowTargetTM == false && sturringCount <= 0 && change_target != null) { //현재 타겟중인 오크가 근딜이 아닐때만 타겟을 바꾸고 있던 상태이상이 없을때만 바꾼다
			isNowTargetTM = true;
			this.TargetChange (change_target);
		}
	}

	/// <summary>
	/// Its only yield is the last line, so the whole body runs within the StartCoroutine call.
	/// Damage is clamped so HP never drops below 0: 15 HP and 40 damage gives 0 and isLive false.
	/// Death itself is handled later by HitAction, including one already running from an earlier
	/// hit.
	/// </summary>
	private IEnumerator ImHit(int damage){
		if (isLive == false) { //내가 죽었으면 맞지 않는다.
			yield break;
		}
		// The HP bar appears on the first damage taken at full health.
		if (maxHP == nowHP) {
			myHpSlider.gameObject.SetActive (true);
		}
		if (damage > nowHP) {
			damage = nowHP;
		}

		nowHP -= damage;
		if (nowHP <= 0) {
			nowHP = 0;
			isLive = false;
		}
		
		myHpSlider.value = (float)nowHP / (float)maxHP;
		if (isNowHiting == false) { //실행중인 히트효과가 없다면 실행해준다
			isNowHiting = true;
			StartCoroutine (HitAction());
		}
		yield return null;
	}

	/// <summary>
	/// Freezes the agent and plays the damage clip at double speed, with the same 0.15 second
	/// shader flash as Summoning. It then waits half the clip length minus 0.1 s (a 1.0 s clip
	/// gives 0.4 s), then either runs ImDie or restores the saved speed and the last clip.
	/// </summary>
	private IEnumerator HitAction(){
		float nowNVSpeed = nvAgent.speed;
		nvAgent.speed = 0;

		this.myAnimation ["Take Damage"].speed = 2.0f;//애니메이션 2배속
		myAnimation.CrossFade (animations [19].name, 0.1f);

		System.Collections.ArrayList shaderOrigne = new System.Collections.ArrayList ();
		for (int i = 0; i < myRenderers.Length; i++) {
			foreach (Material m in myRenderers[i].materials) {
				shaderOrigne.Add (m.shader.name);
				m.shader = Shader.Find ("Mobile/Particles/Additive");
			}
		}
		yield return new WaitForSeconds (0.15f);

		int runnum = 0;
		for (int i = 0; i < myRenderers.Length; i++) {
			foreach (Material m in myRenderers[i].materials) {
				m.shader = Shader.Find (shaderOrigne [runnum] as string);
				runnum++;
			}
		}
		yield return new WaitForSeconds (animations[19].length * 0.5f -0.1f);

		if (isLive == false) {
			ImDie ();
			yield break;
		}

		nvAgent.speed = nowNVSpeed;
		myAnimation.CrossFade (animations [nowAniClipNum].name, 0.1f);

		isNowHiting = false;
		yield return null;
	}

	/// <summary>
	/// Handles a defense death: all coroutines stop and their handles are cleared, the agent is
	/// disabled, the die clip plays at double speed, and the shadow becomes a larger, offset blood
	/// sprite picked from bloods 0 or 1.
	/// </summary>
	private void ImDie(){ //방어 도중에 죽는 경우
		
		isNowHiting = false;

		if (isFearFace) {
			myFearFace.gameObject.SetActive (true);
		}
		sturnEffObj.gameObject.SetActive (false);
		bool isSandBox = true; //피의 종류 선택, secondtype 당분간 임시로 샌드박스만...
		if (isSandBox) {
			StopAllCoroutines ();
			Coru_CristalAttack = null;
			Coru_DOrcSearch = null;
			Coru_DTrail = null;
			Coru_DAttack = null;
			Coru_FarCristalCheck = null;

			myHpSlider.gameObject.SetActive (false);//체력바 숨기기
			nvAgent.enabled = false; //네비게이션 에이전트 비활성화
			this.nowHP = 0; //죽었을때 hp를 0으로 만들어준다. 체력을 앓음

			myAnimation ["Die"].speed = 2.0f;
			AniChange (20, 0.2f);

			if (isSandBox) {
				myShadow.GetComponent<SpriteRenderer>().sprite = Single.Instance.gameManager.bloods[Random.Range (0, 2)];
				myShadow.transform.localScale = new Vector3 (2.0f, 2.0f, 1.0f);
			}else {
				myShadow.transform.localScale = new Vector3 (2.0f, 2.0f, 1.0f);
				myShadow.GetComponent<SpriteRenderer>().sprite = Single.Instance.gameManager.bloods[Random.Range (2, 4)];
			}
			myShadow.transform.localPosition = new Vector3 (0, 0, 0.7f);
		}
		// In battle type 1 the battle manager is told so it can check whether the wave is over.
		if (this.nowBattleType == 1) {
			Single.Instance.defense_BattleManager.WaveEndCheck ();
		}
		// Started after StopAllCoroutines so it is not stopped with the rest.
		StartCoroutine (CoDefenseInActive ());
	}

	/// <summary>
	/// After 3 seconds the normal shadow sprite and position are restored and the object is
	/// deactivated, so DefenseActive can reuse it.
	/// </summary>
	IEnumerator CoDefenseInActive(){ //방어도중 죽을때
		yield return new WaitForSeconds (3.0f);
		myShadow.GetComponent<SpriteRenderer> ().sprite = Single.Instance.gameManager.shodow;
		myShadow.transform.localPosition = new Vector3 (0, 0, 0); //그림자를 빨리 원상복구
		gameObject.SetActive (false);
		yield return null;
	}

	/// <summary>
	/// Immediate version of CoDefenseInActive; deactivating the GameObject also stops its
	/// coroutines.
	/// </summary>
	public void DefenseInActive(){
		myShadow.GetComponent<SpriteRenderer>().sprite = Single.Instance.gameManager.shodow;
		myShadow.transform.localPosition = new Vector3 (0, 0, 0); //그림자를 빨리 원상복구
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Stops every coroutine, including idle, flee and talk loops, and the animation; the agent is
	/// stopped only when it is on a NavMesh.
	/// </summary>
	public void ActionStop(){ //튜토리얼에서 움직임을 뿌리쳐 멈추는 기능
		StopAllCoroutines ();
		AniChange (-1, 0.2f);
		if (nvAgent.isOnNavMesh) {
			nvAgent.Stop ();
		}
	}

	/// <summary>
	/// talk_num indexes the current language's passerby lines; a talk coroutine still held is
	/// stopped and started again with the new line.
	/// </summary>
	public void MeaninglessCall(int talk_num){ //무의미한 대화를 할때 여기로 오자!
		if (isNowFrameTalking) { //만약 대화중이라면 취소
			return;
		}
		if (Coru_FrameTalking != null) { //혹시몰라서 한번더 체크
			StopCoroutine (Coru_FrameTalking);
			Coru_FrameTalking = null;
		}
		Coru_FrameTalking = FrameTalking (talk_num);//대화코루틴 실행
		StartCoroutine (Coru_FrameTalking);
	}

	/// <summary>
	/// Shows the bubble with the chosen line for 2.5 seconds, then hides it and clears its handle.
	/// </summary>
	private IEnumerator FrameTalking(int talk_num){ //유령이 하는 자잘한 대화
		talkFrameSprite.SetActive (true);
		talkFrameLabel.text = Single.Instance.textData.passerbyMeaninglessTalk[Single.Instance.gameManager.nowLanguageType][talk_num];
		yield return new WaitForSeconds (2.5f);
		talkFrameSprite.SetActive (false);
		isNowFrameTalking = false;
		Coru_FrameTalking = null;
		yield return null;
	}

	/// <summary>
	/// Scripted flee: everything running is stopped first, then the event flee loop starts.
	/// </summary>
	public void OrcFindRun(){
		ActionStop ();
		RunToRunpoint_Event ();
	}

	/// <summary>
	/// Resume is needed because ActionStop stopped the agent. The fear face is forced on, and the
	/// target is one of the five event points at random.
	/// </summary>
	private void RunToRunpoint_Event(){ //도망 가는 위치로 가!
		nvAgent.Resume();
		isFearFace = true; //이벤트를 위한 코드!
		if (isFearFace) {
			myFearFace.gameObject.SetActive (true);
		}
		AniChange(2, 0.2f); //그립포즈 달리기
		nvAgent.speed = 3.0f;
		runawayPoint = eventRunawayPoint[Random.Range(0, 5)].position;
		nvAgent.destination = runawayPoint;
		StartCoroutine (ArriveCheck_Event ());
	}

	/// <summary>
	/// Same 0.2 second, 0.5 unit arrival check as ArriveCheck, leading to the event cower.
	/// </summary>
	private IEnumerator ArriveCheck_Event(){
		float run_distance;

		while (true) {
			yield return new WaitForSeconds (0.2f);
			run_distance = Vector3.Distance (tr.position, runawayPoint);

			if (run_distance < 0.5f) {
				StartCoroutine (HoldCring_Event ());
				yield break;
			}
		}
	}

	/// <summary>
	/// After 3 seconds of cowering it runs to another random event point, looping until ActionStop
	/// or death.
	/// </summary>
	private IEnumerator HoldCring_Event(){
		nvAgent.destination = tr.position;
		AniChange (18, 0.2f);
		yield return new WaitForSeconds (3.0f);
		RunToRunpoint_Event ();
		yield return null;
	}

	/// <summary>
	/// Scripted hit with no attacker and no retargeting.
	/// </summary>
	public void HitCall_Event(){
		if (isLive == false) { //내가 죽었으면 맞지 않는다.
			return;
		}
		StartCoroutine (ImHit_Event ());
	}

	/// <summary>
	/// Fixed 40 damage with the same clamp as ImHit: the tutorial's 100 HP goes 60, 20, then 0 on
	/// the third hit. The HP bar is not updated.
	/// </summary>
	private IEnumerator ImHit_Event(){
		int damage = 40;
		if (isLive == false) { //내가 죽었으면 맞지 않는다.
			yield break;
		}

		if (damage > nowHP) {
			damage = nowHP;
		}

		nowHP -= damage;
		if (nowHP <= 0) {
			nowHP = 0;
			isLive = false;
		}
		if (isNowHiting == false) { //실행중인 히트효과가 없다면 실행해준다
			isNowHiting = true;
			StartCoroutine (HitAction_Event());
		}
		yield return null;
	}

	/// <summary>
	/// Same stagger and flash as HitAction, ending in ImDie_Event on death.
	/// </summary>
	private IEnumerator HitAction_Event(){
		float nowNVSpeed = nvAgent.speed;
		nvAgent.speed = 0;

		this.myAnimation ["Take Damage"].speed = 2.0f;//애니메이션 2배속
		myAnimation.CrossFade (animations [19].name, 0.1f);

		System.Collections.ArrayList shaderOrigne = new System.Collections.ArrayList ();
		for (int i = 0; i < myRenderers.Length; i++) {
			foreach (Material m in myRenderers[i].materials) {
				shaderOrigne.Add (m.shader.name);
				m.shader = Shader.Find ("Mobile/Particles/Additive");
			}
		}
		yield return new WaitForSeconds (0.15f);

		int runnum = 0;
		for (int i = 0; i < myRenderers.Length; i++) {
			foreach (Material m in myRenderers[i].materials) {
				m.shader = Shader.Find (shaderOrigne [runnum] as string);
				runnum++;
			}
		}
		yield return new WaitForSeconds (animations[19].length * 0.5f -0.1f);

		if (isLive == false) {
			ImDie_Event ();
			yield break;
		}

		nvAgent.speed = nowNVSpeed;
		myAnimation.CrossFade (animations [nowAniClipNum].name, 0.1f);

		isNowHiting = false;
		yield return null;
	}

	/// <summary>
	/// Same death visuals as ImDie, but the HP bar, wave check and delayed deactivation are left
	/// out, so the body stays in the scene.
	/// </summary>
	private void ImDie_Event(){ //방어 도중에 죽는 경우

		isNowHiting = false;

		if (isFearFace) {
			myFearFace.gameObject.SetActive (true);
		}
		sturnEffObj.gameObject.SetActive (false);
		bool isSandBox = true; //피의 종류 선택, secondtype 당분간 임시로 샌드박스만...
		if (isSandBox) {
			StopAllCoroutines ();
			Coru_CristalAttack = null;
			Coru_DOrcSearch = null;
			Coru_DTrail = null;
			Coru_DAttack = null;
			Coru_FarCristalCheck = null;

			nvAgent.enabled = false; //네비게이션 에이전트 비활성화
			this.nowHP = 0; //죽었을때 hp를 0으로 만들어준다. 체력을 앓음

			myAnimation ["Die"].speed = 2.0f;
			AniChange (20, 0.2f);

			if (isSandBox) {
				myShadow.GetComponent<SpriteRenderer>().sprite = Single.Instance.gameManager.bloods[Random.Range (0, 2)];
				myShadow.transform.localScale = new Vector3 (2.0f, 2.0f, 1.0f);
			}else {
				myShadow.transform.localScale = new Vector3 (2.0f, 2.0f, 1.0f);
				myShadow.GetComponent<SpriteRenderer>().sprite = Single.Instance.gameManager.bloods[Random.Range (2, 4)];
			}
			myShadow.transform.localPosition = new Vector3 (0, 0, 0.7f);
		}
	}
}
