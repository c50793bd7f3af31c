/*
 * Opens the gun store, the in-app store and level selection through commands, then checks prices,
 * button states, balances and the prefs each action writes. Guns and seasons are paid from the
 * starting 1500 cash and 100 gold unless the test seeds other balances. A refused purchase leaves
 * the balances unchanged and opens a pop-up whose action jumps to the matching store tab. In-app
 * requests go through a billing layer that prints each request and its outcome. No pack purchase
 * in these tests is paid, so the header balances stay as they were.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The gun store, the in-app store and purchases, level selection and level details.</summary>
public class StoreTests
{
    [Fact]
    public void ACashGunIsBoughtThenEquipped()
    {
        using Play play = new Play();
        // The gun store opens on the AK 47, priced at 800 cash, with its reload bar at 0.40.
        string screen = play.Do("GameController OpenMenu GunStore");
        Assert.Contains("GunStore/CurrentGunName: AK 47\n", screen);
        Assert.Contains("GunStore/CurrentGunPrice: 800\n", screen);
        Assert.Contains("GunStore/buyBtn: [buy] interactable\n", screen);
        Assert.Contains("GunStore/reloadTime: fill 0.40\n", screen);

        // Buying takes 1500 - 800 = 700 cash, marks the gun as purchased and turns the button into
        // equip.
        screen = play.Do("GunStore buy");
        Assert.Contains("GameController/cashTxt: 700\n", screen);
        Assert.Contains("GunStore/buyBtn: [equip] interactable\n", screen);
        Assert.Equal("purchased", PlayerPrefs.GetString("AK 47_status"));

        // A second press equips it as the shotgun, leaves the rifle slot at none and greys the
        // button as equipped.
        Assert.Contains("GunStore/buyBtn: [equipped] not interactable\n", play.Do("GunStore buy"));
        Assert.Equal("AK 47", PlayerPrefs.GetString("current_shotgun"));
        Assert.Equal("none", PlayerPrefs.GetString("current_rifle"));
    }

    [Fact]
    public void AGoldGunIsPaidInGoldAndAnOwnedOneOffersEquip()
    {
        using Play play = new Play("Menu", null, "M 107_status", "purchased");
        GunStore store = Play.Find<GunStore>();
        string screen = play.Do("GameController OpenMenu GunStore", "GunStore displayRifleGun M4A1");
        Assert.Equal("gold", store.priceIcon.sprite.name);
        Assert.True(store.rifleContent.activeSelf);
        Assert.False(store.shotgunContent.activeSelf);
        Assert.Equal(new[] { "M4A1" }, store.MyRifles.Where(g => g.models.activeSelf).Select(g => g.name));

        // M4A1 is a gold gun: buying it takes 100 - 50 = 50 gold.
        Assert.Contains("GameController/goldTxt: 50\n", play.Do("GunStore buy"));
        Assert.Equal("purchased", PlayerPrefs.GetString("M4A1_status"));
        // Showing another gun swaps the price icon back to cash and, because that gun is owned,
        // offers equip.
        Assert.Contains("GunStore/buyBtn: [equip] interactable\n", play.Do("GunStore displayRifleGun M 107"));
        Assert.Equal("cash", store.priceIcon.sprite.name);
    }

    /// <summary>
    /// MK 11 costs more cash than the starting balance and M 16 costs more gold. Each row gives the
    /// pop-up, its title and the pack tab its action opens.
    /// </summary>
    [Theory]
    [InlineData("displayRifleGun MK 11", "NotEnoughCash", "Not Enough Cash", "CashPacks")]
    [InlineData("displayShotGun M 16", "NotEnoughGold", "Insufficient Gold", "GoldPacks")]
    public void AGunBeyondTheFundsOffersTheStoreOnThatPack(string gun, string popup, string title, string pack)
    {
        using Play play = new Play();
        // The store is first set to FeaturedPacks, so landing on the expected tab shows that the
        // pop-up chose it.
        play.Do("InappStore showPack FeaturedPacks", "GameController OpenMenu GunStore", "GunStore " + gun);
        string screen = play.Do("GunStore buy");
        Assert.Contains(popup + "/title: " + title + "\n", screen);
        // A refused buy keeps the buy button and the 1500 cash.
        Assert.Contains("GunStore/buyBtn: [buy] interactable\n", screen);
        Assert.Equal(1500, PlayerPrefs.GetInt("total_cash"));

        play.Do(popup + " doAction");
        Assert.Equal(new[] { "GameStore" }, Play.Shown(Play.Find<GameController>().Menues));
        Assert.Equal(new[] { pack }, Play.Find<InappStore>().packs.Where(p => p.activeSelf).Select(p => p.name));
    }

    [Fact]
    public void GotoLevelSelectionLoadsThePlayModesAndTheClickSoundsWhenSoundsAreOn()
    {
        using Play play = new Play("Menu", null, "CurrentRifleLevel", 4);
        // With no Sounds pref, the click plays nothing; after Sounds is set to True, it plays.
        Assert.DoesNotContain("[audio]", play.Do("GunStore sounds"));
        // Going to level selection shows that menu, keeps the seeded rifle level 4 and stores
        // shotgun level 1.
        play.Do("GameController OpenMenu GunStore", "GunStore GotoLevelSelection");
        Assert.Equal(new[] { "LevelSelection" }, Play.Shown(Play.Find<GameController>().Menues));
        Assert.Equal(4, PlayerPrefs.GetInt("CurrentRifleLevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentShotgunLevel"));

        PlayerPrefs.SetString("Sounds", "True");
        Assert.Contains("[audio] GunStore plays click", play.Do("GunStore sounds"));
    }

    [Fact]
    public void TheStoreShowsEveryPackFromInappXmlTabByTab()
    {
        using Play play = new Play();
        // The store opens on the cash tab, with values and prices read from the in-app XML; the
        // other tabs print nothing until shown.
        string screen = play.Do("GameController OpenMenu GameStore");
        Assert.Contains("InappStore/CashPacks/Pack1/value: 5000\n", screen);
        Assert.Contains("InappStore/CashPacks/Pack3/price: $4.99\n", screen);
        Assert.DoesNotContain("GoldPacks", screen);

        // Switching tabs hides the previous one, so only the current tab's pack lines print.
        screen = play.Do("InappStore showPack GoldPacks");
        Assert.Contains("InappStore/GoldPacks/Pack2/value: 350\n", screen);
        Assert.DoesNotContain("CashPacks", screen);
        Assert.Contains("InappStore/OfferPacks/Pack3/price: $7.99\n", play.Do("InappStore showPack OfferPacks"));
        Assert.Contains("InappStore/FeaturedPacks/Pack1/value: No Ads\n", play.Do("InappStore showPack FeaturedPacks"));
    }

    [Fact]
    public void APackPurchaseIsRefusedAsNotPaidAndCreditsNothing()
    {
        using Play play = new Play();
        Assert.Contains("[billing] connected", play.Output);
        // Each request names the product SKU: cashpack_1 maps to cp_1, offerpack_3 keeps its name,
        // and the test and failing purchases use the Google Play android.test SKUs.
        string output = play.Do("IAPs PurchasePack cashpack_1", "IAPs PurchasePack offerpack_3", "IAPs TestPurchase", "IAPs FailPurchase");
        foreach (string sku in new[] { "cp_1", "offerpack_3", "android.test.purchased", "android.test.item_unavailable" })
            Assert.Contains("[billing] purchase of " + sku + ": not paid", output);
        // Unpaid purchases credit nothing: cash stays at 1500 and gold at 100.
        Assert.Contains("GameController/cashTxt: 1500\n", output);
        Assert.Contains("GameController/goldTxt: 100\n", output);
    }

    [Fact]
    public void AnOwnedPackIsConsumedInsteadOfBoughtAgain()
    {
        using Play play = new Play();
        // With gp_2 already in the inventory, PurchasePack goldpack_2 consumes it instead of
        // buying it, and afterwards it is no longer owned.
        AndroidInAppPurchaseManager.instance.Inventory.AddProduct("gp_2");
        AndroidInAppPurchaseManager.instance.Inventory.AddProduct(GPProductTemplate.coin_pack_one.SKU);
        // ConsumeProduct reports android.test.purchased as not owned, and neither call starts a
        // purchase.
        string output = play.Do("IAPs PurchasePack goldpack_2", "IAPs ConsumeProduct");
        Assert.Contains("[billing] gp_2 consumed", output);
        Assert.Contains("[billing] android.test.purchased not owned", output);
        Assert.DoesNotContain("purchase of", output);
        Assert.False(AndroidInAppPurchaseManager.instance.Inventory.IsProductPurchased("gp_2"));
    }

    [Fact]
    public void RemoveAdsIsBoughtUnlessTheNoAdsPrefSaysItIsOwned()
    {
        using Play play = new Play();
        Assert.Contains("[billing] purchase of remove_ads: not paid", play.Do("IAPs PurchasePack removeads"));
        // With the NoAds pref set to true, remove ads shows an Already purchased pop-up and sends
        // no billing request.
        PlayerPrefs.SetString("NoAds", "true");
        string output = play.Do("IAPs PurchasePack removeads");
        Assert.Contains("title: Already purchased!", output);
        Assert.DoesNotContain("remove_ads", output);
    }

    [Fact]
    public void AutumnIsOpenAndTheLockedSeasonsAreGrey()
    {
        using Play play = new Play();
        // Autumn is the open season: its weather figures are shown and its pref is written as
        // unlocked. Spring and snow are drawn grey yet stay interactable, and the next test shows
        // that tapping one offers the unlock.
        string screen = play.Do("GameController OpenMenu LevelSelection");
        foreach (string line in new[] { "temperatureText: 30° C", "visibilityText: 10 KM", "fogText: 3 %", "humidityText: 20 %" })
            Assert.Contains("LevelSelection/" + line + "\n", screen);
        Assert.Contains("LevelSelection/spring: [] interactable " + Color.gray + "\n", screen);
        Assert.Contains("LevelSelection/snow: [] interactable " + Color.gray + "\n", screen);
        Assert.Equal("unlocked", PlayerPrefs.GetString("autumn"));
    }

    [Fact]
    public void ALockedSeasonIsBoughtWith200GoldOnlyWhenThereIsEnough()
    {
        using Play play = new Play("Menu", null, "total_gold", 250);
        play.Do("GameController OpenMenu LevelSelection");
        // Selecting a locked season opens a Season Locked pop-up. Its action charges 200 gold (250
        // - 200 = 50), unlocks spring, makes it current and shows its weather.
        Assert.Contains("title: Season Locked", play.Do("LevelSelection selectSeason spring"));
        string screen = play.Do("PopUp doAction");
        Assert.Contains("GameController/goldTxt: 50\n", screen);
        Assert.Contains("LevelSelection/temperatureText: 25° C\n", screen);
        Assert.Contains("LevelSelection/visibilityText: 5 KM\n", screen);
        Assert.Equal("unlocked", PlayerPrefs.GetString("spring"));
        Assert.Equal("spring", PlayerPrefs.GetString("CurrentSeason"));

        // Snow at 50 gold is refused with Insufficient Gold; the shown weather stays on spring and
        // the balance stays at 50.
        play.Do("LevelSelection selectSeason snow");
        screen = play.Do("PopUp doAction");
        Assert.Contains("NotEnoughGold/title: Insufficient Gold\n", screen);
        Assert.Contains("LevelSelection/temperatureText: 25° C\n", screen);
        Assert.Equal("locked", PlayerPrefs.GetString("snow"));
        Assert.Equal(50, PlayerPrefs.GetInt("total_gold"));
    }

    [Fact]
    public void LevelDetailsComeFromGameDataAndStepWithinTheSeries()
    {
        using Play play = new Play();
        // The default selection is level 10 of the spring rifle series. Its objective, weather,
        // time, rewards, gun and animal counts are printed from game data.
        string screen = play.Do("GameController OpenMenu LevelSelection");
        foreach (string line in new[] { "SEASON: Spring", "SERIES: Rifle", "LEVEL: 10", "OBJECTIVE: Hunt 6 deer, 2 bears, 2 rabbits and 1 rhino",
            "WEATHER: Foggy", "LEVEL_TIME: 240", "GOLD: 50", "CASH: 1000", "XP: 500", "GUN: MK 11", "DEER: 6", "BEAR: 2", "RABIT: 2", "RHINO: 1" })
            Assert.Contains("UIManager/" + line + "\n", screen);

        // Stepping back to level 9 changes the objective counts and lowers the cash reward to 900.
        screen = play.Do("UIManager prevLevel");
        Assert.Contains("UIManager/LEVEL: 9\n", screen);
        Assert.Contains("UIManager/OBJECTIVE: Hunt 5 deer, 2 bears, 1 rabbit and 1 rhino\n", screen);
        Assert.Contains("UIManager/CASH: 900\n", screen);

        // Two steps forward from 9 stop at 10, so level 10 is the last of the series and nextLevel
        // does not go past it.
        screen = play.Do("UIManager nextLevel", "UIManager nextLevel");
        Assert.Contains("UIManager/LEVEL: 10\n", screen);
        Assert.Contains("UIManager/CASH: 1000\n", screen);
    }
}
