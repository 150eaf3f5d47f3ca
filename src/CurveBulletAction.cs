/*
 * Flies a projectile along a cubic Bezier curve from a start point to an NPC target and deals
 * damage when the curve ends. FireSetup stores the damage, speed and mercenary slot, builds two
 * control points from curve_type and starts FireCheck. Each frame, FireCheck takes the target's
 * current position as the curve's end, advances nowTime and moves the bullet with
 * CalculateBezierPoint. When nowTime reaches 1, enemyHit damages the target, adds to that
 * mercenary's damage total and deactivates the bullet.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class CurveBulletAction : MonoBehaviour
{

    bool isFire;
    public Transform tr;
    public int myDamage;


    bool isHited;


    private NPCAction tarNpc;
    private int mercenaryNum;

    [Header("발사체 힛 이펙트 반드시 입력================")]
    public GameObject myHitEffOrigne;
    private GameObject myHitEff;
    private Transform myHitEffTR;
    private ParticleSystem myHitEffPS;


    private Vector3 startPos;
    private Vector3 startCurve;
    private Vector3 goalPos;
    private Vector3 goalCurve;


    private float nowTime;

    /// <summary>
    /// Fraction of the curve covered per second. The default of 2 gives a 0.5 second flight, and
    /// FireSetup replaces it with the caller's value.
    /// </summary>
    public float bulletSpeed;

    /// <summary>
    /// Sets up tr and a reusable hit effect hidden at (500, 500, 500), both of which FireSetup and
    /// enemyHit rely on, then deactivates the bullet.
    /// </summary>
    void Start()
    {
        bulletSpeed = 2.0f;

        myHitEff = Instantiate(myHitEffOrigne, new Vector3(500, 500, 500), Quaternion.identity) as GameObject;
        myHitEffTR = myHitEff.GetComponent<Transform>();
        myHitEffPS = myHitEff.GetComponent<ParticleSystem>();

        myHitEff.SetActive(false);

        


        tr = GetComponent<Transform>();

        gameObject.SetActive(false);
    }


    IEnumerator FireCheck()
    {

        // isFire is read once, when the coroutine starts; the loop itself does not check it.
        if (isFire)
        {

            while (true)
            {
                Vector3 tarpos = Vector3.zero;

                if (tarNpc == null)
                {
                    DeActivate();
                    yield break;
                }

                if (!tarNpc.isLive)
                {
                    DeActivate();
                    yield break;
                }


                // Only the end point follows the target. The two control points stay where
                // FireSetup placed them.
                goalPos = tarNpc.transform.position;

                nowTime += Time.deltaTime * bulletSpeed;

                // On the frame nowTime reaches 1 the bullet does not move again, so the hit is
                // applied from the previous frame's position.
                if (nowTime < 1.0f)
                {
                    Move();
                }
                else
                {
                    nowTime = 0.0f;
                    if (!isHited)
                    {
                        isHited = true;
                        StartCoroutine(enemyHit());
                    }
                }

                yield return null;
            }
        }
    }


    void Update()
    {
    }

    void Move()
    {
        tr.position = CalculateBezierPoint(nowTime, startPos, startCurve, goalCurve, goalPos);
    }

    public void FireSetup(NPCAction target, Vector3 startpos, int curve_type , float bullet_Speed , bool isStateCall , int damage , int mercenary_Num)
    {
        mercenaryNum = mercenary_Num;

        myDamage = damage;


        bulletSpeed = bullet_Speed;

        nowTime = 0.0f;

        tarNpc = target;
        tr.LookAt(tarNpc.tr.position);



        startPos = startpos;
        goalPos = tarNpc.transform.position;
        startCurve = Vector3.zero;
        goalCurve = Vector3.zero;



        // The control points bend the path. Cases 0 to 3 shift the two points 4 units along z in
        // opposite directions, raising one by 3 and lowering the other by 1. Cases 4 to 7 lift the
        // first point 8 up and put the second 2 left and 3 below the target. Any other value
        // leaves both points at the origin and does not move the bullet to startpos.
        switch (curve_type)
        {
            case 0:
                tr.position = startpos;
                startCurve = new Vector3(startPos.x, startPos.y + 3.0f, startPos.z + 4.0f);
                goalCurve = new Vector3(goalPos.x, goalPos.y - 1.0f, goalPos.z - 4.0f);
                break;
            case 1:
                tr.position = startpos;
                startCurve = new Vector3(startPos.x, startPos.y + 3.0f, startPos.z - 4.0f);
                goalCurve = new Vector3(goalPos.x, goalPos.y - 1.0f, goalPos.z + 4.0f);
                break;
            case 2:
                tr.position = startpos;
                startCurve = new Vector3(startPos.x, startPos.y - 1.0f, startPos.z + 4.0f);
                goalCurve = new Vector3(goalPos.x, goalPos.y + 3.0f, goalPos.z - 4.0f);
                break;
            case 3:
                tr.position = startpos;
                startCurve = new Vector3(startPos.x, startPos.y - 1.0f, startPos.z - 4.0f);
                goalCurve = new Vector3(goalPos.x, goalPos.y + 3.0f, goalPos.z + 4.0f);
                break;
            case 4:
                tr.position = startpos;
                startCurve = new Vector3(startPos.x, startPos.y + 8.0f, startPos.z + 4.0f);
                goalCurve = new Vector3(goalPos.x - 2.0f, goalPos.y - 3.0f, goalPos.z - 4.0f);
                break;
            case 5:
                tr.position = startpos;
                startCurve = new Vector3(startPos.x, startPos.y + 8.0f, startPos.z - 4.0f);
                goalCurve = new Vector3(goalPos.x - 2.0f, goalPos.y - 3.0f, goalPos.z + 4.0f);
                break;
            case 6:
                tr.position = startpos;
                startCurve = new Vector3(startPos.x, startPos.y + 8.0f, startPos.z + 4.0f);
                goalCurve = new Vector3(goalPos.x - 2.0f, goalPos.y - 3.0f, goalPos.z - 4.0f);
                break;
            case 7:
                tr.position = startpos;
                startCurve = new Vector3(startPos.x, startPos.y + 8.0f, startPos.z - 4.0f);
                goalCurve = new Vector3(goalPos.x - 2.0f, goalPos.y - 3.0f, goalPos.z + 4.0f);
                break;
        }


        isFire = true;
        isHited = false;

    

        StartCoroutine(FireCheck());
    }


    IEnumerator enemyHit()
    {
        myHitEff.SetActive(false);
        myHitEffTR.position = new Vector3(tarNpc.tr.position.x, tarNpc.tr.position.y + 1.0f, tarNpc.tr.position.z);

        // Sound type 2 is passed for every hit.
        tarNpc.HitCall(myDamage, null,  2);


        // mercenaryNum indexes the battle UI's running damage totals.
        Single.Instance.defense_BattleUIManager.mercenaryTotalDamage[mercenaryNum] += (ulong)myDamage;

        myHitEff.SetActive(true);
        myHitEffPS.Play();
        DeActivate();
        yield return null;
    }


    void DeActivate()
    {
        StopAllCoroutines();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Cubic Bezier with weights (1-t)^3, 3(1-t)^2 t, 3(1-t) t^2 and t^3 for the four points. At t
    /// = 0.5 they are 0.125, 0.375, 0.375 and 0.125, so the midpoint leans toward the control
    /// points.
    /// </summary>
    Vector3 CalculateBezierPoint(float time, Vector3 start_pos, Vector3 start_curve, Vector3 goal_curve , Vector3 goal_pos)
    {
        float u = 1 - time;
        float tt = time * time;
        float uu = u * u;
        float uuu = uu * u;
        float ttt = tt * time;


        Vector3 p = uuu * start_pos;
        p += 3 * uu * time * start_curve;
        p += 3 * u * tt * goal_curve;
        p += ttt * goal_pos;


        return p;
    }


	
}
