/*
 * Drives a melee hero that finds, chases and strikes monsters on its own. Start reads battle data
 * and launches TargetSearch, which grows a trigger sphere until OnTriggerEnter catches a living
 * object tagged Monster. That starts TraceTarget, which steers the NavMeshAgent toward the monster
 * and hands over to AttackLoof once within 0.5 units. AttackLoof cycles through four attack states
 * every 0.8 seconds, and EnemyHit briefly brings the hit collider to the hero to deal damage.
 * Losing the target at any stage clears targetMon and restarts the search.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;



public class HeroAction : MonoBehaviour {

    public Transform tr;
    public int myHeroNum;
    public Animator myAnimator;
    public int nowState;

    public int changeState;

    public NavMeshAgent nvAgent;

    
    public bool isSelect;
    public SpriteRenderer selectEff;
    public SpriteRenderer myShadow;

    private Vector3 targetPoint;


    
    public bool isLive;

    
    public float attackDistance;
    public float searchDistance;


    public GameObject hitEff;

    /// <summary>
    /// Current target. Null means the hero is searching, and OnTriggerEnter only accepts a new
    /// target while it is null.
    /// </summary>
    public GameObject targetMon;

    private GameObject myHitEff;

    private ParticleSystem myHitEffSys;

    private Transform myHiteffTR;

    public int heroMaxTarNum;
    public int heroMaxDefNum;
    public bool isDefensing;


    //코루틴 루틴 

    private IEnumerator Finder;
    /// <summary>
    /// Handles to the running chase and attack coroutines, kept so each can be stopped on its own.
    /// </summary>
    private IEnumerator Tracer;      
    private IEnumerator Attacker;

    /// <summary>
    /// Offset 0 to 3 from HeroStateAttackA for the next blow.
    /// </summary>
    private int nowAttackNum;

    


    private ulong nowDamage;
   

    private ulong maxHP;
    private ulong nowHP;


    public GameObject wTrail;


    private HeroAnimation myAni;



    public SphereCollider mySearchColl;

    public Transform myHitObjTr;
    public HeroHitColl myHitAction;

    /// <summary>
    /// Local position where the hit collider waits between blows. Start sets it to (3000, 5000, 0),
    /// far from any monster.
    /// </summary>
    public Vector3 hitCollIdlePos;

    [SerializeField] float anim_hit_speed = 0.1f;
    [SerializeField] float hit_time = 0.1f;

    
    void Start ()
    {
        isDefensing = false; 
        nowAttackNum = 0;
        searchDistance = 5.0f; // +0.5 안해줌 

        attackDistance = 0.5f;

        targetMon = null;

        isLive = true;

        nowState = HeroState.HeroStateIdle;

        myAnimator = GetComponent<Animator>();
        tr = GetComponent<Transform>();
        nvAgent = GetComponent<NavMeshAgent>();

        SelectMe(false);//셀렉트이펙트 꺼줌 

        // searchDistance is set above before this point because TargetSearch derives its step size
        // from it.
        Finder = TargetSearch();
        StartCoroutine(Finder);

        wTrail.gameObject.SetActive(false);


        //***** 히트 이펙트 관련 셋업 *******///
        myHitEff = Instantiate(hitEff, hitCollIdlePos, Quaternion.identity);
        myHiteffTR = myHitEff.GetComponent<Transform>();
        myHitEffSys = myHitEff.GetComponent<ParticleSystem>();


        if (myHeroNum == HeroType.heroMainMan)
        {
            myAni = gameObject.GetComponent<HeroAnimation>();
            myAni.AniCall(HeroAniType.idle);
        }


        // Parks the hit collider far away so it strikes nothing until EnemyHit moves it in.
        hitCollIdlePos = new Vector3(3000, 5000, 0);
        myHitObjTr.localPosition = hitCollIdlePos;


        MyBattleDataRenew();
        
    }
	
    
	

	void Update () {
	
	}


    public void MyBattleDataRenew()
    {
        // The hero's row of GameData.heroBattleData: [0] HP, [1] damage of a blow. The hit collider
        // carries the blow and how many monsters it may strike.
        int[] battle_data = Single.Instance.gameData.heroBattleData[myHeroNum];
        maxHP = (ulong)battle_data[0];
        nowHP = maxHP;
        nowDamage = (ulong)battle_data[1];
        myHitAction.myDamage = nowDamage;
        myHitAction.maxTarNum = heroMaxTarNum;
    }

    void HeroDie()
    {
    }

    public void ImHit(ulong damage)
    {
    }
    


    private IEnumerator TargetSearch()
    {

        // The sphere starts small and grows in ten steps of (searchDistance - 0.3) / 10. With
        // searchDistance 5, each step adds 0.47, so the radius reaches 5.0 after ten short waits.
        mySearchColl.radius = 0.3f;
        mySearchColl.enabled = true;

        float addilValue = (searchDistance - 0.3f) * 0.1f;

        // Growth stops as soon as OnTriggerEnter has chosen a target. If none is found, the sphere
        // stays at full size and enabled.
        for (int i = 0; i < 10; ++i)
        {
            if (targetMon != null)
            {
                yield break;
            }

                mySearchColl.radius += addilValue;
                yield return new WaitForSeconds(0.01f); 
        }
    
       
        yield return null;
    }
    
    /// <summary>
    /// Called as the growing sphere overlaps colliders. Objects tagged Monster are expected to
    /// carry MonAction, whose isDie flag rules out dead monsters.
    /// </summary>
    void OnTriggerEnter(Collider coll)
    {

        if (coll.gameObject.tag != "Monster")
        {
            return;
        }

        bool tarMonDie = coll.gameObject.GetComponent<MonAction>().isDie;

        if (!tarMonDie && targetMon == null)
        {
            targetMon = coll.gameObject;

            // The sphere is switched off so no other monster can replace the target during the
            // chase.
            mySearchColl.enabled = false;

            Tracer = TraceTarget();
            StartCoroutine(Tracer);
        }

    }


    IEnumerator TraceTarget()
    {
        // Polls every 0.2 seconds rather than every frame.
        while (true)
        {
            if (targetMon == null) //몬스터가 죽거나 도망가서 타겟을 읽어버리면 
            {
                TraceStop();
                StateChange(HeroState.HeroStateIdle);
                yield break;

            }

            if (targetMon.GetComponent<MonAction>().isDie)
            {
                targetMon = null;
                TraceStop();
                StateChange(HeroState.HeroStateIdle);
                yield break;
            }



            // Outside 0.5 units, the agent is sent to the monster's current position. The state
            // set while moving is HeroStateWin, which plays the walk animation.
            if (Vector3.Distance(tr.position, targetMon.transform.position) > 0.5f)
            {
                nvAgent.destination = targetMon.transform.position;
                StateChange(HeroState.HeroStateWin);
            }
            else
            {
                // Within range, the attack loop takes over and this chase coroutine stops itself.
                Attacker = AttackLoof();
                StartCoroutine(Attacker);

                StopCoroutine(Tracer);
                Tracer = null;
            }

            yield return new WaitForSeconds(0.2f );
        }
    }

    /// <summary>
    /// Clears the target, restarts the search and halts the agent by setting its destination to the
    /// hero's own position.
    /// </summary>
    void TraceStop()
    {
        StopCoroutine(Tracer);
        Tracer = null;
        targetMon = null;

        
        Finder = TargetSearch();
        StartCoroutine(Finder);

        StateChange(HeroState.HeroStateIdle);
        nvAgent.destination = tr.position;
    }


    IEnumerator AttackLoof()
    {

        // Each pass is one blow, 0.8 seconds apart. Moving beyond attackDistance ends attacking
        // and restarts the search without switching to idle.
        while (true)
        {
            if (targetMon == null)
            {
                AttackStop();
                StateChange(HeroState.HeroStateIdle);
                yield break;

            }

            if (targetMon.GetComponent<MonAction>().isDie) // 추적과 공격이 별도 스레드이기 때문에 트레이싱에서 타겟이 죽어버리면 타겟이 없는 상태로 넘어옴 그래서 한번 체크해줌 
            {            
                
                AttackStop();
                StateChange(HeroState.HeroStateIdle);        
                yield break;
            }
            else if (Vector3.Distance(tr.position, targetMon.transform.position) > attackDistance)
            {

                AttackStop();
                yield break;
            }
            else
            {
                Attack();
            }

            yield return new WaitForSeconds(0.8f);
        }
    }

    private void Attack()
    {
        tr.LookAt(targetMon.transform);
        // StateChange ignores a repeat of the current state. Cycling the offset 0, 1, 2, 3, 0
        // makes each consecutive blow a new state, so the animation replays.
        StateChange(HeroState.HeroStateAttackA + nowAttackNum);
                
        ++nowAttackNum;
            if (nowAttackNum >= 4)
            {
                nowAttackNum = 0;
            }
    }

    /// <summary>
    /// Drops the target and restarts the search. Callers decide whether to switch to idle.
    /// </summary>
    void AttackStop()
    {
        StopCoroutine(Attacker);
        Attacker = null;
        targetMon = null;

        Finder = TargetSearch();
        StartCoroutine(Finder);
    }


    /// <summary>
    /// Runs EnemyHit after a delay of time seconds.
    /// </summary>
    IEnumerator DelayHitCall(float time)
    {
        yield return new WaitForSeconds(time);

        EnemyHit();

        yield return null;
    }

    



    /// <summary>
    /// Does nothing once the target is gone. The hit effect is placed slightly beside and above the
    /// monster.
    /// </summary>
    public void EnemyHit()
    {
        if (targetMon == null)
        {
            return;
        }
        myHiteffTR.position = new Vector3(targetMon.transform.position.x + 0.1f, targetMon.transform.position.y + 0.7f, targetMon.transform.position.z - 0.7f);
        myHitEffSys.Play();
        //근접
            myHitAction.nowTarNum = 0;
            // nowTarNum is reset so the count of monsters struck by this blow starts at zero. The
            // hit collider then sits at the hero's local origin for 0.1 seconds before HitCollOff
            // returns it to hitCollIdlePos.
            myHitObjTr.localPosition = Vector3.zero;
            Invoke("HitCollOff", 0.1f);
       
    }

    private void HitCollOff()
    {
        myHitObjTr.localPosition = hitCollIdlePos;
    }

    /// <summary>
    /// Acts only on a real change of state. The weapon trail is turned off on every change and back
    /// on for the four attack states. heroMainMan plays animations through HeroAnimation and hero 1
    /// through the Animator integer "animation". Other hero numbers get no animation but still
    /// record the new state.
    /// </summary>
    private void StateChange(int state)
    {
        if (state != nowState)
        {
            wTrail.gameObject.SetActive(false);
            switch (state)
            {
                case HeroState.HeroStateIdle:
                    switch (myHeroNum)
                    {
                        case HeroType.heroMainMan:
                            myAni.AniCall(HeroAniType.idle);
                            break;
                        case 1:
                            myAnimator.SetInteger("animation", 1);
                            break;
                    }
                    break;
                case HeroState.HeroStateRun:
                    switch (myHeroNum)
                    {
                        case HeroType.heroMainMan:
                            myAni.AniCall(HeroAniType.walk);
                            break;
                        case 1:
                            myAnimator.SetInteger("animation", 10);
                            break;
                    }                    
                    break;
                case HeroState.HeroStateAttackA:
                    switch (myHeroNum)
                    {
                        case HeroType.heroMainMan:
                            myAni.AniCall(HeroAniType.attack_1);
                            break;
                        case 1:
                            myAnimator.SetInteger("animation", 21);
                            break;
                    }
                    wTrail.gameObject.SetActive(true);
                    break;
                case HeroState.HeroStateAttackB:
                    switch (myHeroNum)
                    {
                        case HeroType.heroMainMan:
                            myAni.AniCall(HeroAniType.attack_2);
                            break;
                        case 1:
                            myAnimator.SetInteger("animation", 22);
                            break;
                    }
                    wTrail.gameObject.SetActive(true);
                    break;
                case HeroState.HeroStateAttackC:
                    switch (myHeroNum)
                    {
                        case HeroType.heroMainMan:
                            myAni.AniCall(HeroAniType.attack_3);
                            break;
                        case 1:
                            myAnimator.SetInteger("animation", 23);
                            break;
                    }
                    wTrail.gameObject.SetActive(true);
                    break;
                case HeroState.HeroStateAttackD:
                    switch (myHeroNum)
                    {
                        case HeroType.heroMainMan:
                            // The main hero's fourth attack takes its animation from
                            // UnityEngine.Random.Range between attack_1 and attack_3.
                            myAni.AniCall(UnityEngine.Random.Range(HeroAniType.attack_1, HeroAniType.attack_3));
                            break;
                        case 1:
                            myAnimator.SetInteger("animation", 24);
                            break;
                    }
                    wTrail.gameObject.SetActive(true);
                    break;
                case HeroState.HeroStateWin:
                    switch (myHeroNum)
                    {
                        case HeroType.heroMainMan:
                            myAni.AniCall(HeroAniType.walk);
                            break;
                        case 1:
                            myAnimator.SetInteger("animation", 10);
                            break;
                    }
                    break;
                case HeroState.HeroStateLose:
                    switch (myHeroNum)
                    {
                        case HeroType.heroMainMan:
                            myAni.AniCall(HeroAniType.death);
                            break;
                        case 1:
                            myAnimator.SetInteger("animation", 14);
                            break;
                    }
                    break;
                default:
                    break;

            }

            nowState = state;
        }
    }

    /// <summary>
    /// Overrides automatic fighting. All three coroutines are stopped and the search sphere
    /// disabled before the agent heads to goPoint in the run state, and the hero is deselected.
    /// </summary>
    private void Goto(Vector3 goPoint)
    {
        if (Finder != null)
        {
            StopCoroutine(Finder);
            Finder = null;
        }

        if (Tracer != null)
        {
            StopCoroutine(Tracer);
            Tracer = null;
        }

        if (Attacker != null)
        {
            StopCoroutine(Attacker);
            Attacker = null;
        }

        targetPoint = goPoint;

        mySearchColl.enabled = false;

        nvAgent.destination = goPoint;

        StateChange(HeroState.HeroStateRun);

        SelectMe(false);
    }

    public void SelectMe(bool select)
    {
        if (!select)
        {
            
                selectEff.enabled = false;
                isSelect = false;
            
        }
        else if (select)
        {
            selectEff.enabled = true;
            isSelect = true;
        }
    
    }


    /// <summary>
    /// Zero clears isDefensing; any other value sets it.
    /// </summary>
    public void DefensingChange(int defNum)
    {
        if (defNum == 0)
        {
            isDefensing = false;
        }
        else
        {
            isDefensing = true;
        }
    }

 
}
