using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The home's stations from their buttons: the furnace (ore 20 -> copper bar 26, bark 31 burns to
// ashes 25), the anvil (bark 31 + stone dust 37 -> totem 44; copper sword 200 locked), the
// workbench (totem 44 -> small heal potion 1001) and the locker.
public class CraftingTests : HostTest
{
    /// <summary>
    /// Properties rather than fields: each read goes through Single.Instance at that moment, so a
    /// second AtHome within one test is followed.
    /// </summary>
    private static FurnaceAction Furnace { get { return Single.Instance.homeManager.furnaceAction; } }
    private static LockerAction Locker { get { return Single.Instance.homeManager.lockerAction; } }
    private static InventoryAction Inventory { get { return GM.inventoryAction; } }

    /// <summary>The saved slots of a station or the inventory: id, number, ... then empty slots.</summary>
    private static string[] Slots(string key, string num, int size, params int[] idNum)
    {
        // Example: Slots("FurnaceItem", "0", 10, 20, 6, 31, 3) gives FurnaceItemID0 = 20,31 then
        // eight -1, and FurnaceItemNum0 = 6,3 then eight 0.
        string[] ids = Enumerable.Repeat("-1", size).ToArray(), nums = Enumerable.Repeat("0", size).ToArray();
        // An unpaired last value is dropped; more pairs than size throws IndexOutOfRangeException.
        for (int i = 0; i + 1 < idNum.Length; i += 2)
        {
            ids[i / 2] = idNum[i].ToString();
            nums[i / 2] = idNum[i + 1].ToString();
        }
        return new[] { key + "ID" + num, string.Join(",", ids), key + "Num" + num, string.Join(",", nums) };
    }

    /// <summary>
    /// Keys PCInvenItemID and PCInvenItemNum with no number suffix, 100 columns each.
    /// </summary>
    private static string[] Inven(params int[] idNum) { return Slots("PCInvenItem", "", 100, idNum); }

    private void AtHome(params string[] keysAndValues)
    {
        // Tutorial off and staying at home 8; the test's own pairs come after these two.
        SavedPlayer(new[] { "IsNowTutorial", "0", "NowStayHomeNum", "8" }.Concat(keysAndValues).ToArray());
        GameHost.Boot();
    }

    private static int Held(int[] ids, int[] nums, int id)
    {
        // Sums every slot holding the id, so a split stack counts whole: ids {26, 20, 26} with
        // nums {1, 4, 2} give 3 for 26; an absent id gives 0.
        return ids.Select((v, i) => v == id ? nums[i] : 0).Sum();
    }

    [Fact]
    public void FurnaceSmeltsOneAndAllCancelsAndGivesTheBarsBack()
    {
        // Ore 20 ×6 in slot 0, bark 31 ×3 in slot 1.
        AtHome(Inven(20, 6, 31, 3));

        Run("touch Furnace", "wait 4", "tap InventoryAction.SlotTouch 0", "tap InventoryAction.SlotTouch 1", "tap HomeManager.ItemSwapToRight");
        Assert.Equal(new[] { 20, 31, -1 }, Furnace.haveItemID.Take(3));
        Assert.Equal(-1, Inventory.haveItemID[0]);

        string shown = Run("tap FurnaceAction.FireStartCall", "show FurnaceAction");
        Assert.Contains("fireInfoLabel: The fire burns.", shown);
        // A bar takes 2 ore: 6 / 2 = 3.
        Assert.Contains("ableMakeNumLabel: Can make: 3", shown);
        Run("tap FurnaceAction.MakeOne", "wait 2.5", "touch Furnace", "wait 0.5");
        Assert.Equal(1, Held(Furnace.haveItemID, Furnace.haveItemNum, 26));
        // One bar used 2 of the 6 ore.
        Assert.Equal(4, Held(Furnace.haveItemID, Furnace.haveItemNum, 20));

        Run("tap FurnaceAction.MakeAll", "wait 0.3", "touch Furnace", "wait 0.5", "tap FurnaceAction.MakeCancle", "wait 5");
        Assert.False(Furnace.isNowMaking);
        // Cancelled before a second bar finished; the wait 5 shows none arrives later.
        Assert.Equal(1, Held(Furnace.haveItemID, Furnace.haveItemNum, 26));

        // IndexOf finds the slot the bar landed in rather than assuming one.
        Run("tap FurnaceAction.SlotTouch " + Array.IndexOf(Furnace.haveItemID, 26), "tap HomeManager.ItemSwapToLeft");
        Assert.Equal(0, Held(Furnace.haveItemID, Furnace.haveItemNum, 26));
        Assert.Equal(1, Inventory.GetHaveItemNum(26));
        Assert.Contains("26", SPrefs.GetString("PCInvenItemID"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AClosedFurnaceBurnsOnAndHandsOverTheBarsAndAshesWhenReopened()
    {
        AtHome(Slots("FurnaceItem", "0", 10, 20, 6, 31, 3));

        Run("touch Furnace", "wait 4", "tap FurnaceAction.FireStartCall", "tap FurnaceAction.MakeAll");
        Assert.True(GM.isFurnaceFire[0]);
        // MakeAll reserves 6 / 2 = 3 bars; of the 3 bark, 2 remain as timber after lighting.
        Assert.Equal(3, GM.furnaceMakeReservationNum[0]);
        Assert.Equal(2, GM.furnaceTimberNum[0]);
        // The bark slot is saved empty once the bark has gone into the fire.
        Assert.StartsWith("20,-1,", SPrefs.GetString("FurnaceItemID0"));

        // 35 s with the furnace closed is enough for all three bars; they and the ashes show up
        // once it is reopened.
        Run("wait 35", "touch Furnace", "wait 0.5");
        Assert.Equal(3, Held(Furnace.haveItemID, Furnace.haveItemNum, 26));
        Assert.Equal(0, Held(Furnace.haveItemID, Furnace.haveItemNum, 20));
        Assert.Equal(1, Held(Furnace.haveItemID, Furnace.haveItemNum, 25));
        Assert.Equal(1, Held(Furnace.haveItemID, Furnace.haveItemNum, 31));
        Assert.False(GM.isFurnaceFire[0]);
        Assert.Equal(0, GM.furnaceMakeItemNum[0]);
        Assert.Contains("26", SPrefs.GetString("FurnaceItemID0"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void FurnaceNeedsTimberToLightAndAFireToSmelt()
    {
        // Ore only, no bark: the fire cannot be lit, so MakeOne is refused.
        AtHome(Slots("FurnaceItem", "0", 10, 20, 6));

        string shown = Run("touch Furnace", "wait 4", "tap FurnaceAction.FireStartCall", "tap FurnaceAction.MakeOne", "show FurnaceAction");

        Assert.Contains("fireInfoLabel: The fire is out.", shown);
        Assert.Contains("notMakingInfoLabel: Light the fire to smelt.", shown);
        Assert.False(Furnace.isNowMaking);
        Assert.False(GM.isFurnaceMake[0]);
    }

    [Fact]
    public void OneIngredientRecipeCountsWhatItsOneIngredientAllows()
    {
        AtHome(Slots("FurnaceItem", "0", 10, 20, 5, 31, 1));

        string shown = Run("touch Furnace", "wait 4", "tap FurnaceAction.FireStartCall", "show FurnaceAction");

        // The one bark is no ingredient; 5 ore / 2 per bar = 2, and the label shows held / needed.
        Assert.Contains("ableMakeNumLabel: Can make: 2", shown);
        Assert.Contains("needItemNumLabel0: 5 / 2", shown);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ABarWithNoRoomInTheFurnaceLeavesItsOreThere()
    {
        // 2 stacks plus 8 of item 21 fill all 10 slots, so a finished bar has nowhere to go.
        AtHome(Slots("FurnaceItem", "0", 10, new[] { 20, 4, 31, 3 }.Concat(Enumerable.Range(0, 8).SelectMany(i => new[] { 21, 99 })).ToArray()));

        // Once smelted with the furnace open, once while it is closed.
        Run("touch Furnace", "wait 4", "tap FurnaceAction.FireStartCall", "tap FurnaceAction.MakeOne", "wait 0.3", "touch Furnace", "wait 3");
        Assert.Equal(4, Held(Furnace.haveItemID, Furnace.haveItemNum, 20));
        Assert.False(Furnace.isNowMaking);

        Run("tap FurnaceAction.MakeOne", "wait 2.5", "touch Furnace", "wait 0.5");
        Assert.Equal(4, Held(Furnace.haveItemID, Furnace.haveItemNum, 20));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AnvilMakesTotemsFromBarkAndStoneDust()
    {
        // Bark 3, stone dust 2, and item 2 ×1 taking a third slot.
        AtHome(Inven(31, 3, 37, 2, 2, 1));

        // An empty recipe row is tapped first: it opens nothing.
        Run("touch Anvil", "wait 4", "tap UI_AnvilWorkbench.SlotSelect 5", "tap UI_AnvilWorkbench.SlotSelect 0", "tap UI_AnvilWorkbench.MakeMax",
            "tap UI_AnvilWorkbench.MakeStart", "wait 3");

        // A totem takes one bark and one dust; MakeMax stops at the 2 dust, leaving 3 − 2 = 1
        // bark.
        Assert.Equal(2, Inventory.GetHaveItemNum(44));
        Assert.Equal(1, Inventory.GetHaveItemNum(31));
        Assert.Equal(0, Inventory.GetHaveItemNum(37));
        Assert.Contains("44", SPrefs.GetString("PCInvenItemID"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void WorkbenchMakesASmallHealPotionFromATotem()
    {
        AtHome(Inven(44, 2));

        // ListChange 1 switches to the workbench recipes.
        Run("touch Workbench", "wait 4", "tap UI_AnvilWorkbench.ListChange 1", "tap UI_AnvilWorkbench.SlotSelect 0", "tap UI_AnvilWorkbench.MakeStart", "wait 2");

        Assert.Equal(1, Inventory.GetHaveItemNum(1001));
        // One potion used one of the two totems.
        Assert.Equal(1, Inventory.GetHaveItemNum(44));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AFullInventoryStopsTheCrafting()
    {
        // 2 + 23 = 25 filled slots count as full, though Inven writes 100 columns.
        int[] full = new[] { 31, 1, 37, 1 }.Concat(Enumerable.Range(0, 23).SelectMany(i => new[] { 2, 1 })).ToArray();
        AtHome(Inven(full));

        string shown = Run("touch Anvil", "wait 4", "tap UI_AnvilWorkbench.SlotSelect 0", "tap UI_AnvilWorkbench.MakeStart", "wait 2");

        Assert.Contains("message: Inventory full: There is no room in the inventory for more items.", shown);
        // Refused although using the single bark and dust would free their slots; the bark stays.
        Assert.Equal(0, Inventory.GetHaveItemNum(44));
        Assert.Equal(1, Inventory.GetHaveItemNum(31));
    }

    [Fact]
    public void TutorialTotemsAndPotionsLeadFromStepSixToEight()
    {
        SavedPlayer(new[] { "IsNowTutorial", "1", "TutorialStepNum", "6" }.Concat(Inven(31, 5, 37, 5)).ToArray());
        GameHost.Boot();

        // 5 bark and 5 dust make the 5 totems that step 6 asks for.
        string shown = Run("touch Anvil", "wait 4", "tap UI_AnvilWorkbench.SlotSelect 0", "tap UI_AnvilWorkbench.MakeMax", "tap UI_AnvilWorkbench.MakeStart", "wait 8");
        Assert.Equal(7, GM.tutorialStepNum);
        Assert.Contains("talk: Faber: Fine totems! Now the workbench: make five small heal potions.", shown);

        // Two TalkNext taps page through the tutorial talk first.
        shown = Run("tap GameManager.TalkNext", "tap GameManager.TalkNext", "wait 0.5", "touch Workbench", "wait 4",
            "tap UI_AnvilWorkbench.ListChange 1", "tap UI_AnvilWorkbench.SlotSelect 0", "tap UI_AnvilWorkbench.MakeMax", "tap UI_AnvilWorkbench.MakeStart", "wait 8");
        Assert.Equal(8, GM.tutorialStepNum);
        Assert.Equal(5, Inventory.GetHaveItemNum(1001));
        Assert.Contains("talk: Faber: Good. Those potions heal the wounded.", shown);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ARecipeSlotUnlocksForGoldAndNotWithoutIt()
    {
        // A new player's anvil list holds the copper sword's slot ready to unlock (the seeds).
        AtHome("HaveGold", "499");
        // 499 gold is short of the cost: nothing is spent and the slot stays at lock state 1.
        Run("touch Anvil", "wait 4", "tap UI_AnvilWorkbench.SlotUnlockCall 1");
        Assert.Equal(499, GM.GetHaveGold());
        Assert.Equal(1, Single.Instance.homeManager.ui_AnvilWorkbench.listLockInfo[1]);

        AtHome("HaveGold", "600");
        string shown = Run("touch Anvil", "wait 4", "tap UI_AnvilWorkbench.SlotUnlockCall 1", "show UI_AnvilWorkbench");
        // 600 − 500 = 100 left; the saved lock list shows slot 1 now at 2.
        Assert.Equal(100, GM.GetHaveGold());
        Assert.StartsWith("2,2,3,", SPrefs.GetString("AnvilWorkbenchListLock0"));
        Assert.Contains("makeItemNameLabel1: Copper Sword", shown);
    }

    [Fact]
    public void LockerStoresSortsGivesBackAndLevelsUpForGems()
    {
        AtHome(Inven(1002, 5, 25, 4, 70, 1).Concat(new[] { "HaveGem", "5" }).ToArray());

        Run("touch Locker", "wait 4", "tap InventoryAction.SlotTouch 0", "tap InventoryAction.SlotTouch 1", "tap InventoryAction.SlotTouch 2",
            "tap HomeManager.ItemSwapToRight", "tap LockerAction.LockerSort");
        // Sorted by ascending ID.
        Assert.Equal(new[] { 25, 70, 1002, -1 }, SPrefs.GetString("LockerItemID0").Split(',').Take(4).Select(int.Parse));
        Assert.Equal(-1, Inventory.haveItemID[0]);

        Run("tap LockerAction.SlotTouch 2", "tap HomeManager.ItemSwapToLeft");
        Assert.Equal(5, Inventory.GetHaveItemNum(1002));
        Assert.StartsWith("25,70,-1,", SPrefs.GetString("LockerItemID0"));

        Run("tap LockerAction.LockerLevelUP");
        Assert.Equal(3, SPrefs.GetInt("LockerLevel0"));
        // The level-up took all 5 gems; the second tap, with 0 gems, leaves the level at 3.
        Assert.Equal(0, GM.GetHaveGem());
        Run("tap LockerAction.LockerLevelUP");
        Assert.Equal(3, SPrefs.GetInt("LockerLevel0"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ItemsFromTheLockerStayThereWhenTheInventoryIsFull()
    {
        // 25 slots of item 2 fill the inventory, so the locker's 44 ×3 has nowhere to go.
        int[] full = Enumerable.Range(0, 25).SelectMany(i => new[] { 2, 1 }).ToArray();
        AtHome(Inven(full).Concat(Slots("LockerItem", "0", 20, 44, 3)).ToArray());

        string shown = Run("touch Locker", "wait 4", "tap LockerAction.SlotTouch 0", "tap HomeManager.ItemSwapToLeft");

        Assert.Contains("message: Inventory full: There is no free slot in the inventory.", shown);
        Assert.StartsWith("44,", SPrefs.GetString("LockerItemID0"));
        Assert.Equal(0, Inventory.GetHaveItemNum(44));
    }

    [Fact]
    public void SortsWithGapsLeaveNoCopiesBehind()
    {
        AtHome(Inven(1002, 5, -1, 0, 25, 4).Concat(Slots("LockerItem", "0", 20, 70, 1, -1, 0, 44, 2))
            .Concat(Slots("FurnaceItem", "0", 10, 31, 2, -1, 0, 20, 3)).ToArray());

        Run("tap GameManager.InventoryCall", "tap InventoryAction.InventorySort", "tap GameManager.InventoryClose", "wait 0.5");
        // 1002, gap, 25 sorts to 25, 1002, and the old slots are left empty rather than keeping
        // copies.
        Assert.StartsWith("25,1002,-1,-1,", SPrefs.GetString("PCInvenItemID"));

        Run("touch Locker", "wait 4", "tap LockerAction.LockerSort");
        Assert.StartsWith("44,70,-1,-1,", SPrefs.GetString("LockerItemID0"));

        Run("tap HomeManager.CommonUIClose", "wait 0.5", "touch Furnace", "wait 5", "tap FurnaceAction.FurnaceSort");
        Assert.StartsWith("20,31,-1,-1,", SPrefs.GetString("FurnaceItemID0"));
        // The numbers move with their IDs: 20 ×3 ahead of 31 ×2.
        Assert.StartsWith("3,2,0,0,", SPrefs.GetString("FurnaceItemNum0"));
    }
}
