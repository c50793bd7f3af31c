/*
 * Each test opens a Play session on a scene inside a using block, so it is disposed at the end. It
 * then feeds string commands to Do and checks the text that Do returns, together with PlayerPrefs,
 * Time.timeScale, Engine.SceneName and the fields of scripts fetched with Play.Find.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Camera look, the pause menu, bullet hits and the loading screen.</summary>
public class GameplayTests
{
    static string Rotation(string screen) { return Regex.Match(screen, @"Camera: rotation \(.*\)").Value; }

    [Fact]
    public void AFingerDraggedOnTheLeftTurnsTheCameraWithTheSensitivity()
    {
        using Play play = new Play("Gameplay");
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("sens"));
        Assert.Equal("Camera: rotation (0.00, 1.33, 0.00)", Rotation(play.Do("touch 100 300 Began", "touch 300 300 Moved")));
        // A drag that starts on the right half, at x 1100, leaves the rotation at the 1.33 from
        // the first drag, so only left-side touches turn the camera.
        Assert.Equal("Camera: rotation (0.00, 1.33, 0.00)", Rotation(play.Do("touch 1100 300 Began", "touch 1250 200 Moved")));
    }

    [Fact]
    public void PitchIsClampedTo60Degrees()
    {
        using Play play = new Play("Gameplay", null, "sens", 10f);
        Assert.Equal("Camera: rotation (60.00, 0.00, 0.00)", Rotation(play.Do("touch 100 700 Began", "touch 100 0 Moved")));
    }

    [Fact]
    public void PausingStopsTimeAndThePauseMenuSetsTheSensitivity()
    {
        using Play play = new Play("Gameplay");
        GamePlayController controller = Play.Find<GamePlayController>();
        string screen = play.Do("GamePlayController setPauseStatus true", "touch 100 300 Began", "touch 300 300 Moved");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(controller.getPauseStatus());
        Assert.Contains("GamePlayController/PauseMenu(Clone)/SensitivitySlider: value 0.4\n", screen);
        // While the game is paused, the same drag that gave 1.33 degrees leaves the rotation at
        // zero.
        Assert.Equal("Camera: rotation (0.00, 0.00, 0.00)", Rotation(screen));

        play.Do("PauseMenu setValue 0.8");
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("sens"));
        screen = play.Do("PauseMenu ClickButton resume");
        Assert.DoesNotContain("PauseMenu", screen);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(controller.getPauseStatus());
        // With sensitivity 0.8, the same 200-pixel drag gives 2.67, about twice the 1.33 it gave
        // at 0.4, so the turn scales linearly with the "sens" value.
        Assert.Equal("Camera: rotation (0.00, 2.67, 0.00)", Rotation(play.Do("touch 100 300 Began", "touch 300 300 Moved")));
    }

    [Fact]
    public void BodyAndHeadHitsDealDamageAndAKillLeavesTheRagdoll()
    {
        using Play play = new Play("Gameplay");
        DamageManager deer = Play.Find<DamageManager>();
        Assert.Contains("[audio] impact on Body", play.Do("shoot Body"));
        Assert.Equal(80, deer.health);
        play.Do("shoot Head");
        // The body shot takes 20 off the health and the head shot takes 60 more, from 80 down to
        // 20.
        Assert.Equal(20, deer.health);
        Assert.Equal(100, PlayerPrefs.GetInt("PlayerGameScore"));

        string output = play.Do("shoot Tree", "shoot Antlers");
        Assert.Contains("[audio] impact on Tree", output);
        Assert.Contains("[audio] impact on Antlers", output);
        // Hits on the Tree and on the Antlers play an impact sound but leave the health at 20.
        Assert.Equal(20, deer.health);

        // A third body hit takes the remaining 20, which reaches zero and swaps the deer for its
        // ragdoll.
        Assert.Contains("[damage] Deer replaced by DeerRagdoll(Clone)", play.Do("shoot Body"));
        Assert.True(deer == null);
        AS_RagdollReplace ragdoll = Play.Find<AS_RagdollReplace>();
        Assert.Same(ragdoll.gameObject, ragdoll.LootAtObject);
        // The kill adds nothing to the score; it stays at the 100 reached before.
        Assert.Equal(100, PlayerPrefs.GetInt("PlayerGameScore"));
    }

    [Theory]
    [InlineData("main", "Menu")]
    [InlineData("replay", "Gameplay")]
    public void ThePauseMenuLeavesThroughTheLoadingScreen(string button, string scene)
    {
        using Play play = new Play("Gameplay");
        play.Do("GamePlayController setPauseStatus true");
        string output = play.Do("PauseMenu ClickButton " + button);
        Assert.Contains("Loading(Clone)/bar: fill 0.25\n", output);
        // The bar gains 0.25 per frame, and the scene is still Gameplay at 0.75; it switches only
        // within the two frames that follow.
        Assert.Contains("Loading(Clone)/bar: fill 0.50\n", output += play.Do("frames 1"));
        Assert.Contains("Loading(Clone)/bar: fill 0.75\n", output += play.Do("frames 1"));
        Assert.Equal("Gameplay", Engine.SceneName);
        output += play.Do("frames 2");
        Assert.Single(Regex.Matches(output, @"\[ads\] interstitial"));
        Assert.Equal(scene, Engine.SceneName);
        Assert.Null(Play.Find<Loading>());
        Assert.Contains(scene == "Menu" ? "GameController/cashTxt: 1500\n" : "Camera: rotation (0.00, 0.00, 0.00)", play.Do());
    }
}
