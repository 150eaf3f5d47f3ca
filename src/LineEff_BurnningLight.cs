/*
 * Draws a beam from a start transform to a target, with a hit effect riding one unit above the
 * target. ActiveSetup clears the line, stores both transforms and plays the effect. Update then
 * redraws the two-point beam every frame until DeActive hides the effect and the object.
 */
using System;
using UnityEngine;

// 화염작렬을위한 라인이펙트


public class LineEff_BurnningLight : MonoBehaviour
{
    private ElectricityLine3D myEl3D;
    private bool isActive;
    private Transform targetTR;
    private Transform startTR;

    private GameObject myHitEff;
    private ParticleSystem myHitEffPS;
    private Transform myHitEffTR;

    public Vector3[] targetPoint = new Vector3[2];

    void Awake()
    {
        myEl3D = GetComponent<ElectricityLine3D>();
    }
	
    void Start () 
    {
        // The hit effect is spawned once and reused for every activation.
        myHitEff = Instantiate(Single.Instance.gameManager.burnningLightHitEff_O, new Vector3(500, 500, 500), Quaternion.identity) as GameObject;
        myHitEffPS = myHitEff.GetComponent<ParticleSystem>();
        myHitEffTR = myHitEff.GetComponent<Transform>();

        myHitEff.SetActive(false);

        gameObject.SetActive(false);
    }
	
	void Update () 
    {
        if (!isActive)
        {
            return;
        }

        myHitEffTR.position = new Vector3(targetTR.position.x , targetTR.position.y + 1.0f , targetTR.position.z);

        targetPoint[0] = startTR.position;
        targetPoint[1] = myHitEffTR.position;   

        myEl3D.SetPoints(targetPoint);
	}

    /// <summary>
    /// ActiveSetup does not activate this GameObject, and Update only runs while the object is
    /// active.
    /// </summary>
    public void ActiveSetup(Transform start_TR, Transform target_TR)
    {
        myEl3D.Clear();

        targetTR = target_TR;
        startTR = start_TR;
        isActive = true;
        myHitEff.gameObject.SetActive(true);
        myHitEffTR.position = new Vector3(targetTR.position.x, targetTR.position.y + 1.0f, targetTR.position.z);


        myHitEffPS.Play();

    }

    public void DeActive()
    {
        isActive = false;
        myHitEff.gameObject.SetActive(false);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Retargets a running beam. The effect and the end of the line follow from the next Update.
    /// </summary>
    public void TargetChange(Transform target_TR)
    {
        targetTR = target_TR;
    }
}
