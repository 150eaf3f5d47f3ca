using UnityEngine;

/// <summary>
/// The world map: stage choice for the defense battle, and the way home from a battle.
/// TownManager.uiWorldMap opens it (src/TownManager.cs:592); gameManager.worldMapAction is the
/// persistent one the battle scenes read.
/// </summary>
public class UI_WorldMap : MonoBehaviour
{
    /// The chosen defense stage runs without a wave limit (src/Defense_BattleManager.cs:181, 1363).
    public bool isNowInfinityWaveSelect;
    /// The chosen defense stage respawns enemies faster (src/Defense_BattleManager.cs:1269).
    public bool isNowFastRegenSelect;

    public void WorldMapCall()
    {
        throw new System.NotImplementedException("H — Town");
    }

    public void WorldMapIni()
    {
        throw new System.NotImplementedException("H — Town");
    }

    public void GotoHome()
    {
        throw new System.NotImplementedException("H — Town");
    }

    public void BossKillAreaOpenCheck()
    {
        throw new System.NotImplementedException("H — Town");
    }
}
