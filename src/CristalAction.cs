/*
 * Tracks a crystal's health from a fixed 1,000,000 HP, shows it on a slider and flashes its
 * materials when struck. HitCall lowers HP through ImHit. HitAction swaps every material to an
 * additive shader for 0.1 seconds and then restores it. Death is handled at the end of that flash:
 * ImDie tells the battle manager, spawns a destroy effect two units up and hides the crystal.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


public class CristalAction : MonoBehaviour
{

    public bool isLive;
    public Transform tr;
    int maxHP ;
    int nowHP;
    public UISlider myHpSlider;

    bool isNowHiting;

    private Renderer[] myRenderers;

    void Start()
    {
     
        isLive = true;

        maxHP = 1000000;
        NowHPRenew();
        isNowHiting = false;

        myRenderers = GetComponentsInChildren<Renderer>();

        tr = GetComponent<Transform>();
    }

    void Update()
    {
    }

    void NowHPRenew()
    {
        nowHP = maxHP;
    }

    public void HitCall(int damage)
    {
        if (isLive)
        {
            ImHit(damage);
        }
    }

    void ImHit(int damage)
    {
        if (isLive)
        {
            nowHP -= damage;
            // HP is clamped at zero. For example, 250,000 damage from full HP leaves the slider at
            // 0.75.
            if (nowHP <= 0)
            {
                nowHP = 0;
                isLive = false;
            }

            myHpSlider.value = (float)nowHP / (float)maxHP;

            // Only one flash runs at a time. Hits during a flash still lower HP but start no new
            // flash.
            if (!isNowHiting)
            {
                isNowHiting = true;
                StartCoroutine(HitAction());
            }
        }
    }

    IEnumerator HitAction()
    {
        // 셰이더 다시 로딩 
        ArrayList shaderOrigne = new ArrayList();

        for (int i = 0; i < myRenderers.Length; ++i)
        {
            foreach (Material item in myRenderers[i].materials )
            {
                shaderOrigne.Add(item.shader.name);
                item.shader = Shader.Find("Mobile/Particles/Additive");
            }
        }

        yield return new WaitForSeconds(0.1f);

        int runnum = 0;

        for (int i = 0; i < myRenderers.Length; ++i)
        {
            foreach (Material item in myRenderers[i].materials)
            {
                // Shader names were stored in the same renderer and material order, so runnum
                // walks back through them one by one.
                item.shader = Shader.Find((string)shaderOrigne[runnum]);
                runnum++;
            }
        }

        // The crystal dies here, once the flash ends, and not in ImHit.
        if (!isLive)
        {
            ImDie();
            yield break;
        }
        isNowHiting = false;
        
        
        yield return null;
    }

    void ImDie()
    {
        StopAllCoroutines();
        myHpSlider.gameObject.SetActive(false);
        nowHP = 0;
        
        Single.Instance.defense_BattleManager.CristalDestroy();
        
        Vector3 eff_pos = new Vector3(tr.position.x , tr.position.y + 2.0f , tr.position.z);

        Instantiate(Single.Instance.defense_BattleManager.cristalDestroyEff, eff_pos, Quaternion.identity);

        gameObject.SetActive(false);
    }
    
}
