/*
 * Drives one battle unit, either a slave on the player's side or an enemy, from setup through
 * death or a victory pose. MeSetup must run first: it adds the Animation and NavMeshAgent
 * components, builds the floating info UI, loads stats from the game manager, and picks a weapon
 * type and ranges by class. After BattleStart, three coroutine stages hand control to each other:
 * a search loop asks the battle manager for a target, a trace loop walks the NavMeshAgent toward
 * it, and an attack loop strikes until the target dies or moves out of range. Incoming hits go
 * through HitCall, which lowers HP in myBattleData, plays a short flash, and on death reports to
 * the battle manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnitBattleAction : MonoBehaviour
{
    /// <summary>
    /// Row index into the game manager's slave tables, used only when the unit is a slave.
    /// </summary>
    public int myNum;
    /// <summary>
    /// Index passed to the battle manager for damage tallies and the death report.
    /// </summary>
    public int myMakeNum;

    public int myLevel;
    public int myClass;
    public int myGrade;
    public string myName;


    public bool isLive;
    public bool isSlave;
    /// <summary>
    /// Set from battle value index 8 in the slave branch of MeSetup only; enemies leave it
    /// unchanged.
    /// </summary>
    public int myStartHP;
    UnitBaseInfo myUnitBaseInfo;


    #region Data

    public WeaponType myWeaponType;
    public enum WeaponType
    {
        meleeWeapon_right,                      //오른손 근접무기
        meleeWeapon_both,                      //양손 근접무기
        meleeWeapon_twoHand,                     //양손 근접무기
        crossbow,                               //석궁
        staff                                   //지팡이
    }

    Renderer[] myRenderers;
    public Animation myAnimation;
    public AnimationClip[] animations;
    public Transform tr;
    public UnityEngine.AI.NavMeshAgent nvAgent;
    public SpriteRenderer myShadow;

    int nowAniClipNum;
    #endregion


    /// <summary>
    /// Battle values read by index: 0 is sent as outgoing damage, 1 is subtracted from incoming
    /// damage, and 7 and 8 drive the HP bar. For slaves this refers to the game manager's own row,
    /// so HP changes are written there too.
    /// </summary>
    public int[] myBattleData;
    /// <summary>
    /// Distance at which tracing switches to attacking. It is attackDistance minus a per-class
    /// margin, so a unit starts attacking slightly closer than the range at which it gives up and
    /// traces again.
    /// </summary>
    float trailDistance;
    float attackDistance;
    float attackSpeed;
    float moveSpeed;
    float searchRange;

    GameObject infoUIObj;
    public UISlider myHP_Slider;
    public UILabel myName_Label;
    public UILabel myLevel_Label;
    public UISprite myClassIcon_Sprite;

    public UISprite myHPbarSprite;

    public UnitBattleAction myTarget;

    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {

    }


    GameObject myHitEff;

    public Transform myFirePos;
    BulletAction[] myBulletActions;
    int nowUseBullet;

    #region 셋업
    /// <summary>
    /// Must run before BattleStart, because it creates the components, UI references and distances
    /// that the battle coroutines read. All three coroutine handles are cleared first, so the Start
    /// and Stop helpers see no running stage.
    /// </summary>
    public void MeSetup(bool is_slave, int my_num, int my_level, int my_class, int my_make_num)
    {
        Coru_TargetSearching = null;
        Coru_TargetTrace = null;
        Coru_Attack = null;

        isLive = true;

        isSlave = is_slave;
        myTarget = null;
        isNowHiting = false;

        #region Model Setup
        myNum = my_num;
        myMakeNum = my_make_num;
        myUnitBaseInfo = GetComponent<UnitBaseInfo>();
        myRenderers = GetComponentsInChildren<Renderer>();




        // The Animation and NavMeshAgent are added here, not looked up, so each call adds new
        // components to this object.
        myAnimation = gameObject.AddComponent<Animation>();
        tr = gameObject.GetComponent<Transform>();
        nvAgent = gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();

        for (int a = 0; a < Single.Instance.gameManager.orkAniClips.Length; a++)
        {
            myAnimation.AddClip(Single.Instance.gameManager.orkAniClips[a], Single.Instance.gameManager.orkAniClips[a].name);
        }
        animations = Single.Instance.gameManager.orkAniClips;
        // The -1 is replaced when AniChange(0) runs at the end of setup, so a later hit reaction
        // always has a real clip to return to.
        nowAniClipNum = -1;

        myShadow = myUnitBaseInfo.myShadow.GetComponent<SpriteRenderer>();

        infoUIObj = GameObject.Instantiate(Single.Instance.gameManager.slaveInfoUIOrg, gameObject.transform);
        infoUIObj.transform.localPosition = new Vector3(0, 1.2f, 0);
        // Instantiate appends "(Clone)" to the copy's name, and these paths depend on that name.
        myHP_Slider = gameObject.transform.Find("UI_SlaveInfo(Clone)/Slider").gameObject.GetComponent<UISlider>();
        myName_Label = gameObject.transform.Find("UI_SlaveInfo(Clone)/Name_Label").gameObject.GetComponent<UILabel>();
        myLevel_Label = gameObject.transform.Find("UI_SlaveInfo(Clone)/Level_Label").gameObject.GetComponent<UILabel>();
        myClassIcon_Sprite = gameObject.transform.Find("UI_SlaveInfo(Clone)/ClassIcon_Sprite").gameObject.GetComponent<UISprite>();
        myHPbarSprite = gameObject.transform.Find("UI_SlaveInfo(Clone)/Slider/Foreground").gameObject.GetComponent<UISprite>();

        #endregion

        if (is_slave)
        {
            // Slaves take stats from the shared tables by myNum: columns 0, 1 and 2 of
            // slaveStateData are grade, level and class.
            myBattleData = Single.Instance.gameManager.slaveBattleData[myNum];
            myStartHP = myBattleData[8];
            myGrade = Single.Instance.gameManager.slaveStateData[myNum][0];
            myLevel = Single.Instance.gameManager.slaveStateData[myNum][1];
            myClass = Single.Instance.gameManager.slaveStateData[myNum][2];
            // myName is not assigned in this method, so the label shows whatever the field already
            // holds.
            myName_Label.text = myName;
            myHPbarSprite.spriteName = "ManaBar_Bar";
        }
        else
        {
            // Enemies get stats built from the given level and class, grade 0, and an empty name.
            myBattleData = Single.Instance.gameManager.GetEnemyBattleValue(my_level, my_class);
            myGrade = 0;
            myLevel = my_level;
            myClass = my_class;
            myName = null;
            myName_Label.text = string.Empty;
        }

        // myGrade indexes the grade colour table for both the name and level labels.
        myName_Label.color = Single.Instance.gameData.gradeColor[myGrade];
        myLevel_Label.text = "LV " + myLevel.ToString();
        myLevel_Label.color = Single.Instance.gameData.gradeColor[myGrade];

        myClassIcon_Sprite.spriteName = "ClassIcon" + myClass.ToString();

        float attackFixDistance = 0;
        // Each class sets a weapon type, which later chooses the attack coroutine, and a range
        // margin. Melee classes get a hit effect; ranged classes get two pooled bullets fired from
        // the base info's fire point.
        switch (myClass)
        {
            case 0:
                #region 검방패 클래스

                myWeaponType = WeaponType.meleeWeapon_both;
                attackFixDistance = 0.1f;
                // The effect is created at (500, 500, 500) and only moved next to a target when a
                // melee hit lands.
                myHitEff = GameObject.Instantiate(Single.Instance.gameManager.meleeHitEffObj[0], new Vector3(500, 500, 500), Quaternion.identity);
                myFirePos = null;
                myBulletActions = null;
                nowUseBullet = 0;
                break;
            #endregion

            case 1:
                #region 단검 클래스
                myWeaponType = WeaponType.meleeWeapon_right;
                attackFixDistance = 0.1f;
                myHitEff = GameObject.Instantiate(Single.Instance.gameManager.meleeHitEffObj[1], new Vector3(500, 500, 500), Quaternion.identity);
                myFirePos = null;
                myBulletActions = null;
                nowUseBullet = 0;
                break;
            #endregion

            case 2:
                #region 양손검 클래스
                myWeaponType = WeaponType.meleeWeapon_both;
                attackFixDistance = 0.1f;
                myHitEff = GameObject.Instantiate(Single.Instance.gameManager.meleeHitEffObj[2], new Vector3(500, 500, 500), Quaternion.identity);
                myFirePos = null;
                myBulletActions = null;
                nowUseBullet = 0;
                break;
            #endregion

            case 3:
                #region 양손도끼 클래스
                myWeaponType = WeaponType.meleeWeapon_twoHand;
                attackFixDistance = 0.1f;

                myHitEff = GameObject.Instantiate(Single.Instance.gameManager.meleeHitEffObj[3], new Vector3(500, 500, 500), Quaternion.identity);
                myFirePos = null;
                myBulletActions = null;
                nowUseBullet = 0;
                break;
            #endregion

            case 4:
                #region 석궁 클래스
                myWeaponType = WeaponType.crossbow;
                attackFixDistance = 0.3f;
                myHitEff = null;

                myFirePos = myUnitBaseInfo.myFirePos;
                // Two bullets are created per ranged unit, and BulletFire alternates between them.
                myBulletActions = new BulletAction[2];
                for (int a = 0; a < 2; a++)
                {
                    GameObject bullet = GameObject.Instantiate(Single.Instance.gameManager.bulletObj[0],
                        new Vector3(500, 500, 500), Quaternion.identity);
                    myBulletActions[a] = bullet.GetComponent<BulletAction>();
                    myBulletActions[a].myBulletType = BulletAction.BulletType.crossbow;
                    myBulletActions[a].MeSetup();
                }
                nowUseBullet = 0;
                break;
            #endregion

            case 5:
                #region 마법사 클래스
                myWeaponType = WeaponType.staff;
                attackFixDistance = 0.3f;
                myHitEff = null;

                myFirePos = myUnitBaseInfo.myFirePos;
                myBulletActions = new BulletAction[2];
                for (int a = 0; a < 2; a++)
                {
                    GameObject bullet = GameObject.Instantiate(Single.Instance.gameManager.bulletObj[2],
                        new Vector3(500, 500, 500), Quaternion.identity);
                    myBulletActions[a] = bullet.GetComponent<BulletAction>();
                    myBulletActions[a].myBulletType = BulletAction.BulletType.magic;
                    myBulletActions[a].MeSetup();
                }
                nowUseBullet = 0;
                break;
            #endregion

            case 6:
                #region 친절사 클래스
                myWeaponType = WeaponType.staff;
                attackFixDistance = 0.3f;
                myHitEff = null;

                myFirePos = myUnitBaseInfo.myFirePos;
                myBulletActions = new BulletAction[2];
                for (int a = 0; a < 2; a++)
                {
                    GameObject bullet = GameObject.Instantiate(Single.Instance.gameManager.bulletObj[3],
                        new Vector3(500, 500, 500), Quaternion.identity);
                    myBulletActions[a] = bullet.GetComponent<BulletAction>();
                    myBulletActions[a].myBulletType = BulletAction.BulletType.magic;
                    myBulletActions[a].MeSetup();
                }
                nowUseBullet = 0;
                break;
            #endregion

            default:
                myWeaponType = WeaponType.meleeWeapon_both;
                attackFixDistance = 0.1f;
                myHitEff = null;
                break;
        }

        // Example: a base range of 1.5 with a 0.1 margin gives trailDistance 1.4. TargetTrace then
        // sets the agent's stopping distance to 1.2.
        attackDistance = Single.Instance.gameData.baseAttackRange[myClass];
        trailDistance = attackDistance - attackFixDistance;
        attackSpeed = Single.Instance.gameData.baseAttackSpeed[myClass];
        moveSpeed = Single.Instance.gameData.baseMoveSpeed[myClass];
        nvAgent.speed = moveSpeed;
        searchRange = Single.Instance.gameData.baseSearchRange[myClass];


        // Sets the HP bar from the loaded values before the first clip, number 0, starts playing.
        HPBarRenew();

        AniChange(0, 0.2f);
    }

    #endregion
    void HPBarRenew()
    {
        // Index 8 is current HP and index 7 is max HP, as in the mercenaries' battle values. For
        // example, 30 / 120 sets the slider to 0.25. Index 7 must not be 0.
        myHP_Slider.value = (float)myBattleData[8] / (float)myBattleData[7];
    }

    #region 개별 행동


    /// <summary>
    /// Passing -1 stops every clip and returns before nowAniClipNum is updated. The attack loops
    /// use this between swings, so HitAction can still restore the last real clip.
    /// </summary>
    void AniChange(int num, float time)
    {
        if (num == -1)
        {
            myAnimation.Stop();
            return;
        }
        myAnimation.CrossFade(animations[num].name, time);
        nowAniClipNum = num;
    }
    #endregion


    #region 전투 로직 제어부

    /// <summary>
    /// Hides the name, level and class icon but leaves the HP slider visible, then starts the first
    /// stage, the target search.
    /// </summary>
    public void BattleStart()
    {
        myName_Label.gameObject.SetActive(false);
        myLevel_Label.gameObject.SetActive(false);
        myClassIcon_Sprite.gameObject.SetActive(false);

        TargetSearchStart();
    }


    #region 타겟 찾기

    /// <summary>
    /// Stops any earlier search before starting a new one, so at most one search loop runs through
    /// this handle.
    /// </summary>
    void TargetSearchStart()
    {
        if (Coru_TargetSearching != null)
        {
            StopCoroutine(Coru_TargetSearching);
            Coru_TargetSearching = null;
        }
        Coru_TargetSearching = TargetSearching();
        StartCoroutine(Coru_TargetSearching);
    }

    void TargetSearchStop()
    {
        if (Coru_TargetSearching != null)
        {
            StopCoroutine(Coru_TargetSearching);
            Coru_TargetSearching = null;
        }
    }

    IEnumerator Coru_TargetSearching;

    /// <summary>
    /// Polls for a target every 0.5 seconds. The loop has no exit of its own; GetTarget ends it
    /// once a target is found.
    /// </summary>
    IEnumerator TargetSearching()
    {
        while (true)
        {
            GetTarget();

            yield return new WaitForSeconds(0.5f);
        }
    }


    #endregion

    #region 타겟 잡기

    /// <summary>
    /// The battle manager chooses the target from this unit's side and position. A null result
    /// leaves the search running for the next poll.
    /// </summary>
    void GetTarget()
    {
        myTarget = Single.Instance.battleManager.GetTarget(isSlave, tr.position);
        if (myTarget != null)
        {
            TargetSearchStop();
            TargetTraceStart();
        }
    }
    #endregion
        #region 타겟 추적

    void TargetTraceStart()
    {
        if (Coru_TargetTrace != null)
        {
            StopCoroutine(Coru_TargetTrace);
            Coru_TargetTrace = null;
        }

        Coru_TargetTrace = TargetTrace();
        StartCoroutine(Coru_TargetTrace);
    }

    void TargetTraceStop()
    {
        if (Coru_TargetTrace != null)
        {
            StopCoroutine(Coru_TargetTrace);
            Coru_TargetTrace = null;
        }
    }

    IEnumerator Coru_TargetTrace;

    /// <summary>
    /// Runs clip 2, re-aims the agent at the target every 0.4 seconds, and leaves either to attack
    /// or to a new search. It clears its own handle before yield break so a later TargetTraceStart
    /// does not stop a finished routine.
    /// </summary>
    IEnumerator TargetTrace()
    {
        AniChange(2, 0.2f);
        // The agent halts 0.2 short of trailDistance, so it stops inside the range where the
        // distance check below starts an attack.
        nvAgent.stoppingDistance = trailDistance - 0.2f;

        while (true)
        {
            if (myTarget.isLive == false)
            {
                TargetSearchStart();
                if (Coru_TargetTrace != null)
                {
                    Coru_TargetTrace = null;
                }
                yield break;
            }
            float distance = Vector3.Distance(tr.position, myTarget.tr.position);

            // Example: with trailDistance 1.4, a distance of 1.3 starts the attack and 1.45 keeps
            // moving.
            if (distance < trailDistance)
            {
                AttackStart();
                if (Coru_TargetTrace != null)
                {
                    Coru_TargetTrace = null;
                }
                yield break;
            }
            else
            {
                nvAgent.destination = myTarget.tr.position;
            }

            yield return new WaitForSeconds(0.4f);
        }


    }



    #endregion

    #region 공격하기
    /// <summary>
    /// Checks again whether the target is alive, because it is called from the trace loop, which
    /// may be acting on a target that just died.
    /// </summary>
    void AttackStart()
    {
        if (myTarget.isLive == false)
        {
            TargetSearchStart();
            return;
        }

        // Stops any running attack routine before starting the one that matches myWeaponType.
        AttackStop();

        switch (myWeaponType)
        {
            case WeaponType.meleeWeapon_right:
                Coru_Attack = Attack_Melee_Right();
                StartCoroutine(Coru_Attack);
                break;
            case WeaponType.meleeWeapon_both:
                Coru_Attack = Attack_Melee_Both();
                StartCoroutine(Coru_Attack);
                break;
            case WeaponType.meleeWeapon_twoHand:
                Coru_Attack = Attack_Melee_Twohand();
                StartCoroutine(Coru_Attack);
                break;
            case WeaponType.crossbow:
                Coru_Attack = Attack_Crossbow();
                StartCoroutine(Coru_Attack);
                break;
            case WeaponType.staff:
                Coru_Attack = Attack_Staff();
                StartCoroutine(Coru_Attack);
                break;
        }
    }

    void AttackStop()
    {
        if (Coru_Attack != null)
        {
            StopCoroutine(Coru_Attack);
            Coru_Attack = null;
        }
    }

    IEnumerator Coru_Attack;

    /// <summary>
    /// Each swing sets the clip speeds to attackSpeed and divides the clip length by the same
    /// factor, so the waits match playback. Example: a 1.2 second clip at attackSpeed 2 gives
    /// waitTime 0.6, so the hit lands after 0.3 seconds and the next check comes 0.3 seconds later.
    /// </summary>
    IEnumerator Attack_Melee_Right()
    {
        myAnimation["Right Punch Attack"].speed = attackSpeed;
        myAnimation["Melee Right Attack 02"].speed = attackSpeed;
        myAnimation["Melee Right Attack 03"].speed = attackSpeed;

        while (true)
        {
            // The integer Range gives 3, 4 or 5, and 3 is remapped to 11, so the swing clip is 11,
            // 4 or 5.
            int aninum = Random.Range(3, 6);
            if (aninum == 3) { aninum = 11; }
            tr.LookAt(myTarget.tr.position);
            AniChange(aninum, 0.2f);
            float waitTime = animations[aninum].length / attackSpeed;

            yield return new WaitForSeconds(waitTime * 0.5f);
            //공격
            EnemyHitCall(myBattleData[0]);

            yield return new WaitForSeconds(waitTime * 0.5f);

            AniChange(-1, 0.2f);

            if (myTarget.isLive == false)
            {
                TargetSearchStart();
                if (Coru_Attack != null)
                {
                    Coru_Attack = null;
                }
                yield break;
            }

            float distance = Vector3.Distance(tr.position, myTarget.tr.position);
            // It checks against the full attackDistance, not trailDistance, so small movements of
            // the target do not flip the unit between attacking and tracing.
            if (distance > attackDistance)
            {
                TargetTraceStart();
                if (Coru_Attack != null)
                {
                    Coru_Attack = null;
                }
                yield break;
            }
        }


    }


    IEnumerator Attack_Melee_Both()
    {
        myAnimation["Melee Right Attack 02"].speed = attackSpeed;
        myAnimation["Melee Right Attack 03"].speed = attackSpeed;

        myAnimation["Left Punch Attack"].speed = attackSpeed;
        myAnimation["Melee Left Attack 01"].speed = attackSpeed;

        while (true)
        {
            // Integer Range excludes the upper bound, so the clips are 4 to 7.
            int aninum = Random.Range(4, 8);
            tr.LookAt(myTarget.tr.position);
            AniChange(aninum, 0.2f);
            float waitTime = animations[aninum].length / attackSpeed;

            yield return new WaitForSeconds(waitTime * 0.5f);
            //공격
            EnemyHitCall(myBattleData[0]);

            yield return new WaitForSeconds(waitTime * 0.5f);

            AniChange(-1, 0.2f);

            if (myTarget.isLive == false)
            {
                TargetSearchStart();
                if (Coru_Attack != null)
                {
                    Coru_Attack = null;
                }
                yield break;
            }

            float distance = Vector3.Distance(tr.position, myTarget.tr.position);
            if (distance > attackDistance)
            {
                TargetTraceStart();
                if (Coru_Attack != null)
                {
                    Coru_Attack = null;
                }
                yield break;
            }
        }


    }

    IEnumerator Attack_Melee_Twohand()
    {
        myAnimation["TH Sword Melee Attack 01"].speed = attackSpeed;
        myAnimation["TH Sword Melee Attack 02"].speed = attackSpeed;

        while (true)
        {
            // Picks clip 8 or 9.
            int aninum = Random.Range(8, 10);
            tr.LookAt(myTarget.tr.position);
            AniChange(aninum, 0.2f);
            float waitTime = animations[aninum].length / attackSpeed;

            yield return new WaitForSeconds(waitTime * 0.5f);
            //공격
            EnemyHitCall(myBattleData[0]);

            yield return new WaitForSeconds(waitTime * 0.5f);

            AniChange(-1, 0.2f);

            if (myTarget.isLive == false)
            {
                TargetSearchStart();
                if (Coru_Attack != null)
                {
                    Coru_Attack = null;
                }
                yield break;
            }

            float distance = Vector3.Distance(tr.position, myTarget.tr.position);
            if (distance > attackDistance)
            {
                TargetTraceStart();
                if (Coru_Attack != null)
                {
                    Coru_Attack = null;
                }
                yield break;
            }
        }


    }

    IEnumerator Attack_Crossbow()
    {
        myAnimation["Crossbow Attack"].speed = attackSpeed;

        while (true)
        {
            tr.LookAt(myTarget.tr.position);
            AniChange(10, 0.2f);
            float waitTime = animations[10].length / attackSpeed;

            // The bolt leaves after 35% of the scaled clip, and the second wait is 75%, so each
            // cycle lasts 1.1 times waitTime. Example: with waitTime 0.6 the waits are 0.21 and
            // 0.45 seconds.
            yield return new WaitForSeconds(waitTime * 0.35f);
            BulletFire(myBattleData[0]);
            yield return new WaitForSeconds(waitTime * 0.75f);

            AniChange(-1, 0.2f);

            if (myTarget.isLive == false)
            {
                TargetSearchStart();
                if (Coru_Attack != null)
                {
                    Coru_Attack = null;
                }
                yield break;
            }

            float distance = Vector3.Distance(tr.position, myTarget.tr.position);
            if (distance > attackDistance)
            {
                TargetTraceStart();
                if (Coru_Attack != null)
                {
                    Coru_Attack = null;
                }
                yield break;
            }
        }


    }

    IEnumerator Attack_Staff()
    {
        myAnimation["Fly Melee Right Attack 01"].speed = attackSpeed;
        myAnimation["Fly Melee Right Attack 02"].speed = attackSpeed;
        myAnimation["Fly Melee Right Attack 03"].speed = attackSpeed;

        while (true)
        {
            // Picks clip 13, 14 or 15.
            int aninum = Random.Range(13, 16);
            tr.LookAt(myTarget.tr.position);
            AniChange(aninum, 0.2f);
            float waitTime = animations[aninum].length / attackSpeed;

            yield return new WaitForSeconds(waitTime * 0.5f);
            BulletFire(myBattleData[0]);
            yield return new WaitForSeconds(waitTime * 0.5f);

            AniChange(-1, 0.2f);

            if (myTarget.isLive == false)
            {
                TargetSearchStart();
                if (Coru_Attack != null)
                {
                    Coru_Attack = null;
                }
                yield break;
            }

            float distance = Vector3.Distance(tr.position, myTarget.tr.position);
            if (distance > attackDistance)
            {
                TargetTraceStart();
                if (Coru_Attack != null)
                {
                    Coru_Attack = null;
                }
                yield break;
            }
        }
    }
    #endregion
    #endregion




    #region 무기 관련
    /// <summary>
    /// For slaves, the raw damage, before the target subtracts anything, is added to the battle
    /// manager's tally at myMakeNum. The bullet handles delivery; the index then cycles 0, 1, 0, so
    /// only two shots can be in flight from one unit.
    /// </summary>
    void BulletFire(int damage)
    {
        if (isSlave)
        {
            Single.Instance.battleManager.toDamage[myMakeNum] += damage;
        }
        myBulletActions[nowUseBullet].gameObject.SetActive(true);
        myBulletActions[nowUseBullet].FireSetup(myTarget.gameObject, myFirePos.position, damage, 1);
        nowUseBullet++;
        if (nowUseBullet >= 2)
        {
            nowUseBullet = 0;
        }
    }

    /// <summary>
    /// Damage is applied at once, not by a projectile. The effect is switched off, moved 1 unit
    /// above the target and switched on again, so it is re-enabled at the new spot on every hit.
    /// </summary>
    void EnemyHitCall(int damage)
    {
        if (isSlave)
        {
            Single.Instance.battleManager.toDamage[myMakeNum] += damage;
        }
        myHitEff.SetActive(false);
        myTarget.HitCall(damage, null);
        myHitEff.transform.position = new Vector3(myTarget.tr.position.x, myTarget.tr.position.y + 1f, myTarget.tr.position.z);
        myHitEff.SetActive(true);
    }
    #endregion



    #region 피격 콜
    /// <summary>
    /// Hits on a dead unit are ignored.
    /// </summary>
    public void HitCall(int damage, UnitBattleAction change_target)
    {
        if (isLive == false) { return; }
        ImHit(damage);
    }


    #region 나 맞음

    /// <summary>
    /// Example: 20 damage against a value of 25 at index 1 gives -5, which is raised to 1, so every
    /// hit costs at least 1 HP. HP is clamped at 0, and reaching 0 marks the unit dead; death
    /// handling itself waits for HitAction.
    /// </summary>
    void ImHit(int damage)
    {
        if (isLive == false) { return; }
        damage = damage - myBattleData[1];
        if (damage <= 0) { damage = 1; }
        myBattleData[8] -= damage;

        if (myBattleData[8] <= 0)
        {
            myBattleData[8] = 0;
            isLive = false;
        }

        HPBarRenew();

        // Only one hit reaction runs at a time. Later hits still lower HP, and the running
        // reaction's isLive check catches a death they cause.
        if (!isNowHiting)
        {
            isNowHiting = true;
            StartCoroutine(HitAction());
        }

    }


    bool isNowHiting = false;


    /// <summary>
    /// Stops movement, swaps every material to an additive shader for 0.15 seconds as a flash, and
    /// then restores each shader by name. The restore relies on visiting the renderers and
    /// materials in the same order as the save.
    /// </summary>
    IEnumerator HitAction()
    {
        float nowNVSpeed = nvAgent.speed;
        nvAgent.speed = 0;
        myAnimation["Take Damage"].speed = 2f;
        myAnimation.CrossFade(animations[17].name, 0.1f);
        ArrayList shaderOrigne = new ArrayList();
        for (int a = 0; a < myRenderers.Length; a++)
        {
            foreach (Material myMaterial in myRenderers[a].materials)
            {
                shaderOrigne.Add(myMaterial.shader.name);
                myMaterial.shader = Shader.Find("Mobile/Particles/Additive");
            }

        }
        yield return new WaitForSeconds(0.15f);
        int runnum = 0;
        for (int a = 0; a < myRenderers.Length; a++)
        {
            foreach (Material myMaterial in myRenderers[a].materials)
            {
                myMaterial.shader = Shader.Find((string)shaderOrigne[runnum]);
                runnum++;
            }

        }

        // Example: a 1.0 second clip gives a further wait of 0.4 seconds before the unit resumes
        // or dies.
        yield return new WaitForSeconds(animations[17].length * 0.5f - 0.1f);

        if (isLive == false)
        {
            // isNowHiting is left true on death, so no further hit reaction starts for this unit.
            ImDie();
            yield break;
        }
        nvAgent.speed = nowNVSpeed;
        // Resumes the clip that was active before the hit, such as the run clip during a trace.
        myAnimation.CrossFade(animations[nowAniClipNum].name, 0.1f);
        isNowHiting = false;

        yield return null;
    }


    #endregion
        #region 나 죽음


    /// <summary>
    /// Stops every coroutine of this unit, so search, trace, attack and hit reactions all end here.
    /// The agent is frozen, HP is forced to 0, the info UI is hidden, and the shadow sprite becomes
    /// a blood sprite before the battle manager is told.
    /// </summary>
    void ImDie()
    {
        bool isCrit = true;

        StopAllCoroutines();
        infoUIObj.gameObject.SetActive(false);
        nvAgent.speed = 0;
        nvAgent.radius = 0;
        nvAgent.angularSpeed = 0f;
        myBattleData[8] = 0;
        myAnimation["Die"].speed = 2f;
        AniChange(16, 0.2f);
        if (isCrit)
        {
            // The integer Range picks blood sprite 0 or 1.
            myShadow.GetComponent<SpriteRenderer>().sprite = Single.Instance.gameManager.bloods[Random.Range(0, 2)];
            myShadow.transform.localScale = new Vector3(2, 2, 1);
        }
        else
        {
            myShadow.transform.localScale = new Vector3(2, 2, 1);
            myShadow.GetComponent<SpriteRenderer>().sprite = Single.Instance.gameManager.bloods[Random.Range(2, 4)];
        }
        myShadow.transform.localPosition = new Vector3(0, 0, 0.7f);
        // The death report carries this unit's side and myMakeNum.
        Single.Instance.battleManager.DieReport(isSlave, myMakeNum);

    }
    #endregion


    #endregion

    public void CeremonyCall()
    {
        StartCoroutine(VictoryCeremony());
    }

    /// <summary>
    /// Waits 0.5 seconds, hides the info UI, then waits a random 0.1 to 1 second, so units on the
    /// same side start the pose at different times. StopAllCoroutines ends any attack or trace
    /// still running before clip 24 plays.
    /// </summary>
    IEnumerator VictoryCeremony()
    {
        yield return new WaitForSeconds(0.5f);
        infoUIObj.gameObject.SetActive(false);
        float delay_time = Random.Range(0.1f, 1f);
        yield return new WaitForSeconds(delay_time);
        StopAllCoroutines();
        AniChange(24, 0.2f);
    }

}
