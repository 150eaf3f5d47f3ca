using System.Collections;
using UnityEngine;

/// <summary>
/// Hit reaction of a struck object: a resource node (src/ResourAction.cs:48, 182), a training
/// dummy (src/StandingNPC.cs:353, 379) or the anvil in use (HomeManager.nowSelectAnvilHitAction,
/// src/PCAction.cs:689-693). It takes no damage; its materials flash for 0.1 s, as
/// CristalAction.HitAction does.
/// </summary>
public class HitAction : MonoBehaviour
{
    /// The object's transform; the PC's hit effect is placed on it (src/PCAction.cs:690).
    public Transform myTr;

    private Renderer[] myRenderers;
    private bool isNowHiting;

    void Awake()
    {
        myTr = GetComponent<Transform>();
        myRenderers = GetComponentsInChildren<Renderer>();
        isNowHiting = false;
    }

    /// <summary>Only one flash runs at a time; a hit during the flash starts no new one.</summary>
    public void HitCall()
    {
        if (!isNowHiting)
        {
            isNowHiting = true;
            StartCoroutine(HitFlash());
        }
    }

    IEnumerator HitFlash()
    {
        // The shader names are kept in renderer and material order, so the restore walks the same
        // order.
        ArrayList shaderOrigne = new ArrayList();
        for (int i = 0; i < myRenderers.Length; ++i)
        {
            foreach (Material item in myRenderers[i].materials)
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
                item.shader = Shader.Find((string)shaderOrigne[runnum]);
                runnum++;
            }
        }
        isNowHiting = false;
    }
}
