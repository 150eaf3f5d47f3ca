using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// Options and the gem shop: the cloud save and load, the refusal before login, purchases paid and declined.
public class OptionsTests : HostTest
{
    [Fact]
    public void SavedToTheServerAndLoadedBackTheGoldReturnsAndTheGameRestarts()
    {
        SavedPlayer("HaveGold", "1500", "IsNowTutorial", "0");
        GameHost.Boot();
        // Saving needs a login first; each wait gives the save server time to answer.
        Run("tap UI_GameOption.GameOptionOpen", "tap UI_GameOption.LoginCall", "wait 1.5", "tap UI_GameOption.DataSaveCall", "wait 1.5");
        Assert.Contains("holdOnMessageLabel: Saved to the server.", Run("show UI_GameOption"));

        // Spending after the save makes the load visibly bring back the 1500.
        GM.HaveGoldChange(-1000);
        string shown = Run("tap UI_GameOption.GetDataCall", "tap UI_GameOption.GameOptionMessage_Yes", "wait 1");

        Assert.Contains("scene loaded: Scene_HomeManager", shown);
        Assert.Equal(1500, GM.GetHaveGold());
        Assert.Contains("haveGoldLabel: 1,500", Run("show UI_Currenty"));
        Assert.Contains("holdOnMessageLabel: Loaded from the server. The game restarts.", Run("show UI_GameOption"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void SoundAndRotationChosenInTheOptionsAreKeptWhenTheBackKeyQuits()
    {
        SavedPlayer("IsNowTutorial", "0");
        GameHost.Boot();
        Run("tap UI_GameOption.GameOptionOpen", "tap UI_GameOption.SfxOnOff", "tap UI_GameOption.ScreenRotateChangeCall", "tap UI_GameOption.GameOptionClose");

        Assert.Contains("question: Quit the game?", Run("key Escape", "tap UI_Question.Q_Yes"));
        Assert.True(Application.quitRequested);

        // A second boot reads back only what was saved when the game quit.
        GameHost.Boot();
        Assert.False(Single.Instance.soundManager.isSfx);
        // Only the sound effects were switched, so the music stays on.
        Assert.True(Single.Instance.soundManager.isBgm);
        Assert.True(Screen.autorotateToLandscapeLeft);
    }

    [Fact]
    public void TheBackKeysQuitQuestionAnsweredNoKeepsPlaying()
    {
        SavedPlayer("IsNowTutorial", "0", "NowStayHomeNum", "8");
        GameHost.Boot();

        Assert.Contains("question: Quit the game?", Run("key Escape"));
        // Q_Close answers no; the walk afterwards shows that input still works.
        Run("tap UI_Question.Q_Close", "wait 1", "touch 3 3", "wait 3");

        Assert.False(Application.quitRequested);
        Assert.True(Vector3.Distance(GM.playerCharacter.transform.position, new Vector3(3f, 0f, 3f)) < 2f);
    }

    [Fact]
    public void ANewLanguageAsksToRestartAndIsUsedFromTheNextStart()
    {
        SavedPlayer("IsNowTutorial", "0");
        GameHost.Boot();

        string shown = Run("tap UI_GameOption.GameOptionOpen", "tap UI_GameOption.LanguageSelect 1", "show UI_GameOption");
        Assert.Contains("reStartMessageLabel: The new language is used from the next start. Quit the game now?", shown);
        Run("tap UI_GameOption.GameOptionMessage_Yes");
        Assert.True(Application.quitRequested);

        GameHost.Boot();
        Assert.Equal(1, GM.nowLanguageType);
    }

    [Fact]
    public void ReincarnationIsRefusedBelowLevelTwenty()
    {
        SavedPlayer("IsNowTutorial", "0", "PCLevel", "19", "PCExp", "5");
        GameHost.Boot();

        // A reincarnation asked for at level 19 must change neither the level nor the fame.
        Run("tap UI_Currenty.LevelInfoCall", "tap UI_Currenty.DetailInfoCall");

        Assert.Equal(19, GM.GetPCLevel());
        Assert.Equal(0, GM.GetHaveFame());
        Assert.Equal(19, SPrefs.GetInt("PCLevel"));
    }

    [Fact]
    public void SaveAndLoadBeforeLoginAreRefused()
    {
        // No saved player and no login.
        GameHost.Boot();

        Assert.Contains("message: Notice: Please sign in first.", Run("tap UI_GameOption.GameOptionOpen", "tap UI_GameOption.DataSaveCall", "wait 2.5"));
        Assert.Contains("message: Notice: Please sign in first.", Run("tap UI_GameOption.GetDataCall"));
        Assert.False(Single.Instance.backEndManager.isNowLogin);
        // The refused save must not leave a save file on the server.
        Assert.False(File.Exists(Path.Combine(dataDir, "SaveServer", SaveServer.LocalPlayer + ".save")));
    }

    [Fact]
    public void APaidPurchaseAddsItsGems()
    {
        SavedPlayer("HaveGem", "5", "IsNowTutorial", "0");
        GameHost.Boot();
        // TestPays is static, so the finally block resets it and other tests still see declined
        // purchases.
        StandInStore.TestPays = true;
        try
        {
            Run("tap UI_InApp.InAppCall", "tap UI_InApp.InAppBuyCall 1", "tap UI_InApp.Buy_Yes");
        }
        finally
        {
            StandInStore.TestPays = false;
        }

        // The 5 gems held plus the 110 bought.
        Assert.Equal(115, GM.GetHaveGem());
        Assert.Contains("checkMessageLabel: 110 gems were added.", Run("show UI_InApp"));
        Assert.Contains("haveGemLabel: 115", Run("tap UI_InApp.Buy_Yes", "tap UI_InApp.InAppClose", "show UI_Currenty"));
    }

    [Fact]
    public void ADeclinedPurchaseAddsNoGems()
    {
        SavedPlayer("HaveGem", "5", "IsNowTutorial", "0");
        GameHost.Boot();
        // TestPays is off here, so the store declines purchase 2.
        string shown = Run("tap UI_InApp.InAppCall", "show UI_InApp", "tap UI_InApp.InAppBuyCall 2", "tap UI_InApp.Buy_Yes", "show UI_InApp");

        Assert.Contains("priceLabel2: $4.99", shown);
        Assert.Contains("checkMessageLabel: The purchase did not go through. (PaymentDeclined)", shown);
        Assert.Equal(5, GM.GetHaveGem());
        Assert.Equal(5, SPrefs.GetInt("HaveGem"));
    }
}
