using UnityEngine;

/// <summary>
/// The hero's melee hit trigger (HeroAction.myHitAction). It is parked far away and moved onto the
/// hero for 0.1 s at each blow (HeroAction.EnemyHit, which resets nowTarNum, src/HeroAction.cs:364);
/// each living Monster it touches then takes the blow, up to maxTarNum monsters a blow. The hero puts
/// its damage and target count here (HeroAction.MyBattleDataRenew).
/// </summary>
public class HeroHitColl : MonoBehaviour
{
    public int nowTarNum;
    public int maxTarNum;
    public ulong myDamage;

    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag != "Monster" || nowTarNum >= maxTarNum)
        {
            return;
        }

        MonAction mon = coll.gameObject.GetComponent<MonAction>();
        if (mon.isDie)
        {
            return;
        }

        nowTarNum++;
        mon.ImHit(myDamage);
    }
}
