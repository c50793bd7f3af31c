/*
 * Drives the menu scene through Play, which boots it on a fresh prefs folder, runs text commands
 * and returns what each batch printed. Each test then checks the printed screen lines, the panels
 * shown and the saved prefs. Screen lines are matched as "Object/field: value" followed by a
 * newline, so a value cannot match as the start of a longer one. A fresh folder starts with 1500
 * cash, 100 gold, level 1, 0/500 XP and 15 energy, and the worked figures below build on those.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The header, the menus, the header updates and the energy purchase.</summary>
public class MenuTests
{
    [Fact]
    public void FirstStartSeedsTheHeaderAndASecondStartKeepsWhatWasSaved()
    {
        using Play play = new Play();
        // The two leading spaces and the trailing newline tie each match to one whole printed line
        // of the first screen.
        foreach (string line in new[] { "goldTxt: 100", "cashTxt: 1500", "lvlTxt: 1", "xpText: 0/500", "xpBar: fill 0.00", "scoreTxt: 0" })
            Assert.Contains("  GameController/" + line + "\n", play.Output);
        Assert.DoesNotContain("energyBar", play.Output);
        Assert.Contains("[ads] banner", play.Output);
        Assert.Equal(new[] { "MainMenu" }, Play.Shown(Play.Find<GameController>().Menues));

        // Restart boots again on the same prefs folder, so the second screen shows the saved
        // totals: 1500 + 250 = 1750 cash, 15 - 4 = 11 energy drawn as 11/15 ≈ 0.73, and 120 of the
        // 500 XP target.
        play.Do("GameController UpdateCash 250", "GameController UpdateEnergy 4", "GameController UpdateXP 120");
        string again = play.Restart();
        Assert.Contains("GameController/cashTxt: 1750\n", again);
        Assert.Contains("GameController/energyBar: fill 0.73\n", again);
        Assert.Contains("GameController/xpText: 120/500\n", again);
    }

    [Fact]
    public void EachOpenCallShowsOnlyTheNamedPanel()
    {
        using Play play = new Play();
        GameController gc = Play.Find<GameController>();
        // The four open calls each act on a separate panel group, so opening a panel in one group
        // does not hide the panel shown in another.
        play.Do("GameController OpenMenu Settings", "GameController OpenTask Achievements",
            "GameController OpenStore SpecialOffers", "GameController OpenPopUp Credits");
        Assert.Equal(new[] { "Settings" }, Play.Shown(gc.Menues));
        Assert.Equal(new[] { "Achievements" }, Play.Shown(gc.Tasks));
        Assert.Equal(new[] { "SpecialOffers" }, Play.Shown(gc.Store));
        Assert.Equal(new[] { "Credits" }, Play.Shown(gc.PopUps));
    }

    /// <summary>
    /// Each row names the menu opened, the menu Back should return to, whether leaving shows an
    /// interstitial ad, and the analytics view logged on return.
    /// </summary>
    [Theory]
    [InlineData("LevelSelection", "MainMenu", false, "Home Screen")]
    [InlineData("Tasks", "MainMenu", true, "Home Screen")]
    [InlineData("GunStore", "LevelSelection", true, "Level Selection Screen")]
    [InlineData("GameStore", "MainMenu", false, "Home Screen")]
    [InlineData("Settings", "MainMenu", true, "Home Screen")]
    public void BackLeavesEachMenuForItsParent(string menu, string parent, bool interstitial, string view)
    {
        using Play play = new Play();
        play.Do("GameController OpenMenu " + menu);
        string output = play.Do("GameController Back");
        Assert.Equal(new[] { parent }, Play.Shown(Play.Find<GameController>().Menues));
        Assert.Equal(interstitial, output.Contains("[ads] interstitial"));
        Assert.Contains("[analytics] view " + view + "\n", output);
    }

    [Fact]
    public void EscapeAndBackOpenOneExitPopUpWhoseYesQuits()
    {
        using Play play = new Play();
        // Two Escape presses and a Back all try to open the exit pop-up, yet only one random ad
        // and one exit title may appear, so repeats while it is open add nothing.
        string output = play.Do("key Escape", "key Escape", "GameController Back");
        Assert.Single(Regex.Matches(output, @"\[ads\] random ad"));
        // An empty Do prints just the current screen, which must hold a single exit pop-up.
        Assert.Single(Regex.Matches(play.Do(), "Exit/title: Exit"));
        Assert.Contains("Exit/buttonText: Yes", output);

        // Closing dismisses the pop-up without quitting; QuitRequested is set only by the pop-up's
        // action, after a fresh Back.
        play.Do("Exit close");
        Assert.Null(GameObject.Find("Exit"));
        Assert.False(Engine.QuitRequested);

        Assert.Contains("[app] quit", play.Do("GameController Back", "Exit doAction"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void UpdateXPLevelsUpCarryingTheSurplusToTheNextTarget()
    {
        using Play play = new Play();
        // 600 XP against the level-1 target of 500 leaves 100, which rolls into level 2 with a
        // target of 1000, so the bar fills 100/1000 = 0.10.
        string screen = play.Do("GameController UpdateXP 600");
        Assert.Contains("GameController/lvlTxt: 2\n", screen);
        Assert.Contains("GameController/xpText: 100/1000\n", screen);
        Assert.Contains("GameController/xpBar: fill 0.10\n", screen);
    }

    [Fact]
    public void HeaderUpdatesAddToTheSavedTotalsAndHuntTellsTheMenus()
    {
        using Play play = new Play();
        KillsListener listener = Play.Find<GameController>().Menues[0].AddComponent<KillsListener>();
        // Each update adds to the saved value: 1500 + 200 cash, 100 + 5 gold, level 1 + 2 = 3. Two
        // Hunt calls count to 2 in the hunt pref and in the callback text.
        string screen = play.Do("GameController UpdateCash 200", "GameController UpdateGold 5", "GameController UpdateScore 30",
            "GameController UpdateLevel 2", "GameController Hunt", "GameController Hunt");
        foreach (string line in new[] { "cashTxt: 1700", "goldTxt: 105", "scoreTxt: 30", "lvlTxt: 3", "callback: Killed : 2" })
            Assert.Contains("GameController/" + line + "\n", screen);
        Assert.Equal(2, PlayerPrefs.GetInt("hunt"));
        Assert.Equal(2, listener.kills);
    }

    /// <summary>
    /// Attached to the first menu panel so the test can read the kill count that Hunt hands to the
    /// menus. Nothing here calls UpdateKills, so it is reached only by its name and int parameter,
    /// and renaming either leaves kills at zero.
    /// </summary>
    class KillsListener : MonoBehaviour
    {
        public int kills;
        void UpdateKills(int hunt) { kills = hunt; }
    }

    [Fact]
    public void EnergyIsSpentAndAnOverspendIsRefused()
    {
        using Play play = new Play();
        // From 15 energy, spending 3 leaves 12, drawn as 12/15 = 0.80; asking for 20 more is
        // refused, and the bar and the pref stay at 12.
        Assert.Contains("GameController/energyBar: fill 0.80\n", play.Do("GameController UpdateEnergy 3"));
        Assert.Contains("GameController/energyBar: fill 0.80\n", play.Do("GameController UpdateEnergy 20"));
        Assert.Equal(12, PlayerPrefs.GetInt("curr_energy"));
    }

    [Fact]
    public void BuyingRefusesWhatTheBalanceDoesNotCover()
    {
        using Play play = new Play();
        GameController gc = Play.Find<GameController>();
        // 1501 is one over the 1500 cash balance. Spending all 100 gold succeeds and leaves 0,
        // after which even 1 gold is refused.
        Assert.False(gc.buyFromCash(1501));
        Assert.True(gc.buyFromGold(100));
        Assert.False(gc.buyFromGold(1));
        Assert.Equal(1500, PlayerPrefs.GetInt("total_cash"));
        Assert.Equal("0", gc.goldTxt.text);
    }

    [Fact]
    public void EnergyPurchaseOkTakes100CashForOneEnergy()
    {
        using Play play = new Play();
        // Spending 3 first leaves 12 of 15, so the purchase dialog offers energy instead of
        // reporting it full.
        Assert.Contains("EnergyPurchase/title: Purchase Energy", play.Do("GameController UpdateEnergy 3", "GameController PurchaseEnergy"));
        // Confirming turns 100 cash into one energy: 1500 - 100 = 1400 cash and 12 + 1 = 13
        // energy, and the dialog is destroyed.
        string screen = play.Do("EnergyPurchase doAction");
        Assert.Contains("GameController/cashTxt: 1400\n", screen);
        Assert.Equal(13, PlayerPrefs.GetInt("curr_energy"));
        Assert.Null(GameObject.Find("EnergyPurchase"));
    }

    [Fact]
    public void EnergyPurchaseShortOfCashOpensTheStoreOnCashPacks()
    {
        using Play play = new Play("Menu", null, "total_cash", 50, "curr_energy", 10);
        // The store is first left on the gold tab, so landing on CashPacks shows that the dialog
        // switched it.
        play.Do("InappStore showPack GoldPacks");
        Assert.Contains("NotEnoughCash/title: Insufficient Cash", play.Do("GameController PurchaseEnergy"));
        play.Do("NotEnoughCash doAction");
        Assert.Equal(new[] { "GameStore" }, Play.Shown(Play.Find<GameController>().Menues));
        Assert.Equal(new[] { "CashPacks" }, Play.Find<InappStore>().packs.Where(p => p.activeSelf).Select(p => p.name));
        // Energy stays at 10 because 50 cash cannot cover the 100 price.
        Assert.Equal(10, PlayerPrefs.GetInt("curr_energy"));
    }

    [Fact]
    public void EnergyPurchaseWhenFullSaysSo()
    {
        using Play play = new Play();
        // At the starting 15 energy the dialog reports full, and confirming it charges nothing and
        // adds nothing.
        Assert.Contains("EnergyPurchase/title: Energy FULL", play.Do("GameController PurchaseEnergy"));
        play.Do("EnergyPurchase doAction");
        Assert.Equal(1500, PlayerPrefs.GetInt("total_cash"));
        Assert.Equal(15, PlayerPrefs.GetInt("curr_energy"));
    }
}
