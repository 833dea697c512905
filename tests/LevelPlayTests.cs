/*
 * Plays levels 1 and 2 with simulated touches and checks the results. Hold puts a finger at the
 * screen's middle and slides it over eleven frames. Jump lifts the finger and lets the game run.
 * The tests then read the planet the player is parented to, the player's state, oxygen, the level
 * timer and the saved bests. Most tests end by asserting that the host logged no exceptions.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Playing a level: jump, fly, land, oxygen, pass at the black hole, fail, continue, retry, back to the map.</summary>
public class LevelPlayTests
{
    // Drags in screen px that the level's layout answers (the jump goes the other way).
    static readonly Vector2 ToBarren = new(-92, -92), ToOxygen = new(113, -113), ToBlackHole = new(-113, -65),
        StartToBlackHole = new(-65, -113), StartOut = new(113, -65), BarrenOut = new(100, -173);

    static s_GameController Game => s_GameController.gameControllerSingleton;
    static GameObject Player => World.Find("Player");
    /// <summary>
    /// The name of the player's transform parent, which is the planet core it stands on, or null
    /// while the player has no parent.
    /// </summary>
    static string On => Player.transform.parent?.name;
    static float Oxygen => Player.GetComponent<s_OxygenMeter>().currentOxygenAmount;
    static string Text(string name) => World.Get<TMPro.TextMeshProUGUI>(name).text;

    /// <summary>Goes to level n as the map's play button does, and waits out the start zoom.</summary>
    static void Play(int n) => World.PlayLevel(n);

    /// <summary>A finger down in the screen's middle, moved by drag as Device.Drag moves it, not lifted.</summary>
    static void Hold(Vector2 drag)
    {
        // Adding to Host.Touches puts a finger down, overwriting index 0 moves it, and clearing
        // the list lifts it.
        Host.Touches.Add(new Vector2(540, 900));
        for (int i = 0; i <= 10; i++)
        {
            // i runs from 0 to 10, so the finger moves in tenths and ends at the full drag; for
            // ToBarren (-92, -92), frame 5 sits at (494, 854).
            Host.Touches[0] = new Vector2(540, 900) + drag * (i / 10f);
            Host.Frame();
        }
    }

    static void Jump(Vector2 drag, float seconds = 2.5f)
    {
        Hold(drag);
        // Lifting the finger is what releases the jump that the hold has been charging.
        Host.Touches.Clear();
        Host.Seconds(seconds);
    }

    [Fact]
    public void ADragChargesAndTheReleaseFliesToAnotherPlanetWhileOxygenDrainsAndRefills()
    {
        Play(1);
        var trajectory = Player.GetComponentInChildren<s_PlayerTrajectory>();
        Hold(ToBarren);
        // With the finger still down the jump is only charging, and the trajectory preview is
        // visible.
        Assert.True(Player.GetComponent<s_PlayerAction_Jump>().gatheringJumpPower);
        Assert.True(trajectory.balls[5].activeSelf);

        // One frame after the release the player is already flying and the preview is hidden.
        Host.Touches.Clear();
        Host.Frame();
        Assert.Equal(PlayerState.Flying, Player.GetComponent<s_PlayerState>().currentState);
        Assert.False(trajectory.balls[5].activeSelf);
        Host.Seconds(2);
        Assert.Equal(PlayerState.Grounded, Player.GetComponent<s_PlayerState>().currentState);
        Assert.Equal("BarrenPlanetCore", On);
        float landed = Oxygen;
        Host.Seconds(2);                                // the barren planet gives no oxygen
        // The oxygen at landing is already below the 30 that the oxygen planet refills to, and two
        // more seconds on the barren planet take more than 1.5 off it.
        Assert.True(Oxygen < landed - 1.5f && landed < 30);

        Jump(ToOxygen, 4);
        Assert.Equal("OxygenPlanetCore", On);
        Assert.Equal(30f, Oxygen);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ADragThatMeetsABlockEndsTheLineAtTheStopPoint()
    {
        Play(1);
        // GetPositions fills only as many points as the array holds, so this reads the preview's
        // first 50.
        var line = new Vector3[50];
        Hold(ToBarren);
        Player.GetComponentInChildren<LineRenderer>().GetPositions(line);
        // A tiny TrajectoryBlock on the gravity layer is put on the path's 11th point (index 10).
        var block = new GameObject("Block") { tag = "TrajectoryBlock", layer = Scenes.GravityLayer };
        block.transform.position = line[10];
        block.AddComponent<CircleCollider2D>().radius = 0.1f;
        // A 1 px nudge changes the drag so the preview is drawn again with the block present; its
        // last point then lies at the block.
        Host.Touches[0] += new Vector2(1, 0);           // drawn again: the path stops at the block
        Host.Frame();
        Player.GetComponentInChildren<LineRenderer>().GetPositions(line);
        Assert.True(Vector3.Distance(block.transform.position, line[49]) < 0.7f);
    }

    [Fact]
    public void ReachingTheBlackHolePassesKeepingTheBestsAndTheMapOpensTheNextPlanet()
    {
        Play(1);
        Jump(ToBarren);
        Jump(ToOxygen);
        // Three jumps pass the level, so the best jump count and the LevelJumps text become 3, and
        // the best time equals the timer's reading.
        Jump(ToBlackHole, 5);

        Assert.True(World.Find("LevelPassedPanel").activeSelf);
        Assert.Equal(1, PlayerData.current.GetHighestLevelPassed());
        Level level = PlayerData.current.ReturnLevelByID(1);
        Assert.Equal(3, level.GetBestJumpCount());
        Assert.Equal(World.Get<s_LevelTimer>("GameUI").GetTime(), level.GetBestTime());
        Assert.Equal("3", Text("LevelJumps"));

        // After the map button and three seconds, the map's marker for the next planet reports
        // itself unlocked.
        Host.Click("MapButton");
        Host.Seconds(3);
        Assert.True(World.Get<s_MenuLevelPlanet>("Level 2").isUnlocked);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void LeavingTheBoundaryFailsWithItsDeathTextAndContinueGoesBackToTheLastCheckpoint()
    {
        Play(1);
        Jump(ToBarren);
        // The local position is relative to the planet, so the comparison after continue holds
        // wherever the planet sits.
        Vector3 onBarren = Player.transform.localPosition;
        Jump(BarrenOut, 6);
        Assert.Equal(GameState.FailedLevel, Game.CurrentGameState());
        Assert.Equal("You drifted off into deep space.", Text("DeathText"));

        // Continue restores the barren planet's checkpoint at the same spot. The timer resumes
        // rather than restarting: after a 2.5 s jump it reads more than 2 s past its resumed
        // value.
        Host.Click("ContinueButton");
        Host.Frames(2);
        Assert.False(World.Find("LevelFailedPanel").activeSelf);
        Assert.Equal("BarrenPlanetCore", On);
        Assert.Equal(onBarren, Player.transform.localPosition);
        float resumed = World.Get<s_LevelTimer>("GameUI").GetTime();
        Jump(ToOxygen);
        Assert.Equal("OxygenPlanetCore", On);
        Assert.True(World.Get<s_LevelTimer>("GameUI").GetTime() > resumed + 2);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ACountdownLevelThatFailsForAnotherReasonStaysFailed()
    {
        Play(1);
        // A second s_LevelTimer is added to GameUI with the time text; its timeToPlay is the
        // countdown the test watches.
        var countdown = World.Find("GameUI").AddComponent<s_LevelTimer>();
        countdown.timeText = World.Get<TMPro.TextMeshProUGUI>("TimeText");
        // Drifting off the boundary fails the level, and one second later it is still failed, not
        // passed.
        Jump(StartOut, 6);
        Host.Seconds(1);
        Assert.Equal(GameState.FailedLevel, Game.CurrentGameState());
        Assert.False(World.Find("LevelPassedPanel").activeSelf);
        float left = countdown.timeToPlay;
        Host.Click("ContinueButton");
        Host.Seconds(1);
        Assert.True(countdown.timeToPlay < left);       // the countdown goes on after a continue
    }

    [Fact]
    public void RunningOutOfOxygenFailsContinueSkipsACheckpointNotSavedAndRetryStartsOver()
    {
        Play(2);
        Jump(ToBarren);                                 // set on the barren planet; only a jump from it saves it
        // Forty seconds on the barren planet, which gives no oxygen, use up all of it.
        Host.Seconds(40);
        Assert.Equal("You ran out of oxygen.", Text("DeathText"));

        // Continue falls back to the start planet with oxygen full again at 30.
        Host.Click("ContinueButton");
        Host.Frames(2);
        Assert.Equal("StartPlanetCore", On);
        Assert.Equal(30f, Oxygen);

        // Drifting off fails again; Retry reloads Level2 with the jump count at 0 and the game
        // back in PreparingGame.
        Jump(StartOut, 6);
        Host.Click("RetryButton");
        Host.Frames(2);
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        Assert.Equal(0, Game.jumpCount);
        Assert.Equal(GameState.PreparingGame, Game.CurrentGameState());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AJumpNeedsEnoughPowerAndItsSpeedAndDirectionAreClamped()
    {
        Play(1);
        var jump = Player.GetComponent<s_PlayerAction_Jump>();
        Jump(new Vector2(-40, -40), 0.5f);              // 57 px: a speed under 2.5
        // A jump that is too weak is not counted.
        Assert.Equal(0, jump.jumpCount);

        // (-300, 300) is about 424 px, which gives a jumpSpeed over 9. jumpSpeedClamped caps it at
        // 9, and the direction into the planet is turned to (1, 0).
        Jump(new Vector2(-300, 300), 0.1f);             // into the planet, and too strong
        Assert.Equal(1, jump.jumpCount);
        Assert.True(jump.jumpSpeed > 9);
        Assert.Equal(9, jump.jumpSpeedClamped);
        Assert.Equal(new Vector2(1, 0), jump.jumpDirNormalized);   // along the surface
    }

    [Fact]
    public void TheBestTimeAndJumpCountOnlyImprove()
    {
        Play(1);
        Level level = PlayerData.current.ReturnLevelByID(1);
        // Bests of 1 s and 1 jump come first. A one-jump pass ties the count and takes longer than
        // 1 s, so neither best changes and no new-best badge shows.
        level.SetBestTime(1f);
        level.SetBestJumpCount(1);
        Jump(StartToBlackHole, 6);
        Assert.Equal(1f, level.GetBestTime());
        Assert.Equal(1, level.GetBestJumpCount());      // a tie keeps the old best
        Assert.False(World.Find("JumpNewBest").activeSelf);

        Host.Click("RetryButton");
        Host.Seconds(3);
        // After a retry, worse bests of 999 s and 5 jumps are replaced by this run's time and
        // single jump, and both badges show.
        level.SetBestTime(999f);
        level.SetBestJumpCount(5);
        Jump(StartToBlackHole, 6);
        Assert.Equal(World.Get<s_LevelTimer>("GameUI").GetTime(), level.GetBestTime());
        Assert.Equal(1, level.GetBestJumpCount());
        Assert.True(World.Find("TimeNewBest").activeSelf && World.Find("JumpNewBest").activeSelf);
        Assert.Empty(Host.Exceptions);
    }
}
