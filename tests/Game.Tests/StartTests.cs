using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The start: boot, character creation, return to a saved game, and the GameManager rules they rest on.
public class StartTests : HostTest
{
    [Fact]
    public void NewPlayerStartsInCharacterCreationWithItsTexts()
    {
        GameHost.Boot();

        Assert.Equal("E_Scene_ChaMake", SceneManager.activeSceneName);
        string shown = Run("show SceneSC_ChaCreat");
        Assert.Contains("hairStyleNameLabel: Hair style 1", shown);
        Assert.Contains("hairColorNameLabel: Black", shown);
        Assert.Contains("chaNameInfoLabel: Male", shown);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void CreatedCharacterIsSavedAndTheGameGoesHome()
    {
        GameHost.Boot();
        string shown = Run("tap SceneSC_ChaCreat.HairStyleChange_Left", "tap SceneSC_ChaCreat.GenderChange_Female",
            "tap SceneSC_ChaCreat.HairStyleChange_Right", "tap SceneSC_ChaCreat.HairColorChange_Right",
            "tap SceneSC_ChaCreat.ChaMakeConfirm", "type SceneSC_ChaCreat.nameInputLabel Ann",
            "tap SceneSC_ChaCreat.ChaMakeYes", "wait 2");

        Assert.Contains("scene loaded: Scene_HomeManager", shown);
        Assert.Equal("Ann", SPrefs.GetString("ChaName"));
        Assert.Equal("0, 100, 0, 0, 0, 0, 0, 0", SPrefs.GetString("ChaEquipItemID"));
        Assert.Equal("2,20,1,1,2,2,2,1,-1,0,0,-1,0,0,-1,0,0,1,-1,0,0,-1,0,0,-1,0,0", SPrefs.GetString("PlayerCharacterModeling"));
        Assert.Equal(2, SPrefs.GetInt("PlayerCharacterGender"));
        Assert.Equal(1, GM.tutorialStepNum);
        Assert.Equal(4, GM.nowSceneNum);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void NamesEmptyOrOverTenCharactersAreRefusedAndNothingIsSaved()
    {
        GameHost.Boot();
        Run("tap SceneSC_ChaCreat.ChaMakeConfirm", "type SceneSC_ChaCreat.nameInputLabel", "tap SceneSC_ChaCreat.ChaMakeYes");
        Assert.Contains("nameMessageLabel: Please enter a name.", Run("show SceneSC_ChaCreat"));

        Run("type SceneSC_ChaCreat.nameInputLabel Bartholomew", "tap SceneSC_ChaCreat.ChaMakeYes", "wait 1");
        Assert.Contains("nameMessageLabel: A name may have at most 10 characters.", Run("show SceneSC_ChaCreat"));
        Assert.False(SPrefs.HasKey("ChaName"));
        Assert.Equal("E_Scene_ChaMake", SceneManager.activeSceneName);
    }

    [Fact]
    public void SavedPlayerComesBackHomeWithGoldLevelAndStep()
    {
        SavedPlayer("HaveGold", "1500", "PCLevel", "3", "TutorialStepNum", "6", "IsNowTutorial", "1");

        GameHost.Boot();
        Run("wait 1");

        Assert.Equal("Scene_HomeManager", SceneManager.activeSceneName);
        Assert.Equal(1500, GM.GetHaveGold());
        Assert.Equal(3, GM.GetPCLevel());
        Assert.Equal(6, GM.tutorialStepNum);
        Assert.Contains("haveGoldLabel: 1,500", Run("show UI_Currenty"));
    }

    [Fact]
    public void ExperienceCrossingALevelRaisesItAndKeepsTheRest()
    {
        GameHost.Boot();
        ulong need = Single.Instance.gameData.needLevel[1];

        GM.GetExp(need + 7, false);

        Assert.Equal(2, GM.GetPCLevel());
        Assert.Equal(7UL, GM.pcExp);
        Assert.Equal(2, SPrefs.GetInt("PCLevel"));
    }

    [Fact]
    public void ASecondSceneChangeWhileOneRunsIsIgnored()
    {
        GameHost.Boot();

        GM.SceneChange(4, true);
        GM.SceneChange(0, false);
        string shown = Run("wait 2");

        Assert.Equal(4, GM.nowSceneNum);
        Assert.Equal("Scene_HomeManager", SceneManager.activeSceneName);
        Assert.DoesNotContain("scene loaded: E_Scene_ChaMake", shown);
    }
}
