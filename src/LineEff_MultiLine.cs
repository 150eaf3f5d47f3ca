/*
 * Draws a chained beam from a caster through up to five target transforms, refreshing its points
 * every 0.02 seconds. Start spawns one reusable hit effect per slot when myType has an effect
 * prefab. ActiveSetup sizes the point array and starts ActiveCheck, and DeActive stops the
 * coroutine and hides the effects and the object.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

// 뒈서우즈라타와 체인라이트닝을 위한 라인이펙트

public class LineEff_MultiLine : MonoBehaviour
{

    /// <summary>
    /// Beam that runs from a caster through up to five targets in order. Only type 0 has a hit
    /// effect prefab; other types draw the beam without hit effects.
    /// </summary>
    [Header("타입 반드시 설정")]
    public int myType; // 0 체인라이트닝 1 뒈서우즈라타

    private ElectricityLine3D myEl3D;
    private bool isActive;
    private Transform startTR;


    public Vector3[] targetPoint;

    // 타겟을 무조건 다 불러온 다음 넣어주기 그렇지 않으면 don't point 에러 생김 
    private int nowMaxTarNum;
    /// <summary>
    /// Fixed at five slots. max_tarnum indexes the first entries of these arrays and of the array
    /// passed to ActiveSetup.
    /// </summary>
    private Transform[] targetTRs = new Transform[5];
    private GameObject[] myHitEffs = new GameObject[5];
    private ParticleSystem[] myHitEffPSs = new ParticleSystem[5];
    private Transform[] myHitEffTRs = new Transform[5];

    void Awake()
    {
        myEl3D = GetComponent<ElectricityLine3D>();
    }
	
    void Start () 
    {
        nowMaxTarNum = 0;

        GameObject origneEff = null;

        switch (myType)
        {
            case 0:
                origneEff = Single.Instance.gameManager.chainLightningHitEff_O;
                break;
        }

        // The origneEff check skips the loop for types without a hit effect, leaving every effect
        // slot null.
        for (int i = 0; i < 5 && origneEff != null; ++i)
        {
            myHitEffs[i] = Instantiate(origneEff, new Vector3(500, 500, 500), Quaternion.identity) as GameObject;
            myHitEffPSs[i] = myHitEffs[i].GetComponent<ParticleSystem>();
            myHitEffTRs[i] = myHitEffs[i].GetComponent<Transform>();

            myHitEffs[i].SetActive(false);
        }

        gameObject.SetActive(false);
    }

    IEnumerator ActiveCheck()
    {
        // isActive is checked once, when the coroutine starts.
        if (isActive)
        {
            while (true)
            {
                targetPoint[0] = startTR.position; // 시작점은 고정 

                for (int i = 0; i < nowMaxTarNum; ++i)
                {
                    // Point i + 1 is target i raised one unit. Hit effects follow only in slots
                    // that hold one.
                    targetPoint[i + 1] = new Vector3(targetTRs[i].position.x, targetTRs[i].position.y + 1.0f, targetTRs[i].position.z);
                    if (myHitEffTRs[i] != null)
                        myHitEffTRs[i].position = new Vector3(targetTRs[i].position.x, targetTRs[i].position.y + 1.0f, targetTRs[i].position.z);
                }

                myEl3D.SetPoints(targetPoint);
                yield return new WaitForSeconds(0.02f);
            }
        }
    }
	
	void Update () 
    {	
	}

    public void ActiveSetup(Transform start_TR, Transform[] target_TRs , int max_tarnum)
    {
        nowMaxTarNum = max_tarnum;
        myEl3D.Clear();

        // The caller's array itself is kept, so later changes to its entries move the beam.
        targetTRs = target_TRs;
        startTR = start_TR;

        // One point per target plus the start point: three targets give four points.
        targetPoint = new Vector3[max_tarnum + 1 ];

        // Stops at the first slot without an effect, so types with no prefab play nothing here.
        for (int i = 0; i < max_tarnum && myHitEffs[i] != null; ++i )
        {
            myHitEffs[i].gameObject.SetActive(true);
            myHitEffTRs[i].position = new Vector3(targetTRs[i].position.x, targetTRs[i].position.y + 1.0f, targetTRs[i].position.z);

            myHitEffPSs[i].Play();
        }

        isActive = true;
        StartCoroutine(ActiveCheck());
    }

    public void DeActive()
    {
        isActive = false;
        for (int i = 0; i < 5 && myHitEffs[i] != null; ++i)
        {
          myHitEffs[i].gameObject.SetActive(false);
        }
        StopAllCoroutines();
        gameObject.SetActive(false);
    }



}
