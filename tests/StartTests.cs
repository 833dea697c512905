/*
 * Each test boots the game with World into a fresh temporary save folder, advances frames with
 * Host, then checks the active scene, log lines, UI state and PlayerData.current. Passing the
 * returned folder back to World.Boot restarts the same player, which is how the tests check that
 * intro, mute, cheat and currency state persist. The last two tests build PlayerData directly,
 * without booting, to check clamping and level lookup on their own.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The start: intro once, saved progress, options, cheats, and the player's save data.</summary>
public class StartTests
{
    [Fact]
    public void NewPlayerSeesTheIntroOnceThenTheMenuStays()
    {
        // A new folder means a new player, so the intro scene must load exactly once; 50 frames
        // run before the test checks that play has moved on to MainMenu.
        string save = World.Boot();
        Host.Frames(50);
        Assert.Equal(1, World.Count("[scene IntroScene loaded]"));
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);

        // Rebooting with the same folder is a returning player, so the log must show no intro
        // load.
        World.Boot(save);
        Assert.False(World.Logged("[scene IntroScene loaded]"));
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void OptionsTogglesMuteAndTheStateSurvivesARestart()
    {
        string save = World.Boot();
        Host.SetToggle("SoundToggle", true);
        Host.SetToggle("MusicToggle", true);
        Assert.True(s_SoundScript.instance.sourceSFX.mute);
        Assert.True(s_SoundScript.instance.sourceMusic.mute);

        // After the restart, both mutes come back from the save; switching music back on must
        // update both the audio source and PlayerData.
        World.Boot(save);
        Assert.True(World.Get<Toggle>("SoundToggle").isOn);
        Assert.True(s_SoundScript.instance.sourceMusic.mute);
        Host.SetToggle("MusicToggle", false);
        Assert.False(s_SoundScript.instance.sourceMusic.mute);
        Assert.False(PlayerData.current.GetMusicMuteState());
    }

    [Fact]
    public void CheatWindowOpensAfterThreePressesAndMoneyCheatPaysOnlyWhileCheatsAreOn()
    {
        string save = World.Boot();
        // Three clicks leave the debug window closed; only the fourth opens it.
        for (int i = 0; i < 3; i++) Host.Click("CheatButton");
        Assert.False(World.Find("DebugWindow").activeSelf);
        Host.Click("CheatButton");
        Assert.True(World.Find("DebugWindow").activeSelf);

        // MoneyCheat pays nothing while CheatToggle is off; once the toggle is on, one press gives
        // 1000 scrap and 100 premium.
        Host.Click("MoneyCheat");
        Assert.Equal(0, PlayerData.current.GetCurrentScrapAmount());
        Host.Click("CheatToggle");
        Host.Click("MoneyCheat");
        Assert.Equal(1000, PlayerData.current.GetCurrentScrapAmount());
        Assert.Equal(100, PlayerData.current.GetCurrentPremiumCurrencyAmount());

        // Quitting and starting again keeps the progress and the cheat settings.
        World.Boot(save);
        Assert.Equal(1000, PlayerData.current.GetCurrentScrapAmount());
        // CheatToggle reloads as on; turning it off makes a further MoneyCheat press leave scrap
        // at 1000.
        Host.Click("CheatButton");
        Assert.True(World.Get<Toggle>("CheatToggle").isOn);
        Host.Click("CheatToggle");
        Host.Click("MoneyCheat");
        Assert.Equal(1000, PlayerData.current.GetCurrentScrapAmount());
    }

    [Fact]
    public void SaveDataManagerStringRoundTripsThePlayersData()
    {
        World.Boot();
        // A new player's progress, with nothing saved before, has no playing time yet.
        Assert.True(SaveDataManager.FromString(SaveDataManager.LoadFromDisk().ToString()).TotalPlayingTime.TotalHours < 1);
        // Each value set here is checked after the round trip, so none can pass by default.
        var data = PlayerData.current;
        data.AddScrapPoints(321);
        data.AddPremiumCurrency(7);
        data.SetHighestLevelPassed(2);
        data.SetEquippedSkinName("skin_b");
        data.AddLevel(new Level(2, "Level2", new Task[3]));
        data.ReturnLevelByID(2).SetBestJumpCount(4);
        string saved = new SaveDataManager().ToString();

        // A blank PlayerData makes sure the checked values can only come from the merged string.
        PlayerData.current = new PlayerData();
        new SaveDataManager().MergeWith(SaveDataManager.FromString(saved));
        Assert.Equal(321, PlayerData.current.GetCurrentScrapAmount());
        Assert.Equal(7, PlayerData.current.GetCurrentPremiumCurrencyAmount());
        Assert.Equal(2, PlayerData.current.GetHighestLevelPassed());
        Assert.Equal("skin_b", PlayerData.current.GetEquippedSkinName());
        Assert.Equal(4, PlayerData.current.ReturnLevelByBuildName("Level2").GetBestJumpCount());
    }

    [Fact]
    public void AmountsNeverGoBelowZeroAndEnergyStopsAtItsCap()
    {
        var data = new PlayerData();
        data.AddScrapPoints(5);
        // Removing 9 from 5 leaves 0, not -4; the other removals start from zero or overshoot and
        // must also end at 0.
        data.RemoveScrapPoints(9);
        data.RemovePremiumCurrency(1);
        data.UseJetpackCharge();
        data.UseOrbitToolCharge();
        data.RemoveEnergy(data.energyAmount + 3);
        Assert.Equal(0, data.GetCurrentScrapAmount());
        Assert.Equal(0, data.GetCurrentPremiumCurrencyAmount());
        Assert.Equal(0, data.jetpackAmount);
        Assert.Equal(0, data.ghookAmount);
        Assert.Equal(0, data.energyAmount);

        // Giving max+10 energy stops at the max.
        data.GiveEnergy(data.GetMaxEnergy() + 10);
        Assert.Equal(data.GetMaxEnergy(), data.energyAmount);
    }

    [Fact]
    public void LevelsAreFoundByIdAndSceneName()
    {
        var data = new PlayerData();
        data.AddLevel(new Level(3, "Level3", new Task[3]));
        // Both lookups must return the same instance; an unknown id or name gives null.
        Assert.Same(data.ReturnLevelByID(3), data.ReturnLevelByBuildName("Level3"));
        Assert.Null(data.ReturnLevelByID(2));
        Assert.Null(data.ReturnLevelByBuildName("Level2"));
    }
}
