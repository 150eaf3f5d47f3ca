using UnityEngine;

/// <summary>
/// Layout of a defense map scene ("Defense" + n), on the object tagged "MapInfo"
/// (src/Defense_BattleManager.cs:1108).
/// </summary>
public class MapInfo_D : MonoBehaviour
{
    /// The crystal the enemies attack (:1110).
    public Transform cristal;
    /// Enemy prefabs with NPCAction; the bosses are [10] and [11] (:1135, 1140).
    public GameObject[] Npcs;
    /// Where the bosses are made (:1135, 1140).
    public Transform npcMakePos;
    /// Where the PC stands (:1144).
    public Transform PCStartPoint;
    /// One start point per mercenary slot, 12 (:1161).
    public Transform[] mercenaryStarPoint;
    /// Where waves enter, handed to NPCAction.DefenseActive(Vector3, int) (:1310, 1377, 1382).
    public Vector3[] waveStartPoint;
}
