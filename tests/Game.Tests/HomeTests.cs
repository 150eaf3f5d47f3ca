using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Home: the player character at home, walking and doors by tap, the mentor's home by tutorial step.
public class HomeTests : HostTest
{
    private static GameObject Live(string name)
    {
        foreach (GameObject g in EngineLoop.AllObjects())
            if (g.name == name) return g;
        return null;
    }

    [Fact]
    public void SavedPlayerArrivesHomeAndStandsThere()
    {
        SavedPlayer("TutorialStepNum", "3", "IsNowTutorial", "1");
        GameHost.Boot();

        Assert.Equal(new[] { "Scene_HomeManager", "E_Scene_FaberHome_1" }, SceneManager.loadedScenes);
        Assert.NotNull(GM.playerCharacter);
        Assert.Equal(new Vector3(0f, 0f, -3f), GM.playerCharacter.transform.position);
        Assert.NotNull(GM.playerCharacter.GetComponent<UnitBaseInfo>());
        Assert.Contains("player at 0.0, -3.0", Run("show"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TouchingTheGroundWalksThePlayerThere()
    {
        SavedPlayer("TutorialStepNum", "3", "IsNowTutorial", "1");
        GameHost.Boot();

        Run("touch 4 -3", "wait 0.5");
        float halfway = GM.playerCharacter.transform.position.x;
        Run("wait 2");

        Assert.InRange(halfway, 0.5f, 3f);
        Assert.InRange(GM.playerCharacter.transform.position.x, 2f, 4f);
    }

    [Fact]
    public void TouchingADoorTakesThePlayerThroughIt()
    {
        SavedPlayer("NowStayHomeNum", "8", "IsNowTutorial", "0");
        GameHost.Boot();

        string shown = Run("touch Door_Hall", "wait 4");

        Assert.Contains("scene loaded: Scene_HomeManager", shown);
        Assert.Equal(4, GM.nowSceneNum);
    }

    [Fact]
    public void TheHallDoorStaysShutOnceStoryStepOneIsDone()
    {
        SavedPlayer("NowStayHomeNum", "8", "IsNowTutorial", "0", "IsStoryStep", "0,1,0,0,0");
        GameHost.Boot();

        string shown = Run("touch Door_Hall", "wait 4");

        Assert.DoesNotContain("scene loaded", shown);
    }

    [Fact]
    public void MentorsHomeShowsTheTableAtStepOneAndHidesTheDoorAtStepSix()
    {
        SavedPlayer("TutorialStepNum", "1", "IsNowTutorial", "1");
        GameHost.Boot();
        Assert.True(Live("Table").activeSelf);
        Assert.False(Live("AlcheTable").activeSelf);
        Assert.False(Live("Door").activeSelf);

        SavedPlayer("TutorialStepNum", "6", "IsNowTutorial", "1");
        GameHost.Boot();
        Assert.False(Live("Table").activeSelf);
        Assert.True(Live("AlcheTable").activeSelf);
        Assert.False(Live("Door").activeSelf);
    }

    [Fact]
    public void TheMentorsGreetingSendsANewPlayerOutToGather()
    {
        SavedPlayer("TutorialStepNum", "1", "IsNowTutorial", "1");
        GameHost.Boot();

        string shown = Run("wait 2", "tap GameManager.TalkNext", "tap GameManager.TalkNext", "tap GameManager.TalkNext", "wait 3");

        Assert.Contains("talk: ", shown);
        Assert.Contains("scene loaded: Scene_ResourceManager", shown);
        Assert.Equal(4, GM.tutorialStepNum);
    }
}
