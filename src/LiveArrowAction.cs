/*
 * A homing projectile that chases an NPC, damages it on contact and then jumps to further targets
 * until its hits run out or no target is left. FireSetup stores the damage, start point and
 * target, then starts FireCheck, a per-frame coroutine that steers toward the target and calls
 * EnemyHit once within 0.9 units. EnemyHit applies damage, credits it to a mercenary's damage
 * total and replays the hit effect. It then either retargets through NextTarget or disables the
 * object through DeActivate. EnemyHit relies on the hit effect that Start creates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LiveArrowAction : MonoBehaviour
{
    private bool isFire = false;
    public Transform tr;
    public int speed;
    public int myDamage;
    private bool isHited;
    private NPCAction tarNpc;
    /// <summary>
    /// Index into the battle UI's mercenaryTotalDamage array that collects this arrow's damage.
    /// </summary>
    private int mercenaryNum;

    [Header("발사체 힛 이펙트 반드시 입력")]
    public GameObject myHitEffOrigne;
    private GameObject myHitEff;
    private Transform myHitEffTR;

    /// <summary>
    /// Hits left before the arrow retires; FireSetup sets it to 5, EnemyHit decrements it, and a
    /// lost target leads to retargeting only while it is above zero.
    /// </summary>
    private int hitCount;

    // Start is called before the first frame update
    void Start()
    {
        isFire = false;

        hitCount = 0;

        // One hit effect instance is created per arrow, then moved and re-enabled on each hit
        // rather than spawned anew.
        myHitEff = Instantiate(myHitEffOrigne, new Vector3(500, 500, 500), Quaternion.identity);
        myHitEffTR = myHitEff.GetComponent<Transform>();
        myHitEff.SetActive(false);

        tr = gameObject.GetComponent<Transform>();
        speed = 70;
        gameObject.SetActive(false);
    }

    IEnumerator FireCheck()
    {
        if (isFire == true)
        {
            while (true)
            {
                Vector3 tarpos = Vector3.zero;

                // A destroyed or dead target ends this loop: the arrow retargets if hits remain
                // and is disabled otherwise.
                if (tarNpc == null)
                {
                    isFire = false;

                    if (hitCount <= 0)
                    {
                        DeActivate();
                    }
                    else
                    {
                        NextTarget();
                    }

                    yield break;
                }

                if (tarNpc.isLive == false)
                {
                    isFire = false;

                    if (hitCount <= 0)
                    {
                        DeActivate();
                    }
                    else
                    {
                        NextTarget();
                    }

                    yield break;
                }

                tarpos = new Vector3(tarNpc.tr.position.x, tarNpc.tr.position.y + 1, tarNpc.tr.position.z);

                // Moves at speed units per second toward a point one unit above the target's
                // pivot, stepping every frame.
                tr.position = tr.position + ((tarpos - tr.position).normalized * Time.deltaTime * speed); //현재 위치 갱신

                tr.LookAt(tarpos);

                // The 0.9 distance threshold decides a hit; isHited blocks a second hit on the
                // same target until NextTarget clears it.
                float tarDistance = Vector3.Distance(tarpos, tr.position);

                //적을 맞춤
                if (tarDistance < 0.9f && isHited == false)
                {
                    isFire = false;
                    isHited = true;

                    EnemyHit();
                }
                yield return null;
            }
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }

    public void FireSetup(NPCAction target, Vector3 startpos, int damage, int mercenary_num)
    {
        mercenaryNum = mercenary_num;
        myDamage = damage;
        hitCount = 5;
        
        tr.position = startpos;
        tarNpc = target;
        tr.LookAt(tarNpc.tr.position);

        isFire = true;
        isHited = false;

        StartCoroutine(FireCheck());
    }

    void EnemyHit()
    {
        myHitEff.SetActive(false);

        myHitEffTR.position = new Vector3(tarNpc.tr.position.x, tarNpc.tr.position.y + 1, tarNpc.tr.position.z);

        tarNpc.HitCall(myDamage, null, 1);
        // Damage is cast to ulong and added to the running total of the mercenary index given in
        // FireSetup.
        Single.Instance.defense_BattleUIManager.mercenaryTotalDamage[mercenaryNum] += (ulong)myDamage;
        myHitEff.SetActive(true);

        hitCount--;

        if (hitCount <= 0)
        {
            DeActivate();
        }
        else
        {
            NextTarget();
        }
    }

    void NextTarget() 
    {
        NPCAction tar = null;

        // Battle type 0 asks the plunder manager for the next target and 1 the defense manager;
        // any other value leaves tar null, so the arrow is disabled.
        switch(Single.Instance.gameManager.nowBattleType)
        {
            case 0:
                tar = Single.Instance.plunder_BattleManager.GetNextTarget(tarNpc);
                break;
            case 1:
                tar = Single.Instance.defense_BattleManager.GetNextTarget(tarNpc);
                break;
        }

        if(tar == null)
        {
            DeActivate();
        }
        else
        {
            tarNpc = tar;
            isHited = false;
            isFire = true;
            // Stopping coroutines first leaves a single FireCheck loop steering the arrow toward
            // the new target.
            StopAllCoroutines();
            StartCoroutine(FireCheck());
        }
    }

    void DeActivate()
    {
        isFire = false;
        StopAllCoroutines();
        gameObject.SetActive(false);
    }
}
