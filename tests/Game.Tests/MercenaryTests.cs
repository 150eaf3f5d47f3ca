using System.Linq;
using UnityEngine;
using Xunit;

// Mercenaries: the hire offer of a passer-by's helper in the town, its refusals and the dismissal;
// the camp, where they rest and take items from the inventory; their battle values.
public class MercenaryTests : HostTest
{
    /// <summary>
    /// Every hired slot in a saved roster gets this same model row; the gem offers parse it into
    /// the int array that SlaveBuyCall takes.
    /// </summary>
    private const string Model = "1,3,1,1,1,5,2,1,-1,0,0,-1,0,0,-1,0,0,1,-1,0,0,-1,0,0,-1,0,0";

    /// <summary>
    /// Joins count copies with commas, so Repeat("0", 3) gives "0,0,0". A negative count throws.
    /// </summary>
    private static string Repeat(string value, int count)
    {
        return string.Join(",", Enumerable.Repeat(value, count));
    }

    /// <summary>A player past the tutorial, at home, with these items (one of each) and the first
    /// slots hired, one state row each.</summary>
    private void SavedRoster(string[] states, string items, params string[] more)
    {
        // The inventory save holds 100 slots, so items may list at most 100 IDs. With "1002,200",
        // item_count is 2: the IDs are followed by 98 "-1" and the counts are "1,1" followed by 98
        // "0".
        int count = states.Length, item_count = items.Split(',').Length;
        // Alternating key and value pairs. The roster has 12 slots: the first count are flagged
        // hired and named i + 10, and the rest are unflagged with name -1.
        string[] keys = { "IsNowTutorial", "0", "NowStayHomeNum", "8",
            "PCInvenItemID", items + "," + Repeat("-1", 100 - item_count),
            "PCInvenItemNum", Repeat("1", item_count) + "," + Repeat("0", 100 - item_count),
            "IsHaveSlave", string.Join(",", Enumerable.Range(0, 12).Select(i => i < count ? "1" : "0")),
            "SlaveName", string.Join(",", Enumerable.Range(0, 12).Select(i => i < count ? (i + 10).ToString() : "-1")) };
        for (int i = 0; i < count; i++)
        {
            // Each hired slot gets its own state row and the shared model row, keyed by the slot
            // index.
            keys = keys.Concat(new[] { "SlaveStateData" + i, states[i], "SlaveModelData" + i, Model }).ToArray();
        }
        // The caller's extra pairs, such as HaveGold, follow the roster keys.
        SavedPlayer(keys.Concat(more).ToArray());
        GameHost.Boot();
    }

    /// <summary>
    /// count copies of one state row; a count of 0 gives an empty roster.
    /// </summary>
    private static string[] Same(int count, string state)
    {
        return Enumerable.Repeat(state, count).ToArray();
    }

    /// <summary>In the town (walking in from home if not there), the player taps the first passer-by with
    /// a helper, walks up, and the talk ends in the helper's hire offer; returns what the offer shows.</summary>
    private string HelperOffer()
    {
        PasserbyWithHelper();
        string shown = Run("touch PasserbyWithHelper");
        // The player has to walk up before the talk opens; this waits at most 40 half-second
        // steps, 20 s in all, and keeps everything shown.
        for (int i = 0; i < 40 && !GM.talkEventWidgetObj.activeSelf; i++) shown += Run("wait 0.5");
        // Two TalkNext taps bring the talk to the hire offer.
        return shown + Run("tap GameManager.TalkNext", "tap GameManager.TalkNext", "show UI_SlaveBuy");
    }

    /// <summary>In the town (walking in from home if not there), waits for the first passer-by with a helper.</summary>
    private PasserbyAction PasserbyWithHelper(int seed = 7)
    {
        // The seed fixes which passers-by come, so the same helper appears on every run.
        Random.InitState(seed);
        // Scene 1 is the town.
        if (GM.nowSceneNum != 1) Run("touch Door_Town", "wait 4");
        for (int i = 0; i < 60 && !EngineLoop.AllObjects().Any(g => g.name == "PasserbyWithHelper"); i++) Run("wait 1");
        // First throws if no helper came within 60 s, so the test fails here.
        return EngineLoop.AllObjects().First(g => g.name == "PasserbyWithHelper").GetComponent<PasserbyAction>();
    }

    /// <summary>
    /// Looked up on every use, so it finds the offer window of whichever scene is loaded.
    /// </summary>
    private static UI_SlaveBuy SlaveBuy { get { return Object.FindObjectOfType<UI_SlaveBuy>(); } }

    [Fact]
    public void TheHelperOfAPasserByIsHiredForTheStartingItemsAndThreeMinutesOfGatheringSold()
    {
        // A new player's items (the seeds) and what the pickaxe gathers in the cave, all sold at the merchant.
        SavedPlayer("IsNowTutorial", "0", "NowStayHomeNum", "8");
        GameHost.Boot();
        Random.InitState(5);
        // Quick slot 0 holds the pickaxe, which has to be in hand before gathering.
        Run("touch Door_Cave", "wait 5", "tap UI_QuickSlot.SlotTouch 0", "wait 0.5");
        // Six rounds of 10 s at a stone and 20 s at a tree make the three minutes.
        for (int i = 0; i < 6; i++) Run("touch Stone", "wait 10", "touch Tree", "wait 20");
        Run("touch Door_Home", "wait 5", "touch Door_Town", "wait 4", "touch Merchant", "wait 3");
        // Sells slot after slot from 0 up to the first empty one, where the ID is 0 or less.
        for (int slot = 0; GM.inventoryAction.haveItemID[slot] > 0; slot++) Run("tap InventoryAction.SlotTouch " + slot);
        Run("tap TownManager.ItemSellNow", "tap TownManager.ItemSellClose", "wait 1");
        // The gold after the sale is the baseline the hire price is taken from.
        int sold = GM.GetHaveGold();

        string offer = HelperOffer();
        string hired = Run("tap UI_SlaveBuy.SlaveBuyConfirm", "wait 1");

        Assert.Contains("talk: Villager: I know a strong lad who needs work. Interested?", offer);
        Assert.Contains("priceLabel: 100", offer);
        Assert.Contains("message: Notice: A new mercenary joined you. It waits in the camp.", hired);
        Assert.Equal(sold - 100, GM.GetHaveGold());
        Assert.True(GM.isHaveSlave[0]);
        Assert.True(GM.isSlaveNew[0]);
        Assert.Equal("1," + Repeat("0", 11), SPrefs.GetString("IsHaveSlave"));
        string name = Single.Instance.textData.mercenaryName[0][GM.slaveName[0]];
        Assert.Contains("nameInfoLabel: " + name, offer);
        // The saved row for slot 0 is exactly the row the offer showed.
        Assert.Equal(string.Join(",", SlaveBuy.buySlaveStateData), SPrefs.GetString("SlaveStateData0"));
        // Index 3 is the condition shown in the camp, and a new hire starts at 500.
        Assert.Equal(500, GM.slaveStateData[0][3]);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void APasserByTappedAsItReachesARoutePointAndAgainWaitsWhereItStoppedForItsOffer()
    {
        SavedRoster(new string[0], "1002", "HaveGold", "500");
        PasserbyAction passerby = PasserbyWithHelper();
        // Waits at most 600 × 0.05 s = 30 s for the passer-by to come within 2 units of its route
        // point.
        for (int i = 0; i < 600 && Vector3.Distance(passerby.transform.position, passerby.nvAgent.destination) >= 2; i++) Run("wait 0.05");

        Run("touch PasserbyWithHelper");
        Vector3 stopped = passerby.transform.position;
        // A second touch 2.6 s after the first must not send it walking again.
        Run("wait 2.6", "touch PasserbyWithHelper");
        for (int i = 0; i < 40 && !GM.talkEventWidgetObj.activeSelf; i++) Run("wait 0.5");
        string offer = Run("tap GameManager.TalkNext", "tap GameManager.TalkNext", "show UI_SlaveBuy");

        Assert.Equal(stopped, passerby.transform.position);
        Assert.Contains("priceLabel: 100", offer);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AHiredHelperRunsToItsPlaceInTheTownAndLeaves()
    {
        SavedRoster(new string[0], "1002", "HaveGold", "500");
        GameObject helper = PasserbyWithHelper().mySlave;

        HelperOffer();
        Run("tap UI_SlaveBuy.SlaveBuyConfirm", "wait 20");

        Assert.True(GM.isHaveSlave[0]);
        // Unity's == reports a destroyed object as null; Assert.Null would not see that.
        Assert.True(helper == null);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void APasserByTappedAsItReachesAStandOrAfterItTheWayOutWaitsWhereItStopped(bool at_stand)
    {
        // At sales skill 4 a passer-by at a buy point always stops by a stand, never walks on.
        SavedRoster(new string[0], "1002", "PCSkillLevel", "0,0,0,0,4", "StandHaveItem0", "1002,1,10,2,1");
        PasserbyAction passerby = PasserbyWithHelper(2);
        Vector3 stand = Single.Instance.townManager.standInfo[0].transform.position;
        // Gold stays 0 until the passer-by buys at the stand. At a stand means heading there with
        // nothing bought yet; after it means heading elsewhere with gold earned. Either way the
        // passer-by must be within 2 units of where it is heading, and the wait is at most 45 s.
        for (int i = 0; i < 900 && ((passerby.nvAgent.destination == stand) != at_stand || (GM.GetHaveGold() == 0) != at_stand
            || Vector3.Distance(passerby.transform.position, passerby.nvAgent.destination) >= 2); i++) Run("wait 0.05");

        Run("touch PasserbyWithHelper");
        Vector3 stopped = passerby.transform.position;
        Run("wait 4");

        // It still holds its passer-by slot, so the stop did not drop it.
        Assert.Same(passerby, Single.Instance.townManager.passerbyHumanAction[passerby.myPasserbyNum]);
        Assert.Equal(stopped, passerby.transform.position);
    }

    [Theory]
    [InlineData(0, "10", "Not enough gold.")]
    [InlineData(12, "5000", "No room for another mercenary.")]
    public void AHireIsRefusedWhenGoldIsShortOrTheRosterIsFull(int hired, string gold, string refusal)
    {
        // 0 hired with 10 gold is short of the price of 100; 12 hired with 5000 gold has the gold
        // but no free slot.
        SavedRoster(Same(hired, "0,1,0,500,0,8,8,8,8,8,0,0,0,0,0,0,0"), "1002", "HaveGold", gold);

        string offer = HelperOffer();
        string tapped = Run("tap UI_SlaveBuy.SlaveBuyConfirm", "wait 1");

        Assert.Contains("notBuyInfoLabel: " + refusal, offer);
        Assert.Contains("message: Notice: " + refusal, tapped);
        Assert.Equal(hired, GM.HaveSlaveNum());
        Assert.Equal(int.Parse(gold), GM.GetHaveGold());
    }

    [Fact]
    public void AHireForGemsIsRefusedWhenGemsAreShort()
    {
        SavedRoster(new string[0], "1002", "HaveGem", "25");
        Run("touch Door_Town", "wait 4");

        // Opens the offer directly instead of through a passer-by; its price of 30 is 5 more than
        // the 25 gems held.
        SlaveBuy.SlaveBuyCall(GM.GetSlaveRandomStateData(), Model.Split(',').Select(int.Parse).ToArray(), 1, 7, 3);
        string offer = Run("show UI_SlaveBuy");
        string tapped = Run("tap UI_SlaveBuy.SlaveBuyConfirm");

        Assert.Contains("priceLabel: 30", offer);
        Assert.Contains("notBuyInfoLabel: Not enough gems.", offer);
        Assert.Contains("message: Notice: Not enough gems.", tapped);
        Assert.Equal(25, GM.GetHaveGem());
        Assert.Equal(0, GM.HaveSlaveNum());
    }

    [Fact]
    public void AnOfferForGemsAfterAFreeOneShowsItsPrice()
    {
        SavedRoster(new string[0], "1002");
        Run("touch Door_Town", "wait 4");

        int[] model = Model.Split(',').Select(int.Parse).ToArray();
        SlaveBuy.SlaveBuyCall(GM.GetSlaveRandomStateData(), model, 1, 7, 0);
        // A paid offer opened over a free one must show the price sprite again.
        SlaveBuy.SlaveBuyCall(GM.GetSlaveRandomStateData(), model, 1, 7, 3);

        Assert.True(SlaveBuy.priceInfoSpriteObj.activeSelf);
    }

    [Fact]
    public void WithAFullRosterOneIsDismissedWithItsWeaponReturnedAndTheHelperTakesItsSlot()
    {
        // Index 12 of each state row is the equipped weapon, item 200.
        SavedRoster(Same(12, "1,2,0,500,0,8,8,8,8,8,0,0,200,0,0,0,0"), "1002", "HaveGold", "5000");

        HelperOffer();
        Run("tap UI_SlaveBuy.SlaveCompareCall", "tap UI_SlaveBuy.HaveMercenaryBanish 0", "tap UI_SlaveBuy.BanishYes");

        Assert.False(GM.isHaveSlave[0]);
        Assert.Equal("0," + Repeat("1", 11), SPrefs.GetString("IsHaveSlave"));
        Assert.Equal(-1, GM.slaveName[0]);
        // The weapon returns to the first free inventory slot, after the 1002 already held.
        Assert.Equal(new[] { 1002, 200 }, GM.inventoryAction.haveItemID.Take(2));
        Assert.Equal(0, GM.slaveStateData[0][12]);

        Run("tap UI_SlaveBuy.SlaveBuyConfirm", "wait 1");

        // The hire fills the freed slot 0, so the roster is back at 12 and 5000 − 100 gold
        // remains.
        Assert.Equal(12, GM.HaveSlaveNum());
        Assert.Equal(4900, GM.GetHaveGold());
        Assert.Equal(500, GM.slaveStateData[0][3]);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ATiredMercenaryRestsInTheCampAndItsConditionRisesUpTo500()
    {
        // Slot 0 starts at condition 200 and is marked new; slot 1 starts 6 short of the cap.
        SavedRoster(new[] { "0,1,0,200,0,8,8,8,8,8,0,0,0,0,0,0,0", "0,1,0,494,0,8,8,8,8,8,0,0,0,0,0,0,0" }, "1002",
            "IsSlaveNew", "1," + Repeat("0", 11));

        Assert.Contains("scene loaded: Scene_PCCamp0", Run("touch Door_Cave", "wait 4"));
        string managed = Run("touch Mercenary0", "show PCCampManager");
        Run("tap PCCampManager.BreakTimeCall", "tap PCCampManager.MercenaryManageClose", "wait 1",
            "touch Mercenary1", "tap PCCampManager.BreakTimeCall", "tap PCCampManager.MercenaryManageClose", "wait 20");

        Assert.Contains("mNameLabel: Kjell", managed);
        Assert.Contains("mConditionLabel: 200 / 500", managed);
        Assert.False(GM.isSlaveNew[0]);
        // About 20 s of rest raises slot 0 by 36 to 42, while slot 1 stops at 500 instead of 506
        // or more.
        Assert.InRange(GM.slaveStateData[0][3], 236, 242);
        Assert.Equal(500, GM.slaveStateData[1][3]);
        Assert.Equal("1,1," + Repeat("0", 10), SPrefs.GetString("IsSlaveBreakTime"));
        // The saved row follows the rise: condition 2xx in the fourth field.
        Assert.StartsWith("0,1,0,2", SPrefs.GetString("SlaveStateData0"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AMercenaryTakesAWeaponFromTheInventory()
    {
        SavedRoster(new[] { "0,1,0,500,0,8,8,8,8,8,0,0,0,0,0,0,0" }, "1002,200");
        Run("touch Door_Cave", "wait 4");
        int attack = GM.GetSlaveBattleValue(GM.slaveStateData[0])[0];

        // Inventory slot 1 holds item 200, the Copper Sword.
        string compared = Run("touch Mercenary0", "tap InventoryAction.SlotTouch 1", "show PCCampManager");
        Run("tap PCCampManager.CompareEquip");

        Assert.Contains("cR_ItemNameLabel: Copper Sword", compared);
        Assert.Contains("equipChangeBtnLabel: Equip", compared);
        Assert.Equal(200, GM.slaveStateData[0][12]);
        Assert.Equal("0,1,0,500,0,8,8,8,8,8,0,0,200,0,0,0,0", SPrefs.GetString("SlaveStateData0"));
        // The weapon leaves the inventory, which leaves -1 in its slot.
        Assert.Equal(new[] { 1002, -1 }, GM.inventoryAction.haveItemID.Take(2));
        // The Copper Sword adds 12 attack.
        Assert.Equal(attack + 12, GM.slaveBattleData[0][0]);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AHigherGradeRaisesAttackDefenceAndLife()
    {
        SavedPlayer();
        GameHost.Boot();

        // Level 3: base 100 and 2 more points a stat; attack (100 + 2 str) and defence (50 + hea)
        // gain the grade's %, life 10 (100 + hea) its own; half the condition, half the life.
        int[] common = GM.GetSlaveBattleValue(new[] { 0, 3, 0, 250, 0, 8, 8, 8, 8, 8, 0, 0, 0, 0, 0, 0, 0 });
        int[] veteran = GM.GetSlaveBattleValue(new[] { 3, 3, 0, 250, 0, 8, 8, 8, 8, 8, 0, 0, 0, 0, 0, 0, 0 });

        // With each stat at 10: attack 100 + 2 × 10 = 120, defence 50 + 10 = 60, life 10 × (100 +
        // 10) = 1100, and half of that at condition 250 of 500 is 550.
        Assert.Equal(new[] { 120, 60, 10, 10, 10, 10, 10, 1100, 550 }, common.Take(9));
        // Grade 3 adds 35%: 120 → 162, 60 → 81, 1100 → 1485, and half of 1485 is 742 with the
        // fraction dropped.
        Assert.Equal(new[] { 162, 81, 10, 10, 10, 10, 10, 1485, 742 }, veteran.Take(9));
    }
}
