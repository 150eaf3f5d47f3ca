/// <summary>
/// States of HeroAction (nowState is an int, and StateChange switches on these as case labels, so
/// they are constants, not an enum). HeroStateIdle is 1: MonAction sets nowState = 1 beside its
/// idle clip. AttackA to AttackD are consecutive: Attack() steps through
/// HeroStateAttackA + 0..3.
/// </summary>
public static class HeroState
{
    public const int HeroStateIdle = 1;
    public const int HeroStateRun = 2;
    public const int HeroStateAttackA = 3;
    public const int HeroStateAttackB = 4;
    public const int HeroStateAttackC = 5;
    public const int HeroStateAttackD = 6;
    public const int HeroStateWin = 7;
    public const int HeroStateLose = 8;
}
