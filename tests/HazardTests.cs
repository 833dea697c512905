using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The hazard levels (build indexes 4..7): lasers, switches, doors, turrets, planets that burn, break, teleport
/// and shoot, meteors, football and the goal arrow.</summary>
public class HazardTests
{
    // Drags in screen px (the jump goes the other way): up from a planet's top, down from a planet's bottom, to the
    // planets left and right of the start, and from the right planet's left side over the start to the left.
    static readonly Vector2 Up = new(0, -200), Down = new(0, 200), Left = new(150, -60), Right = new(-150, -60), Back = new(150, -40);

    static GameObject Player => World.Find("Player");
    static string On => Player.transform.parent?.name;
    static T Get<T>(string name) where T : Component => World.Get<T>(name);
    static string DeathText => Get<TMPro.TextMeshProUGUI>("DeathText").text;
    static bool Open => Get<s_DoorController>("Door").isDoorOpen;
    static bool WallOn => Get<BoxCollider2D>("LaserWall").enabled;

    /// <summary>Hazard level k from the menu, as its play button loads it, after the start zoom.</summary>
    static void Play(int k) => World.PlayLevel(Scenes.LevelCount + k);

    static void Jump(Vector2 drag, float seconds) => World.Jump(drag, seconds);

    static void Fails(CauseOfDeath cause, string text)
    {
        Assert.Equal(cause, s_PlayerDeath.instance.currentCause);
        Host.Seconds(3.5f);
        Assert.Equal(GameState.FailedLevel, s_GameController.gameControllerSingleton.CurrentGameState());
        Assert.Equal(text, DeathText);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ALaserBeamABulletAndAFirePlanetKillWithTheirCausesWhichTheFailedLevelShows()
    {
        Play(1);
        Jump(Left, 1);                                  // through the beam that stands up left of the start
        Fails(CauseOfDeath.Laser, "You died.");         // no death text of its own: the default one

        Play(2);
        var bullet = Get<s_BulletBehavior>("Bullet");
        bullet.SetBulletSettings(300, 5, World.Find("Turret").transform.position, Player.transform);
        Host.Seconds(2.5f);
        Assert.False(bullet.gameObject.activeSelf);
        Fails(CauseOfDeath.Laser, "You died.");

        Play(3);
        Jump(Left, 2);
        Assert.Equal("FirePlanetCore", On);
        Fails(CauseOfDeath.Burn, "You got burned.");
    }

    [Fact]
    public void ASwitchOpensItsDoorAndStopsTheLaserWallForItsRestartTime()
    {
        Play(1);
        Assert.False(Open);
        Assert.True(Get<EdgeCollider2D>("Door").enabled);
        Jump(Up, 1.5f);                                 // through the switch and the wall above it
        Assert.Equal("LandingPlanetCore", On);
        Assert.True(Open);
        Assert.False(Get<EdgeCollider2D>("Door").enabled || Get<LineRenderer>("Door").enabled);
        Assert.False(WallOn || Get<MeshRenderer>("LaserWall").enabled);
        Host.Seconds(2);
        Assert.True(WallOn && Get<MeshRenderer>("LaserWall").enabled);
        Assert.Equal(PlayerState.Grounded, Player.GetComponent<s_PlayerState>().currentState);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheLaserWallKillsAndContinuePutsTheDoorBackAsSavedWhileTheWallKeepsItsOwnTime()
    {
        Play(1);
        Jump(Up, 4);                                    // the door opens; the wall is back
        Jump(Down, 1);                                  // saves the checkpoint (door open) and dies in the wall;
        Assert.Equal(CauseOfDeath.Laser, s_PlayerDeath.instance.currentCause);
        Assert.False(Open);                             // the body falls through the switch: door shut, wall off
        Host.Seconds(2.5f);
        Assert.True(Host.Click("ContinueButton"));
        Host.Frame();
        Assert.Equal("LandingPlanetCore", On);
        Assert.True(Open);
        Assert.True(Get<s_SwitchController>("Switch").isActive);
        Assert.False(WallOn);                           // a checkpoint does not touch the wall
        Host.Seconds(1);
        Assert.True(WallOn);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void OnlyTheSavedCheckpointCountsForADoorAndTheWallIsLeftToItsTimer()
    {
        Play(1);
        Jump(Up, 1.5f);                                 // saves the start's checkpoint (door shut); the landing only sets one
        var checkpoint = Player.GetComponent<s_CheckpointManager>();
        checkpoint.LoadCheckpoint();
        Host.Frame();
        Assert.Equal("StartPlanetCore", On);
        Assert.False(Open);
        Assert.False(Get<s_SwitchController>("Switch").isActive);
        Assert.False(WallOn);
        Host.Seconds(2);
        Assert.True(WallOn);
    }

    [Fact]
    public void ABreakingPlanetBreaksAfterItsTimeAndBlowsThePlayerOff()
    {
        Play(3);
        Jump(Right, 3.5f);
        var planet = Get<s_PlanetExplosion>("BreakingPlanet");
        Assert.Equal("BreakingPlanetCore", On);
        Assert.True(planet.isExploding);
        Host.Seconds(1);
        Assert.True(planet.hasExploded);
        Assert.False(World.Find("BreakingPlanetCore").activeSelf);
        Assert.False(World.Find("BreakingPlanetGravity").activeSelf);
        Assert.All(planet.parts, p => Assert.True(p.rigidBody.velocity.magnitude > 4));
        Assert.Null(On);
        Assert.NotEqual(PlayerState.Grounded, Player.GetComponent<s_PlayerState>().currentState);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ContinuePutsAPlanetBackThatWasCountingDownWhenSavedAndKeepsOneThatHadExplodedBroken()
    {
        Play(3);
        Jump(Right, 1.5f);
        Jump(Back, 3);                                  // saved on the planet while it counted down; burned
        var planet = Get<s_PlanetExplosion>("BreakingPlanet");
        Assert.True(planet.hasExploded);
        Assert.Equal(CauseOfDeath.Burn, s_PlayerDeath.instance.currentCause);
        Host.Seconds(3);
        Host.Click("ContinueButton");
        Host.Frame();
        Assert.Equal("BreakingPlanetCore", On);
        Assert.True(planet.isExploding && !planet.hasExploded);
        Assert.All(planet.parts, p => Assert.Equal(Vector3.zero, p.rigidBody.velocity));
        Host.Seconds(3);
        Assert.True(planet.hasExploded);                // counted down again and blew the player off

        var checkpoint = Get<s_ExplodingPlanetCheckpoint>("BreakingPlanet");
        checkpoint.SetCheckpoint();
        checkpoint.SaveCheckpoint();
        checkpoint.LoadCheckpoint();
        Assert.True(planet.hasExploded);
        Assert.False(World.Find("BreakingPlanetCore").activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AVortexSendsThePlayerToItsTwinAndTheCannonShootsItOutToTheBlackHole()
    {
        Play(3);
        Jump(Up, 0.8f);
        Assert.True(Vector3.Distance(Player.transform.position, World.Find("VortexB").transform.position) < 1.5f);
        Host.Seconds(1);
        Assert.Equal("SpaceCannon", On);
        Assert.Equal(World.Find("SpaceCannon").transform.position, Player.transform.position);

        Assert.True(Host.Click("CannonButton"));
        Host.Frame();
        Assert.Null(On);
        Assert.True(Player.GetComponent<Rigidbody2D>().velocity.y > 5);
        Host.Seconds(5);
        Assert.True(World.Find("LevelPassedPanel").activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheArrowPointsToTheOffScreenBlackHoleAndHidesWhenItIsOnScreen()
    {
        Play(3);
        Transform arrow = World.Find("GoalArrow").transform;
        Vector2 toHole = World.Find("BlackHole").transform.position - arrow.position;
        Assert.True(Get<SpriteRenderer>("GoalArrow").enabled);
        Assert.True(Vector2.Dot(arrow.up, toHole.normalized) > 0.999f);
        Vector2 view = Camera.main.WorldToViewportPoint(arrow.position);
        Assert.Equal(0.45f, Vector2.Distance(view, new Vector2(0.5f, 0.5f)), 2);   // at the screen's edge

        Jump(Up, 1.6f);                                 // in the cannon, the hole is on screen
        Assert.False(Get<SpriteRenderer>("GoalArrow").enabled);
    }

    [Fact]
    public void TheTurretShootsOnlyAtAPlayerItPickedUpInItsTargetAreaAndWithinItsRange()
    {
        Play(2);
        var rockets = Get<s_TurretController>("Turret").bulletScripts;
        Host.Seconds(2);
        Assert.DoesNotContain(rockets, r => r.hasBeenShot);      // out of range on the start planet

        Jump(Right, 2);                                 // lands in the target area
        Assert.Equal("TurretPlanetCore", On);
        Assert.Contains(rockets, r => r.hasBeenShot);

        Jump(Back, 3);                                  // leaves the range
        Assert.Null(Get<s_TurretTargetArea>("TurretTargetArea").currentTarget);
        Host.Seconds(3);
        Assert.DoesNotContain(rockets, r => r.hasBeenShot);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void RocketsBreakTheWallAndThenBlowThePlayerOffItsPlanet()
    {
        Play(2);
        Jump(Right, 5);
        Assert.False(World.Find("BreakableWall").activeSelf);
        Assert.True(World.Logged("Hit player"));
        Assert.Null(On);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void MeteorsFlyAndBreakOnThePlanetsTheyHit()
    {
        Play(4);
        var first = Host.FindAll("StormMeteor(Clone)").Select(m => m.GetComponent<Rigidbody2D>()).ToList();
        Assert.Contains(first, m => !m.gameObject.activeSelf && Vector2.Distance(m.transform.position, new Vector2(-10, 3)) < 1.5f);

        Jump(Up, 3);                                    // the switch launches the rocket into the meteors
        Assert.False(World.Find("Meteor1").activeSelf || World.Find("Meteor2").activeSelf);
        var third = World.Find("Meteor3");
        Assert.False(third.activeSelf);                 // pushed away, it broke on the meteor planet
        Assert.True(Vector2.Distance(third.transform.position, new Vector2(-11, 16)) < 1.5f);
        Assert.True(Get<ParticleSystem>("MeteorDebris").particleCount > 0);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ABallInTheGoalScoresAndComesBackInItsSpawnArea()
    {
        Play(4);
        Assert.Equal(1, Get<s_Planet_Goal>("Goal").goals);
        Assert.Equal("1", Get<UnityEngine.UI.Text>("GoalsText").text);
        Assert.True(Get<ParticleSystem>("GoalParticles").particleCount > 0);
        Assert.True(Vector2.Distance(World.Find("Ball").transform.position, World.Find("BallSpawnArea").transform.position) < 1.5f);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ACheckpointLoadedDuringADeactivatingSwitchsCountdownLeavesTheDoorAndSwitchAsSaved()
    {
        Play(1);
        var sw = Get<s_SwitchController>("Switch");
        sw.deactivates = true;
        Jump(Up, 1.5f);                                 // through the switch: the door opens and its countdown runs
        Assert.True(Open && sw.currentTime > 0);
        Player.GetComponent<s_CheckpointManager>().LoadCheckpoint();
        Host.Seconds(3);                                // past the countdown's end
        Assert.False(Open || sw.isActive);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheTurretDoesNotShootAPlayerThatPassedThroughItsRangeWithoutATargetAndLeftIt()
    {
        Play(2);
        var turret = Get<s_TurretController>("Turret");
        Jump(new Vector2(-200, 0), 2.5f);               // low to the right, under the target area, out of the range
        Assert.True(Vector2.Distance(Player.transform.position, turret.transform.position) > 10);
        turret.SetTarget(Player.transform);             // as a target area does
        Host.Seconds(2);
        Assert.DoesNotContain(turret.bulletScripts, r => r.hasBeenShot);
    }

    [Fact]
    public void TheStormKeepsLaunchingAfterOneOfItsMeteorsIsDestroyed()
    {
        Play(4);
        Object.Destroy(Host.FindAll("StormMeteor(Clone)")[0]);
        Host.Seconds(5);                                // past the destroyed meteor's turn
        var meteors = Host.FindAll("StormMeteor(Clone)");
        var broken = meteors.Select(m => m.transform.position).ToList();
        Host.Seconds(4);                                // each of the others is launched again
        Assert.Empty(meteors.Select(m => m.transform.position).Intersect(broken));
        Assert.Empty(Host.Exceptions);
    }
}
