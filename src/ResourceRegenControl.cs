using UnityEngine;

/// <summary>
/// Keeps the resource nodes of a gathering map. A node reports itself used up on its first hit
/// (src/ResourAction.cs:155).
/// </summary>
public class ResourceRegenControl : MonoBehaviour
{
    public void ReourceKill(int num_in_map)
    {
        throw new System.NotImplementedException("G — Gathering and the resource scene");
    }
}
