/// <summary>
/// Hero kinds (HeroAction.myHeroNum, an int). heroMainMan sits beside a raw `case 1:` in the same
/// switch (src/HeroAction.cs:391-396), so it is not 1; the main hero is 0, and hero 1 is the one
/// driven by an Animator instead of HeroAnimation.
/// </summary>
public static class HeroType
{
    public const int heroMainMan = 0;
}
