/*
 * Drives the game through Program.Command as a player would and checks the console log and the
 * objects' state. The constructor sends the console to a fresh writer and reboots into the Start
 * scene, so each test starts from a new world. Play returns the whole log since the test began,
 * not only its own commands' lines, so DoesNotContain and Single checks cover everything before
 * them too. Each command's frames are 1/60 s.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Valve.VR.InteractionSystem;
using Valve.VR.InteractionSystem.Sample;
using Xunit;

// One class, so the tests run one at a time: the scripts keep static state.
public class GameTests
{
    /// <summary>
    /// Two seconds right reach the wall at x 14, and grabbing the Crusher hides it. After the hover
    /// is released, 160 more frames run the player into the gap over DeathZone.
    /// </summary>
    static readonly string[] toTheGap = { "right 120", "hover Crusher", "grab", "hover", "right 160", "wait 10" };
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        Console.SetOut(output);
        Program.Boot();
    }

    string Play(params string[] lines)
    {
        foreach (var line in lines) Program.Command(line);
        return output.ToString();
    }

    string StartGame() => Play("hover StartButton", "grab");

    static Vector3 Position(string name) => GameObject.Find(name).transform.position;

    static float Mapping(string name) => GameObject.Find(name).GetComponent<LinearMapping>().value;

    [Fact]
    public void StartButtonResetsTotalsAndLoadsTheFirstLevelOnGrab()
    {
        GameController.TotalScore = 3;
        GameController.TotalMaxScore = 4;
        // Find gives null for an unknown name, so a named hover with no Interactable falls to the
        // usage line.
        Assert.Contains("usage:", Play("hover Nowhere"));
        // Hovering alone starts nothing; the load needs the grab.
        Assert.DoesNotContain("Loaded scene Level1", Play("hover StartButton", "wait 5"));
        Assert.Contains("Loaded scene Level1", Play("grab"));
        Assert.Equal(0, GameController.TotalScore);
        Assert.Equal(0, GameController.TotalMaxScore);
    }

    [Fact]
    public void PlayerRunsFacesItsWayAndJumpsOnlyFromTheGround()
    {
        StartGame();
        Play("right 60");
        // Sixty frames at full axis cover 8 units, a speed of 8 per second.
        Assert.Equal(8, Position("Player").x, 1);
        Assert.Equal(180, GameObject.Find("Model").transform.eulerAngles.y);
        Play("left 30");
        Assert.Equal(4, Position("Player").x, 1);
        Assert.Equal(0, GameObject.Find("Model").transform.eulerAngles.y);
        var log = Play("jump", "jump", "wait 10");
        // Only the first jump plays a sound, because the second comes while the player is in the
        // air.
        Assert.Single(Regex.Matches(log, @"Player at .* plays jump[12] once"));
        Assert.True(Position("Player").y > 2);
        Play("wait 60");
        Assert.Equal(1, Position("Player").y, 3);
        // A half-tilted stick runs at half speed.
        var x = Position("Player").x;
        // Set directly because Command only gives -1, 0 or 1. Sixty frames at half tilt cover 4
        // units.
        Input.axes["Horizontal"] = 0.5f;
        for (int i = 0; i < 60; i++) Engine.Frame(1 / 60f);
        Assert.Equal(x + 4, Position("Player").x, 1);
    }

    [Fact]
    public void CameraEasesTowardThePlayer()
    {
        StartGame();
        Play("right 30");
        // After half a second the eased camera has moved but is still behind the player.
        Assert.InRange(Position("Camera").x, 0.5f, Position("Player").x - 0.5f);
        Play("wait 120");
        Assert.Equal(Position("Player").x, Position("Camera").x, 2);
        Assert.Equal(-10, Position("Camera").z, 3);
    }

    [Fact]
    public void PizzaIsCollectedOnceWithASoundThatIsRemovedAfterTwoSeconds()
    {
        StartGame();
        var log = Play("right 60");
        // The pickup sound plays from a new object at the pizza's place. The player first overlaps
        // the pizza past x 7, about 7 frames before right 60 ends.
        Assert.Contains("OneShotSound at (8.00, 1.00, 0.00) plays pickup once", log);
        Assert.Equal(1, GameController.CurrentScore);
        Assert.Null(GameObject.Find("Pizza1"));
        // About 107 frames after the pickup, under two seconds, the sound object remains; 20
        // frames later it is gone.
        Play("wait 100");
        Assert.NotNull(GameObject.Find("OneShotSound"));
        Play("wait 20");
        Assert.Null(GameObject.Find("OneShotSound"));
    }

    [Fact]
    public void HudShowsPizzaAndTimeWithMinutesRollingOverAtSixtySeconds()
    {
        StartGame();
        // 3570 frames are 59.5 s and 3690 frames are 61.5 s, so the minutes field turns from 00 to
        // 01.
        Assert.Contains("pizza 1/2, time 00:59:", Play("right 70", "wait 3500", "show"));
        Assert.Contains("pizza 1/2, time 01:01:", Play("wait 120", "show"));
    }

    [Fact]
    public void DeathZoneRestartsWithoutThisAttemptsPizzaAndPlaysTheDeathSound()
    {
        StartGame();
        var log = Play(toTheGap);
        Assert.Contains("Restarting level...", log);
        Assert.Contains("Player at (0.00, 1.00, 0.00) plays death once", log);
        Assert.Equal(0, GameController.CurrentScore);
        Assert.Contains("pizza 0/2", Play("show"));

        // A zone with its own sound plays that one instead.
        GameObject.Find("DeathZone").GetComponent<DeathZone>().deathSnd = new AudioClip { name = "splash" };
        Assert.Contains("Player at (0.00, 1.00, 0.00) plays splash once", Play(toTheGap));
    }

    [Fact]
    public void BadLineDescendsAndRestartsTheLevelWithItsOwnSound()
    {
        StartGame();
        Play("wait 600");
        // 600 frames are 10 s, so the line has come down 2.5 units.
        Assert.Equal(20 - 10 * 0.25f, Position("BadLine").y, 1);
        // At a quarter unit per second, the line's bottom passes the waiting player's top at y 2
        // once its centre is below 2.1. That happens after 17.9 / 0.25 = 71.6 s, about 4296 of the
        // 4300 frames run.
        var log = Play("wait 3700");
        Assert.Contains("Restarting level...", log);
        Assert.Contains("Player at (0.00, 1.00, 0.00) plays zap once", log);
    }

    [Fact]
    public void ObstacleHidesOnGrabAndRestartsTheLevelIfThePlayerIsInsideWhenItReturns()
    {
        StartGame();
        // Four frames after the wall hides move the player about 0.53 units, from x 14 into the
        // wall's space.
        var log = Play("right 120", "hover Crusher", "grab", "hover", "right 4");
        Assert.Contains("Instantiated Sparks(Clone) at (15.00, 6.00, 0.00)", log);
        Assert.Contains("Crusher at (15.00, 6.00, 0.00) plays crush once", log);
        Assert.False(GameObject.Find("Wall").activeSelf);
        Assert.InRange(Position("Player").x, 14.5f, 15.5f);
        // The wall returns between 100 and 120 frames later and, with the player inside, restarts
        // the level.
        Assert.DoesNotContain("Restarting level...", Play("wait 100"));
        Assert.Contains("Restarting level...", Play("wait 20"));
    }

    [Fact]
    public void LevelCompleteBackflipsOncePlaysTheCompleteMusicAndLoadsTheNextLevel()
    {
        StartGame();
        var log = Play("right 120", "hover Crusher", "grab", "hover", "right 90", "jump", "right 190");
        Assert.Contains("Instantiated PizzaParty(Clone) at (52.00, 2.00, 0.00)", log);
        Assert.Contains("MusicPlayer(Clone) at (0.00, 0.00, 0.00) plays complete", log);
        var stopped = Position("Player");
        var badLineHeight = Position("BadLine").y;

        // Once complete, the player, the bad line and the obstacle's timer stand still.
        log = Play("hover Crusher", "grab", "right 150");
        Assert.Equal(stopped, Position("Player"));
        Assert.Equal(badLineHeight, Position("BadLine").y);
        Assert.False(GameObject.Find("Wall").activeSelf);
        Assert.Single(Regex.Matches(log, "animator trigger backflip"));

        log = Play("wait 30", "show");
        Assert.Contains("Loaded scene End", log);
        Assert.Contains("You got all the pizza!", log);
        Assert.Equal(2, GameController.TotalScore);
        Assert.Equal(2, GameController.TotalMaxScore);
    }

    [Fact]
    public void MainMusicIsNotStartedOverByARestart()
    {
        StartGame();
        var log = Play(toTheGap);
        Assert.Contains("Restarting level...", log);
        Assert.Single(Regex.Matches(log, "Instantiated MusicPlayer"));
        Assert.Single(Regex.Matches(log, "plays main"));
        Assert.Contains("MusicPlayer(Clone) at (0.00, 0.00, 0.00) plays main looped", log);
    }

    [Fact]
    public void EndScreenCountsTheMissedPizzaAfterThePlainParticle()
    {
        StartGame();
        // Jumping at x 4 carries the player over the pizza at x 8, so only one of the two is
        // taken.
        var log = Play("right 30", "jump", "right 90", "hover Crusher", "grab", "hover", "right 90", "jump", "right 190", "wait 200", "show");
        Assert.DoesNotContain("OneShotSound at (8.00, 1.00, 0.00)", log);
        Assert.Contains("Instantiated Confetti(Clone)", log);
        Assert.DoesNotContain("PizzaParty", log);
        Assert.Contains("You collected 1/2 pizza", log);
    }

    [Fact]
    public void RespawnPutsThePlayerAtTheSpawnPoint()
    {
        StartGame();
        Play("right 30");
        GameObject.Find("GameController").GetComponent<GameController>().Respawn();
        Assert.Equal("(0.00, 1.00, 0.00)", Position("Player").ToString());
    }

    [Fact]
    public void PropReturnsOnReleaseToItsStartOrToZeroRotation()
    {
        StartGame();
        // The lever is moved while hovered and then released. Thirty frames later it still holds
        // 0.5; by 60 it is back at its start with mapping 0.
        Play("hover Lever", "drag Lever 0.5 -4 9 0", "hover", "wait 30");
        Assert.Equal(0.5f, Mapping("Lever"));
        Play("wait 30");
        Assert.Equal("(-4.00, 6.00, 0.00)", Position("Lever").ToString());
        Assert.Equal(0, Mapping("Lever"));

        Play("hover Dial", "turn Dial 0.7 0 0 90", "hover", "wait 60");
        Assert.Equal("(0.00, 0.00, 0.00)", GameObject.Find("Dial").transform.eulerAngles.ToString());
        Assert.Equal(0, Mapping("Dial"));
    }

    [Fact]
    public void PropMappingEasesToZeroAfterTimeAndAMovedPropGetsAlmostOne()
    {
        StartGame();
        // Unhovered, the slider keeps 0.5 for 118 frames, is easing 30 frames later and reaches 0
        // within 40 more.
        Play("drag Slider 0.5 2 6 0", "wait 118");
        Assert.Equal(0.5f, Mapping("Slider"));
        Play("wait 30");
        Assert.InRange(Mapping("Slider"), 0.1f, 0.4f);
        Play("wait 40");
        Assert.Equal(0, Mapping("Slider"));

        Play("drag Slider 0 2.5 6 0");
        Assert.Equal(0.99f, Mapping("Slider"));
    }

    [Fact]
    public void WheelTurnsBackAfterTimeOnlyWhileNotHovered()
    {
        StartGame();
        // While the wheel is hovered, 240 frames leave it at 90.
        Play("hover Wheel", "turn Wheel 0.5 0 90 0", "wait 240");
        Assert.Equal(90, GameObject.Find("Wheel").transform.eulerAngles.y);
        Play("hover", "wait 150");
        Assert.InRange(GameObject.Find("Wheel").transform.eulerAngles.y, 1, 89);
        Assert.Equal(0.5f, Mapping("Wheel"));
        Play("wait 40");
        Assert.Equal(0, GameObject.Find("Wheel").transform.eulerAngles.y);
        Assert.Equal(0, Mapping("Wheel"));
    }
}
