using System.Collections;
using UnityEngine;

/// <summary>
/// Clip player of the main hero (HeroType.heroMainMan), called by HeroAction with a HeroAniType
/// value (src/HeroAction.cs:127-128, 392-475). It cross-fades the clip on the hero's Animation; an
/// attack clip strikes at its middle, where the clip's hit event calls HeroAction.EnemyHit.
/// </summary>
public class HeroAnimation : MonoBehaviour
{
    /// Clips in HeroAniType order: idle, walk, attack_1, attack_2, attack_3, death.
    public AnimationClip[] heroAniClips;

    private Animation myAnimation;
    private HeroAction myHeroAction;
    private IEnumerator Coru_HitDelay;

    void Awake()
    {
        myAnimation = GetComponent<Animation>();
        myHeroAction = GetComponent<HeroAction>();
        for (int i = 0; i < heroAniClips.Length; i++)
        {
            myAnimation.AddClip(heroAniClips[i], heroAniClips[i].name);
        }
    }

    /// <summary>A new clip replaces the last one, and with it a blow that had not landed yet.</summary>
    public void AniCall(int ani_type)
    {
        if (Coru_HitDelay != null)
        {
            StopCoroutine(Coru_HitDelay);
            Coru_HitDelay = null;
        }

        myAnimation.CrossFade(heroAniClips[ani_type].name, 0.2f);

        if (ani_type >= HeroAniType.attack_1 && ani_type <= HeroAniType.attack_3)
        {
            Coru_HitDelay = HitDelay(heroAniClips[ani_type].length * 0.5f);
            StartCoroutine(Coru_HitDelay);
        }
    }

    IEnumerator HitDelay(float time)
    {
        yield return new WaitForSeconds(time);
        Coru_HitDelay = null;
        myHeroAction.EnemyHit();
    }
}
