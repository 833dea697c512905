using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Power-ups: charges from the shop, the level's power-up menu, the jetpack and orbit tool in flight, their
/// tutorials, and the premium double scrap and scrap magnet.</summary>
public class PowerUpTests
{
    static s_GameController Game => s_GameController.gameControllerSingleton;
    static GameObject Player => World.Find("Player");
    static Rigidbody2D Body => Player.GetComponent<Rigidbody2D>();
    static s_PowerUp_OrbitTool Orbit => Player.GetComponentInChildren<s_PowerUp_OrbitTool>();
    static string Chosen => Player.GetComponentInChildren<s_PlayerAction_PowerUps>().chosenPowerUp.name;
    static int Used => Analytics.events.Count(e => e.Item1 == "PowerUpUsed");
    static BasicAchievement Achi(string key) => AchievementManager.GetAchievement(key);

    static void Play(int n)
    {
        Game.currentLevelID = n;
        Game.allowStartZoom = true;
        Game.ChangeGameState(GameState.PreparingGame);
        SceneManager.LoadScene(n);
        Host.Seconds(3);
    }

    /// <summary>Level n for a player who has done the level's tutorial events (the jump and zoom tutorials).</summary>
    static void PlayAfterItsTutorialEvents(int n)
    {
        Play(n);
        foreach (s_TutorialEvent t in Object.FindObjectsOfType(typeof(s_TutorialEvent))) t.SetEventAsCompleted();
        Time.timeScale = 1;                                 // a tutorial under way had stopped the game
        Play(n);
    }

    /// <summary>Level 1 for a player who has done its tutorials, with charges of both, the given one equipped in the
    /// level's power-up menu.</summary>
    static void PlayEquipped(string toggle)
    {
        World.BootToMenu();
        PlayerData.current.AddJetpackCharges(2);
        PlayerData.current.AddOrbitToolCharges(2);
        PlayAfterItsTutorialEvents(1);
        Assert.True(Host.SetToggle("PowerUpButton", true));
        Assert.True(Host.SetToggle(toggle, true));
        Host.SetToggle("PowerUpButton", false);
    }

    /// <summary>A jump up-right from the start planet into the space between the planets.</summary>
    static void JumpIntoSpace()
    {
        Device.Drag(540, 900, 475, 787);
        Host.Seconds(1.2f);
        Assert.Equal(PlayerState.InSpace, Player.GetComponent<s_PlayerState>().currentState);
    }

    static Vector2 OnScreen(string name) => Camera.main.WorldToScreenPoint(World.Find(name).transform.position);
    static void Tap(Vector2 p) => Device.Tap(p.x, p.y);

    [Fact]
    public void ChargesFromTheShopsChestShowInTheLevelMenuAndTheEquippedOneStaysTheLevelsPowerUp()
    {
        World.BootToMenu();
        PlayerData.current.UnlockJetpack();
        PlayerData.current.AddScrapPoints(1000);
        Assert.True(Host.Click("ShopButton"));
        Host.Frames(2);
        Assert.True(Host.Click("BuyChest"));
        Host.Frames(40);
        Assert.True(Host.Click("GiftChest"));
        int charges = PlayerData.current.jetpackAmount;
        Assert.InRange(charges, 4, 6);                      // the first gift is the large one
        Assert.Equal(600 + int.Parse(World.Get<TMPro.TextMeshProUGUI>("ScrapGift").text), PlayerData.current.GetCurrentScrapAmount());

        Play(1);
        Assert.Equal("EmptyPowerUp", Chosen);
        Assert.False(World.Find("PowerUpMenu").activeSelf);
        Assert.True(Host.SetToggle("PowerUpButton", true));
        Assert.Equal(charges.ToString(), World.Get<TMPro.TextMeshProUGUI>("PowerUpJetpackAmount").text);
        Assert.False(Host.SetToggle("OrbitToolToggle", true));   // no orbit tool charges
        Assert.True(Host.SetToggle("JetpackToggle", true));
        Assert.Equal("Jetpack", Chosen);
        Assert.True(PlayerData.current.jetpackEquipped);

        Play(1);
        Assert.Equal("Jetpack", Chosen);                    // restored from the save at the level's start
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>A tap on the screen where the world point at offset from the player shows.</summary>
    static void TapAt(Vector2 offset) => Tap(Camera.main.WorldToScreenPoint(Player.transform.position + (Vector3)offset));
    static bool Pushed(Vector2 toward) => Vector2.Dot(toward.normalized, Body.velocity.normalized) > 0.99f && Mathf.Abs(Body.velocity.magnitude - 6) < 0.3f;

    [Fact]
    public void AJetpackTapPushesTowardTheTapAndSpendsOneChargeAfterItsCooldown()
    {
        PlayEquipped("JetpackToggle");
        JumpIntoSpace();
        TapAt(new Vector2(0, 3));
        Assert.True(Pushed(new Vector2(0, 1)));
        Assert.Equal(1, PlayerData.current.jetpackAmount);
        Assert.Equal(1, Used);
        Assert.True(World.Find("PowerUpJetpackCooldown").activeSelf);

        TapAt(new Vector2(0, -3));                            // within its 1.5 s cooldown: nothing
        Assert.Equal(1, PlayerData.current.jetpackAmount);
        Host.Seconds(1.5f);
        Assert.Equal(Vector3.zero, World.Find("JetpackBurst").transform.localPosition);   // back on the player
        TapAt(new Vector2(0, -3));
        Assert.True(Pushed(new Vector2(0, -1)));
        Assert.Equal(0, PlayerData.current.jetpackAmount);
        Host.Seconds(1.5f);
        TapAt(new Vector2(0, 3));                              // no charges left: nothing, and none below zero
        Assert.Equal(0, PlayerData.current.jetpackAmount);
        Assert.Equal(2, Used);
        Assert.Equal(2, Achi("pup_use_10").CurrentProgress);   // the power-up achievement counts the uses
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheOrbitToolHooksATappedPlanetAndTheNextTapReleasesItIntoItsCooldown()
    {
        PlayEquipped("OrbitToolToggle");
        Device.Drag(540, 900, 600, 770);                    // up-left, around the oxygen planet
        Host.Seconds(0.5f);
        Device.Tap(900, 700);                               // empty space: nothing hooked, nothing spent
        Assert.False(Orbit.hooked);
        Assert.Equal(2, PlayerData.current.ghookAmount);

        Tap(OnScreen("OxygenPlanetCore"));
        Assert.True(Orbit.hooked);
        Assert.Equal("OxygenPlanetCore", Orbit.hookJoint.connectedBody.name);
        Assert.False(Player.GetComponent<s_OxygenMeter>().changeOxygen);
        Assert.Equal(1, PlayerData.current.ghookAmount);
        Assert.Equal(1, Used);

        Device.Tap(900, 700);
        Assert.False(Orbit.hooked);
        Assert.True(Player.GetComponent<s_OxygenMeter>().changeOxygen);
        Tap(OnScreen("OxygenPlanetCore"));                  // within its 1.5 s cooldown: nothing
        Assert.False(Orbit.hooked);
        Assert.Equal(1, PlayerData.current.ghookAmount);
        Host.Seconds(1.5f);
        Tap(OnScreen("OxygenPlanetCore"));
        Assert.True(Orbit.hooked);
        Assert.Equal(0, PlayerData.current.ghookAmount);
        Assert.Equal(2, Achi("pup_use_10").CurrentProgress);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void WhileHookedAHitOnAnotherObjectThanTheLastTurnsThePlayerBackAtItsOrbitSpeed()
    {
        PlayEquipped("OrbitToolToggle");
        foreach (string name in new[] { "RockA", "RockB" })
        {
            Device.Drag(540, 900, 600, 770);
            Host.Seconds(0.5f);
            Tap(OnScreen("OxygenPlanetCore"));
            Assert.True(Orbit.hooked);
            var rock = new GameObject(name);                // an object where the hooked player flies
            rock.transform.position = Player.transform.position;
            rock.AddComponent<CircleCollider2D>().radius = 0.2f;
            Vector2 before = Body.velocity;
            Host.Frame();
            Assert.True(Vector2.Dot(before.normalized, Body.velocity.normalized) < -0.99f);
            Assert.True(Mathf.Abs(Body.velocity.magnitude - before.magnitude) < 0.3f);
            rock.transform.position += new Vector3(100, 0, 0);
            Host.Seconds(2);                                // back on the start planet, past the cooldown
        }
        Assert.Equal(0, PlayerData.current.ghookAmount);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void NoPowerUpWorksOnAPlanetBeforeTheFirstJumpOrWhileTheUITurnsThemOff()
    {
        PlayEquipped("JetpackToggle");
        Device.Tap(900, 700);                               // standing on the start planet
        Player.GetComponent<s_PlayerState>().ChangePlayerState(PlayerState.InSpace);
        Device.Tap(900, 700);                               // off the planet, but no jump yet
        Assert.Equal(Vector2.zero, Body.velocity);
        Player.GetComponent<s_PlayerState>().ChangePlayerState(PlayerState.Grounded);

        JumpIntoSpace();
        World.Get<s_GameUIController>("GameUI").ToggleRayCastBlock(false);
        Device.Tap(900, 700);
        Device.Tap(980, 100);                               // on the power-up button
        World.Get<s_GameUIController>("GameUI").ToggleRayCastBlock(true);
        Assert.Equal(2, PlayerData.current.jetpackAmount);
        Assert.Equal(0, Used);
        Device.Tap(900, 700);
        Assert.Equal(1, PlayerData.current.jetpackAmount);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void PassingTheJetpackTutorialLevelUnlocksTheJetpack()
    {
        World.BootToMenu();
        Play(Scenes.JetpackTutorialLevel);
        Assert.False(World.Find("PowerUpButton").activeSelf);
        Assert.Equal("Inf", World.Get<TMPro.TextMeshProUGUI>("TutorialPowerUpJetpackAmount").text);
        Assert.False(World.Get<Toggle>("TutorialOrbitToolToggle").interactable);
        Assert.True(Host.SetToggle("TutorialJetpackToggle", true));
        Assert.False(World.Find("JetpackTutorialDarkScreen").activeInHierarchy);
        Assert.True(World.Find("JetpackTutorialJumpTarget").activeSelf);

        Device.Drag(540, 900, 540, 790);                    // straight up to the marker: the game stops there
        Host.Seconds(1);
        Assert.Equal(0, Time.timeScale);
        Assert.True(World.Find("JetpackTutorialTargetArea").activeInHierarchy);
        Device.Tap(880, 1330);                              // the tap continues and flies to the black hole
        Assert.Equal(1, Time.timeScale);
        Host.Seconds(6);
        Assert.Equal(GameState.PassedLevel, Game.CurrentGameState());
        Assert.True(PlayerData.current.IsJetpackUnlocked());
        Assert.False(Achi("pup_unlock_jetpack").IsLocked);
        Assert.False(PlayerData.current.IsOrbitToolUnlocked());
        Assert.Equal(0, PlayerData.current.jetpackAmount);     // infinite charges: none spent, none counted
        Assert.Equal(0, Achi("pup_use_10").CurrentProgress);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheOrbitToolTutorialHooksAPlanetReleasesItOnATapAndUnlocksTheOrbitTool()
    {
        World.BootToMenu();
        PlayAfterItsTutorialEvents(Scenes.OrbitToolTutorialLevel);
        Assert.True(Host.SetToggle("TutorialOrbitToolToggle", true));
        Device.Drag(540, 900, 540, 790);
        Host.Seconds(1);
        Assert.Equal("Tap a planet to hook it!", World.Get<Text>("OrbitToolTutorialTargetText").text);
        Tap(OnScreen("OxygenPlanetCore"));
        Assert.True(Orbit.hooked);
        Host.Seconds(1);                                    // the second area: the game stops again
        Assert.Equal(0, Time.timeScale);
        Assert.True(World.Find("DisableOrbitToolButton").activeInHierarchy);
        Assert.Equal("Tap anywhere to deactivate orbittool", World.Get<Text>("OrbitToolTutorialTargetText").text);
        Device.Tap(540, 1200);
        Assert.False(Orbit.hooked);
        Host.Seconds(2);
        Device.Drag(540, 900, 427, 835);                    // from the oxygen planet to the black hole
        Host.Seconds(5);
        Assert.Equal(GameState.PassedLevel, Game.CurrentGameState());
        Assert.True(PlayerData.current.IsOrbitToolUnlocked());
        Assert.False(Achi("pup_unlock_orbit").IsLocked);
        Assert.Empty(Host.Exceptions);
    }

    static int ScrapLeft => Object.FindObjectsOfType(typeof(s_scrapController)).Length;

    [Fact]
    public void DoubleScrapAndTheMagnetRunUntilTheirSavedEndTimesAcrossARestartAndAFailKeepsTheScrap()
    {
        foreach (bool doubled in new[] { true, false })
        {
            string save = World.Boot();                     // a new player: the level's scrap has not been collected
            var end = System.DateTime.UtcNow.AddMinutes(10);
            var past = System.DateTime.UtcNow.AddMinutes(-1);
            PlayerData.current.ChangePremiumDoubleScrapEndTime(doubled ? end : past);
            PlayerData.current.ChangePremiumScrapMagnetEndTime(doubled ? past : end);
            SaveLoadData.Save();
            World.Boot(save);                               // the app is started again
            PlayAfterItsTutorialEvents(1);
            // The magnet has pulled in the piece beside the start planet while the player stood there.
            Assert.Equal(doubled ? 9 : 8, ScrapLeft);
            Assert.Equal(!doubled, World.Get<CircleCollider2D>("ScrapMagnet").enabled);

            var counter = World.Get<s_ScrapCounter>("GameUI");
            int before = counter.scrapCollected;
            var piece = new GameObject("TestScrap") { tag = "Scrap" };  // a piece worth 10 under the player
            piece.transform.position = Player.transform.position;
            piece.AddComponent<CircleCollider2D>().isTrigger = true;
            piece.AddComponent<s_scrapController>().scrapValue = 10;
            Host.Seconds(0.1f);
            Assert.Equal(before + (doubled ? 20 : 10), counter.scrapCollected);

            int banked = PlayerData.current.GetCurrentScrapAmount() + counter.scrapCollected;
            s_PlayerDeath.instance.KillPlayer(CauseOfDeath.Boundary);
            Host.Seconds(3.5f);                             // a fail banks the level's scrap
            Assert.Equal(banked, PlayerData.current.GetCurrentScrapAmount());
        }
        Assert.Empty(Host.Exceptions);
    }
}
