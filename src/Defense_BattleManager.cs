/*
 * Runs one defense battle. Awake registers it on Single.Instance, and Start builds effect pools
 * before loading the numbered defense map scene additively. Once that scene is loaded,
 * StageInfoSetup spawns a pool of 20 enemies, two bosses and up to 12 mercenaries. WaveStart
 * begins combat, and WaveCall runs the WaveProcessing coroutine, which activates the pooled
 * enemies in random order at the map's spawn points. WaveEndCheck then either ends in victory once
 * isBossDie is set or starts the next wave through WaveRestart. Skill, heal, buff and PC-skill
 * methods act on the shared orcNpcActions and mercenaryAction arrays and replay particle effects
 * from round-robin pools; defeat arrives through CristalDestroy or MercenaryAllDieCheck.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Defense_BattleManager : MonoBehaviour
{
    public int nowDefenseBattleLevel;
    /// <summary>
    /// Current wave, 0 before the first WaveCall; GetMonBattleData scales enemy stats with it.
    /// </summary>
    public int waveNum;
    /// <summary>
    /// Count of mercenaries placed by StageInfoSetup.
    /// </summary>
    public int maxMercenaryNum;

    public bool isNowBattle;

    public Camera mainCamera;

    /// <summary>
    /// Per-skill effect pools indexed by skill key minus 1; SkillEffMake builds only the keys the
    /// present mercenaries carry, each sized from skillData[key][9].
    /// </summary>
    private ParticleSystem[][] skillEffPS = new ParticleSystem[50][];
    private Transform[][] skillEffTR = new Transform[50][];
    /// <summary>
    /// skillEffMaxNum holds each pool's size and skillEffNowUseNum the next slot to play; the use
    /// index wraps to 0 on reaching the size.
    /// </summary>
    private int[] skillEffMaxNum = new int[50];
    private int[] skillEffNowUseNum = new int[50];


    /// <summary>
    /// Effect pools for PC skills, indexed by PC skill key minus 1, built by SkillEffMake from
    /// gameManager.pcSkillEffMakeNum.
    /// </summary>
    private Transform[][] pcSkillEff_TR = new Transform[20][];
    private ParticleSystem[][] pcSkillEff_PS = new ParticleSystem[20][];
    private int[] pcSkillEffMaxNum = new int[20];
    private int[] pcSkillEffNowUseNum = new int[20];

    /// <summary>
    /// Buff effect prefabs indexed by buff_type in BuffSkillCall; types 0 to 2 are instantiated
    /// there.
    /// </summary>
    public GameObject[] buffEff_O = new GameObject[5];


    /// <summary>
    /// Handle of the running WaveProcessing coroutine, kept so WaveProcessingStop can halt
    /// spawning.
    /// </summary>
    IEnumerator Coru_WaveProcess;


    /// <summary>
    /// Counter used by OrcBattleStart; Start sets it to 0, and WaveCall runs whenever a decrement
    /// leaves it at or below 0.
    /// </summary>
    private int idleOrcNum;

    /// <summary>
    /// Pool of 20 enemies made in StageInfoSetup. Each enemy's myNumber equals its index here,
    /// which GetRanTargets, MultiHit and GetNextTarget rely on when they turn numbers back into
    /// array entries.
    /// </summary>
    private GameObject[] orcNpcsObjs;
    private NPCAction[] orcNpcActions;
    /// <summary>
    /// The two bosses are kept apart from orcNpcActions, so live scans, targeting and WaveEndCheck
    /// do not see them; after setup, only CristalDestroy touches them in this class.
    /// </summary>
    private GameObject[] bossObjs;
    private NPCAction[] bossActions;
    public GameObject[] mercenaryObj;
    public MercenaryAction[] mercenaryAction;

    /// <summary>
    /// Per-wave stat growth for GetMonBattleData, fixed once in Start from the battle level.
    /// </summary>
    private float waveAddRate;

    private void Awake()
    {
        Single.Instance.defense_BattleManager = this;
    }

    private MapInfo_D mapInfo;
    /// <summary>
    /// Copied from the map's MapInfo_D in StageInfoSetup.
    /// </summary>
    public Vector3 cristalPos;
    public CristalAction cristalAction;


    /// <summary>
    /// Set only after WaveProcessing has activated every enemy, so kills during spawning cannot end
    /// the wave early.
    /// </summary>
    bool isWaveEndCheck;
    public GameObject cristalDestroyEff;
    public bool isBossDie;


    /// <summary>
    /// Seconds between enemy activations after the first three, chosen in WaveCall.
    /// </summary>
    private float makeDelayTime;

    void Start()
    {
        //썬더는 0 으로 초기화 해주는 스크립트가 처음부터 있어서 변수만 세팅
        isHaveThanderEff = false;
        // Thunder, end and revival state is reset here; the thunder and revival effect objects
        // themselves are made lazily on first use.
        Coru_ThanderProcess = null;
        isNowBattleEnd = false;
        rivivalEffTr = null;
        rivivalEffPs = null;

        // nowDefenseBattleLevel must be set before GetWaveAddRate runs, because that method reads
        // this field rather than its argument when it looks up stageTotalWave.
        nowDefenseBattleLevel = Single.Instance.gameManager.nowDefenseBattlelevel;
        waveAddRate = GetWaveAddRate(nowDefenseBattleLevel);

        firstBossKillNum = SPrefs.GetInt("BossFirstKillNum");

        Debug.Log(firstBossKillNum);

        // A level above the stored first-boss-kill count marks the run as a first attempt, which
        // sends the player home after the boss instead of calling WaveFirstStartCall(15). Example:
        // stored 12 with level 13 is a try; level 12 is not.
        if (nowDefenseBattleLevel > firstBossKillNum)
        {
            isNowTry = true;
            Debug.Log("트 라 이");
        }
        else
        {
            isNowTry = false;
            Debug.Log("트 라 이 아 님");
        }

        isBossDie = false;

        Coru_HealCheck = null;

        // -1 means no mercenary is selected for moving.
        nowMoveSelectMercenaryNum = -1;

        Single.Instance.gameManager.nowBattleType = 1;
        Single.Instance.gameManager.isNowBattle = true;
        waveNum = 0;
        isNowBattle = false;
        idleOrcNum = 0;

        // StageInfoSetup allocates a fresh 12-slot array after the map loads; until then every
        // slot is null.
        mercenaryAction = new MercenaryAction[12];


        // Pooled effects wait at this far-off point until played.
        EffIdlePos = new Vector3(500, 0.1f, 500);
        summonEff_TR = new Transform[5];
        summonEff_PS = new ParticleSystem[5];
        nowSummonEffNum = 0;

        skillStartEff_TR = new Transform[5];
        skillStartEff_PS = new ParticleSystem[5];
        nowSkillStartEffNum = 0;

        
        // Five summon and five skill-start effects, cycled by SummoningEffCall, OrcBattleStart and
        // SkillStartEffCall.
        for (int i = 0; i < 5; i++)
        {
            GameObject eff = Instantiate(summonEff_O, EffIdlePos, Quaternion.identity) as GameObject;
            summonEff_TR[i] = eff.GetComponent<Transform>();
            summonEff_PS[i] = eff.GetComponent<ParticleSystem>();

            GameObject eff2 = Instantiate(skillStartEff_O, EffIdlePos, Quaternion.identity) as GameObject;
            skillStartEff_TR[i] = eff2.GetComponent<Transform>();
            skillStartEff_PS[i] = eff2.GetComponent<ParticleSystem>();
        }

        skillHitEff_TR = new Transform[3];
        skillHitEff_PS = new ParticleSystem[3];

        dotHealEff_TR = new Transform[3];
        dotHealEff_PS = new ParticleSystem[3];

        nowSkillHitEffNum = 0;
        nowDotHealEffNum = 0;

        // Three skill-hit and three dot-heal effects, cycled by SkillHitEffCall and
        // DotHealEffCall.
        for (int i = 0; i < 3; i++)
        {
            GameObject eff = Instantiate(Single.Instance.gameManager.skillHitEff_O, EffIdlePos, Quaternion.identity) as GameObject;
            GameObject eff2 = Instantiate(Single.Instance.gameManager.dotHealEff_O, EffIdlePos, Quaternion.identity) as GameObject;

            skillHitEff_TR[i] = eff.GetComponent<Transform>();
            skillHitEff_PS[i] = eff.GetComponent<ParticleSystem>();

            dotHealEff_TR[i] = eff2.GetComponent<Transform>();
            dotHealEff_PS[i] = eff2.GetComponent<ParticleSystem>();            
        }

        nowCurseEffNum = 0;
        // Two curse effects parented to this object, which is why CurseStartCall positions them
        // with localPosition.
        for (int i = 0; i < 2; i++)
        {
            GameObject eff = Instantiate(Single.Instance.gameManager.curseStartEff_O, gameObject.transform) as GameObject;
            curseStartEffTr[i] = eff.GetComponent<Transform>();
            curseStartEffTr[i].localPosition = EffIdlePos;
            curseStartEffPs[i] = eff.GetComponent<ParticleSystem>();
            
        }

        //각 월드 맵당 데이터 매니져에서 종족정보, 용병 정보, 용병 장비가 로드되기 전에 혹시 모르니 메서드를 가볍게 실행시킨다.
        Single.Instance.gameManager.MercenaryBattleDataAllRenew();
        // The rest of the setup waits for the map scene: MapSceneLoad chains into StageInfoSetup.
        StartCoroutine(MapSceneLoad());
    }

    void Update()
    {
    }

    /// <summary>
    /// Returns {hp, damage, 0} for the current wave. Each base stat from monBaseBattleData[level]
    /// grows linearly by waveNum * rate, where rate is 0.01 in infinity-wave mode and waveAddRate
    /// otherwise. Example: base hp 1000 at wave 5 with rate 0.04 gives 1000 + (int)(1000 * 0.2) =
    /// 1200.
    /// </summary>
    public int[] GetMonBattleData(int class_type)
    {
        int[] data = new int[3];
        int[] baseData = Single.Instance.gameData.monBaseBattleData[nowDefenseBattleLevel];
        float waveRate = 0;

        if (Single.Instance.gameManager.worldMapAction.isNowInfinityWaveSelect)
        {
            waveRate = 0.01f;
        }
        else
        {
            waveRate = waveAddRate;
        }

        // Only the bonus is truncated, so a small base can gain nothing on early waves: base 10 at
        // wave 2 with rate 0.02 adds (int)0.4 = 0.
        int hp = baseData[0] + (int)(baseData[0] * (waveNum * waveRate));
        int damage = baseData[1] + (int)(baseData[1] * (waveNum * waveRate));

        switch (class_type)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
        }
        data[0] = hp;
        data[1] = damage;
        data[2] = 0;

        return data;
    }

    /// <summary>
    /// tar_list holds boxed orc indices. Every listed enemy takes the same hit, and each hit is
    /// added to the mercenary's total damage, so three targets count the damage three times.
    /// </summary>
    public void MultiHit(ArrayList tar_list, int hit_damage, int mercenary_num)
    {
        for (int i = 0; i < tar_list.Count; i++)
        {
            orcNpcActions[(int)tar_list[i]].HitCall(hit_damage,null,-1);
            Single.Instance.defense_BattleUIManager.mercenaryTotalDamage[mercenary_num] += (ulong)hit_damage;
        }
    }

   

    /// <summary>
    /// Returns exactly max_num slots. Live enemies, optionally excluding one number, are trimmed by
    /// random removal down to max_num, and any leftover slots are null. Example: 7 live with
    /// max_num 3 removes 4 at random and keeps the other 3 in ascending index order; 2 live gives
    /// [a, b, null].
    /// </summary>
    public NPCAction[] GetRanTargets(int max_num, bool isExclude, int exClude_num)
    {
        NPCAction[] tar_list = new NPCAction[max_num];

        // Stores myNumber, which is turned back into an index of orcNpcActions below.
        ArrayList liveEnemyList = new ArrayList();
        for (int i = 0; i < orcNpcActions.Length; i++)
        {
            if (orcNpcActions[i].isLive)
            {
                int orcNum = orcNpcActions[i].myNumber;

                if (isExclude)
                {
                    if (orcNum != exClude_num)
                    {
                        liveEnemyList.Add(orcNum);
                    }
                }
                else
                {
                    liveEnemyList.Add(orcNum);
                }
            }
        }

        if (liveEnemyList.Count > max_num)
        {
            int loop_num = liveEnemyList.Count - max_num;
            for (int i = 0; i < loop_num; i++)
            {
                int remove_num = Random.Range(0, liveEnemyList.Count);
                liveEnemyList.RemoveAt(remove_num);
            }
        }

        for (int i = 0; i < max_num; i++)
        {
            if (i < liveEnemyList.Count)
            {
                tar_list[i] = orcNpcActions[(int)liveEnemyList[i]];
            }
            else
            {
                tar_list[i] = null;
            }
        }

        return tar_list;


    }

    /// <summary>
    /// Picks a random live enemy other than now_target, or null when none is left; now_target must
    /// not be null because its number is read first.
    /// </summary>
    public NPCAction GetNextTarget(NPCAction now_target)
    {
        NPCAction nextTarget = null;

        int now_num = now_target.myNumber;

        ArrayList liveEnemyList = new ArrayList();
        for (int i = 0; i < orcNpcActions.Length; i++)
        {
            if (orcNpcActions[i].isLive)
            {
                int orcNum = orcNpcActions[i].myNumber;

                if (orcNum != now_num)
                {
                    liveEnemyList.Add(orcNum);
                }
            }
        }

        if (liveEnemyList.Count > 0)
        {
            int tar_num = Random.Range(0, liveEnemyList.Count);
            nextTarget = orcNpcActions[(int)liveEnemyList[tar_num]];
        }

        return nextTarget;
    }

    /// <summary>
    /// Ring of three effects raised one unit above pos; a fourth call reuses the oldest effect.
    /// </summary>
    public void SkillHitEffCall(Vector3 pos)
    {
        skillHitEff_TR[nowSkillHitEffNum].position = new Vector3(pos.x, pos.y + 1, pos.z);
        skillHitEff_PS[nowSkillHitEffNum].Play();
        nowSkillHitEffNum++;
        if (nowSkillHitEffNum >= 3)
        {
            nowSkillHitEffNum = 0;
        }
    }
    /// <summary>
    /// Same three-slot ring as SkillHitEffCall, used for the dot-heal effect.
    /// </summary>
    public void DotHealEffCall(Vector3 pos)
    {
        dotHealEff_TR[nowDotHealEffNum].position = new Vector3(pos.x, pos.y + 1, pos.z);
        dotHealEff_PS[nowDotHealEffNum].Play();
        nowDotHealEffNum++;
        if (nowDotHealEffNum >= 3)
        {
            nowDotHealEffNum = 0;
        }
    }

    /// <summary>
    /// skill_key is 1-based and selects pool skillEffTR[skill_key - 1], which SkillEffMake must
    /// have built for that key. Key 8 is lifted one unit; other keys play at tar_pos as given.
    /// </summary>
    public void OneTargetSkillEffCall(Vector3 tar_pos, int skill_key)
    {
        int now_num = skillEffNowUseNum[skill_key - 1];

        if (skill_key == 8)
        {
            skillEffTR[skill_key - 1][now_num].position = new Vector3(tar_pos.x, tar_pos.y + 1, tar_pos.z);
        }
        else
        {
            skillEffTR[skill_key - 1][now_num].position = tar_pos;
        }

        skillEffPS[skill_key - 1][now_num].Play();

        skillEffNowUseNum[skill_key - 1]++;

        // Wraps the slot index at the pool size from skillData; a size of 4 cycles 0, 1, 2, 3, 0.
        if (skillEffNowUseNum[skill_key - 1] >= skillEffMaxNum[skill_key - 1])
        {
            skillEffNowUseNum[skill_key - 1] = 0;
        }
    }

    

    /// <summary>
    /// Unlike the single-target calls, effNum is used directly as the 0-based pool index, and -1
    /// skips the effect. Every live enemy within range (inclusive) takes damage and gets a hit
    /// effect; when badstate_type is 1, it also gets a bad state for badstate_time. The hit sound
    /// plays once if at least one enemy was hit.
    /// </summary>
    public void PushEff_SplashAttack(Vector3 pos, int damage, float range, int effNum, int badstate_type,int badstate_time, int mercenary_Num)
    {
        if (effNum > -1)
        {
            // Plays the slot at that pool's current use index.
            skillEffTR[effNum][skillEffNowUseNum[effNum]].position = new Vector3(pos.x, pos.y, pos.z);
            skillEffPS[effNum][skillEffNowUseNum[effNum]].Play();
        }

        switch (effNum)
        {
            case 5:
                // Pool 5 also plays melee skill sound 13.
                Single.Instance.soundManager.MeleeSkillSoundOn(13);
                break;
        }

        bool isOffense = false;
        for (int i = 0; i < orcNpcActions.Length; i++)
        {
            if (orcNpcActions[i].isLive)
            {
                float Distance = Vector3.Distance(pos, orcNpcActions[i].tr.position);

                if (Distance <= range)
                {
                    orcNpcActions[i].HitCall(damage,null, -1);
                    isOffense = true;
                    // Each hit adds the full damage to the caster's total, so splash damage is
                    // counted once per enemy hit.
                    Single.Instance.defense_BattleUIManager.mercenaryTotalDamage[mercenary_Num] += (ulong)damage;
                    SkillHitEffCall(orcNpcActions[i].tr.position);

                    if (badstate_type == 1)
                    {
                        orcNpcActions[i].BadStateBranch(badstate_type, badstate_time);
                    }
                }
                else
                {

                }
            }
        }

        if (isOffense)
        {
            Single.Instance.soundManager.HitFXCall(0);
        }
    }

    /// <summary>
    /// Every live enemy within 5 units (inclusive) of provoker_pos switches its target to provoker.
    /// </summary>
    public void AroundProvoke(MercenaryAction provoker, Vector3 provoker_pos)
    {
        for (int i = 0; i < orcNpcActions.Length; i++)
        {
            if (orcNpcActions[i].isLive)
            {
                float Distance = Vector3.Distance(provoker_pos, orcNpcActions[i].tr.position);

                if (Distance <= 5)
                {
                    orcNpcActions[i].TargetChange(provoker);
                }
            }
        }
    }

    /// <summary>
    /// A target_num of -1 is the "none found" value from GetHealTarget, so it returns early, and a
    /// dead target is skipped too. Otherwise it plays the key's effect above the target and adds
    /// heal_value.
    /// </summary>
    public void PushEff_NormalHeal(int skill_key, int target_num, int heal_value)
    {

        if (target_num < 0)
        {
            return;
        }
        if (!mercenaryAction[target_num].isLive)
        {
            return;
        }

        int now_num = skillEffNowUseNum[skill_key - 1];
        skillEffTR[skill_key - 1][now_num].position = new Vector3(mercenaryAction[target_num].tr.position.x, mercenaryAction[target_num].tr.position.y + 1, mercenaryAction[target_num].tr.position.z);
        skillEffPS[skill_key - 1][now_num].Play();
        skillEffNowUseNum[skill_key - 1]++;
        if (skillEffNowUseNum[skill_key - 1] >= skillEffMaxNum[skill_key - 1])
        {
            skillEffNowUseNum[skill_key - 1] = 0;
        }

        mercenaryAction[target_num].HPAdd(heal_value);

        // Key 2 also starts DotHealCall(3, value) with value = (int)(heal * 0.6 * 0.333); a heal
        // of 1000 gives (int)199.8 = 199.
        if (skill_key == 2)
        {
            int dot_heal_value = (int)(heal_value * 0.6 * 0.333);
            mercenaryAction[target_num].DotHealCall(3, dot_heal_value);
        }
    }

   



    /// <summary>
    /// Applies a party buff to every live mercenary and starts the matching countdown. buffed keeps
    /// each mercenary at its own slot index, so the countdown removes the buff from the same units,
    /// and BuffCount_1 can index slaveBattleData by that slot.
    /// </summary>
    public void BuffSkillCall(int buff_type, int buff_grade)
    {
        ArrayList total = new ArrayList();
        MercenaryAction[] buffed = new MercenaryAction[mercenaryAction.Length];
        for (int i = 0; i < mercenaryAction.Length; i++)
        {
            if (mercenaryAction[i] != null && mercenaryAction[i].isLive)
            {
                total.Add(i);
                buffed[i] = mercenaryAction[i];
            }
        }

        // Effect offset above each mercenary: (0,2,0) for type 0 and the origin for types 1 and 2;
        // any other type keeps (1,1,1).
        Vector3 buffEffPos = new Vector3(1, 1, 1);
        switch (buff_type)
        {
            case 0:
                buffEffPos = new Vector3(0, 2,0);
                break;
            case 1:
                buffEffPos = new Vector3(0, 0, 0);
                break;
            case 2:
                buffEffPos = new Vector3(0, 0, 0);
                break;
        }

        float value_rate = 0;
        // Grades 126-129, 130-133 and 134-137 belong to types 0, 1 and 2. A grade outside its
        // type's range leaves value_rate at 0, so the buff adds nothing yet still shows effects
        // and runs its countdown. Type 3 applies nothing here but starts BuffCount_0 with 0.
        switch (buff_type)
        {
            case 0:
                //데미지 감소
                switch (buff_grade)
                {
                    case 126:
                        value_rate = 0.2f;
                        break;
                    case 127:
                        value_rate = 0.22f;
                        break;
                    case 128:
                        value_rate = 0.24f;
                        break;
                    case 129:
                        value_rate = 0.26f;
                        break;

                }
                for (int i = 0; i < total.Count; i++)
                {
                    GameObject effObj = Instantiate(buffEff_O[buff_type], mercenaryAction[(int)total[i]].gameObject.transform) as GameObject;
                    effObj.transform.localPosition = buffEffPos;

                    // damageReduce is additive, so two grade-126 casts give +0.4 until both timers
                    // end.
                    mercenaryAction[(int)total[i]].damageReduce += value_rate;
                }
                break;
            case 1:

                switch (buff_grade)
                {
                    case 130:
                        value_rate = 0.24f;
                        break;
                    case 131:
                        value_rate = 0.28f;
                        break;
                    case 132:
                        value_rate = 0.32f;
                        break;
                    case 133:
                        value_rate = 0.36f;
                        break;
                }
                for (int i = 0; i < total.Count; i++)
                {
                    GameObject effObj = Instantiate(buffEff_O[buff_type], mercenaryAction[(int)total[i]].gameObject.transform) as GameObject;
                    effObj.transform.localPosition = buffEffPos;
                    // The bonus is a truncated share of slaveBattleData[slot][0]: a base of 500 at
                    // grade 131 (0.28) adds 140. BuffCount_1 subtracts the same expression.
                    mercenaryAction[(int)total[i]].nowDamage += (int)(Single.Instance.gameManager.slaveBattleData[(int)total[i]][0] * value_rate);
                }
                break;
            case 2:

                switch (buff_grade)
                {
                    case 134:
                        value_rate = 0.22f;
                        break;
                    case 135:
                        value_rate = 0.27f;
                        break;
                    case 136:
                        value_rate = 0.31f;
                        break;
                    case 137:
                        value_rate = 0.36f;
                        break;
                }
                for (int i = 0; i < total.Count; i++)
                {
                    GameObject effObj = Instantiate(buffEff_O[buff_type], mercenaryAction[(int)total[i]].gameObject.transform) as GameObject;
                    effObj.transform.localPosition = buffEffPos;
                    // attackSpeed gains the rate directly, for example +0.27 at grade 135.
                    mercenaryAction[(int)total[i]].attackSpeed += value_rate;
                }
                break;
        }

        switch(buff_type)
        {
            case 0:
                StartCoroutine(BuffCount_0(value_rate, buffed));
                break;
            case 1:
                StartCoroutine(BuffCount_1(value_rate, buffed));
                break;
            case 2:
                StartCoroutine(BuffCount_2(value_rate, buffed));
                break;
            case 3:
                StartCoroutine(BuffCount_0(value_rate, buffed));
                break;
        }
    }

    /// <summary>
    /// Counts down 180 one-second ticks on UI slot 0, then takes buff_value back from each fighter
    /// the cast gave it to, alive or not. Two overlapping casts each remove their own amount.
    /// </summary>
    IEnumerator BuffCount_0(float buff_value, MercenaryAction[] buffed)
    {
        int count_num = 3 * 60;

        Single.Instance.gameManager.buffIconBackObj[0].SetActive(true);
        Single.Instance.gameManager.buffTimeLabel[0].text = count_num.ToString();

        bool is_go = true;

        while (is_go)
        {
            yield return new WaitForSeconds(1);
            // The label reaches 0 on the last tick, and the buff is removed in that same tick.
            count_num--;

            Single.Instance.gameManager.buffTimeLabel[0].text = count_num.ToString();

            if (count_num <= 0)
            {
                //버프 끝남
                for (int i = 0; i < buffed.Length; i++)
                {
                    if (buffed[i] != null)
                    {
                        buffed[i].damageReduce -= buff_value;
                    }
                }
                Single.Instance.gameManager.buffIconBackObj[0].SetActive(false);
                is_go = false;
            }
        }
        yield return null;
    }

    /// <summary>
    /// Same 180-second countdown as BuffCount_0, shown on UI slot 1, taking back the attack bonus.
    /// </summary>
    IEnumerator BuffCount_1(float buff_value, MercenaryAction[] buffed)
    {
        int count_num = 3 * 60;

        Single.Instance.gameManager.buffIconBackObj[1].SetActive(true);
        Single.Instance.gameManager.buffTimeLabel[1].text = count_num.ToString();

        bool is_go = true;

        while (is_go)
        {
            yield return new WaitForSeconds(1);
            count_num--;

            Single.Instance.gameManager.buffTimeLabel[1].text = count_num.ToString();

            if (count_num <= 0)
            {
                //버프 끝남
                for (int i = 0; i < buffed.Length; i++)
                {
                    if (buffed[i] != null)
                    {
                        // Index i is the mercenary slot used when the bonus was added, so the same
                        // truncated amount comes off as long as slaveBattleData[i][0] is
                        // unchanged.
                        buffed[i].nowDamage -= (int)(Single.Instance.gameManager.slaveBattleData[i][0] * buff_value);
                    }
                }
                Single.Instance.gameManager.buffIconBackObj[1].SetActive(false);
                is_go = false;
            }
        }
        yield return null;
    }

    /// <summary>
    /// Same countdown on UI slot 2, taking back the attack-speed bonus.
    /// </summary>
    IEnumerator BuffCount_2(float buff_value, MercenaryAction[] buffed)
    {
        int count_num = 3 * 60;

        Single.Instance.gameManager.buffIconBackObj[2].SetActive(true);
        Single.Instance.gameManager.buffTimeLabel[2].text = count_num.ToString();

        bool is_go = true;
        while (is_go)
        {
            yield return new WaitForSeconds(1);
            count_num--;

            Single.Instance.gameManager.buffTimeLabel[2].text = count_num.ToString();

            if (count_num <= 0)
            {
                //버프 끝남
                for (int i = 0; i < buffed.Length; i++)
                {
                    if (buffed[i] != null)
                    {
                        buffed[i].attackSpeed -= buff_value;
                    }
                }
                Single.Instance.gameManager.buffIconBackObj[2].SetActive(false);
                is_go = false;
            }
        }
        yield return null;
    }

    /// <summary>
    /// Type 0 starts SpeedUpConStart and type 1 starts AttackUpConStart on every live mercenary for
    /// count_time, each with its own sound; any other type does nothing.
    /// </summary>
    public void PushEff_PC_Excetiment(int type,int count_time)
    {
        ArrayList total = new ArrayList();
        for (int i = 0; i < mercenaryAction.Length; i++)
        {
            if (mercenaryAction[i] != null && mercenaryAction[i].isLive)
            {
                total.Add(i);
            }
        }

        if (type == 0)
        {
            Single.Instance.soundManager.PCSkillSoundOn(4);
            for (int i = 0; i < total.Count; i++)
            {
                mercenaryAction[(int)total[i]].SpeedUpConStart(count_time);
            }
        }
        else if (type == 1)
        {
            //공격력 추가
            Single.Instance.soundManager.PCSkillSoundOn(6);
            for (int i = 0; i < total.Count; i++)
            {
                mercenaryAction[(int)total[i]].AttackUpConStart(count_time);
            }
        }
    }

    /// <summary>
    /// Plays PC sound 5, then starts DashConStart for count_time on every live mercenary.
    /// </summary>
    public void PushEff_PC_Courage(int count_time)
    {
        ArrayList total = new ArrayList();
        Single.Instance.soundManager.PCSkillSoundOn(5);
        for (int i = 0; i < mercenaryAction.Length; i++)
        {
            if (mercenaryAction[i] != null && mercenaryAction[i].isLive)
            {
                total.Add(i);
            }
        }

        //대쉬 버튼 강화
        for (int i = 0; i < total.Count; i++)
        {
            mercenaryAction[(int)total[i]].DashConStart(count_time);
        }
    }

    /// <summary>
    /// A target_type of -1 shields every live mercenary. Any other value is used directly as a slot
    /// index, with no null or live check, so it must name a present mercenary.
    /// </summary>
    public void PushEff_PC_Shield(int target_type, int count_time)
    {
        //target_type == -1 면 전체
        Single.Instance.soundManager.PCSkillSoundOn(3);

        if (target_type == -1)
        {
            ArrayList total = new ArrayList();
            for (int i = 0; i < mercenaryAction.Length; i++)
            {
                if (mercenaryAction[i] != null && mercenaryAction[i].isLive)
                {
                    total.Add(i);
                }
            }

            for (int i = 0; i < total.Count; i++)
            {
                mercenaryAction[(int)total[i]].ShiedlPush(count_time);
            }
        }
        else
        {
            mercenaryAction[target_type].ShiedlPush(count_time);
        }

       
    }

    /// <summary>
    /// Heals a live mercenary by a truncated 60% of slaveBattleData[target_num][7], so a value of
    /// 900 gives 540. skill_key picks the sound for keys 1 and 2 and the PC effect pool skill_key -
    /// 1.
    /// </summary>
    public void PushEff_PC_NormalHeal(int skill_key, int target_num, float value_rate)
    {
        if (target_num < 0)
        {
            return;
        }
        if (!mercenaryAction[target_num].isLive)
        {
            return;
        }

        switch (skill_key)
        {
            //단일 회복
            case 1:
                Single.Instance.soundManager.PCSkillSoundOn(0);
                break;
            //중급 회복
            case 2:
                Single.Instance.soundManager.PCSkillSoundOn(1);
                break;
        }

        int now_num = pcSkillEffNowUseNum[skill_key - 1];
        pcSkillEff_TR[skill_key - 1][now_num].position = new Vector3(mercenaryAction[target_num].tr.position.x, mercenaryAction[target_num].tr.position.y + 1, mercenaryAction[target_num].tr.position.z);
        pcSkillEff_PS[skill_key - 1][now_num].Play();
        pcSkillEffNowUseNum[skill_key - 1]++;
        if (pcSkillEffNowUseNum[skill_key - 1] >= pcSkillEffMaxNum[skill_key - 1])
        {
            pcSkillEffNowUseNum[skill_key - 1] = 0;
        }

        int heal_vlaue = (int)(Single.Instance.gameManager.slaveBattleData[target_num][7] * 0.6f);
        mercenaryAction[target_num].HPAdd(heal_vlaue);

        if (skill_key == 2)
        {
            // As with mercenary heals, key 2 adds a dot heal of (int)(heal * 0.6 * 0.333); a heal
            // of 540 gives 107.
            int dot_heal_value = (int)(heal_vlaue * 0.6 * 0.333);
            mercenaryAction[target_num].DotHealCall(3, dot_heal_value);
        }

    }

    /// <summary>
    /// Snapshots the live mercenaries, then heals them one at a time 0.2 s apart.
    /// PushEff_PC_NormalHeal rechecks liveness, so one that dies in the gap gets no heal, while
    /// sound 2 still plays for it.
    /// </summary>
    IEnumerator PushEff_PC_AllHeal(float value_rate, int eff_num)
    {
        ArrayList live_mercenary_list = new ArrayList();

        for (int i = 0; i < mercenaryAction.Length; i++)
        {
            if (mercenaryAction[i] != null && mercenaryAction[i].isLive)
            {
                live_mercenary_list.Add(i);
            }
        }


        for (int i = 0; i < live_mercenary_list.Count; i++)
        {
            yield return new WaitForSeconds(0.2f);
            PushEff_PC_NormalHeal(eff_num, (int)live_mercenary_list[i], value_rate);
            Single.Instance.soundManager.PCSkillSoundOn(2);
        }
        yield return null;
    }

    public void PushEff_PC_AllHealCall(float value_rate, int eff_num)
    {
        StartCoroutine(PushEff_PC_AllHeal(value_rate, eff_num));
    }


    /// <summary>
    /// Far-off resting point for pooled effects, set in Start.
    /// </summary>
    private Vector3 EffIdlePos;
    private Transform[] summonEff_TR;
    private ParticleSystem[] summonEff_PS;
    public GameObject summonEff_O;
    private int nowSummonEffNum;

    private Transform[] skillStartEff_TR;
    private ParticleSystem[] skillStartEff_PS;
    public GameObject skillStartEff_O;
    private int nowSkillStartEffNum; 
    private Transform[] skillHitEff_TR;
    private ParticleSystem[] skillHitEff_PS;
    private int nowSkillHitEffNum;

    private Transform[] dotHealEff_TR;
    private ParticleSystem[] dotHealEff_PS;
    private int nowDotHealEffNum;

    /// <summary>
    /// Revival effect, made on the first revival.
    /// </summary>
    private Transform rivivalEffTr;
    private ParticleSystem rivivalEffPs;

    /// <summary>
    /// The single thunder effect and the level it runs at; isHaveThanderEff marks that the effect
    /// object exists.
    /// </summary>
    private Transform thanderEffTr;
    private ParticleSystem thanderEffPs;
    private int nowThanderLevel;
    private IEnumerator Coru_ThanderProcess;
    private bool isHaveThanderEff;

    /// <summary>
    /// Read from the PC state at each WaveStart.
    /// </summary>
    public int curseAmuletLevel;
    private Transform[] curseStartEffTr = new Transform[2];
    private ParticleSystem[] curseStartEffPs = new ParticleSystem[2];
    private int nowCurseEffNum;


    /// <summary>
    /// Five-slot ring like the summon effects, raised one unit above pos.
    /// </summary>
    public void SkillStartEffCall(Vector3 pos)
    {
        skillStartEff_TR[nowSkillStartEffNum].position = new Vector3(pos.x,pos.y + 1 , pos.z);
        skillStartEff_PS[nowSkillStartEffNum].Play();
        nowSkillStartEffNum++;
        if (nowSkillStartEffNum >= 5)
        {
            nowSkillStartEffNum = 0;
        }

    }

    /// <summary>
    /// Picks up to target_num mercenary slots in order of lowest HP ratio, counting only ratios
    /// strictly below mininum_hp; empty or dead slots count as 1. Each chosen slot leaves the
    /// candidates, and a pass that finds none appends -1 and ends the list. Example: threshold 0.5
    /// and target_num 2 with slot 3 at 0.2 and slot 7 at 0.4 gives [3, 7]; if only slot 3 is low,
    /// it gives [3, -1].
    /// </summary>
    public ArrayList GetHealTarget(int target_num, float mininum_hp)
    {
        ArrayList targetList = new ArrayList();

        ArrayList total = new ArrayList();

        for (int i = 0; i < 12; i++)
        {
            total.Add(i);
        }

        for (int i = 0; i < target_num; i++)
        {
            float minimumHp = mininum_hp;
            int minimumNum = -1;

            int minimumIndex = -1;

            for (int k = 0; k < total.Count; k++)
            {
                float hpRate = 1;

                if (mercenaryAction[(int)total[k]] != null && mercenaryAction[(int)total[k]].isLive)
                {
                    hpRate = (float)mercenaryAction[(int)total[k]].nowHP / (float)mercenaryAction[(int)total[k]].maxHP;
                }

                if (hpRate < minimumHp)
                {
                    minimumHp = hpRate;
                    minimumNum = (int)total[k];
                    minimumIndex = k;
                }
            }

            targetList.Add(minimumNum);

            if (minimumIndex == -1)
            {
                return targetList;
            }

            total.RemoveAt(minimumIndex);
        }

        return targetList;
    }

    /// <summary>
    /// Builds effect pools once the mercenaries exist. It clears all 50 skill pools, collects each
    /// distinct non-zero key from the two skill slots of every present mercenary, and makes
    /// skillData[key][9] effects for each. One PC skill pool follows for each pcSkillEffMakeNum
    /// entry.
    /// </summary>
    void SkillEffMake()
    {
        for (int i = 0; i < 50; i++)
        {
            skillEffPS[i] = null;
            skillEffMaxNum[i] = 0;
            skillEffNowUseNum[i] = 0;
        }

        ArrayList skillList = new ArrayList();
        int liveMercenaryNum = 0;
        // Counts present slots, not only living ones; PC pools marked -1 use this count.
        for (int k = 0; k < 12; k++)
        {
            if (mercenaryAction[k] != null)
            {
                liveMercenaryNum++;
                for (int p = 0; p < 2; p++)
                {
                    int skill_key = mercenaryAction[k].mySkillNum[p];
                    // Key 0 means an empty skill slot.
                    if (skill_key != 0)
                    {
                        //넣어준다
                        bool isHave = false;
                        for (int i = 0; i < skillList.Count; i++)
                        {
                            if (skill_key == (int)skillList[i])
                            {
                                isHave = true;
                            }
                        }

                        if (!isHave)
                        {
                            skillList.Add(skill_key);
                        }
                    }
                }
            }
        }

        for (int i = 0; i < skillList.Count; i++)
        {
            int tarNum = (int)skillList[i];

            int effMakeNum = Single.Instance.gameData.skillData[tarNum][9];
            skillEffMaxNum[tarNum - 1] = effMakeNum;
            // A count of 0 leaves that key's pool arrays unbuilt.
            if (effMakeNum > 0)
            {
                skillEffPS[tarNum - 1] = new ParticleSystem[effMakeNum];
                skillEffTR[tarNum - 1] = new Transform[effMakeNum];

                for (int p = 0; p < effMakeNum; p++)
                {
                    GameObject obj = Instantiate(Single.Instance.gameManager.skillEffOrigne[tarNum - 1], EffIdlePos, Quaternion.identity) as GameObject;
                    skillEffPS[tarNum - 1][p] = obj.GetComponent<ParticleSystem>();
                    skillEffTR[tarNum - 1][p] = obj.GetComponent<Transform>();
                }
            }
        }

        //PC 스킬 이펙트 만든다.
        for (int i = 0; i < Single.Instance.gameManager.pcSkillEffMakeNum.Length; i++)
        {
            int make_num = Single.Instance.gameManager.pcSkillEffMakeNum[i];
            // -1 sizes the pool to one effect per present mercenary, so 5 mercenaries give 5
            // effects.
            if (make_num == -1)
            {
                make_num = liveMercenaryNum;
            }

            pcSkillEffNowUseNum[i] = 0; //초기화

            pcSkillEffMaxNum[i] = make_num;

            pcSkillEff_PS[i] = new ParticleSystem[make_num];

            pcSkillEff_TR[i] = new Transform[make_num];

            for (int k = 0; k < make_num; k++)
            {
                GameObject obj = Instantiate(Single.Instance.gameManager.pcSkillEff_O[i], EffIdlePos, Quaternion.identity) as GameObject;
                pcSkillEff_PS[i][k] = obj.GetComponent<ParticleSystem>();
                pcSkillEff_TR[i][k] = obj.GetComponent<Transform>();
            }
        }
    }
    /// <summary>
    /// Loads the map scene additively, then runs StageInfoSetup, which looks up the map's MapInfo
    /// by tag and so needs the load to have finished. The bar shows progress * 0.8 while the
    /// load runs, and is set to 1 once the load is done.
    /// </summary>
    IEnumerator MapSceneLoad()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync("Defense" + Single.Instance.gameManager.nowDefenceMapNum.ToString(), LoadSceneMode.Additive);

        while (!async.isDone)
        {
            Single.Instance.gameManager.loadingbar.value = async.progress * 0.8f;
            // Yielding a non-wait value resumes next frame, so the bar updates every frame.
            yield return true;
        }

        Single.Instance.gameManager.loadingbar.value = 1;
        
        StartCoroutine(StageInfoSetup());
        yield return null;
    }
    /// <summary>
    /// Runs once the map is loaded. It resets the buff UI, rebuilds the player character, and
    /// creates the enemy pool, bosses and mercenaries. It then builds the effect pools and hands
    /// over to the UI and game manager. Order matters: MapInfo_D exists only after the scene load,
    /// and SkillEffMake reads the finished mercenaryAction array.
    /// </summary>
    IEnumerator StageInfoSetup()
    {
        Single.Instance.gameManager.buffInfoWidgetObj.SetActive(true);

        for (int i = 0; i < 4; i++)
        {
            Single.Instance.gameManager.buffIconBackObj[i].SetActive(false);
        }

        //주인공 캐릭터 생성
        if (Single.Instance.gameManager.playerCharacter != null)
        {
            // Any earlier player character is destroyed before PCCharacterMake creates a new one.
            Destroy(Single.Instance.gameManager.playerCharacter);
        }

        Single.Instance.gameManager.PCCharacterMake();


        Single.Instance.gameManager.pcAction.AniChange(0, 0.2f);


        orcNpcActions = new NPCAction[20];
        orcNpcsObjs = new GameObject[20];

        mapInfo = GameObject.FindGameObjectWithTag("MapInfo").GetComponent<MapInfo_D>();

        cristalPos = mapInfo.cristal.position;

        int now_num = 0;

        for (int i = 0; i < 20; i++)
        {
            // Random.Range with ints excludes the upper bound, so classes run from 1 to 6.
            int ranClass = Random.Range(1, 7);
            GameObject EnemyOrigin = Single.Instance.gameManager.MakeCharacter(Single.Instance.gameManager.GetEnemyModelRandomInfo(nowDefenseBattleLevel, ranClass), 0);
            orcNpcsObjs[now_num] = EnemyOrigin;
            orcNpcActions[now_num] = EnemyOrigin.AddComponent<NPCAction>();
            orcNpcActions[now_num].myClassType = ranClass;
            orcNpcActions[now_num].isDynamic = true;
            // myNumber equals the array index, 0 to 19.
            orcNpcActions[now_num].myNumber = now_num;
            now_num++;
        }

        bossObjs = new GameObject[2];
        bossActions = new NPCAction[2];

        //보스 생성
        bossObjs[0] = Instantiate(mapInfo.Npcs[10],mapInfo.npcMakePos.position,Quaternion.identity);
        bossActions[0] = bossObjs[0].GetComponent<NPCAction>();
        // Bosses are numbered 20 and 21, following the enemy pool, though they live in
        // bossActions.
        bossActions[0].myNumber = now_num;
        now_num++;

        bossObjs[1] = Instantiate(mapInfo.Npcs[11], mapInfo.npcMakePos.position, Quaternion.identity);
        bossActions[1] = bossObjs[1].GetComponent<NPCAction>();
        bossActions[1].myNumber = now_num;

        Single.Instance.gameManager.pcAction.gameObject.transform.localPosition = mapInfo.PCStartPoint.position;
        
        mercenaryObj = new GameObject[12];
        mercenaryAction = new MercenaryAction[12];

        maxMercenaryNum = 0;
        for (int i = 0; i < 12; i++)
        {
            // A mercenary joins only when owned and its condition is at least 0.3; otherwise its
            // slot is null. Index i is kept so slot numbers match slaveBattleData and
            // mercenaryStarPoint.
            if (Single.Instance.gameManager.isHaveSlave[i] && Single.Instance.gameManager.GetMercenaryCondition(i) >= 0.3f)
            {
                mercenaryObj[i] = Single.Instance.gameManager.MakeCharacter(Single.Instance.gameManager.GetMercenaryEquipModelData(i), 0);
                mercenaryAction[i] = mercenaryObj[i].AddComponent<MercenaryAction>();
                mercenaryAction[i].MeSetup(i);
                mercenaryAction[i].nowBattleType = 1;
                mercenaryObj[i].transform.position = mapInfo.mercenaryStarPoint[i].position;
                maxMercenaryNum++;

                if (!Single.Instance.gameManager.isNowAutoBattle)
                {
                    // Outside auto battle, each entrant loses 5 of slaveStateData[i][3], floored
                    // at 0 (3 becomes 0); the value is saved either way.
                    Single.Instance.gameManager.slaveStateData[i][3] -= 5;
                    if (Single.Instance.gameManager.slaveStateData[i][3] < 0)
                    {
                        Single.Instance.gameManager.slaveStateData[i][3] = 0;
                    }
                }
                
                
                //배틀 시작시 컨디션 저장
                Single.Instance.gameManager.SlaveStateDataSave(i, Single.Instance.gameManager.slaveStateData[i]);
            }
            else
            {
                mercenaryObj[i] = null;
                mercenaryAction[i] = null;
            }
        }

        // Must follow the mercenary loop, because it reads their skills and count.
        SkillEffMake();

        Single.Instance.defense_BattleUIManager.UI_Ini();
        Single.Instance.gameManager.MainCameraRenew();
        Single.Instance.gameManager.BottomBtuttonStateChange(3);
        Single.Instance.gameManager.SceneSwapComplete();

        yield return null;
    }
    /// <summary>
    /// Starts combat. It restarts thunder from the current PC level, reads the curse level, and
    /// resets the move-selection state. It then sends every present mercenary into the fight before
    /// the first WaveCall.
    /// </summary>
    public void WaveStart()
    {
        isNowBattle = true;
        ThanderCheck();
        CurseAmuletCheck();

        //이웨이브는 유닛 이동 선택 값을 초기화
        Single.Instance.gameManager.isNowMercenaryMoveSelect = false;
        nowMoveSelectMercenaryNum = -1;

        //전투 돌입
        for (int i = 0; i < mercenaryAction.Length; i++)
        {
            if (mercenaryAction[i] != null)
            {
                mercenaryAction[i].FightCall();
            }
        }
        WaveCall();
    }
    /// <summary>
    /// Plays a summon effect at pos, calls SummonningCall on mercenary num and counts idleOrcNum
    /// down; at 0 or below, the next wave is called. With idleOrcNum left at 0 from Start, the
    /// first call drops it to -1 and calls WaveCall.
    /// </summary>
    public void OrcBattleStart(int num, Vector3 pos)
    {
        //소환 이펙트
        summonEff_TR[nowSummonEffNum].position = pos;
        summonEff_PS[nowSummonEffNum].Play();
        nowSummonEffNum++;
        if (nowSummonEffNum >= 5)
        {
            nowSummonEffNum = 0;
        }
        mercenaryAction[num].SummonningCall(pos);
        idleOrcNum--;
        if (idleOrcNum <= 0)
        {
            WaveCall();
        }
    }


    /// <summary>
    /// Plays the summon effect alone, sharing the five-slot ring with OrcBattleStart.
    /// </summary>
    public void SummoningEffCall(Vector3 pos)
    {
        //소환 이펙트
        summonEff_TR[nowSummonEffNum].position = pos;
        summonEff_PS[nowSummonEffNum].Play();
        nowSummonEffNum++;
        if (nowSummonEffNum >= 5)
        {
            nowSummonEffNum = 0;
        }
    }

    /// <summary>
    /// Records the best wave before incrementing, so the saved value is the last wave reached:
    /// entering with waveNum 4 and a best of 3 saves 4, then wave 5 starts. makeDelayTime then
    /// comes from fast-regen mode or the level band, and a new WaveProcessing coroutine starts.
    /// </summary>
    public void WaveCall()
    {
        isNowBattle = true;

        if (waveNum > Single.Instance.gameManager.bestWaveAtArea[nowDefenseBattleLevel])
        {
            Single.Instance.gameManager.bestWaveAtArea[nowDefenseBattleLevel] = waveNum;
            Single.Instance.gameManager.DefenseBestWaveSave();
        }

        waveNum++;

        if (Single.Instance.gameManager.worldMapAction.isNowFastRegenSelect)
        {
            makeDelayTime = 0.4f;
        }
        else
        {
            // Levels 44-87 use 0.95 s, 88-136 use 0.9 s and 137-234 use 0.85 s; other levels keep
            // 1 s. Fast regen gives 0.4 s at any level.
            makeDelayTime = 1f;
            if (nowDefenseBattleLevel >= 44 && nowDefenseBattleLevel < 88)
            {
                makeDelayTime = 0.95f;
            }
            if (nowDefenseBattleLevel >= 88 && nowDefenseBattleLevel < 137)
            {
                makeDelayTime = 0.9f;
            }
            if (nowDefenseBattleLevel >= 137 && nowDefenseBattleLevel < 235)
            {
                makeDelayTime = 0.85f;
            }
        }

        // The stored handle lets WaveProcessingStop halt this wave's spawning.
        Coru_WaveProcess = WaveProcessing();
        StartCoroutine(Coru_WaveProcess);


    }
    public void WaveProcessingStop()
    {
        if(Coru_WaveProcess != null)
            StopCoroutine(Coru_WaveProcess);
    }
    /// <summary>
    /// After the wave banner and a 2.5 s pause, resets mercenary search ranges, then activates all
    /// 20 pooled enemies in random order at random spawn points. The last one may be special:
    /// make_type 1 on every fifth wave, and 2 (a boss battle with a 2 s lead-in) on the stage's
    /// final wave outside infinity mode.
    /// </summary>
    IEnumerator WaveProcessing()
    {
        int wave_start_max_num = mapInfo.waveStartPoint.Length;

        Single.Instance.gameManager.GCCollect();

        Single.Instance.defense_BattleUIManager.WaveStartOutputCall(waveNum);

        yield return new WaitForSeconds(2.5f);

        for (int i = 0; i < mercenaryAction.Length; i++)
        {
            if (mercenaryAction[i] != null && mercenaryAction[i].isLive)
            {
                mercenaryAction[i].SearchRangeIni();
            }
        }

        ArrayList npc_list = new ArrayList();
        for (int i = 0; i < orcNpcActions.Length; i++)
        {
            npc_list.Add(i);
        }

        int active_total_num = orcNpcActions.Length;
        // Starts at 0, so when there is more than one point, the first enemy does not use point 0.
        int ago_ran_num = 0;
        for (int i = 0; i < active_total_num; i++)
        {
            int now_num = Random.Range(0, npc_list.Count);
            int active_num = (int)npc_list[now_num];
            npc_list.RemoveAt(now_num);
            int ran_num = Random.Range(0, wave_start_max_num);

            // Avoids reusing the previous spawn point by stepping to the next one and wrapping:
            // with 3 points and a previous point of 2, a roll of 2 becomes 0.
            if (ran_num == ago_ran_num)
            {
                ran_num += 1;
                if (ran_num >= wave_start_max_num)
                {
                    ran_num = 0;
                }
            }
            ago_ran_num = ran_num;

            int make_type = 0;
            if (waveNum % 5 == 0 && i == active_total_num - 1)
            {
                make_type = 1;
                Single.Instance.gameManager.ui_quickSlot.AutoBattle_BoostCall();
            }
            // On a final wave that is also a multiple of 5, this overwrites make_type 1 with 2, as
            // on wave 15 of 15.
            if (!Single.Instance.gameManager.worldMapAction.isNowInfinityWaveSelect && waveNum  == Single.Instance.gameData.stageTotalWave[nowDefenseBattleLevel] && i == active_total_num - 1)
            {
                make_type = 2;
                Single.Instance.gameManager.ui_quickSlot.AutoBattle_BoostCall();
            }

            if (make_type == 2)
            {
                //보스전
                Single.Instance.defense_BattleUIManager.BossBattleStart();
                yield return new WaitForSeconds(2);
                orcNpcsObjs[active_num].SetActive(true);
                orcNpcActions[active_num].DefenseActive(mapInfo.waveStartPoint[ran_num], make_type);
            }
            else
            {
                orcNpcsObjs[active_num].SetActive(true);
                orcNpcActions[active_num].DefenseActive(mapInfo.waveStartPoint[ran_num], make_type);
            }

            // The first three activations (i = 0, 1, 2) come together and each later one waits
            // makeDelayTime, so 20 enemies at 1 s take about 17 s after the 2.5 s opener.
            if (i > 2)
                yield return new WaitForSeconds(makeDelayTime);
        }
        isWaveEndCheck = true;

        yield return null;
    }

    /// <summary>
    /// Ends a wave once spawning is done and none of the 20 pooled enemies is live; clearing
    /// isWaveEndCheck first keeps repeated calls from starting a second restart. A dead boss means
    /// victory: first-attempt runs go home, others call WaveFirstStartCall(15). Otherwise the next
    /// wave follows after WaveRestart's delay.
    /// </summary>
    public void WaveEndCheck()
    {
        if (!isWaveEndCheck)
        {
            return;
        }

        for (int i = 0; i < orcNpcActions.Length; i++)
        {
            if (orcNpcActions[i].isLive)
            {                
                return;
            }
        }

        isWaveEndCheck = false;

        if (isBossDie)
        {
            //몬스터 다 잡았을때
            Single.Instance.gameManager.worldMapAction.BossKillAreaOpenCheck();
            
            Single.Instance.defense_BattleUIManager.BattleEnd_Victory();

            //보스 클리어시
            if (isNowTry)
            {
                //보스를 처음 클리어 했다면 보상을 주지 않고 나가진다. 
                Single.Instance.defense_BattleUIManager.GoToHomeStart();
            }
            else
            {
                Single.Instance.defense_BattleUIManager.WaveFirstStartCall(15);
            }
        }
        else
        {
            StartCoroutine(WaveRestart());
        }
    }

    /// <summary>
    /// Waits 4 s, deactivates every pooled enemy so it can be reactivated, then calls WaveCall.
    /// </summary>
    IEnumerator WaveRestart()
    {
        yield return new WaitForSeconds(4);

        for (int i = 0; i < orcNpcActions.Length; i++)
        {
            orcNpcActions[i].DefenseInActive();
        }

        WaveCall();

        yield return null;
    }

    /// <summary>
    /// Returns the position of the mercenary in slot tar_num; that slot must be filled.
    /// </summary>
    public Vector3 GetOrcPos(int tar_num)
    {
        return mercenaryAction[tar_num].tr.position;
    }

    /// <summary>
    /// Returns a random live mercenary slot, or 0 when none is live, so callers get slot 0 even if
    /// it is empty.
    /// </summary>
    public int GetMercenaryRanTarget()
    {
        ArrayList total = new ArrayList();

        for (int i = 0; i < mercenaryAction.Length; i++)
        {
            if (mercenaryAction[i] != null && mercenaryAction[i].isLive)
            {
                total.Add(i);
            }
        }

        if (total.Count == 0)
        {
            return 0;
        }

        return (int)total[Random.Range(0, total.Count)];
    }

    /// <summary>
    /// Returns the closest live pooled enemy only when it lies under 50 units away, whatever
    /// search_range is passed; otherwise null. Bosses are not searched.
    /// </summary>
    public NPCAction NearNPC(Vector3 pos, float search_range)
    {
        search_range = 50;
        NPCAction msAction = null;
        float mindis = 10000;

        for (int i = 0; i < orcNpcActions.Length; i++)
        {
            if (orcNpcActions[i].isLive)
            {
                float Distance = Vector3.Distance(orcNpcActions[i].tr.position, pos);

                if (Distance < mindis)
                {
                    mindis = Distance;
                    msAction = orcNpcActions[i];
                }
            }
        }

        if (msAction != null)
        {
            float Length = Vector3.Distance(msAction.tr.position, pos);
            if (Length < search_range)
            {
                return msAction;
            }
        }
        return null;
    }

    /// <summary>
    /// Nearest live mercenary to pos, or null when none lies within 10000 units.
    /// </summary>
    public MercenaryAction NearTMOrc(Vector3 pos)
    {
        MercenaryAction msAction = null;
        float mindis = 10000;

        for (int i = 0; i < mercenaryAction.Length; i++)
        {
            if (mercenaryAction[i] != null && mercenaryAction[i].isLive)
            {
                float Distance = Vector3.Distance(mercenaryAction[i].tr.position, pos);

                if (Distance < mindis)
                {
                    mindis = Distance;
                    msAction = mercenaryAction[i];
                }
            }
        }

        if (msAction != null)
        {
            return msAction;
        }
        return null;
    }

    /// <summary>
    /// Crystal loss: stops spawning and freezes every unit, then 5 seconds later GotoCampScene ends
    /// the battle as lost (unless it has already ended) and goes home.
    /// </summary>
    public void CristalDestroy()
    {
        WaveProcessingStop();
        //그냥 용병 상태 초기화
        for (int i = 0; i < mercenaryAction.Length; i++)
        {
            if (mercenaryAction[i] != null)
            {
                mercenaryAction[i].ActionStop();
            }
        }
        for (int i = 0; i < orcNpcActions.Length; i++)
        {
            if (orcNpcActions[i] != null)
            {
                orcNpcActions[i].ActionStop();
            }
        }

        // Bosses are stopped separately, since they are not in orcNpcActions.
        for (int i = 0; i < bossActions.Length; i++)
        {
            if (bossActions[i] != null)
            {
                bossActions[i].ActionStop();
            }
        }

        StartCoroutine(CampSceneDelayCall());
    }

    IEnumerator CampSceneDelayCall()
    {
        yield return new WaitForSeconds(5);
        GotoCampScene();
        yield return null;
    }
    /// <summary>
    /// The isNowBattleEnd check makes this a no-op when MercenaryAllDieCheck already ended the
    /// battle during the 5 s wait.
    /// </summary>
    void GotoCampScene()
    {
        if (isNowBattleEnd)
        {
            return;
        }
        isNowBattleEnd = true;
        Single.Instance.defense_BattleUIManager.BattleEnd_Defeat();
        Single.Instance.defense_BattleUIManager.GoToHomeStart();
    }
    /// <summary>
    /// Slot chosen for manual moving, or -1 for none.
    /// </summary>
    public int nowMoveSelectMercenaryNum;

    /// <summary>
    /// Works as a toggle: with nothing picked, the slot is selected; picking the same slot clears
    /// it; another slot moves the marker. isNowMercenaryMoveSelect follows each case, and
    /// select_num must be a present mercenary.
    /// </summary>
    public void MerncenarySelect(int select_num)
    {
        if (nowMoveSelectMercenaryNum == -1)
        {
            nowMoveSelectMercenaryNum = select_num;
            mercenaryAction[select_num].selectMe.SetActive(true);
            Single.Instance.gameManager.isNowMercenaryMoveSelect = true;
        }
        else if (nowMoveSelectMercenaryNum == select_num)
        {
            mercenaryAction[nowMoveSelectMercenaryNum].selectMe.SetActive(false);
            nowMoveSelectMercenaryNum = -1;
            Single.Instance.gameManager.isNowMercenaryMoveSelect = false;
        }
        else
        {
            mercenaryAction[nowMoveSelectMercenaryNum].selectMe.SetActive(false);
            nowMoveSelectMercenaryNum = select_num;
            mercenaryAction[select_num].selectMe.SetActive(true);
            Single.Instance.gameManager.isNowMercenaryMoveSelect = true;
        }
    }

    /// <summary>
    /// Sends the selected mercenary to move_point, and does nothing when none is selected.
    /// </summary>
    public void MercenaryMoveToLand(Vector3 move_point)
    {
        if (nowMoveSelectMercenaryNum != -1)
        {
            mercenaryAction[nowMoveSelectMercenaryNum].MoveToLand(move_point);
        }
    }

    public int firstBossKillNum;
    public bool isNowTry;

    /// <summary>
    /// Set by MercenaryAllDieCheck and GotoCampScene; read by GotoCampScene and
    /// MercenaryRevivalCall.
    /// </summary>
    public bool isNowBattleEnd;

    IEnumerator Coru_HealCheck;
    /// <summary>
    /// Stops any running heal-check loop before starting a new one, so only one runs.
    /// </summary>
    public void AutoBattle_HealCheckStart()
    {
        if (Coru_HealCheck != null)
        {
            StopCoroutine(Coru_HealCheck);
            Coru_HealCheck = null;
        }

        Coru_HealCheck = AutoBattle_HealCheck();
        StartCoroutine(Coru_HealCheck);
    }

    public void AutoBattle_HealCheckStop()
    {
        if (Coru_HealCheck != null)
        {
            StopCoroutine(Coru_HealCheck);
            Coru_HealCheck = null;
        }
    }

    /// <summary>
    /// Every 3 s, if any live mercenary is below 70% HP, requests one auto heal and stops scanning
    /// for that tick; it loops until AutoBattle_HealCheckStop.
    /// </summary>
    IEnumerator AutoBattle_HealCheck()
    {
        while (true)
        {
            //3초마다 체크
            yield return new WaitForSeconds(3);

            for (int i = 0; i < 12; i++)
            {
                if (mercenaryAction[i] != null && mercenaryAction[i].isLive)
                {
                    float hpRate = (float)mercenaryAction[i].nowHP / (float)mercenaryAction[i].maxHP;
                    if (hpRate < 0.7f)
                    {
                        Single.Instance.gameManager.ui_quickSlot.AutoBattle_HealCall();
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns while any mercenary lives. Otherwise it stops spawning, makes living enemies play
    /// WeVictory, marks the battle ended, shows defeat and goes home.
    /// </summary>
    public void MercenaryAllDieCheck()
    {
        for (int i = 0; i < mercenaryAction.Length; i++)
        {
            if (mercenaryAction[i] != null && mercenaryAction[i].isLive)
            {
                return;
            }
        }

        //모든 컨트롤러를 멈춘다.
        WaveProcessingStop();

        for (int i = 0; i < orcNpcActions.Length; i++)
        {
            if (orcNpcActions[i] != null && orcNpcActions[i].isLive)
            {
                orcNpcActions[i].WeVictory();
            }
        }

        isNowBattleEnd = true;

        Single.Instance.defense_BattleUIManager.BattleEnd_Defeat();
        Single.Instance.defense_BattleUIManager.GoToHomeStart();
        
    }

    /// <summary>
    /// Skipped once the battle has ended. Otherwise it plays the single revival effect at eff_pos,
    /// made on first use with a 180° rotation about Y and Z, then replaces the mercenary after a
    /// delay.
    /// </summary>
    public void MercenaryRevivalCall(int mercenary_num, Vector3 eff_pos)
    {
        if (isNowBattleEnd)
        {
            return;
        }
        if (rivivalEffTr == null)
        {
            GameObject rivivalEff = Instantiate(Single.Instance.gameManager.rivivalEff_O, EffIdlePos, Quaternion.Euler(0, 180, 180)) as GameObject;
            rivivalEffTr = rivivalEff.GetComponent<Transform>();
            rivivalEffPs = rivivalEff.GetComponent<ParticleSystem>();
        }

        rivivalEffTr.localPosition = eff_pos;
        rivivalEffPs.Play();
        Single.Instance.soundManager.PCSkillSoundOn(26);

        StartCoroutine(MercenaryRevivalDelayStart(mercenary_num, eff_pos));
    }

    /// <summary>
    /// After 1 s, a fresh model and MercenaryAction take the slot at rivival_pos, and the old
    /// object is destroyed only after the new one is stored. After 1 s more, the mercenary fights
    /// and starts its revival cooldown.
    /// </summary>
    IEnumerator MercenaryRevivalDelayStart(int mercenary_num, Vector3 rivival_pos)
    {
        yield return new WaitForSeconds(1);

        GameObject old_m_obj = mercenaryObj[mercenary_num];

        mercenaryObj[mercenary_num] = Single.Instance.gameManager.MakeCharacter(Single.Instance.gameManager.GetMercenaryEquipModelData(mercenary_num), 0);
        mercenaryObj[mercenary_num].transform.localPosition = rivival_pos;
        mercenaryAction[mercenary_num] = mercenaryObj[mercenary_num].AddComponent<MercenaryAction>();
        mercenaryAction[mercenary_num].MeSetup(mercenary_num);
        mercenaryAction[mercenary_num].nowBattleType = 1;

        Destroy(old_m_obj);

        yield return new WaitForSeconds(1);
        mercenaryAction[mercenary_num].FightCall();
        mercenaryAction[mercenary_num].RivivalCoolCountCall();

        yield return null;
    }

    /// <summary>
    /// At thunder level 1 or higher, makes the effect once and restarts ThanderProcess; at 0, stops
    /// any running loop.
    /// </summary>
    public void ThanderCheck()
    {
        //캐릭터별 썬더 체크
        nowThanderLevel = Single.Instance.gameManager.ui_PCState.thanderLevel;

        if (nowThanderLevel > 0)
        {
            if (!isHaveThanderEff)
            {
                GameObject obj = Instantiate(Single.Instance.gameManager.thanderEff_O, EffIdlePos, Quaternion.identity) as GameObject;
                thanderEffTr = obj.GetComponent<Transform>();
                thanderEffPs = obj.GetComponent<ParticleSystem>();
                isHaveThanderEff = true;
            }

            if (Coru_ThanderProcess != null)
            {
                StopCoroutine(Coru_ThanderProcess);
                Coru_ThanderProcess = null;
            }

            Coru_ThanderProcess = ThanderProcess();
            StartCoroutine(Coru_ThanderProcess);

        }
        else
        {
            if (Coru_ThanderProcess != null)
            {
                StopCoroutine(Coru_ThanderProcess);
                Coru_ThanderProcess = null;
            }
        }
    }

    public void ThanderStop()
    {
        if (Coru_ThanderProcess != null)
        {
            StopCoroutine(Coru_ThanderProcess);
            Coru_ThanderProcess = null;
        }
    }

    /// <summary>
    /// Every wait_time seconds (4 at any level), strikes nowThanderLevel random live enemies one
    /// second apart, each for the current average DPS. At level 2 there are two strikes, so a cycle
    /// takes about 6 s. With no live enemy, a strike is skipped without the 1 s wait.
    /// </summary>
    IEnumerator ThanderProcess()
    {
        bool is_go = true;
        int wait_time = 0;

        switch (nowThanderLevel)
        {
            case 1:
                wait_time = 4;
                break;
            case 2:
                wait_time = 4;
                break;
            case 3:
                wait_time = 4;
                break;
            default:
                wait_time = 4;
                break;
        }

        while (is_go)
        {
            yield return new WaitForSeconds(wait_time);
            //썬더
            //평균 dps, 지속 시간, 사용 횟 수, 몹 선택은 랜덤
            ulong nowDps = Single.Instance.defense_BattleUIManager.nowAverageDps;

            // Caps the ulong DPS at 2^31 - 1, so the int cast below stays positive.
            if (nowDps > (ulong)Mathf.Pow(2, 31) - 1)
            {
                nowDps = (ulong)Mathf.Pow(2, 31) - 1;
            }
            int damage = (int)nowDps;

            for (int i = 0; i < nowThanderLevel; i++)
            {
                ArrayList total = new ArrayList();
                for (int k = 0; k < orcNpcActions.Length; k++)
                {
                    if (orcNpcActions[k].isLive)
                    {
                        total.Add(k);
                    }
                }

                if (total.Count > 0)
                {
                    int tar_num = (int)total[Random.Range(0, total.Count)];

                    thanderEffTr.localPosition = new Vector3(orcNpcActions[tar_num].tr.position.x, orcNpcActions[tar_num].tr.position.y + 1, orcNpcActions[tar_num].tr.position.z);
                    thanderEffPs.Play();
                    Single.Instance.soundManager.PCSkillSoundOn(24);
                    orcNpcActions[tar_num].HitCall(damage, null, -1);
                    yield return new WaitForSeconds(1);
                }
            }
        }

        yield return null;
    }

    public void CurseAmuletCheck()
    {
        //데이터 조사만 한다.
        curseAmuletLevel = Single.Instance.gameManager.ui_PCState.curseLevel;
    }

    /// <summary>
    /// Two-slot ring of curse effects, placed one unit above pos in this object's local space.
    /// </summary>
    public void CurseStartCall(Vector3 pos)
    {
        curseStartEffTr[nowCurseEffNum].localPosition = new Vector3(pos.x, pos.y + 1, pos.z);
        curseStartEffPs[nowCurseEffNum].Play();
        Single.Instance.soundManager.PCSkillSoundOn(25);
        nowCurseEffNum++;
        if (nowCurseEffNum > 1)
        {
            nowCurseEffNum = 0;
        }
    }

    /// <summary>
    /// Moves every present mercenary to its hold position in defenseMHoldPos, by slot.
    /// </summary>
    public void MercenaryRePosition()
    {
        for (int i = 0; i < 12; i++)
        {
            if (mercenaryObj[i] != null)
            {
                mercenaryObj[i].transform.localPosition = Single.Instance.gameManager.defenseMHoldPos[i];
            }
        }
    }


    /// <summary>
    /// Levels 1-2 give 0.02 and levels 3-29 give 0.04. Higher levels go by the stage's total wave
    /// count: 10 gives 0.06, 15 gives 0.05, 20 gives 0.04 and any other count gives 0. A 10-wave
    /// stage at wave 10 adds 60% to base stats.
    /// </summary>
    private float GetWaveAddRate(int battle_level)
    {
        float add_rate = 0;

        if (battle_level >= 1 && battle_level < 3)
        {
            add_rate = 0.02f;
        }
        else if (battle_level >= 3 && battle_level < 30)
        {
            add_rate = 0.04f; // 0.02 * 2
        }
        else
        {
            // Reads nowDefenseBattleLevel, which Start sets equal to battle_level before calling.
            int final_idle_wave = Single.Instance.gameData.stageTotalWave[nowDefenseBattleLevel];
            switch (final_idle_wave)
            {
                case 10:
                    add_rate = 0.06f; // 0.02 * 3
                    break;
                case 15:
                    add_rate = 0.05f; // 0.02 * 2.5
                    break;
                case 20:
                    add_rate = 0.04f; // 0.02 * 2
                    break;
            }
        }

        return add_rate;
    }
}
