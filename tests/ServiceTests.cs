/*
 * Seeds the prefs that a finished level leaves behind, a launch notification id or a saved
 * account, and checks how the menu scene reacts. The areas covered are the results pop-up and its
 * reward counting, review prompts, Google Play sign-in and the leaderboard, and the daily-bonus
 * and energy-refill notifications. Frame-driven counting is advanced with the frames command and
 * read from the returned screen. Rewards are checked against the 1500 cash, 100 gold and 15 energy
 * that a fresh prefs folder starts with.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The results screen, profile and leaderboard, notifications.</summary>
public class ServiceTests
{
    /// <summary>
    /// Prefs of a won shotgun level: 300 cash and 10 gold as rewards, a 50 cash bonus, 150 XP and a
    /// score of 400.
    /// </summary>
    static readonly object[] Won = { "GameStatus", "GameUp", "CashReward", 300, "GoldReward", 10, "LevelBonus", 50, "XpReward", 150,
        "PlayerGameScore", 400, "CurrentShotgunLevel", 2 };

    // The gun store opens on the assault tab, so the series logged is the shotgun one.
    [Fact]
    public void TheResultPopUpCountsXpUpAndCollectCreditsTheRewards()
    {
        using Play play = new Play("Menu", null, Won);
        Assert.Equal(new[] { "LevelSelection" }, Play.Shown(Play.Find<GameController>().Menues));
        Assert.Contains("[analytics] event Game Completed  shotgun Level 2 / Completed", play.Output);
        GameUp result = Play.Find<GameUp>();
        Assert.Equal("GameUp Menu", result.name);
        Assert.False(result.CollectButtton.activeSelf);

        // After 100 frames the XP counter is partway, at any non-zero figure out of 500, and
        // Collect stays hidden until counting ends.
        string screen = play.Do("frames 100");
        Assert.Matches(@"GameUp Menu/XPNeededTxt: [1-9]\d*/500\n", screen);
        Assert.False(result.CollectButtton.activeSelf);
        // 200 more frames finish the count at 150/500, a 0.30 fill, and only then is Collect
        // shown.
        screen = play.Do("frames 200");
        Assert.Contains("GameUp Menu/XPNeededTxt: 150/500\n", screen);
        Assert.Contains("GameUp Menu/xpBar: fill 0.30\n", screen);
        Assert.True(result.CollectButtton.activeSelf);

        // Collect adds rewards and bonus: 1500 + 300 + 50 = 1850 cash and 100 + 10 = 110 gold. It
        // also removes GameStatus, which is why the restart shows no results pop-up.
        screen = play.Do("GameUp collectReward", "frames 20");
        foreach (string line in new[] { "cashTxt: 1850", "goldTxt: 110", "xpText: 150/500", "scoreTxt: 400" })
            Assert.Contains("GameController/" + line + "\n", screen);
        Assert.DoesNotContain("GameUp Menu", screen);
        Assert.False(PlayerPrefs.HasKey("GameStatus"));
        Assert.DoesNotContain("GameUp Menu", play.Restart());
    }

    [Fact]
    public void ContinueCreditsOnlyTheBonusAndScoreAfterAnInterstitial()
    {
        using Play play = new Play("Menu", null, Won);
        // Continue credits only the 50 bonus (1500 + 50 = 1550) and the score, leaving gold at 100
        // and XP at 0.
        string output = play.Do("GameUp Continue");
        Assert.Contains("[ads] interstitial", output);
        foreach (string line in new[] { "cashTxt: 1550", "goldTxt: 100", "xpText: 0/500", "scoreTxt: 400" })
            Assert.Contains("GameController/" + line + "\n", output);
    }

    [Fact]
    public void ALostLevelShowsCollectAtOnceAndLogsTheFailure()
    {
        using Play play = new Play("Menu", null, "GameStatus", "GameOver", "LevelBonus", 20, "PlayerGameScore", 90, "CurrentShotgunLevel", 3);
        Assert.Contains("[analytics] event Game Over  shotgun Level 3 / Failed", play.Output);
        Assert.Contains("GameUp Menu/BonusRewardCash: 20\n", play.Output);
        Assert.NotNull(Play.Find<GameOver>());
        Assert.True(Play.Find<GameUp>().CollectButtton.activeSelf);
        Assert.Equal(new[] { "LevelSelection" }, Play.Shown(Play.Find<GameController>().Menues));
    }

    [Fact]
    public void EveryThirdResultsScreenAsksForAReviewUntilOneIsGiven()
    {
        using Play play = new Play("Menu", null, Won.Concat(new object[] { "ReviewCount", 1 }).ToArray());
        // ReviewCount rises by one per collect: 1 becomes 2 with no prompt, and the following
        // collect reaches 3 and shows REVIEW.
        Assert.DoesNotContain("REVIEW", play.Do("GameUp collectReward"));
        Assert.Equal(2, PlayerPrefs.GetInt("ReviewCount"));

        PlayerPrefs.SetString("GameStatus", "GameUp");
        play.Restart();
        Assert.Contains("PopUp(Clone)/buttonText: REVIEW\n", play.Do("GameUp collectReward"));
        // Accepting opens the market page for this application identifier and saves Review as
        // Done.
        Assert.Contains("[app] open market://details?id=" + Application.identifier, play.Do("PopUp doAction"));
        Assert.Equal("Done", PlayerPrefs.GetString("Review"));

        PlayerPrefs.SetString("GameStatus", "GameUp");
        // The count of 5 becomes 6, a third visit again, yet the Done flag keeps the prompt away.
        PlayerPrefs.SetInt("ReviewCount", 5);
        play.Restart();
        Assert.DoesNotContain("REVIEW", play.Do("GameUp collectReward"));
    }

    [Fact]
    public void ATapSignsInSubmitsTheScoreAndTheNextShowsTheBoard()
    {
        using Play play = new Play("Menu", null, "player_score", 250);
        string account = Environment.UserName + "@localhost";
        // The first tap signs in as the local user, shows the name before the @ and submits the
        // stored score of 250. The account is saved under PlayerGPS.
        string output = play.Do("LeaderBoardManager actionOfProfile");
        Assert.Contains("[google play] signed in " + account, output);
        Assert.Contains("LeaderBoardManager/UserName: " + Environment.UserName + "\n", output);
        Assert.Contains("[google play] leaderboard_leaderborad: " + Environment.UserName + " submitted 250", output);
        Assert.Equal(account, PlayerPrefs.GetString("PlayerGPS"));

        play.Do("GameController UpdateScore 50");
        // Once signed in, a tap shows the board with the score 250 + 50 = 300 instead of signing
        // in again.
        output = play.Do("LeaderBoardManager actionOfProfile");
        Assert.Contains("[google play] leaderboard_leaderborad: " + Environment.UserName + " 300", output);
        Assert.DoesNotContain("signed in", output);
    }

    [Fact]
    public void TheStoredAccountSignsInAgain()
    {
        using Play play = new Play("Menu", null, "PlayerGPS", "hunter@example.org");
        // A stored account signs in without asking, and the name shown is the part before the @
        // sign.
        Assert.Contains("LeaderBoardManager/UserName: hunter\n", play.Do("LeaderBoardManager actionOfProfile"));
    }

    [Fact]
    public void AFailedSignInOpensLoginFailed()
    {
        using Play play = new Play();
        GameObject board = Play.Find<LeaderBoardManager>().gameObject;
        board.SetActive(false);
        board.SetActive(true);
        // The next sign-in fails, which must give exactly one Login Failed pop-up, a disconnected
        // state and no saved account.
        GooglePlayConnection.instance.FailNextSignIn();
        string screen = play.Do("LeaderBoardManager actionOfProfile");
        Assert.Single(Regex.Matches(screen, "title: Login Failed"));
        Assert.Contains("LeaderBoardManager/UserName: Player Disconnected\n", screen);
        Assert.Equal(GPConnectionState.STATE_DISCONNECTED, GooglePlayConnection.State);
        Assert.False(PlayerPrefs.HasKey("PlayerGPS"));
    }

    [Fact]
    public void TheBackgroundSchedulesDailyBonusesAndTheRefillAndComingBackCancelsThem()
    {
        using Play play = new Play();
        // Going to the background schedules ids 1 to 7: day d fires after d × 86400 s and offers d
        // × 200 cash, so id 3 fires in 259200 s and offers 600. Id 8 is not scheduled while energy
        // is full.
        string output = play.Do("pause");
        for (int day = 1; day <= 7; day++)
            Assert.Contains("[notification] " + day + " in " + day * 86400 + " s: " + Application.productName + ": Free " + day * 200 + " Cash Bonus!", output);
        Assert.DoesNotContain("[notification] 8", output);
        Assert.Contains("[notification] all cancelled", play.Do("resume"));

        // With energy below full, pausing schedules the refill as id 8 in 900 s, the same fifteen
        // minutes that a plain launch waits.
        play.Do("GameController UpdateEnergy 1");
        Assert.Contains("[notification] 8 in 900 s: Energy Filled!", play.Do("pause"));
    }

    [Fact]
    public void LaunchedFromDailyBonusThreeCollects600Cash()
    {
        using Play play = new Play("Menu", "3");
        Assert.Contains("DailyBonus/buttonText: COLLECT REWARD\n", play.Output);
        Assert.Contains("[notification] 3 cancelled", play.Output);
        Assert.Contains("GameController/cashTxt: 2100\n", play.Do("DailyBonus doAction"));

        // Reloading the scene must neither show the bonus again nor credit it twice.
        SceneManager.LoadScene("Menu");
        string screen = play.Do("frames 2");
        Assert.DoesNotContain("DailyBonus", screen);
        Assert.Contains("GameController/cashTxt: 2100\n", screen);
    }

    [Fact]
    public void LaunchedFromTheRefillEnergyIsFull()
    {
        using Play play = new Play("Menu", "8", "curr_energy", 4);
        Assert.Contains("title: Energy FULL", play.Output);
        Assert.Equal(15, PlayerPrefs.GetInt("curr_energy"));
    }

    [Theory]
    [InlineData(20, 15)]
    [InlineData(10, 4)]
    public void APlainLaunchRefillsEnergyAfterFifteenMinutesAway(int minutesAway, int energy)
    {
        using Play play = new Play("Menu", null, "curr_energy", 4, "NowDate", DateTime.Now.AddMinutes(-minutesAway).ToBinary().ToString());
        Assert.Equal(energy, PlayerPrefs.GetInt("curr_energy"));
        Assert.Equal(energy == 15, play.Output.Contains("title: Energy FULL"));
    }
}
