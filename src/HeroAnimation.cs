using UnityEngine;

/// <summary>
/// Clip player of the main hero (HeroType.heroMainMan), called by HeroAction with a HeroAniType
/// value (src/HeroAction.cs:127-128, 392-475).
/// </summary>
public class HeroAnimation : MonoBehaviour
{
    public void AniCall(int ani_type)
    {
        throw new System.NotImplementedException("I — Orc raid");
    }
}
