using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps the resource nodes of a gathering map: each map slot n holds a node made from
/// resourceOrg[n] at resourcePoint[n]. A node reports itself on its first hit
/// (src/ResourAction.cs:155); once that node is gone, the slot grows a new one regenTime seconds
/// later.
/// </summary>
public class ResourceRegenControl : MonoBehaviour
{
    public GameObject[] resourceOrg;
    public Transform[] resourcePoint;
    public float regenTime;

    private ResourAction[] nowResource;

    void Start()
    {
        nowResource = new ResourAction[resourcePoint.Length];
        for (int i = 0; i < resourcePoint.Length; i++)
        {
            ResourceMake(i);
        }
    }

    private void ResourceMake(int num_in_map)
    {
        GameObject resource_obj = Instantiate(resourceOrg[num_in_map], resourcePoint[num_in_map].position, Quaternion.identity);
        ResourAction resource_action = resource_obj.GetComponent<ResourAction>();
        resource_action.myControler = this;
        resource_action.myNumInMap = num_in_map;
        nowResource[num_in_map] = resource_action;
    }

    /// <summary>The slot's node has been struck for the first time, so it will be used up.</summary>
    public void ReourceKill(int num_in_map)
    {
        StartCoroutine(ResourceRegen(num_in_map));
    }

    IEnumerator ResourceRegen(int num_in_map)
    {
        // A node left half mined stays where it is; the wait starts once the last hit destroyed it.
        while (nowResource[num_in_map] != null)
        {
            yield return new WaitForSeconds(1f);
        }
        yield return new WaitForSeconds(regenTime);
        ResourceMake(num_in_map);
    }
}
