/*
 * Runs a battle between up to six slave units and up to six enemy units, registering itself on the
 * shared Single instance. GetTarget picks the nearest living unit of the opposing side, limited to
 * searchRange. DieReport checks whether the side that just lost a unit is wiped out; the first
 * check to succeed sets isGameEnd, has the winning side's survivors play their ceremony and sends
 * per-slave result arrays to the arena manager. BattleStart starts every filled slot, so the slots
 * should be assigned before it is called.
 */
using UnityEngine;

public class BattleManager : MonoBehaviour
{
    public int maxSlaveNum;//奴隷人数
    public int maxEnemyNum;//敵人数
    public UnitBattleAction[] slaveBattleAction = new UnitBattleAction[6];
    public UnitBattleAction[] enemyBattleAction = new UnitBattleAction[6];

    public int nowBattleLevel;//今回のバトルのレベル（ギルド、闘技場）
    public float searchRange;//ターゲットの探索範囲

    public int[] toDamage = new int[6];//奴隷がバトル中に与えたダメージ
    public int[] toHeal = new int[6];//奴隷がバトル中に与えた回復量

    private bool isGameEnd;//結果画面を表示したか

    // Use this for initialization
    void Awake()
    {
        // Puts this object in the shared slot so other objects can reach the battle manager; the
        // object whose Awake runs last is the one kept.
        Single.Instance.battleManager = null;
        Single.Instance.battleManager = this;
    }
    void Start()
    {
        isGameEnd = false;
        // Only arena battles set a search range here; any other battle type keeps the value
        // already in the field.
        switch (Single.Instance.gameManager.nowBattleType)
        {
            case PlayerData.Enum.BattleStyle.ARENA:
                searchRange = 100;
                break;
        }

        // Per-slave damage and heal totals restart at zero for every battle.
        toDamage = new int[6];
        toHeal = new int[6];
        for (int i = 0; i < 6; i++)
        {
            toDamage[i] = 0;
            toHeal[i] = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// is_slave names the searcher's side, so a slave searches the enemy slots and an enemy
    /// searches the slave slots. Only the first maxEnemyNum or maxSlaveNum slots are read, and dead
    /// units are skipped.
    /// </summary>
    public UnitBattleAction GetTarget(bool is_slave, Vector3 pos)
    {
        UnitBattleAction result = null;
        // A unit 10000 or more away is never chosen. The strict less-than keeps the lower slot
        // when two distances tie.
        float shortest = 10000;
        if (is_slave)//味方を検知
        {
            for (int i = 0; i < maxEnemyNum; i++)
            {
                if (enemyBattleAction[i].isLive)
                {
                    float dis = Vector3.Distance(enemyBattleAction[i].tr.position, pos);
                    if (dis < shortest)
                    {
                        shortest = dis;
                        result = enemyBattleAction[i];
                    }
                }
            }
        }
        else//敵を検知
        {
            for (int i = 0; i < maxSlaveNum; i++)
            {
                if (slaveBattleAction[i].isLive)
                {
                    float dis = Vector3.Distance(slaveBattleAction[i].tr.position, pos);
                    if (dis < shortest)
                    {
                        shortest = dis;
                        result = slaveBattleAction[i];
                    }
                }
            }
        }

		// The nearest unit is returned only inside searchRange: with a range of 100 and the
		// nearest opponent at 120, the result is null, because no other opponent is closer.
		if (result != null)
		{
			float dis = Vector3.Distance(result.tr.position, pos);
			if (dis < searchRange)
			{
				return result;
			}
		}
		return null;
    }
    /// <summary>
    /// Walks all six slots of both sides, not just the counted ones, and skips empty slots.
    /// </summary>
    public void BattleStart()
    {
        for (int i = 0; i < 6; i++)
        {
            if (slaveBattleAction[i] != null)
            {
                slaveBattleAction[i].BattleStart();
            }

            if (enemyBattleAction[i] != null)
            {
                enemyBattleAction[i].BattleStart();
            }
        }
    }
    /// <summary>
    /// A dead enemy can only end the battle in victory and a dead slave only in defeat, so each
    /// death checks just the side it came from.
    /// </summary>
    public void DieReport(bool is_slave, int num)
    {
        if (is_slave==false)
        {
            ArenaVictoryCheck();
            return;
        }
        if (is_slave == true)
        {
            ArenaDefeatCheck();
            return;
        }
    }

    /// <summary>
    /// Returns as soon as any counted enemy is alive. isGameEnd is shared with the defeat check, so
    /// results are reported once per battle.
    /// </summary>
    private void ArenaVictoryCheck()//敵が全滅したか確認
    {
        if (isGameEnd)
        {
            return;
        }
        for (int i = 0; i < maxEnemyNum; i++)
        {
            if (enemyBattleAction[i].isLive)
            {
                return;
            }
        }
        isGameEnd = true;
        CeremonyCall(true);

        // One entry per slave slot, dead slaves included, in slot order.
        string[] names = new string[maxSlaveNum];
        int[] grades = new int[maxSlaveNum];
        int[] classes = new int[maxSlaveNum];
        int[] levels = new int[maxSlaveNum];
        int[] levelChanges = new int[maxSlaveNum];
        int[] nowHPs = new int[maxSlaveNum];
        int[] startHPs = new int[maxSlaveNum];
        int[] maxHPs = new int[maxSlaveNum];
        for (int i = 0; i < maxSlaveNum; i++)
        {
            UnitBattleAction unit = slaveBattleAction[i];
            names[i] = unit.myName;
            classes[i] = unit.myClass;
            grades[i] = unit.myGrade;
            levels[i] = unit.myLevel;
            levelChanges[i] = GetBattleEndLevelChange(levels[i]);
            // Slot 8 of myBattleData is the HP left and slot 7 the max HP; the arena manager reads
            // them in that order.
            nowHPs[i] = unit.myBattleData[8];
            startHPs[i] = unit.myStartHP;
            maxHPs[i] = unit.myBattleData[7];
        }
        Single.Instance.arenaManager.BattleEnd_Victory(names, grades, classes, levels, levelChanges, nowHPs, startHPs, maxHPs);
    }

    /// <summary>
    /// Mirror of the victory check: all counted slaves dead means defeat, and the enemies play the
    /// ceremony.
    /// </summary>
    private void ArenaDefeatCheck()//奴隷が全滅したか確認
    {
        if (isGameEnd)
        {
            return;
        }
        for (int i = 0; i < maxSlaveNum; i++)
        {
            if (slaveBattleAction[i].isLive)
            {
                return;
            }
        }
        isGameEnd = true;
        CeremonyCall(false);

        string[] names = new string[maxSlaveNum];
        int[] grades = new int[maxSlaveNum];
        int[] classes = new int[maxSlaveNum];
        int[] levels = new int[maxSlaveNum];
        int[] levelChanges = new int[maxSlaveNum];
        int[] nowHPs = new int[maxSlaveNum];
        int[] startHPs = new int[maxSlaveNum];
        int[] maxHPs = new int[maxSlaveNum];
        for (int i = 0; i < maxSlaveNum; i++)
        {
            UnitBattleAction unit = slaveBattleAction[i];
            names[i] = unit.myName;
            classes[i] = unit.myClass;
            grades[i] = unit.myGrade;
            levels[i] = unit.myLevel;
            levelChanges[i] = GetBattleEndLevelChange(levels[i]);
            nowHPs[i] = unit.myBattleData[8];
            startHPs[i] = unit.myStartHP;
            maxHPs[i] = unit.myBattleData[7];
        }
        Single.Instance.arenaManager.BattleEnd_Defeat(names, grades, classes, levels, levelChanges, nowHPs, startHPs, maxHPs);
    }

    /// <summary>
    /// is_slave selects the winning side; only its living units play the ceremony.
    /// </summary>
    private void CeremonyCall(bool is_slave)//勝利側の生存ユニットに勝利演出をさせる
    {
        if (is_slave)
        {
            for (int i = 0; i < maxSlaveNum; i++)
            {
                if (slaveBattleAction[i].isLive)
                {
                    slaveBattleAction[i].CeremonyCall();
                }
            }
        }
        else
        {
            for (int i = 0; i < maxEnemyNum; i++)
            {
                if (enemyBattleAction[i].isLive)
                {
                    enemyBattleAction[i].CeremonyCall();
                }
            }
        }
    }

    /// <summary>
    /// The gap is the battle level plus one minus the slave's level, and each full 3 of gap adds
    /// one level, up to 5. With battle level 10 and slave level 4 the gap is 7, giving 2. A gap
    /// below 3, negative included, gives 0, and a gap of 15 or more gives 5.
    /// </summary>
    private int GetBattleEndLevelChange(int now_level)//奴隷の現在レベルと戦闘終了後のレベル上昇量を取得
    {
        int levelGap = nowBattleLevel + 1 - now_level;
        if (levelGap < 3)
        {
            return 0;
        }
        else if (levelGap >= 3 && levelGap < 6)
        {
            return 1;
        }
        else if (levelGap >= 6 && levelGap < 9)
        {
            return 2;
        }
        else if (levelGap >= 9 && levelGap < 12)
        {
            return 3;
        }
        else if (levelGap >= 12 && levelGap < 15)
        {
            return 4;
        }
        else
        {
            return 5;
        }
    }
}
