using UnityEngine;

/// <summary>
/// Hit reaction of a struck object: a resource node (src/ResourAction.cs:48, 182), a training
/// dummy (src/StandingNPC.cs:353, 379) or the anvil in use (HomeManager.nowSelectAnvilHitAction,
/// src/PCAction.cs:686-690).
/// </summary>
public class HitAction : MonoBehaviour
{
    /// The object's transform; the PC's hit effect is placed on it (src/PCAction.cs:687).
    public Transform myTr;

    public void HitCall()
    {
        throw new System.NotImplementedException("G — Gathering and the resource scene");
    }
}
