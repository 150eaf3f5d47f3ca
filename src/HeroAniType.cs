/// <summary>
/// Clips of HeroAnimation.AniCall(int). attack_1 to attack_3 are consecutive: HeroAction picks
/// Random.Range(attack_1, attack_3) for the fourth attack (src/HeroAction.cs:452).
/// </summary>
public static class HeroAniType
{
    public const int idle = 0;
    public const int walk = 1;
    public const int attack_1 = 2;
    public const int attack_2 = 3;
    public const int attack_3 = 4;
    public const int death = 5;
}
