using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FarmhouseTests
{
    static int Radishes()
    {
        return Inventory.GetSeed(Enums.CROPS.Radish).Count;
    }

    /// <summary>Whether the scene object whose path ends with name (active or not) is shown.</summary>
    static bool Active(string name)
    {
        foreach (GameObject go in EngineHost.SceneObjects)
        {
            string path = Commands.PathOf(go.transform);
            if (path == name || path.EndsWith("/" + name))
            {
                return go.activeInHierarchy;
            }
        }
        throw new System.ArgumentException("no object " + name);
    }

    [Fact]
    public void CatalogueOrder_IsPaidAtOnce_AndCollectedFromTheCratesNextDawn()
    {
        Play.NewFarm();
        int radishes = Radishes();
        int price = CropsList.GetCrop(Enums.CROPS.Radish).BaseBuyPrice;

        Play.Run("key FarmHouse");
        Assert.True(FarmhouseMenuManager.Instance.IsOpen);
        Play.Run("ui Catalogue NextPage");
        Assert.Contains("SeedEntry0/SeedName: Radish", Play.Show("Catalogue"));
        Play.Run("ui SeedEntry0 Purchase", "type PurchaseQuantity 3", "ui Catalogue SetQuantity", "ui Catalogue ConfirmOrder true", "wait 0.1");
        Assert.Equal(300 - 3 * price, Inventory.Money);
        Assert.Contains("$" + (300 - 3 * price), Play.Show("MoneyText"));
        Assert.Equal(new KeyValuePair<string, int>("Seeds/Radish", 3), Assert.Single(Inventory.Order));

        Play.Run("key Escape", "wait 0.1");
        Assert.False(FarmhouseMenuManager.Instance.IsOpen);
        Assert.False(Active("FarmhouseMenu"));

        // Through the night to the next dawn: the crates are out.
        Play.Run("ui FarmUI SkipDay", "wait 1", "ui FarmUI SkipDay", "wait 30", "ui FarmUI GetDayConfirmation");
        Assert.Equal(1, DayCycleManager.Instance.CurrentDay);
        Assert.True(FarmYardManager.Instance.OrderCrates.activeSelf);

        Play.Run("point 0 -3.5", "key Interact", "wait 5");
        Assert.Contains("Press Space", Play.Show("Player"));
        Assert.Contains("3 Radish Seeds", Play.Run("key Spacebar", "wait 0.2"));
        Assert.Equal(radishes + 3, Radishes());
        Assert.Empty(Inventory.Order);
        Assert.False(FarmYardManager.Instance.OrderCrates.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void OrdersBeyondTheMoney_AreRefused_BulkTotalIsCharged_EscapeClosesOneLayer()
    {
        Play.NewFarm();
        int radish = CropsList.GetCrop(Enums.CROPS.Radish).BaseBuyPrice;
        int bean = CropsList.GetCrop(Enums.CROPS.GreenBean).BaseBuyPrice;
        Play.Run("key FarmHouse", "wait 0.1");

        // Bulk order form: the total is the sum of quantity times unit price, and it is charged.
        Play.Run("type Quantity#0 3", "ui BulkOrderEntry(Clone)#0 SetQuantity", "type Quantity#1 2", "ui BulkOrderEntry(Clone)#1 SetQuantity");
        int total = 3 * radish + 2 * bean;
        Assert.Contains("TotalPriceText: $" + total, Play.Show("BulkOrderForm"));
        Play.Run("ui BulkOrderForm ProcessOrder", "wait 0.1");
        Assert.Equal(300 - total, Inventory.Money);
        Assert.Equal(2, Inventory.Order.Count);
        Assert.Contains("TotalPriceText: $0", Play.Show("BulkOrderForm"));

        // A bulk total above the money: the order button is off, and the form itself refuses too.
        int money = Inventory.Money;
        Play.Run("type Quantity#0 1000", "ui BulkOrderEntry(Clone)#0 SetQuantity");
        Assert.Contains("not interactable", Play.Run("ui BulkOrderForm ProcessOrder"));
        Commands.FindObject("BulkOrderForm").GetComponent<BulkOrderForm>().ProcessOrder();
        Assert.Equal(money, Inventory.Money);
        Assert.Equal(2, Inventory.Order.Count);

        // A catalogue quantity above the money: confirm is off, and confirming anyway buys nothing.
        Play.Run("ui Catalogue NextPage", "ui SeedEntry0 Purchase", "type PurchaseQuantity 1000", "ui Catalogue SetQuantity");
        Assert.False(Commands.FindObject("PurchaseConfirmButton").GetComponent<UnityEngine.UI.Button>().interactable);
        Play.Run("ui Catalogue ConfirmOrder true", "wait 0.1");
        Assert.Equal(money, Inventory.Money);
        Assert.Equal(2, Inventory.Order.Count);
        Assert.False(FarmhouseMenuManager.Instance.Catalogue.IsConfirmingPurchase);

        // Escape takes the purchase confirmation first, then the farmhouse.
        Play.Run("ui SeedEntry0 Purchase", "key Escape", "wait 0.1");
        Assert.False(FarmhouseMenuManager.Instance.Catalogue.IsConfirmingPurchase);
        Assert.True(FarmhouseMenuManager.Instance.IsOpen);
        Assert.True(Active("Catalogue"));
        Play.Run("key Escape", "wait 0.1");
        Assert.False(FarmhouseMenuManager.Instance.IsOpen);
        Assert.Equal(money, Inventory.Money);
        Play.NoErrors();
    }

    // Issue 35: a negative bulk quantity counts as none (no order, no money back); a typed catalogue
    // quantity past a general entry's FlagMax leaves confirm off, as the +/- buttons do.
    [Fact]
    public void TypedQuantities_BelowZeroOrPastTheEntrysMax_CannotBeOrdered()
    {
        Play.NewFarm();
        Play.Run("key FarmHouse", "wait 0.1", "type Quantity#0 -5", "ui BulkOrderEntry(Clone)#0 SetQuantity", "ui BulkOrderForm ProcessOrder", "wait 0.1");
        Assert.Equal(300, Inventory.Money);
        Assert.Empty(Inventory.Order);

        Play.Run("ui Catalogue JumpToCategory 5", "ui GeneralEntry0 Purchase", "type PurchaseQuantity 3", "ui Catalogue SetQuantity");
        Button confirm = Commands.FindObject("PurchaseConfirmButton").GetComponent<Button>();
        Assert.False(confirm.interactable);
        Play.Run("type PurchaseQuantity 2", "ui Catalogue SetQuantity");
        Assert.True(confirm.interactable);
        Play.NoErrors();
    }

    [Fact]
    public void LedgerTab_ListsTheDaysSalesNewestFirst_TwelveToAnOpening()
    {
        Play.NewFarm();
        // The dev menu's bag sells at once: one sale of 2 carrots, seen on the ledger tab.
        Play.Dev("set HarvestTypeInput 4", "type HarvestAmountInput 2", "ui DevMenu AddToBag");
        Play.Run("wait 0.1", "key FarmHouse", "ui Farmhouse ShowLedger", "wait 0.1");
        Assert.Contains("LedgerEntry(Clone)/Name: Carrot", Play.Show("Ledger"));
        Play.Run("key Escape", "wait 0.1");

        // Twelve more sales of a radish each; the tab is rebuilt when shown again.
        Play.Run("key DevMenu", "set HarvestTypeInput 0");
        for (int i = 0; i < 12; i++)
        {
            Play.Run("type HarvestAmountInput 1", "ui DevMenu AddToBag");
        }
        Play.Run("key DevMenu", "wait 0.1", "key FarmHouse", "ui Farmhouse ShowLedger");

        Assert.True(Active("Ledger"));
        Assert.False(Active("Catalogue"));
        string first = Play.Show("Ledger");
        Assert.Equal(12, Occurrences(first, "/Name: Radish"));
        Assert.DoesNotContain("Carrot", first);
        Assert.True(Active("Ledger/NextPage"));
        Assert.False(Active("Ledger/PrevPage"));

        Play.Run("ui Ledger NextPage", "wait 0.1");
        string second = Play.Show("Ledger");
        Assert.Contains("LedgerEntry(Clone)/Name: Carrot", second);
        Assert.Contains("LedgerEntry(Clone)/Count: 2", second);
        Assert.DoesNotContain("Radish", second);
        Assert.False(Active("Ledger/NextPage"));
        Play.NoErrors();
    }

    static int Occurrences(string text, string part)
    {
        int count = 0;
        for (int i = text.IndexOf(part); i >= 0; i = text.IndexOf(part, i + 1))
        {
            count++;
        }
        return count;
    }

    // A general entry sets its flag, and the farm yard shows what it unlocks: a bought cat comes
    // into the yard, the bench stands ready.
    [Fact]
    public void GeneralEntries_SetTheirFlags_AndTheYardShowsThem()
    {
        Play.NewFarm();
        Play.Run("key FarmHouse", "wait 0.1", "ui Catalogue JumpToCategory 5", "ui GeneralEntry0 Purchase", "ui Catalogue ConfirmOrder true", "wait 0.1");
        Assert.Equal(1, FarmFlags.GetFlag("CatsOwned"));
        Assert.NotNull(GameObject.Find("Cat0"));
        Assert.Null(GameObject.Find("Cat1"));
        Play.Run("ui Catalogue JumpToCategory 4", "ui GeneralEntry0 Purchase", "ui Catalogue ConfirmOrder true", "wait 0.1");
        Assert.NotNull(GameObject.Find("Bench"));
        Play.NoErrors();
    }

    // Issue 18: the upgrades tab shows the bench's upgrade as not owned (not interactable) until it
    // is bought; then a click on it shows the Garden Bench in the side panel.
    [Fact]
    public void UpgradesTab_ShowsTheBenchOwnedOnceBought_AndItsClickFillsTheSidePanel()
    {
        Play.NewFarm();
        Play.Run("key FarmHouse", "wait 0.1", "ui Farmhouse ShowUpgrades");
        Assert.False(GameObject.Find("Bench_PurchasedButton").GetComponent<Button>().interactable);
        Play.Run("ui Farmhouse ShowCatalogue", "ui Catalogue JumpToCategory 4", "ui GeneralEntry0 Purchase", "ui Catalogue ConfirmOrder true",
            "ui Farmhouse ShowUpgrades", "ui Bench_PurchasedButton ShowInfo");
        string panel = Play.Show("SidePanel");
        Assert.Contains("UpgradeName: Garden Bench", panel);
        Assert.Contains("UpgradeDesc: A wooden bench by the farmhouse.", panel);
        Play.NoErrors();
    }

    // Issue 20: the bench bought while the farmer stands in its zone: Spacebar sits him down and
    // energy rises by 1 every 2 s.
    [Fact]
    public void BenchBoughtWhileStandingInItsZone_SpacebarSits_AndEnergyRisesEveryTwoSeconds()
    {
        Play.NewFarm();
        Inventory.Energy = 40;
        Play.Run("key Move -1 0 0.8", "wait 1", "key FarmHouse", "wait 0.1", "ui Catalogue JumpToCategory 4", "ui GeneralEntry0 Purchase",
            "ui Catalogue ConfirmOrder true", "key Escape", "wait 0.1", "key Spacebar", "wait 2");
        int seated = Inventory.Energy;
        Play.Run("wait 4");
        Assert.Equal(seated + 2, Inventory.Energy);
        Play.NoErrors();
    }
}
