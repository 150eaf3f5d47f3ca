/// <summary>
/// Holder of PlayerData.Enum.BattleStyle (src/BattleManager.cs:33). BattleStyle values are case
/// labels in a switch on gameManager.nowBattleType, an int, so they are int constants.
/// ArenaManager sets nowBattleType = 0 before BattleManager reads it (src/ArenaManager.cs:69).
/// </summary>
public static class PlayerData
{
    public static class Enum
    {
        public static class BattleStyle
        {
            public const int ARENA = 0;
        }
    }
}
