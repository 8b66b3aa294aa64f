/*
 * Rule tests on the same Game harness. They call game components directly to pin down thresholds,
 * formulas and edge cases that JobTests reaches only through play. Each test seeds PlayerPrefs
 * before Menu, finds components by object name and checks UI text, gameData and the log.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    /// <summary>
    /// Looked up on every access, so each call finds the GameManager present at that moment.
    /// </summary>
    static GameManager Manager => Game.Find<GameManager>("GameManager");

    /// <summary>
    /// CheckRank maps the share of fuse left to a rank: 0.05 gives EXPLOSIVE!!!, 0.1 SPARKLING!!,
    /// 0.2 SUPER!, 0.4 SWEET and 1.5 POP.
    /// </summary>
    [Fact]
    public void TapRanksByTheShareOfFuseLeft()
    {
        using var game = new Game().Menu();
        game.Run("click Canvas/bStart", "wait 2.98");
        RocketManager rocket = Game.Find<RocketManager>("Rocket");
        foreach (var (share, rank) in new[] { (0.05f, "EXPLOSIVE!!!"), (0.1f, "SPARKLING!!"), (0.2f, "SUPER!"), (0.4f, "SWEET"), (1.5f, "POP") })
        {
            rocket.CheckRank(share);
            Assert.Equal(rank, Game.Text("Canvas/iRank/tRank"));
        }
    }

    /// <summary>
    /// A tap and a Space press while paused show no rank. After Continue, a fresh tap at the same
    /// one second of burn ranks SWEET.
    /// </summary>
    [Fact]
    public void TapsWaitWhileThePauseLasts()
    {
        using var game = new Game().Menu();
        game.Run("click Canvas/bStart", "wait 2.98", "wait 1", "key Escape", "tap", "key Space");
        Assert.False(Game.Visible("Canvas/iRank"));
        game.Run("click Canvas/Pause/bContinue", "tap");
        Assert.Equal("SWEET", Game.Text("Canvas/iRank/tRank"));
    }

    /// <summary>
    /// With the bottom can's fuse tuned to 3 s, a tap 2.5 s in leaves 0.5 / 3 ≈ 0.17 of it and
    /// ranks SUPER!. With the default 1.5 s fuse, a tap after 1 s leaves 0.33 and ranks SWEET.
    /// </summary>
    [Fact]
    public void TheFirstCanBurnsTheBottomCansTunedFuseInTheNextRound()
    {
        using var game = new Game().Menu();
        game.Run("click Canvas/bSetting", "click Canvas/dSettingPopup/bModify", "click Modify/bRocketBurning", "type Modify/RocketBurning/f5 3", "click Modify/bClose");
        game.Run("click Canvas/dSettingPopup/bClose");
        game.Run("click Canvas/bStart", "wait 2.98", "wait 2.5", "tap");
        Assert.Equal("SUPER!", Game.Text("Canvas/iRank/tRank"));
    }

    [Fact]
    public void TheTopStopsWhereItWasPredictedAndLands()
    {
        using var game = new Game().Menu();
        game.Run("click Canvas/bStart", "wait 2.98");
        for (int i = 0; i < 5; i++) game.Run("wait 1", "tap");
        // The start height is 5 × 0.718 + 0.08 = 3.67. A predicted y of 50 would give (50 − 3.67)
        // × 16.666666 ≈ 772, so the score must land in 770 to 772.
        float start = 5 * 0.718f + 0.08f, predicted = Game.Find<RocketTop>("RocketTop").PredictDistanceY();
        game.Run("wait 15");
        Assert.InRange(Game.Stage().BestScore, (int)((predicted - start) * 16.666666f) - 2, (int)((predicted - start) * 16.666666f));
        Assert.Equal(0f, GameObject.Find("RocketTop").transform.position.y);
        // After landing, the top rests at y = 0 and exactly one FairyFront has no parent.
        Assert.Single(Object.FindObjectsOfType<FairyFront>(), f => f.transform.parent == null);
    }

    /// <summary>
    /// A score of 1009 pays 100 coins, the tenth rounded down. The reward coin is 200 on stage 0
    /// and 2000 on stage 1. LoadFairy(5) on stage 0 costs 4 coins, and LoadFairy(3) on stage 1
    /// costs 21.
    /// </summary>
    [Fact]
    public void CoinsFromScoresFairiesAndRewardsByStage()
    {
        using var game = new Game();
        PlayerPrefs.SetInt("UpgradeCount0", 4);
        PlayerPrefs.SetInt("PlanetPopulation0", 50);
        game.Menu();
        Manager.SetScore(1009, false);
        Assert.Equal(100, GameManager.gameData.Coin);
        Assert.Equal(200, Manager.GetRewardCoin());
        Manager.LoadFairy(5);
        Assert.Equal(96, GameManager.gameData.Coin);
        game.Run("click Canvas/bChangeStage", "wait 0.5");
        Assert.Equal(2000, Manager.GetRewardCoin());
        Manager.LoadFairy(3);
        Assert.Equal(75, GameManager.gameData.Coin);
    }

    [Fact]
    public void AchievementsUnlockOnTheirConditions()
    {
        using var game = new Game().Menu();
        // The result is discarded, so each check in the loop looks only at what its own SetScore
        // logged.
        game.Log();
        // A bomb at 500 unlocks DEFENSE and 1010 unlocks PRECISE. Scores of 500 and 100 and the
        // first three 900s unlock nothing; the fourth 900 unlocks DELIVER.
        foreach (var (score, bomb, unlocked) in new[] { (500, true, "DEFENSE"), (500, false, null), (1010, false, "PRECISE"), (900, false, null), (100, false, null), (900, false, null), (900, false, null), (900, false, "DELIVER") })
        {
            Manager.SetScore(score, bomb);
            string log = game.Log();
            Assert.Equal(unlocked != null, log.Contains("achievement"));
            if (unlocked != null) Assert.Contains("ACHIEVEMENT_ID_" + unlocked, log);
        }
        // CoinChange takes a delta, so 1000 minus the balance lands on exactly 1000 and logs
        // MONEY.
        Manager.CoinChange(1000 - GameManager.gameData.Coin);
        Assert.Contains("ACHIEVEMENT_ID_MONEY", game.Log());
    }

    [Fact]
    public void IdleRewardIsWholeCoinsOncePerStart()
    {
        using var game = new Game();
        // 5000 s at the 30 an hour seen in IdleReward is 41.67 coins, paid as 41. A second
        // ReturnRewardCoin call pays nothing.
        PlayerPrefs.SetInt("EndedTime", GameManager.GetNowTime() - 5000);
        game.Menu();
        Assert.Equal(41, GameManager.gameData.Coin);
        Manager.ReturnRewardCoin();
        Assert.Equal(41, GameManager.gameData.Coin);
    }

    /// <summary>
    /// Nine residents on stage 0 rank NEWBIE at 10 an hour, and stage 1's 250 residents add 400,
    /// for 410. Init(0, 10) lifts stage 0 to HELPER with a 20 / HOUR popup. Init(0, 3) afterwards
    /// still pays 20 + 400, so the rank does not fall back.
    /// </summary>
    [Fact]
    public void RanksRiseWithThePopulationAndPayBothStages()
    {
        using var game = new Game();
        PlayerPrefs.SetInt("PlanetPopulation0", 9);
        PlayerPrefs.SetInt("PlanetPopulation1", 250);
        PlayerPrefs.SetInt("ArrivedPlanet", 1);
        PlayerPrefs.SetInt("UpgradeCount0", 4);
        game.Menu();
        RankManager ranks = Game.Find<RankManager>("RankManager");
        Assert.Equal("NEWBIE", Game.Text("Canvas/bRank/tRanksName"));
        Assert.Equal(10 + 400, ranks.getCoinPerHour());
        ranks.Init(0, 10);
        Assert.Equal("HELPER", Game.Text("Canvas/bRank/tRanksName"));
        Assert.Equal("20 / HOUR", Game.Text("Canvas/dRankUp/Background/Background/Box/Count"));
        ranks.Init(0, 3);
        Assert.Equal(20 + 400, ranks.getCoinPerHour());
    }

    /// <summary>
    /// With four upgrades, 49 residents keep the stage button locked and 50 unlock it. The button
    /// then switches to stage 1 and back to stage 0, restoring its planet text with the welcome
    /// dialog closed.
    /// </summary>
    [Fact]
    public void StageSwitchesBothWaysOnceStageZeroIsDone()
    {
        using var locked = new Game();
        PlayerPrefs.SetInt("UpgradeCount0", 4);
        PlayerPrefs.SetInt("PlanetPopulation0", 49);
        locked.Menu();
        Assert.True(Game.Visible("Canvas/bChangeStage/Lock"));

        using var game = new Game();
        PlayerPrefs.SetInt("UpgradeCount0", 4);
        PlayerPrefs.SetInt("PlanetPopulation0", 50);
        game.Menu();
        Assert.False(Game.Visible("Canvas/bChangeStage/Lock"));
        game.Run("click Canvas/bChangeStage", "wait 0.5", "click Canvas/dWelcomeNextPlanet/bClose", "click Canvas/bChangeStage", "wait 0.5");
        Assert.Equal(0, GameManager.gameData.Stage);
        Assert.Equal("On Choco\nPlanet", Game.Text("Canvas/tPlanet"));
        Assert.False(Game.Visible("Canvas/dWelcomeNextPlanet"));
    }

    [Fact]
    public void SkinsAreDrawnFromTheUnownedOnly()
    {
        using var game = new Game();
        PlayerPrefs.SetString("Skins", "10000");
        PlayerPrefs.SetInt("Coin", 1500);
        game.Menu();
        Assert.True(GameManager.gameData.Skins[4]);
        // GetSkin returns each of indexes 1, 2 and 3 once at 400 each (1500 − 1200 = 300), saves
        // the owned string, and returns −1 once none is left.
        var drawn = Enumerable.Range(0, 3).Select(i => Manager.GetSkin()).OrderBy(i => i);
        Assert.Equal(new[] { 1, 2, 3 }, drawn);
        Assert.Equal(-1, Manager.GetSkin());
        Assert.Equal(300, GameManager.gameData.Coin);
        Assert.Equal("11111", PlayerPrefs.GetString("Skins"));
        game.Run("click Canvas/bSkinList", "click Canvas/sSkinList/bVending");
        Assert.True(Game.Visible("Canvas/Vending/GetButton/InsideButton/NoCoin"));
        Manager.CoinChange(100);
        game.Run("click Canvas/Vending/bClose", "click Canvas/sSkinList/bVending");
        // With 300 coins the machine shows NoCoin; at 400 it shows Inactive.
        Assert.True(Game.Visible("Canvas/Vending/GetButton/InsideButton/Inactive"));
    }

    [Fact]
    public void RoulettePaysTheSlotWhereTheWheelStops()
    {
        using var game = new Game();
        PlayerPrefs.SetInt("PlayCount", 6);
        PlayerPrefs.SetInt("UpgradeCount0", 4);
        PlayerPrefs.SetInt("UpgradeCount1", 2);
        game.Menu().Run("click Canvas/bRoulette");
        // Upgrade 4 on stage 0 moves to stage 1's tables: 4 + 2 gives the seventh.
        Assert.Equal(new[] { "7K", "3K", "1K", "700" }, Enumerable.Range(0, 4).Select(i => Game.Text("Canvas/Roulette/Point/" + i)));
        // kindAt gives the prize kind for each of the eight 45° slots. The labels 3K and 1K pay
        // 3500 and 1400.
        int[] kindAt = { 2, 3, 0, 3, 2, 3, 1, 3 }, prizes = { 7000, 3500, 1400, 700 };
        for (int spin = 0; spin < 8; spin++)
        {
            // A rewarded free spin before each pass lets all eight spins run without waiting out
            // the timer.
            Game.Find<Roulette>("Canvas/Roulette").RewardedFreeSpin();
            game.Run("swipe 100", "wait 3.5");
            // The slot is the pointer's z angle in 45° steps, rounded, mod 8, so 360° folds to
            // slot 0. For example, 134° gives round(2.98) = 3, kind 3, which pays 700.
            int slot = (int)System.Math.Round(GameObject.Find("Canvas/Roulette/Point").transform.rotation.eulerAngles.z / 45) % 8;
            int coins = GameManager.gameData.Coin;
            game.Run("click Canvas/Roulette/bCollectButton", "click Canvas/bRoulette");
            Assert.Equal(prizes[kindAt[slot]], GameManager.gameData.Coin - coins);
        }
    }

    [Fact]
    public void RouletteCountdownText()
    {
        using var game = new Game();
        PlayerPrefs.SetInt("PlayCount", 6);
        game.Menu();
        // The clock may tick a second between setting the time and opening the wheel.
        foreach (var (left, text, later) in new[] { (3605, "1H 0M 5S", "1H 0M 4S"), (65, "1M 5S", "1M 4S"), (5, "5S", "4S") })
        {
            // Sets RouletteTime so that `left` seconds of FreeTime remain. 3605 prints as 1H 0M
            // 5S, and leading zero hours and minutes are dropped.
            PlayerPrefs.SetInt("RouletteTime", GameManager.GetNowTime() - Roulette.FreeTime + left);
            game.Run("click Canvas/bRoulette");
            Assert.Contains(Game.Text("Canvas/Roulette/InactiveSpin/tTimer"), new[] { text, later });
            game.Run("click Canvas/Roulette/bClose");
        }
    }

    [Fact]
    public void ThePlanetShowsAtMostTwentyFairies()
    {
        using var game = new Game();
        PlayerPrefs.SetInt("PlanetPopulation0", 30);
        game.Menu();
        Transform planet = GameObject.Find("NextPlanet").transform;
        // Thirty residents show only 20 active FairyFront children, and Init(5) shows five.
        Assert.Equal(20, planet.Cast<Transform>().Count(t => t.gameObject.activeSelf && t.GetComponent<FairyFront>() != null));
        Game.Find<PlanetAddFairies>("NextPlanet").Init(5);
        Assert.Equal(5, planet.Cast<Transform>().Count(t => t.gameObject.activeSelf && t.GetComponent<FairyFront>() != null));
    }

    [Fact]
    public void TheLoadingClipIsSilentWhenNoSoundIsSaved()
    {
        using var game = new Game();
        PlayerPrefs.SetInt("NoSound", 1);
        game.Run("wait 1");
        // At 1 s the sounds line lacks the loading clip, unlike in JobTests.Start.
        Assert.DoesNotContain("Sounds/Loading", game.Screen());
    }
}
