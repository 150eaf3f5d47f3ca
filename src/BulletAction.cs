/*
 * Moves a projectile toward a chosen target each frame and applies a hit when it gets close.
 * MeSetup prepares the object once (hit effect, speed, sound type) and leaves it inactive.
 * FireSetup places it, picks the target component by tarType and starts the FireCheck coroutine.
 * FireCheck homes in until the bullet is in range, then enemyHit calls the matching HitCall and
 * DeActivate stops all coroutines and hides the bullet. A lost or dead target ends the flight
 * without a hit.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class BulletAction : MonoBehaviour
{
    public enum BulletType { crossbow , magic};
    public BulletType myBulletType;

    /// <summary>
    /// Picks the target component: 0 and 2 use NPCAction, 1 uses UnitBattleAction and 3 uses
    /// MercenaryAction. Any other value skips both the live check and the hit call.
    /// </summary>
    public int myEnemyType;
    bool isFire;
    public Transform tr;
    public int speed;
    public int myDamage;
    private ParticleSystem myHitEffPS;

    bool isHited;

    private GameObject myTarget;

    private Transform tarTr;

    private CristalAction cristalAction;


    [Header("발사체 힛 이펙트 반드시 입력")]
    public GameObject myHitEffOrigne;
    private GameObject myHitEff;
    private Transform myHitEffTR;

    public bool isEvent;

    private UnitBattleAction myTarBattleAction;
    private NPCAction myTarNpcAction;
    private MercenaryAction myTarMercenaryAction;

    private int myHitSoundType;




    void Start () {
	
	}
	
    /// <summary>
    /// Must run before FireSetup, because it fills tr and the hit effect instance that FireSetup
    /// and enemyHit use. The effect is spawned out of sight at (500, 500, 500) and stays hidden
    /// until a hit.
    /// </summary>
    public void MeSetup()
    {
        myTarBattleAction = null;
        myTarNpcAction = null;
        myTarMercenaryAction = null;
        myHitEff = Instantiate(myHitEffOrigne, new Vector3(500, 500, 500), Quaternion.identity) as GameObject;
        myHitEffTR = myHitEff.GetComponent<Transform>();

        myHitEff.SetActive(false);

        tr = GetComponent<Transform>();

        // Crossbow bolts travel 40 units per second with hit sound 1, and magic bolts travel 30
        // with sound 2.
        switch (myBulletType)
        {
            case BulletType.crossbow:
                speed = 40;
                myHitSoundType = 1;
                break;
            case BulletType.magic:
                speed = 30;
                myHitSoundType = 2;
                break;
        }

      isEvent = false;  


        gameObject.SetActive(false);
    }


	IEnumerator FireCheck()
   {

       // Runs once per frame. Liveness is checked before each move, so a bullet whose target is
       // dead or destroyed deactivates without hitting.
       while (true)
       {
           if(isFire)
           {
               Vector3 tarpos = Vector3.zero;

               if (myTarget == null)
               {
                   DeActivate();
                   yield break;
               }

               switch (myEnemyType)
               {
                   case 0:
                       if (!myTarNpcAction.isLive)
                       {
                           DeActivate();
                           yield break;
                       }
                       break;
                   case 1:
                       if (!myTarBattleAction.isLive)
                       {
                           DeActivate();
                           yield break;
                       }
                       break;
                   case 2:
                       if (!myTarNpcAction.isLive)
                       {
                           DeActivate();
                           yield break;
                       }
                       break;
                   case 3:
                       if (!myTarMercenaryAction.isLive)
                       {
                           DeActivate();
                           yield break;
                       }
                       break;
               }

               

               // Aims one unit above the target's pivot. Each step is speed times frame time, so
               // at 40 units per second and 60 frames per second the bullet moves about 0.67 units
               // a frame.
               tarpos = new Vector3(tarTr.position.x, tarTr.position.y + 1, tarTr.position.z);
               tr.position += (tarpos - tr.position).normalized * Time.deltaTime * speed;
               tr.LookAt(tarpos);

               float distance = Vector3.Distance(tarpos, tr.position);

               // Any distance under 0.7 units counts as a hit. isHited keeps enemyHit to a single
               // run per firing.
               if (distance < 0.7f)
               {
                   if (!isHited)
                   {
                       isHited = true;
                       StartCoroutine(enemyHit());
                   }
               }

           }
           yield return null;
       }
   }


	void Update () {
	
	}

    public void FireSetup(GameObject target , Vector3 startpos, int now_damage , int tarType)
    {
        myEnemyType = tarType;
        myDamage = now_damage;
        tr.position = startpos;
        myTarget = target;
        tarTr = myTarget.GetComponent<Transform>();
        tr.LookAt(tarTr.position);
        isFire = true;
        isHited = false;

        // Only the component that matches tarType is fetched. The other fields keep whatever
        // MeSetup or an earlier firing left in them.
        switch (tarType)
        {
            case 0:
                myTarNpcAction = myTarget.GetComponent<NPCAction>();
                break;
            case 1:
                myTarBattleAction = myTarget.GetComponent<UnitBattleAction>();
                break;
            case 2:
                myTarNpcAction = myTarget.GetComponent<NPCAction>();
                break;
            case 3:
                myTarMercenaryAction = myTarget.GetComponent<MercenaryAction>();
                break;
        }

        StartCoroutine(FireCheck());

    }

   
    IEnumerator enemyHit()
    {
        myHitEff.SetActive(false);
        myHitEffTR.position = new Vector3(tarTr.position.x , tarTr.position.y + 1.0f , tarTr.position.z);

        

        switch (myEnemyType)
        {
            case 0:
                myTarNpcAction.HitCall_Event();
                break;
            case 1:
                myTarBattleAction.HitCall(myDamage, null);
                break;
            case 2:
                myTarNpcAction.HitCall(myDamage ,null, myHitSoundType );
                break;
            case 3:
                myTarMercenaryAction.HitCall(myDamage, myHitSoundType);
                break;
        }
        myHitEff.SetActive(true);
        // Hiding the bullet does not hide the hit effect, which is a separate object.
        DeActivate();

        yield return null;
    }


    void DeActivate()
    {
        StopAllCoroutines();
        gameObject.SetActive(false);
    }



		
}
