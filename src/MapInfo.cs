using UnityEngine;

/// <summary>
/// Spawn points of an arena map scene ("Map_Arena" + n), on the object tagged "MapInfo".
/// ArenaManager copies both arrays and hides their first six points (src/ArenaManager.cs:132-137).
/// </summary>
public class MapInfo : MonoBehaviour
{
    public Transform[] slaveStartPoint;
    public Transform[] enemyStartPoint;
}
