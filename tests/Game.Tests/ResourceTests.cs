using System.Linq;
using UnityEngine;
using Xunit;

// Gathering in the cave (scene 9, through the home's cave door) and the pub and trading hall of
// scene 6: the golden bell, the fame shops, relic dealers, gold change and item shops.
public class ResourceTests : HostTest
{
    private static string Repeat(string value, int count)
    {
        return string.Join(",", Enumerable.Repeat(value, count));
    }

    private static bool Live(string name)
    {
        // Only active objects count; a used-up stone is gone or hidden.
        return EngineLoop.AllObjects().Any(g => g.name == name && g.activeInHierarchy);
    }

    private static int Held(int item_id)
    {
        return GM.inventoryAction.GetHaveItemNum(item_id);
    }

    /// <summary>A player past the tutorial, at home, walks through the cave door.</summary>
    private string ToCave(params string[] keysAndValues)
    {
        SavedPlayer(new[] { "IsNowTutorial", "0", "NowStayHomeNum", "8" }.Concat(keysAndValues).ToArray());
        GameHost.Boot();
        return Run("touch Door_Cave", "wait 5");
    }

    private void InPub(params string[] keysAndValues)
    {
        SavedPlayer(new[] { "IsNowTutorial", "0", "NowStayHomeNum", "8" }.Concat(keysAndValues).ToArray());
        GameHost.Boot();
        // Goes to scene 6, the pub, directly instead of walking there.
        GM.SceneChange(6, false);
        Run("wait 3");
    }

    [Fact]
    public void APickaxeMinesAStoneForOreUntilItIsUsedUpAndItGrowsBack()
    {
        Assert.Contains("scene loaded: Scene_PCCamp0", ToCave());

        string shown = Run("tap UI_QuickSlot.SlotTouch 0", "wait 0.5", "touch Stone", "wait 3");
        // Item 37 is stone dust; this is what 3 s of mining has yielded so far.
        int dust_early = Held(37);
        Run("wait 6");

        Assert.DoesNotContain("message:", shown);
        Assert.InRange(dust_early, 1, 6);
        Assert.True(Held(37) > dust_early);
        // Mining also yields ore, item 20 or 21.
        Assert.True(Held(20) + Held(21) > 0);
        Assert.False(Live("Stone(Clone)"));
        // The used-up stone grows back within 22 s more.
        Run("wait 22");
        Assert.True(Live("Stone(Clone)"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void GatheringIsRefusedWithoutAToolAndWithAFullInventory()
    {
        ToCave();
        string shown = Run("touch Stone", "wait 3");
        Assert.Contains("message: Cannot gather: Take a pickaxe or an axe in hand from the quick slot first.", shown);
        // A refused gather does not even walk the player off the cave entrance.
        Assert.Equal(new Vector3(0f, 0f, -7f), GM.playerCharacter.transform.position);

        // 25 filled slots make the inventory full.
        ToCave("PCInvenItemID", Repeat("2", 25) + "," + Repeat("-1", 75), "PCInvenItemNum", Repeat("1", 25) + "," + Repeat("0", 75));
        shown = Run("tap UI_QuickSlot.SlotTouch 0", "wait 0.5", "touch Stone", "wait 4");
        Assert.Contains("message: Inventory full: There is no room in the inventory for more items.", shown);
        Assert.Equal(0, Held(37));
        Assert.True(Live("Stone(Clone)"));
    }

    [Fact]
    public void TheTutorialsGatheringEndsOnceFiveBarkAndFiveStoneDustAreHeld()
    {
        // 4 bark (item 31) and 4 stone dust (item 37), each one short of the 5 the tutorial asks
        // for.
        InPub("IsNowTutorial", "1", "TutorialStepNum", "4", "PCInvenItemID", "31,37," + Repeat("-1", 98), "PCInvenItemNum", "4,4," + Repeat("0", 98));
        Assert.True(GM.systemMessageObj.activeSelf);

        Run("tap UI_QuickSlot.SlotTouch 0", "wait 0.5");
        Assert.True(Live("TutoFinger8"));
        // One tree and one stone bring each to 5.
        string shown = Run("touch Tree", "wait 8", "touch Stone", "wait 4");

        Assert.Contains("talk: Faber: Well done! That bark and stone dust will serve.", shown);
        Assert.Equal(5, GM.tutorialStepNum);
        Assert.False(GM.systemMessageObj.activeSelf);
    }

    [Theory]
    [InlineData("GoldenBell", "HaveGold", "100", "Golden bell: The pub master pours a round for everyone!", "Not enough gold.")]
    [InlineData("FameShop_Weapon", "HaveFame", "300", "item 210", "You do not have enough fame for this trade.")]
    [InlineData("FameShop_Clothes", "HaveFame", "200", "item 150", "You do not have enough fame for this trade.")]
    [InlineData("FameShop_Helmet", "HaveFame", "150", "item 75", "You do not have enough fame for this trade.")]
    [InlineData("FameShop_Amulet", "HaveFame", "500", "item 803", "You do not have enough fame for this trade.")]
    [InlineData("FameShop_Scroll", "HaveFame", "100", "item 1020", "You do not have enough fame for this trade.")]
    [InlineData("RelicDealer0", "380", "5", "gems 1", "You do not have the relics this exchange asks for.")]
    [InlineData("RelicDealer4", "384", "1", "gems 20", "You do not have the relics this exchange asks for.")]
    [InlineData("GoldChange", "HaveGem", "10", "gold 600", "Not enough gems.")]
    [InlineData("ItemShop_Gold", "HaveGold", "100", "item 1002", "Not enough gold.")]
    [InlineData("ItemShop_Gem", "HaveGem", "5", "item 1013", "Not enough gems.")]
    public void EachShopTradesOnceWithEnoughAndRefusesWithout(string shop, string key, string value, string gets, string refusal)
    {
        // "Have" keys are currencies; any other key is a relic item ID held in slot 0.
        if (key.StartsWith("Have"))
        {
            InPub(key, value);
        }
        else
        {
            InPub("PCInvenItemID", key + "," + Repeat("-1", 99), "PCInvenItemNum", value + "," + Repeat("0", 99));
        }

        // The golden bell's round takes about 19 s; the bell rings again only after it.
        string first = Run("touch " + shop, shop == "GoldenBell" ? "wait 25" : "wait 10");
        // The first trade spent all of the currency or relics, so this one must be refused.
        string second = Run("touch " + shop, "wait 10");

        // The value given is exactly the price, so the trade leaves none of it.
        Assert.Equal(0, key == "HaveGold" ? GM.GetHaveGold() : key == "HaveFame" ? GM.GetHaveFame() : key == "HaveGem" ? GM.GetHaveGem() : Held(int.Parse(key)));
        string[] got = gets.Split(' ');
        if (got[0] == "item") Assert.True(Held(int.Parse(got[1])) > 0);
        if (got[0] == "gems") Assert.Equal(int.Parse(got[1]), GM.GetHaveGem());
        if (got[0] == "gold") Assert.Equal(int.Parse(got[1]), GM.GetHaveGold());
        // A gets text longer than two words is the bell's own message; the other shops show the
        // common trade message.
        Assert.Contains(got.Length > 2 ? "message: " + gets : "message: Trade: The trade is done.", first);
        Assert.Contains("message: Not possible: " + refusal, second);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AFameTradeIsRefusedForWantOfFame()
    {
        InPub("HaveFame", "299");

        // 299 is one below the weapon's price of 300.
        string shown = Run("touch FameShop_Weapon", "wait 10");

        Assert.Contains("message: Not possible: You do not have enough fame for this trade.", shown);
        Assert.Equal(299, GM.GetHaveFame());
        Assert.Equal(0, Held(210));
    }

    [Fact]
    public void AfterTheGoldenBellAPubMercenaryIsHiredAndLeavesThePub()
    {
        InPub("HaveGold", "100", "HaveGem", "20");
        Assert.Equal(6, Enumerable.Range(0, 6).Count(i => Live("PubMercenary" + i)));

        string shown = Run("touch GoldenBell", "wait 25", "touch PubMercenary0", "wait 10", "tap GameManager.TalkNext", "tap GameManager.TalkNext", "show UI_SlaveBuy");

        // After the bell, every pub mercenary is up for hire.
        Assert.True(Object.FindObjectsOfType<PasserbySlaveAction>().All(m => m.isNowBuy));
        Assert.Equal(1, Single.Instance.resourceManager.pubMasterStep);
        Assert.True(Single.Instance.resourceManager.isNowPub);
        Assert.Contains("talk: ", shown);
        Assert.Contains("priceLabel: 20", shown);

        Run("tap UI_SlaveBuy.SlaveBuyConfirm", "wait 4");
        Assert.Equal(1, GM.HaveSlaveNum());
        Assert.False(Live("PubMercenary0"));
        Assert.False(Single.Instance.resourceManager.isNowPub);
    }
}
