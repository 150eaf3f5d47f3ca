/*
 * Keeps an effect hovering 0.8 units above a target transform for a set number of seconds.
 * MeActive stores the target, restarts the countdown coroutine and turns on following in Update.
 * When the count runs out, the effect stops following and is parked at (-5000, 0, 0).
 */
using UnityEngine;
using System.Collections;
public class ContinueEffAction : MonoBehaviour 
{
    private bool isActive;
    private Transform tarTR;
    private Transform myTR;

    private IEnumerator Coru_ContinueCount;
    

    void Start () 
    {
	
	}
    void Update()
    {
        if (isActive)
        {
            if (tarTR != null)
            {
                myTR.position = new Vector3(tarTR.position.x , tarTR.position.y + 0.8f , tarTR.position.z);
            }
            else
            {
                 Debug.Log("에 러 요");
            }
        }
       
    }

    public void MeActive(int count_num , Transform tar_tr)
    {
        tarTR = tar_tr;
        myTR = gameObject.GetComponent<Transform>();

        // Calling MeActive again while a count is running drops the old countdown, so the duration
        // starts over.
        if (Coru_ContinueCount != null)
        {
            StopCoroutine(Coru_ContinueCount);
            Coru_ContinueCount = null;
        }


        Coru_ContinueCount = ContinueCount(count_num);
        StartCoroutine(Coru_ContinueCount);

        isActive = true;
    }

    IEnumerator ContinueCount(int start_count)
    {
        while (true)
        {
            // The count drops by one after each one-second wait, so count_num 3 ends after three
            // seconds. Zero or negative values still wait one second.
            yield return new WaitForSeconds(1.0f);

            --start_count;

            if (start_count <= 0)
            {
                isActive = false;
                gameObject.transform.position = new Vector3(-5000, 0, 0);

                if (Coru_ContinueCount != null)
                {
                    StopCoroutine(Coru_ContinueCount);
                    Coru_ContinueCount = null;
                }
                
                yield break;
            }
        }
    }

    
	
}
