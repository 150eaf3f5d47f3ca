/*
 * Runs one plunder battle from scene load to summoning. Start pre-instantiates pooled effect
 * objects at a far idle position, then MapSceneLoad additively loads the battle scene and chains
 * to StageInfoSetup. That coroutine builds up to eight orcs from the saved lineup, creates effect
 * pools for their skills, gathers run points and NPCs by tag, and hands off to the UI manager.
 * Afterwards units and skills call in to pick NPC targets, deal area damage, heal orcs and play
 * effects. Each effect pool is a ring whose index wraps to 0 at its size. Orcs are indexed by
 * lineup slot 0–7, NPCs by myNumber, which equals their npcActions index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 약탈전에서 쓰이는 변수들을 집약해놓은 파일
/// </summary>

/// <summary>
/// 약탈전에 필요한 변수들을 편리하게 조정할 수 있게 만든 유니티 에디터 내의 변수 묶음 1
/// </summary>
public class Plunder_BattleManager : MonoBehaviour
{
    #region- 약탈전 전역 Global -

    public Camera mainCamera;
    /// <summary>
    /// 맵 위에 있는 NPC들 모음
    /// </summary>
    public GameObject[] MapNpcs;
    /// <summary>
    /// 맵 위에 있는 NPC들 모음
    /// </summary>
    public NPCAction[] npcActions;
    #endregion


    #region- 전장에 소환된 고블린 인포를 모음 -

    /// <summary>
    /// Single spawn point shared by every orc instantiated in StageInfoSetup; assigned in Start.
    /// </summary>
    Vector3 orcMakePos;
    /// <summary>
    /// 전장에 소환된 고블린 액션 스크립트들을 모음
    /// </summary>
    public OrcAction[] orcActions;
    #region- 소환 이펙트 -
    /// <summary>
    /// 고블린을 불러오는 이펙트
    /// </summary>
    public GameObject summonEff_O;
    /// <summary>
    /// Ring of five summon effect instances created in Start; nowSummonEffNum is the next slot to
    /// reuse.
    /// </summary>
    Transform[] summonEff_TR;
    ParticleSystem[] summonEff_PS;
    /// <summary>
    /// Every pooled effect is created here and only ever moved, never returned, so an instance
    /// stays where it last played until reused.
    /// </summary>
    Vector3 EffIdlePos;
    int nowSummonEffNum;
    #endregion


    int waveNum;
    #endregion


    #region- 파티클 이펙트들 -




    public GameObject skillStartEff_O;
    Transform[] skillStartEff_TR;
    ParticleSystem[] skillStartEff_PS;
    int nowSkillStartEffNum;

    Transform[] skillHitEff_TR;
    ParticleSystem[] skillHitEff_PS;
    int nowSkillHitEffNum;

    Transform[] dotHealEff_TR;
    ParticleSystem[] dotHealEff_PS;
    int nowDotHealEffNum;

    /// <summary>
    /// Per-skill effect pools, indexed by skill number minus one, so skill numbers 1 to 50 fit;
    /// skillEffMaxNum holds each pool's size (0 means no pool) and skillEffNowUseNum its next slot.
    /// </summary>
    GameObject[][] skillEff = new GameObject[50][];
    ParticleSystem[][] skillEffPS = new ParticleSystem[50][];
    Transform[][] skillEffTR = new Transform[50][];
    int[] skillEffMaxNum = new int[50];
    int[] skillEffNowUseNum = new int[50];

    #endregion




    #region- 유닛들이 길찾을때 이용하는 포인트들 -

    /// <summary>
    /// Filled in StageInfoSetup from every object tagged "RunPoint"; RandomRunPoint draws from it.
    /// </summary>
    public Transform[] runPoint_TR;

    #endregion


    #region- 초기화 함수들 -
    /// <summary>
    /// Registering in Awake lets other components reach this manager through the singleton before
    /// any Start runs.
    /// </summary>
    private void Awake()
    {
        Single.Instance.plunder_BattleManager = this;
    }

    /// <summary>
    /// 초기화 함수
    /// </summary>
    private void Start()
    {

        // Plunder is battle type 0, which the units and shots read to reach this manager.
        Single.Instance.gameManager.nowBattleType = 0;
        // Keeps NPCs idle until the first summon; OrcBattleStart clears it.
        isFirstBattleStart = true;
        orcMakePos = new Vector3(20f, 0.14f, 20f);
        // One slot per lineup entry 0–7; slots stay null for empty lineup entries.
        orcActions = new OrcAction[8];

        EffIdlePos = new Vector3(500f, 0.1f, 500f);

        summonEff_TR = new Transform[5];
        summonEff_PS = new ParticleSystem[5];
        nowSummonEffNum = 0;

        skillStartEff_TR = new Transform[5];
        skillStartEff_PS = new ParticleSystem[5];
        nowSkillStartEffNum = 0;

        // Five instances each of the summon and skill-start effects, matching the wrap limit of 5
        // in OrcBattleStart and SkillStartEffCall.
        for (int i = 0; i < 5; i++)
        {
            GameObject eff = Instantiate(summonEff_O, EffIdlePos, Quaternion.identity);
            summonEff_TR[i] = eff.GetComponent<Transform>();
            summonEff_PS[i] = eff.GetComponent<ParticleSystem>();

            GameObject skillEff = Instantiate(skillStartEff_O, EffIdlePos, Quaternion.identity);
            skillStartEff_TR[i] = skillEff.GetComponent<Transform>();
            skillStartEff_PS[i] = skillEff.GetComponent<ParticleSystem>();
        }

        skillHitEff_TR = new Transform[3];
        skillHitEff_PS = new ParticleSystem[3];

        dotHealEff_TR = new Transform[3];
        dotHealEff_PS = new ParticleSystem[3];

        nowSkillHitEffNum = 0;
        nowDotHealEffNum = 0;

        // Hit and dot-heal prefabs come from the game manager; three of each, matching the wrap
        // limit of 3 in their call methods.
        for (int i = 0; i < 3; i++)
        {
            GameObject eff1 = Instantiate(Single.Instance.gameManager.skillHitEff_O, EffIdlePos, Quaternion.identity);
            GameObject eff2 = Instantiate(Single.Instance.gameManager.dotHealEff_O, EffIdlePos, Quaternion.identity);

            skillHitEff_TR[i] = eff1.GetComponent<Transform>();
            skillHitEff_PS[i] = eff1.GetComponent<ParticleSystem>();

            dotHealEff_TR[i] = eff2.GetComponent<Transform>();
            dotHealEff_PS[i] = eff2.GetComponent<ParticleSystem>();
        }
        // Pools must exist before the scene load starts, since StageInfoSetup and later calls
        // assume them.
        StartCoroutine(MapSceneLoad());
    }


    void Update()
    {
    }





    #endregion



    /// <summary>
    /// 다중 타격 공격
    /// </summary>
    /// <param name="tar_list"></param>
    /// <param name="hit_damage"></param>
    public void MultiHit(ArrayList tar_list, int hit_damage)
    {
        // Each entry is a boxed int NPC number, used directly as an npcActions index; the damage
        // is applied with no attacker object and -1 as the last argument.
        for (int i = 0; i < tar_list.Count; i++)
        {
            npcActions[(int)tar_list[i]].HitCall(hit_damage, null, -1);
        }
    }

    /// <summary>
    /// 특정 숫자를 제외한 랜덤한 타겟을 타겟 개수만큼 뽑아주는 함수
    /// </summary>
    /// <param name="max_num">뽑을 타겟 개수</param>
    /// <param name="isExclude">제외 할건지 말건지</param>
    /// <param name="exClude_num">제외할 숫자</param>
    /// <returns></returns>
    public NPCAction[] GetRanTargets(int max_num, bool isExclude, int exClude_num)
    {

        // Example: five live NPCs, max_num 3, excluding number 2 gives four candidates; one is
        // removed at random, and the three left fill the array in ascending number order. With
        // only two candidates, the result is [a, b, null], so callers must check for nulls.
        NPCAction[] targets = new NPCAction[max_num];
        ArrayList processList = new ArrayList();

        for (int i = 0; i < npcActions.Length; i++)
        {
            if (npcActions[i].isLive)
            {
                int npcNum = npcActions[i].myNumber;

                if (isExclude)
                {
                    if (npcNum != exClude_num)
                    {
                        processList.Add(npcNum);
                    }
                }
                else
                {
                    processList.Add(npcNum);
                }
            }
        }

        if (processList.Count > max_num)
        {
            // Removes random entries until exactly max_num remain; survivors keep their ascending
            // order, so the result is not shuffled.
            int deleteNum = processList.Count - max_num;

            for (int i = 0; i < deleteNum; i++)
            {
                int deleteTargetNum = UnityEngine.Random.Range(0, processList.Count);
                processList.RemoveAt(deleteTargetNum);
            }
        }

        for (int i = 0; i < max_num; i++)
        {
            if (i < processList.Count)
            {
                // Relies on myNumber equalling the NPC's index in npcActions, as set in
                // StageInfoSetup.
                targets[i] = npcActions[(int)processList[i]];
            }
            else
            {
                targets[i] = null;
            }
        }

        return targets;
    }

    /// <summary>
    /// 몬스터가 가장 가까운 적이 아닌 두번째 가까운 적을 향해 가도록 하기 위해 다음 타겟을 뽑아주는 함수
    /// </summary>
    /// <param name="now_target"></param>
    /// <returns></returns>
    public NPCAction GetNextTarget(NPCAction now_target)
    {
        // Chooses uniformly at random among live NPCs other than now_target, without looking at
        // distance; returns null when no such NPC is alive.
        NPCAction nextTarget = null;

        int excludeNum = now_target.myNumber;
        ArrayList processList = new ArrayList();

        for (int i = 0; i < npcActions.Length; i++)
        {
            if (npcActions[i].isLive)
            {
                int npcNum = npcActions[i].myNumber;
                if (npcNum != excludeNum)
                {
                    processList.Add(npcNum);
                }
            }
        }

        if (processList.Count > 0)
        {
            int ranNum = UnityEngine.Random.Range(0, processList.Count);
            nextTarget = npcActions[(int)processList[ranNum]];
        }



        return nextTarget;

    }

    public void SkillHitEffCall(Vector3 pos)
    {
        // Raised one unit above the given position. With a ring of three, a fourth call within the
        // effect's lifetime restarts the first instance.
        skillHitEff_TR[nowSkillHitEffNum].position = new Vector3(pos.x, pos.y + 1f, pos.z);
        skillHitEff_PS[nowSkillHitEffNum].Play();

        nowSkillHitEffNum++;

        if (nowSkillHitEffNum >= 3)
        {
            nowSkillHitEffNum = 0;
        }
    }

    public void DotHealEffCall(Vector3 pos)
    {
        dotHealEff_TR[nowDotHealEffNum].position = new Vector3(pos.x, pos.y + 1f, pos.z);
        dotHealEff_PS[nowDotHealEffNum].Play();


        nowDotHealEffNum++;
        if (nowDotHealEffNum >= 3)
        {
            nowDotHealEffNum = 0;
        }
    }

    /// <summary>
    /// 단일 타겟 스킬에 대한 이벤트들
    /// </summary>
    /// <param name="tar_pos"></param>
    /// <param name="skill_key"></param>
    public void OneTargetSkillEffCall(Vector3 tar_pos, int skill_key)
    {

        // skill_key is 1-based while the pools are 0-based. The pool must have been built by
        // SkillEffMake, so the skill has to belong to a lineup orc and have an effect count above
        // 0.
        int useNum = skillEffNowUseNum[skill_key - 1];

        if (skill_key == 8) // 힐표시는 높이를 +1해서 띄운다.
        {
            skillEffTR[skill_key - 1][useNum].position = new Vector3(tar_pos.x, tar_pos.y + 1f, tar_pos.z);
        }
        else
        {
            skillEffTR[skill_key - 1][useNum].position = tar_pos;
        }

        skillEffPS[skill_key - 1][useNum].Play();

        skillEffNowUseNum[skill_key - 1]++;
        // Wraps at the pool size read from skill data, e.g. size 2 cycles slots 0, 1, 0.
        if (skillEffNowUseNum[skill_key - 1] >= skillEffMaxNum[skill_key - 1])
        {
            skillEffNowUseNum[skill_key - 1] = 0;
        }
    }


    #region- 광역기 이펙트 -
    /// <summary>
    /// 광역 공격 이펙트.
    /// 1번에 광역 공격 스킬에 대한 이펙트가 있음.
    /// 스킬에서 사용
    /// </summary>
    public void PushEff_SplashAttack(Vector3 pos, int damage, float range, int effNum, int badstate_type, int badstate_time)
    {

        // Unlike skill_key elsewhere, effNum is already the 0-based pool index, and -1 skips the
        // effect. The slot counter is not advanced here, so repeated calls replay the same
        // instance.
        if (effNum > -1)
        {
            skillEffTR[effNum][skillEffNowUseNum[effNum]].position = new Vector3(pos.x, pos.y, pos.z);
            skillEffPS[effNum][skillEffNowUseNum[effNum]].Play();
        }


        for (int i = 0; i < npcActions.Length; i++)
        {
            if (npcActions[i].isLive)
            {
                // Uses full 3D distance with an inclusive edge: an NPC exactly range away is hit.
                float rangeResult = Vector3.Distance(pos, npcActions[i].tr.position);
                if (rangeResult <= range)
                {
                    npcActions[i].HitCall(damage, null, -1);
                    SkillHitEffCall(npcActions[i].tr.position);

                    // Only bad-state type 1 is forwarded to the NPC; other types still deal damage
                    // but apply no state.
                    if (badstate_type == 1)
                    {
                        npcActions[i].BadStateBranch(badstate_type, badstate_time);
                    }
                }
                else
                {

                }
            }
        }
    }
    #endregion



    /// <summary>
    /// 고블린들 중에 체력이 50퍼 이하인 놈들을 찾아 회복을 시키는 회복스킬에 대한 이펙트 함수.
    /// </summary>
    /// <param name="skill_key"></param>
    /// <param name="target_num"></param>
    /// <param name="heal_value"></param>
    public void PushEff_NormalHeal(int skill_key, int target_num, int heal_value)
    {
        // target_num is an orc lineup slot; the -1 that GetHealTarget adds when no orc qualifies
        // makes this a no-op.
        if (target_num < 0)
        {
            return;
        }

        // The effect is placed one unit above the orc and uses the same ring advance as
        // OneTargetSkillEffCall.
        int useNum = skillEffNowUseNum[skill_key - 1];
        skillEffTR[skill_key - 1][useNum].position = new Vector3(orcActions[target_num].tr.position.x, orcActions[target_num].tr.position.y + 1f, orcActions[target_num].tr.position.z);
        skillEffPS[skill_key - 1][useNum].Play();


        skillEffNowUseNum[skill_key - 1]++;
        if (skillEffNowUseNum[skill_key - 1] >= skillEffMaxNum[skill_key - 1])
        {
            skillEffNowUseNum[skill_key - 1] = 0;
        }

        // 힐 적용
        float healPersent = heal_value * 0.01f;
        // heal_value is a percent of max HP, e.g. 30 with maxHP 1000 gives 0.3 × 1000 = 300,
        // truncated to a whole number.
        ulong thisHealValue = (ulong)((float)orcActions[target_num].maxHP * healPersent);
        orcActions[target_num].HPAdd(thisHealValue);


        // 지속힐은 여기서
        if (skill_key == 2)
        {
            // The heal over time comes from heal_value alone, not max HP, e.g. 30 × 0.6 / 0.333 ≈
            // 54.05, which truncates to 54 and is passed with 3.
            ulong dotHeal = (ulong)(heal_value * 0.6 / 0.333);
            orcActions[target_num].DotHealCall(3, dotHeal);
        }
    }


    /// <summary>
    /// Ring of five, matching the instances created in Start; raised one unit like the hit and heal
    /// effects.
    /// </summary>
    public void SkillStartEffCall(Vector3 pos)
    {
        skillStartEff_TR[nowSkillStartEffNum].position = new Vector3(pos.x, pos.y + 1f, pos.z);
        skillStartEff_PS[nowSkillStartEffNum].Play();

        nowSkillStartEffNum++;

        if (nowSkillStartEffNum >= 5)
        {
            nowSkillStartEffNum = 0;
        }
    }

    /// <summary>
    /// 고블린 팀 중에 체력이 50프로 이하인 놈들을 타겟 숫자만큼 리스트에 담아주는 함수
    /// </summary>
    /// <param name="target_num"></param>
    /// <returns></returns>
    public ArrayList GetHealTarget(int target_num)
    {
        // Each round picks the remaining slot with the lowest HP ratio strictly under 0.9; empty
        // or dead slots count as 1.0 and never qualify. When nothing qualifies, -1 is added and
        // the list ends early. Example: slot 3 at 40% and slot 5 at 70%, others full, target_num 3
        // gives [3, 5, -1].
        ArrayList taarget_list = new ArrayList();
        ArrayList processList = new ArrayList();
        for (int i = 0; i < 8; i++)
        {
            processList.Add(i);
        }

        for (int i = 0; i < target_num; i++)
        {
            float minimumRate = 0.9f;
            int minimumNum = -1;
            int minimumIndex = -1;
            for (int j = 0; j < processList.Count; j++)
            {
                float hpRate = 1f;
                if (orcActions[(int)processList[j]] != null && orcActions[(int)processList[j]].isLive)
                {
                    hpRate = (float)orcActions[(int)processList[j]].nowHP / (float)orcActions[(int)processList[j]].maxHP;
                }
                if (hpRate < minimumRate)
                {
                    minimumRate = hpRate;
                    minimumNum = (int)processList[j];
                    minimumIndex = j;
                }
            }

            taarget_list.Add(minimumNum);

            if (minimumIndex == -1)
            {

                return taarget_list;
            }
            else
            {
                // Removing the chosen slot from processList keeps the same orc from being picked
                // twice.
                processList.RemoveAt(minimumIndex);
            }
        }

        return taarget_list;
    }


    #region- 한나개발 - 약탈전 스킬 이펙트 로드 시킴 -
    /// <summary>
    /// 약탈전 스킬 이펙트 로드 시킴
    /// </summary>
    private void SkillEffMake()
    {
        // Clears pool sizes and counters so only skills in the current lineup get pools.
        for (int i = 0; i < 50; i++)
        {
            skillEffPS[i] = null;
            skillEffMaxNum[i] = 0;
            skillEffNowUseNum[i] = 0;
        }

        ArrayList thisUseSkill = new ArrayList();
        for (int i = 0; i < 8; i++)
        {
            // Collects each distinct nonzero skill number from both skill slots of every present
            // orc; 0 means no skill.
            if (orcActions[i] != null)
            {
                for (int j = 0; j < 2; j++)
                {
                    int sNum = orcActions[i].mySkillNum[j];
                    if (sNum != 0)
                    {
                        bool isSame = false;
                        for (int z = 0; z < thisUseSkill.Count; z++)
                        {
                            if (sNum == (int)thisUseSkill[z])
                            {
                                isSame = true;
                            }
                        }
                        if (!isSame)
                        {
                            thisUseSkill.Add(sNum);
                        }
                    }
                }
            }
        }

        for (int i = 0; i < thisUseSkill.Count; i++)
        {
            int thisSkillNum = (int)thisUseSkill[i];
            // Column 9 of the skill's data row gives how many effect instances to pool; the prefab
            // is skillEffOrigne at skill number minus one.
            int thisEffMaxNum = Single.Instance.gameData.skillData[thisSkillNum][9];
            skillEffMaxNum[thisSkillNum - 1] = thisEffMaxNum;
            if (thisEffMaxNum > 0)
            {
                skillEffPS[thisSkillNum - 1] = new ParticleSystem[thisEffMaxNum];
                skillEffTR[thisSkillNum - 1] = new Transform[thisEffMaxNum];
                for (int j = 0; j < thisEffMaxNum; j++)
                {
                    GameObject thisEffGO = Instantiate(Single.Instance.gameManager.skillEffOrigne[(thisSkillNum - 1)], EffIdlePos, Quaternion.identity);
                    skillEffPS[thisSkillNum - 1][j] = thisEffGO.GetComponent<ParticleSystem>();
                    skillEffTR[thisSkillNum - 1][j] = thisEffGO.GetComponent<Transform>();
                }
            }
        }
    }
    #endregion

    #region- 한나개발 - 약탈전 초기화 -

    /// <summary>
    /// 약탈전 플레이 씬 비동기 로딩
    /// </summary>
    /// <returns></returns>
    private IEnumerator MapSceneLoad()
    {
        // Additive loading keeps the scene holding this manager alive alongside the battle map.
        var async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Plunder001", UnityEngine.SceneManagement.LoadSceneMode.Additive);

        while (!async.isDone)
        {
            // Progress is scaled into 0–0.8 while loading, then the bar is set to 1 once the load
            // is done.
            Single.Instance.gameManager.loadingbar.value = (async.progress * 0.8f);
            yield return true;
        }

        Single.Instance.gameManager.loadingbar.value = 1;
        StartCoroutine(StageInfoSetup());
        yield return null;
    }

    /// <summary>
    /// 기본적인 세팅
    /// </summary>
    /// <returns></returns>
    private IEnumerator StageInfoSetup()
    {


        // -- 오크들 이름 0광부 1기획실 2특수병기 3개발 4고문 5시체관리 6사제 7학살
        for (int i = 0; i < 8; i++)
        {
            // Lineup entries are comma-separated strings; only field 0, the orc number, is read
            // here, and "0" marks an empty slot.
            string lineupStr = SPrefs.GetString("BattleLineUP" + i);
            string[] lineupInfo = lineupStr.Split(',');

            if (lineupInfo[0] != "0")
            {
                int orcNum = int.Parse(lineupInfo[0]);

                GameObject nowOrc = Instantiate(Single.Instance.gameManager.Orcs[orcNum], orcMakePos, Quaternion.identity);
                orcActions[i] = nowOrc.GetComponent<OrcAction>();
                orcActions[i].myMakeNum = i;
                // Columns 1, 3 and 4 of the orc's data row supply its class and its two skill
                // numbers.
                orcActions[i].myClassType = Single.Instance.gameData.orcData[orcNum][1];
                orcActions[i].nowBattleType = 0;
                orcActions[i].mySkillNum[0] = Single.Instance.gameData.orcData[orcNum][3];
                orcActions[i].mySkillNum[1] = Single.Instance.gameData.orcData[orcNum][4];
            }
            else
            {
                orcActions[i] = null;
            }
        }

        // Must run after orcActions is filled, since it reads the orcs' skill numbers.
        SkillEffMake();



        GameObject[] r_points = GameObject.FindGameObjectsWithTag("RunPoint");

        runPoint_TR = new Transform[r_points.Length];
        for (int i = 0; i < r_points.Length; i++)
        {
            runPoint_TR[i] = r_points[i].GetComponent<Transform>();
        }


        #region- 한나개발 -
        MapNpcs = GameObject.FindGameObjectsWithTag("NPC");
        npcActions = new NPCAction[MapNpcs.Length];
        for (int i = 0; i < MapNpcs.Length; i++)
        {
            npcActions[i] = MapNpcs[i].GetComponent<NPCAction>();
            // This index-based numbering is what MultiHit, GetRanTargets and GetNextTarget rely on
            // to index npcActions.
            npcActions[i].myNumber = i;
        }
        #endregion



        // UI setup runs only once orcs and NPCs exist, then the game manager is told the scene
        // swap has finished.
        Single.Instance.plunder_BattleUIManager.UI_Ini();

        Single.Instance.gameManager.SceneSwapComplete();

        yield return null;
    }
    #endregion

    bool isFirstBattleStart;
    /// <summary>
    /// 전장에 소환하는 함수
    /// </summary>
    /// <param name="num"></param>
    public void OrcBattleStart(int num, Vector3 pos)
    {

        // NPCs start searching only on the first summon of the battle.
        if (isFirstBattleStart)
        {
            // 적 배회 시작
            for (int i = 0; i < npcActions.Length; i++)
            {
                npcActions[i].SearchStart();
            }


            isFirstBattleStart = false;

        }

        // 전장에 소환해주는 함수
        summonEff_TR[nowSummonEffNum].position = pos;
        summonEff_PS[nowSummonEffNum].Play();

        nowSummonEffNum++;

        if (nowSummonEffNum >= 5)
        {
            nowSummonEffNum = 0;
        }

        // num is the lineup slot, so that slot must hold an orc.
        orcActions[num].SummonningCall(pos);

    }

    public Vector3 GetOrcPos(int tar_num)
    {
        // tar_num must be a filled lineup slot.
        return orcActions[tar_num].tr.position;
    }

    public NPCAction NearNPC(Vector3 pos)
    {
        NPCAction nominee_target = null;

        // NPCs 10000 units or farther are never chosen; returns null when no NPC qualifies.
        float nearestDistance = 10000f;
        for (int i = 0; i < npcActions.Length; i++)
        {
            if (npcActions[i].isLive)
            {
                float dis = Vector3.Distance(npcActions[i].tr.position, pos);

                if (dis < nearestDistance)
                {
                    nearestDistance = dis;
                    nominee_target = npcActions[i];
                }
            }
        }

        return nominee_target;
    }

    public bool IsNearOrc(Vector3 pos)
    {
        for (int i = 0; i < orcActions.Length; i++)
        {
            // True as soon as any live, fight-ready orc is strictly within 8 units; empty slots
            // are skipped.
            if (orcActions[i] != null && orcActions[i].isLive && orcActions[i].isFightReady)
            {
                float dis = Vector3.Distance(pos, orcActions[i].tr.position);
                if (dis < 8f)
                {
                    return true;
                }
            }
        }

        return false;
    }



    public Vector3 RandomRunPoint()
    {
        // Int Random.Range excludes the upper bound, so any index is valid, but at least one run
        // point must exist.
        int pointNum = UnityEngine.Random.Range(0, runPoint_TR.Length);

        return runPoint_TR[pointNum].position;
    }
}
