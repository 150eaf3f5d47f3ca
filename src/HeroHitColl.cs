using UnityEngine;

/// <summary>
/// The hero's melee hit trigger (HeroAction.myHitAction); HeroAction resets the count of targets
/// struck by the current swing (src/HeroAction.cs:364).
/// </summary>
public class HeroHitColl : MonoBehaviour
{
    public int nowTarNum;
}
