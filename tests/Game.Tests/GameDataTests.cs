using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The calculations of GameData.
public class GameDataTests
{
    private static GameData MakeGameData()
    {
        EngineLoop.Reset();
        return new GameObject("GameData").AddComponent<GameData>();
    }

    [Fact]
    public void SkillBooksConvertToSkillAndLevelAndSkillsNameTheirWeapon()
    {
        GameData gameData = MakeGameData();

        Assert.Equal(new[] { 2, 1 }, gameData.ConvertSkillBookToSkillIDAndLevel(1105));
        Assert.Equal(new[] { 0, 0 }, gameData.ConvertSkillBookToSkillIDAndLevel(750));
        Assert.Equal(19, gameData.GetNeedWeaponTypeOfSkillID(5));
        Assert.Equal(22, gameData.GetNeedWeaponTypeOfSkillID(10));
        Assert.Equal(0, gameData.GetNeedWeaponTypeOfSkillID(40));
    }

    [Fact]
    public void GradedIdsGiveTheirTierAndBonusFromTheirDigits()
    {
        GameData gameData = MakeGameData();

        Assert.Equal(0, gameData.GetMItemGrade(12300007));
        Assert.Equal(1, gameData.GetMItemGrade(12301507));
        Assert.Equal(2, gameData.GetMItemGrade(12304507));
        Assert.Equal(3, gameData.GetMItemGrade(12306000));
        Assert.Equal(4, gameData.GetMItemGrade(12312000));
        Assert.Equal(5, gameData.GetMItemGrade(12315000));
        Assert.Equal(0.45f, gameData.GetMItemAddRate(12304507), 3);
        Assert.Equal(0f, gameData.GetMItemAddRate(1230450));
    }

    [Fact]
    public void EveryOrcHasABaseAttackAndLifeOfItsOwnShareAndTheGradeAddsToIt()
    {
        GameData gameData = MakeGameData();

        // 60 * 1.3 = 78 at level 1, life twelve times that; the slaughterer 130 % and 110 %.
        Assert.Equal(101UL, gameData.GetBaseAttack(7, 1, 0, 0));
        Assert.Equal(1029UL, gameData.GetBaseHP(7, 1, 0, 0));
        Assert.Equal(109UL, gameData.GetBaseAttack(7, 1, 0, 1));
        for (int orc = 0; orc < 8; orc++)
        {
            Assert.True(gameData.GetBaseAttack(orc, 1, 0, 0) > 0);
            Assert.True(gameData.GetBaseHP(orc, 1, 0, 0) > gameData.GetBaseAttack(orc, 1, 0, 0));
        }
    }
}
