/// <summary>
/// Holder of PlayerData.Enum.BattleStyle (src/BattleManager.cs:33). BattleStyle values are case
/// labels in a switch on gameManager.nowBattleType, an int, so they are int constants. The plunder
/// battle is 0 and the defense 1 (OrcAction, LiveArrowAction and MercenaryAction read those two), so
/// the arena takes a value of its own, which ArenaManager sets before BattleManager reads it
/// (src/ArenaManager.cs:69).
/// </summary>
public static class PlayerData
{
    public static class Enum
    {
        public static class BattleStyle
        {
            public const int ARENA = 2;
        }
    }
}
