/*
 * End-to-end xUnit tests that drive the game through the Game harness. Each test builds a Game in
 * a using block and sometimes seeds PlayerPrefs before the first Menu call. It then feeds text
 * commands such as click, wait, tap, key, swipe, type, quit, pause and resume through Run. The
 * checks read the Screen dump, the Log, object visibility, statics like GameManager.gameData and
 * the files written under Data. Where a test needs a second setup, it builds another Game in the
 * same method and reads the same statics again.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class JobTests
{
    /// <summary>
    /// Checks the first seconds after launch. At 1 s the loading clip is in the sounds line. By 2.5
    /// s, which is the two waits added, the menu shows best 0, zero coins, an upgrade price of 100
    /// and the how-to-play dialog with its close button. The loading image and the idle reward
    /// dialog are hidden by then.
    /// </summary>
    [Fact]
    public void Start()
    {
        using var game = new Game();
        game.Run("wait 1");
        Assert.Contains("sounds: Sounds/Loading", game.Screen());
        game.Run("wait 1.5");
        string screen = game.Screen();
        Assert.Contains("Canvas/tBestScore: Best 0", screen);
        Assert.Contains("Canvas/Coins/tCoin: 0", screen);
        Assert.Contains("Canvas/bUpgrade/PriceBox/Price: 100", screen);
        Assert.Contains("[button] Canvas/dHowToPlay/bClose", screen);
        Assert.False(Game.Visible("Canvas/LoadingImage"));
        Assert.False(Game.Visible("Canvas/dReturnRewardCoin"));
    }

    /// <summary>
    /// Plays one round from the menu with five taps a second apart, then lets the top land. Coins
    /// are the score divided by ten in integer division, so a score of 1234 would give 123. The
    /// best score, the saved BestScore0 and the screen must all agree, and PlayCount becomes 1.
    /// </summary>
    [Fact]
    public void RoundToTheGround()
    {
        using var game = new Game().Menu();
        game.Run("click Canvas/bStart", "wait 1");
        // The countdown reads 2 one second after Start. The next three seconds of waiting plus one
        // second of burn put the first tap in the SWEET band, the same timing RuleTests gets with
        // 2.98 s plus 1 s.
        Assert.Contains("Canvas/CountDown/Text: 2", game.Screen());
        game.Run("wait 2", "wait 1", "tap");
        Assert.Contains("Canvas/iRank/tRank: SWEET", game.Screen());
        for (int i = 1; i < 5; i++) game.Run("wait 1", "tap");
        // Fifteen seconds is long enough for the top to stop and land; RuleTests checks its y is 0
        // after the same wait.
        game.Run("wait 15");
        int score = Game.Stage().BestScore;
        // The upper bound 6000 is the f1StageScore default that TuningPanel reads, so this short
        // round stays below the planet score.
        Assert.InRange(score, 1, 6000);
        string screen = game.Screen();
        Assert.Contains("Canvas/tScore: " + score, screen);
        Assert.Contains("Canvas/Coins/tCoin: " + score / 10, screen);
        Assert.Contains("Canvas/tBestScore: Best " + score, screen);
        Assert.Contains("[button] Canvas/bReset", screen);
        // The reward-coin button is absent after the first round.
        Assert.DoesNotContain("bRewardCoin", screen);
        Assert.Equal(score, PlayerPrefs.GetInt("BestScore0"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayCount"));
        // Run returns the Game, so resets and short flights chain. Two more rounds make three in
        // this Game, and only then does the reward-coin button appear.
        game.Run("click Canvas/bReset").FlyShort(5).Run("click Canvas/bReset").FlyShort(5);
        screen = game.Screen();
        Assert.Contains("[button] Canvas/bRewardCoin", screen);
        Assert.Contains("Canvas/tGameFinished: BACK ON THE GROUND", screen);
    }

    /// <summary>
    /// Seeds four upgrades and a best score of 99999, flies with Fly(9) and waits a minute. The
    /// landing logs the touchdown achievement, shows the welcome text and takes the planet
    /// population from 0 to 1.
    /// </summary>
    [Fact]
    public void RoundToThePlanet()
    {
        using var game = new Game();
        PlayerPrefs.SetInt("UpgradeCount0", 4);
        PlayerPrefs.SetInt("BestScore0", 99999);
        game.Menu().Fly(9).Run("wait 60");
        Assert.Contains("ACHIEVEMENT_ID_TOUCHDOWN", game.Log());
        Assert.Contains("Canvas/tGameFinished: WELCOME TO THE PLANET!", game.Screen());
        Assert.Equal(1, Game.Stage().PlanetPopulation);
    }

    /// <summary>
    /// Starting and waiting 5 s with no tap blows the rocket up, with the bomb and fail sounds,
    /// five times in a row. The best score stays 0, and after 3 s more the coin label matches
    /// gameData.Coin.
    /// </summary>
    [Fact]
    public void Explosion()
    {
        using var game = new Game().Menu();
        for (int i = 0; i < 5; i++)
        {
            game.Run("click Canvas/bStart", "wait 5");
            // The extreme achievement must appear on the fifth explosion only (i == 4), not on the
            // four before it.
            Assert.Equal(i == 4, game.Log().Contains("ACHIEVEMENT_ID_EXTREME"));
            string screen = game.Screen();
            Assert.Contains("Canvas/tGameFinished: BOOM! THE ROCKET BLEW UP", screen);
            Assert.Contains("Sounds/BombEffect, Sounds/FailBG", screen);
            game.Run("click Canvas/bReset");
        }
        Assert.Equal(0, Game.Stage().BestScore);
        game.Run("wait 3");
        Assert.Equal(GameManager.gameData.Coin.ToString(), Game.Text("Canvas/Coins/tCoin"));
    }

    /// <summary>
    /// A reset right after a round shows no ad, rebuilds the five cans and brings back the start
    /// button. After 120 s idle, the next reset logs an interstitial. The reset right after that
    /// one shows none again.
    /// </summary>
    [Fact]
    public void Restart()
    {
        using var game = new Game().Menu();
        // The Log call's result is discarded, so the following check only looks at what the reset
        // logs.
        game.FlyShort(5).Log();
        game.Run("click Canvas/bReset");
        Assert.DoesNotContain("shown", game.Log());
        // Five cans with no upgrades; Upgrade expects six after one.
        Assert.Equal(5, Object.FindObjectsOfType<RocketPart>().Length);
        string screen = game.Screen();
        Assert.Contains("[button] Canvas/bStart", screen);
        Assert.DoesNotContain("bReset", screen);
        game.Run("wait 120").FlyShort(5).Log();
        game.Run("click Canvas/bReset");
        Assert.Contains("[Ads] interstitial", game.Log());
        game.FlyShort(5).Run("click Canvas/bReset");
        Assert.DoesNotContain("shown", game.Log());
    }

    /// <summary>
    /// With 150 coins the first upgrade costs 100 and leaves 50. It adds a sixth can and a fifth
    /// active tower piece, and raises the next price to 250. The remaining 50 can't pay that, so
    /// the button becomes non-interactable.
    /// </summary>
    [Fact]
    public void Upgrade()
    {
        using var game = new Game();
        PlayerPrefs.SetInt("Coin", 150);
        game.Menu().Run("click Canvas/bUpgrade");
        Assert.Equal(1, Game.Stage().UpgradeCount);
        Assert.Equal("50", Game.Text("Canvas/Coins/tCoin"));
        Assert.Equal(6, Object.FindObjectsOfType<RocketPart>().Length);
        // Counts only active direct children of LunchTower whose names start with Tower, leaving
        // TowerTop out of the count.
        Assert.Equal(5, GameObject.Find("LunchTower").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf && t.name.StartsWith("Tower") && t.name != "TowerTop"));
        Assert.Contains("[button] Canvas/bUpgrade (not interactable)", game.Screen());
        Assert.Equal("250", Game.Text("Canvas/bUpgrade/PriceBox/Price"));

        // A second game starting from upgrade 12 with a million coins: one more upgrade reaches 13
        // and hides the upgrade button rather than disabling it.
        using var last = new Game();
        PlayerPrefs.SetInt("Coin", 1000000);
        PlayerPrefs.SetInt("UpgradeCount0", 12);
        last.Menu().Run("click Canvas/bUpgrade");
        Assert.Equal(13, Game.Stage().UpgradeCount);
        Assert.False(Game.Visible("Canvas/bUpgrade"));
    }

    /// <summary>
    /// Escape during flight pauses with timeScale 0 and shows the pause panel. Escape again or
    /// Continue restores timeScale 1. Escape on the menu after a reset opens the quit dialog, and
    /// OK sets StandIn.HasQuit.
    /// </summary>
    [Fact]
    public void PauseAndQuit()
    {
        using var game = new Game().Menu();
        game.Run("click Canvas/bStart", "wait 3.5", "key Escape");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Game.Visible("Canvas/Pause"));
        game.Run("key Escape");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Game.Visible("Canvas/Pause"));
        game.Run("key Escape", "click Canvas/Pause/bContinue");
        Assert.Equal(1, Time.timeScale);
        game.Run("wait 5", "click Canvas/bReset", "key Escape", "click Canvas/dQuit/bOK");
        Assert.True(StandIn.HasQuit);
        // Reads PlayerPrefs.json from the data folder, not PlayerPrefs, so it checks that the quit
        // wrote the count to disk.
        Assert.Contains("\"PlayCount\":1", File.ReadAllText(Path.Combine(game.Data, "PlayerPrefs.json")));
    }

    /// <summary>
    /// Seeds a finished first planet with 9 residents and 1250 coins. The fairy help dialog shows,
    /// and adding a fairy costs one coin (1249) and makes two loaded. After landing, 9 residents
    /// plus the 2 loaded fairies give 11. The reset then shows the HELPER rank-up popup at 20 an
    /// hour, and the rank list names HELPER first.
    /// </summary>
    [Fact]
    public void FairiesAndRanks()
    {
        using var game = new Game();
        PlayerPrefs.SetInt("UpgradeCount0", 4);
        PlayerPrefs.SetInt("ArrivedPlanet", 1);
        PlayerPrefs.SetInt("Coin", 1250);
        PlayerPrefs.SetInt("PlanetPopulation0", 9);
        PlayerPrefs.SetInt("BestScore0", 99999);
        game.Menu();
        Assert.True(Game.Visible("Canvas/dExplainFairy"));
        game.Run("click Canvas/dExplainFairy/bClose", "click Canvas/bAddFairy");
        Assert.Equal(2, Game.Stage().LoadedFairies);
        Assert.Equal(1249, GameManager.gameData.Coin);
        Assert.Contains("[button] Canvas/bUpgrade (not interactable)", game.Screen());
        Assert.Equal("2", Game.Text("Canvas/iLoadedFairies/tLoadedFairiesCount"));
        // Only one FairySide object exists, although two fairies are loaded.
        Assert.Single(Object.FindObjectsOfType<FairySide>());
        game.Fly(9).Run("wait 60");
        Assert.Equal(11, Game.Stage().PlanetPopulation);
        game.Run("click Canvas/bReset");
        Assert.Equal("20 / HOUR", Game.Text("Canvas/dRankUp/Background/Background/Box/Count"));
        Assert.Equal("HELPER", Game.Text("Canvas/bRank/tRanksName"));
        Assert.False(Game.Visible("Canvas/dExplainFairy"));
        game.Run("click Canvas/dRankUp/bClose", "click Canvas/bRank");
        Assert.Equal("HELPER", Game.Text("Canvas/sRankList/Background/Background/List/Viewport/Content/RankNo1/tRanksName"));

        // The landing that meets the last threshold shows the top rank's popup too.
        using var king = new Game();
        PlayerPrefs.SetInt("UpgradeCount0", 4);
        PlayerPrefs.SetInt("ShowedFairyHelp", 1);
        PlayerPrefs.SetInt("PlanetPopulation0", 198);
        PlayerPrefs.SetInt("LoadedFairies0", 2);
        // The landing adds the two loaded fairies to 198 residents, making 200, and the reset
        // shows the CANDY KING popup.
        king.Menu().Fly(9).Run("wait 60", "click Canvas/bReset");
        Assert.Equal("CANDY KING", Game.Text("Canvas/dRankUp/Background/Background/bRank/tRanksName"));
    }

    /// <summary>
    /// An EndedTime two hours back pays 60 coins on reaching the menu, which is 30 an hour, and
    /// shows the amount in the return dialog. An EndedTime an hour in the future pays nothing and
    /// keeps the dialog hidden.
    /// </summary>
    [Fact]
    public void IdleReward()
    {
        using var game = new Game();
        PlayerPrefs.SetInt("EndedTime", GameManager.GetNowTime() - 7200);
        game.Menu();
        Assert.Equal("60", Game.Text("Canvas/dReturnRewardCoin/Background/Background/Box/Count"));
        Assert.Equal(60, GameManager.gameData.Coin);

        using var clockBack = new Game();
        PlayerPrefs.SetInt("EndedTime", GameManager.GetNowTime() + 3600);
        clockBack.Menu();
        Assert.False(Game.Visible("Canvas/dReturnRewardCoin"));
    }

    /// <summary>
    /// The change-stage button shows different dialogs depending on the seeded data. With no
    /// upgrades it shows the can count, 5 at the start. With four upgrades and 10 residents it
    /// shows the elf count. With four upgrades and 50 residents it switches to stage 1. That stage
    /// brings its own best score, its upgrade price of 20000, its background and planet material,
    /// and its equipped skin.
    /// </summary>
    [Fact]
    public void ChangePlanet()
    {
        using var game = new Game().Menu();
        game.Run("click Canvas/bChangeStage");
        Assert.Equal("YOU HAVE 5 CANS", Game.Text("Canvas/dNextPlanetCans/Background/BottomContentText"));

        using var elves = new Game();
        PlayerPrefs.SetInt("UpgradeCount0", 4);
        PlayerPrefs.SetInt("PlanetPopulation0", 10);
        elves.Menu().Run("click Canvas/bChangeStage");
        Assert.Equal("10", Game.Text("Canvas/dNextPlanetElves/Background/Background/Count"));

        using var open = new Game();
        PlayerPrefs.SetInt("UpgradeCount0", 4);
        PlayerPrefs.SetInt("PlanetPopulation0", 50);
        PlayerPrefs.SetInt("BestScore1", 777);
        // The Skins string holds one digit per skin index. EquippedSkin1 picks index 1, which the
        // lists here name Can_T_Cola.
        PlayerPrefs.SetString("Skins", "11001");
        PlayerPrefs.SetInt("EquippedSkin1", 1);
        open.Menu().Run("click Canvas/bChangeStage", "wait 0.5");
        Assert.Equal(1, GameManager.gameData.Stage);
        string screen = open.Screen();
        Assert.Contains("Canvas/tPlanet: On Candy Planet", screen);
        Assert.Contains("Canvas/tBestScore: Best 777", screen);
        Assert.Contains("Canvas/bUpgrade/PriceBox/Price: 20000", screen);
        Assert.Contains("[button] Canvas/dWelcomeNextPlanet/bClose", screen);
        // Either stage02 background may be the active one, so both are accepted.
        Assert.True(Game.Visible("stage/stage02/bg1") || Game.Visible("stage/stage02/bg2"));
        Assert.Equal("Materials/Planet1", Game.Find<MeshRenderer>("NextPlanet/Planet").material.name);
        open.Run("click Canvas/dWelcomeNextPlanet/bClose", "click Canvas/bSkinList");
        // Exactly one row in the skin list carries the UI/select sprite, the equipped Can_T_Cola.
        Assert.Equal(new[] { "Can_T_Cola" }, GameObject.Find("Canvas/sSkinList/Viewport/Content").transform.Cast<Transform>().Where(row => row.GetComponent<Image>().sprite?.name == "UI/select").Select(row => row.name));
        // quit, Start and Menu relaunch on the same saved data. The stage 1 planet material and
        // the inactive grandchild of NextPlanet/Planet must still be there after the relaunch.
        open.Run("quit");
        open.Start();
        open.Menu();
        Assert.Equal("Materials/Planet1", Game.Find<MeshRenderer>("NextPlanet/Planet").material.name);
        Assert.False(GameObject.Find("NextPlanet/Planet").transform.GetChild(0).GetChild(0).gameObject.activeSelf);
    }

    /// <summary>
    /// Owns skins 0, 1 and 4. Opening the skin list hides the upgrade and stage buttons. Picking
    /// Can_T_Cola reskins every can and the top, marks its row and saves EquippedSkin0 as 1.
    /// Picking Can_T_Random leaves the five cans showing both Can_T_Basic and Can_T_Cola and no
    /// other material. Start closes the list and brings back its button.
    /// </summary>
    [Fact]
    public void Skins()
    {
        using var game = new Game();
        PlayerPrefs.SetString("Skins", "11001");
        game.Menu().Run("click Canvas/bSkinList");
        string screen = game.Screen();
        Assert.DoesNotContain("bUpgrade", screen);
        Assert.DoesNotContain("bChangeStage", screen);
        game.Run("click Canvas/sSkinList/Viewport/Content/Can_T_Cola");
        Assert.All(Object.FindObjectsOfType<RocketPart>(), p => Assert.Equal("Skins/Can_T_Cola", p.GetComponent<MeshRenderer>().material.name));
        Assert.Equal("Skins/Can_T_Cola", Game.Find<MeshRenderer>("RocketTop").material.name);
        Assert.Equal("UI/select", Game.Find<Image>("Canvas/sSkinList/Viewport/Content/Can_T_Cola").sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("EquippedSkin0"));
        game.Run("click Canvas/sSkinList/Viewport/Content/Can_T_Random");
        Assert.Equal("UI/select", Game.Find<Image>("Canvas/sSkinList/Viewport/Content/Can_T_Random").sprite.name);
        Assert.Equal(new[] { "Skins/Can_T_Basic", "Skins/Can_T_Cola" }, Object.FindObjectsOfType<RocketPart>().Select(p => p.GetComponent<MeshRenderer>().material.name).Distinct().OrderBy(n => n));
        game.Run("click Canvas/bStart");
        Assert.False(Game.Visible("Canvas/sSkinList"));
        Assert.True(Game.Visible("Canvas/bSkinList"));
    }

    [Fact]
    public void Vending()
    {
        using var game = new Game();
        PlayerPrefs.SetString("Skins", "10001");
        PlayerPrefs.SetInt("Coin", 300);
        game.Menu().Run("click Canvas/bSkinList", "click Canvas/sSkinList/bVending");
        // With 300 coins the machine offers no get button.
        Assert.DoesNotContain("[button] Canvas/Vending/GetButton", game.Screen());
        game.Run("click Canvas/Vending/bClose");
        GameManager manager = Game.Find<GameManager>("GameManager");
        // CoinChange takes a delta: 300 plus 900 gives 1200, enough for three draws at 400,
        // leaving 800, 400 and then 0.
        manager.CoinChange(900);
        // The three skins left fill three of the strip's four slots, so one sits in slot 0 or 1.
        for (int draws = 1; draws <= 3; draws++)
        {
            // Owned flags are copied before each draw; the single index that differs afterwards is
            // the drawn skin.
            bool[] owned = (bool[])GameManager.gameData.Skins.Clone();
            game.Run("click Canvas/sSkinList/bVending", "click Canvas/Vending/GetButton/InsideButton/Active", "wait 4");
            Assert.Equal(1200 - 400 * draws, GameManager.gameData.Coin);
            int drawn = Enumerable.Range(0, owned.Length).Single(s => GameManager.gameData.Skins[s] != owned[s]);
            Transform strip = GameObject.Find("Canvas/Vending/Display/Skins/RollingBox").transform;
            // The centred can is the one whose local x plus the strip's own x is closest to zero.
            Transform centre = strip.Cast<Transform>().OrderBy(can => Mathf.Abs(strip.localPosition.x + can.localPosition.x)).First();
            Assert.Equal(manager.GetSkinList()[drawn], centre.name);
            // Two more seconds close the machine and equip the drawn skin.
            game.Run("wait 2");
            Assert.Equal(drawn, Game.Stage().EquippedSkin);
            Assert.False(Game.Visible("Canvas/Vending"));
        }
        // After the three draws every skin is owned, and the style achievement is logged.
        Assert.Contains("ACHIEVEMENT_ID_STYLE", game.Log());
    }

    /// <summary>
    /// PlayCount 6 highlights the wheel button. The first spin pays 1000, 500, 200 or 100 and
    /// closes the wheel. Reopening shows a four-hour countdown, or one second less if the clock
    /// ticked. The bonus spin then pays a base prize times 10, 5, 3 or 2; for example, 200 × 3 =
    /// 600.
    /// </summary>
    [Fact]
    public void Roulette()
    {
        using var game = new Game();
        PlayerPrefs.SetInt("PlayCount", 6);
        game.Menu();
        Assert.True(Game.Visible("Canvas/bRoulette/Highlight"));
        game.Run("click Canvas/bRoulette", "swipe 100", "wait 4");
        int prize = GameManager.gameData.Coin;
        game.Run("click Canvas/Roulette/bCollectButton");
        prize = GameManager.gameData.Coin - prize;
        Assert.Contains(prize, new[] { 1000, 500, 200, 100 });
        Assert.False(Game.Visible("Canvas/Roulette"));

        game.Run("click Canvas/bRoulette");
        Assert.Contains(Game.Text("Canvas/Roulette/InactiveSpin/tTimer"), new[] { "4H 0M 0S", "3H 59M 59S" });
        game.Run("click Canvas/Roulette/InactiveSpin", "wait 0.1", "swipe -100", "wait 4", "click Canvas/Roulette/bBonusSpin", "wait 0.1");
        int coins = GameManager.gameData.Coin;
        Assert.True(Game.Visible("Canvas/Roulette/ActiveSpin"));
        game.Run("swipe 100", "wait 4", "click Canvas/Roulette/bCollectButton");
        Assert.Contains(GameManager.gameData.Coin - coins, from c in new[] { 1000, 500, 200, 100 } from m in new[] { 10, 5, 3, 2 } select c * m);
    }

    [Fact]
    public void RewardAd()
    {
        // After erase data reloads the scenes, one reward is paid, to the new scene.
        using var game = new Game().Menu();
        // Menu is called again after the erase, on the reloaded scene.
        game.Run("click Canvas/bSetting", "click Canvas/dSettingPopup/bEraseData").Menu();
        // Two rounds after the erase and a third before the reward tap, matching the third-round
        // appearance of the reward button in RoundToTheGround.
        game.Run("click Canvas/bStart", "wait 5", "click Canvas/bReset", "wait 2", "click Canvas/bStart", "wait 5", "click Canvas/bReset", "wait 2");
        game.Run("click Canvas/bStart", "wait 5");
        int coins = GameManager.gameData.Coin;
        game.Run("click Canvas/bRewardCoin", "wait 0.1");
        // The reward is 10 coins, and coins rise by exactly 10, so it is paid once.
        Assert.Equal("10 SUGAR RESEIVED!", Game.Text("Canvas/dGetRewardCoins/Background/ContentText"));
        Assert.Equal(coins + 10, GameManager.gameData.Coin);

        using var failing = new Game();
        // With ad loads failing and PlayCount0 at 2, the first round of this Game brings the
        // reward button. Tapping it shows the loading-failed dialog with the loading overlay
        // hidden.
        MobileAds.FailLoads = true;
        PlayerPrefs.SetInt("PlayCount0", 2);
        failing.Menu().Run("click Canvas/bStart", "wait 5", "click Canvas/bRewardCoin", "wait 0.1");
        Assert.True(Game.Visible("Canvas/dLoadingFailed"));
        Assert.False(Game.Visible("Canvas/LoadingAD"));
    }

    /// <summary>
    /// Mute changes its icon tint and empties the sounds line. Rate opens a URL. No-ads without a
    /// store ends in PaymentDeclined, and restore logs a failure, so NoAD stays false. After a
    /// processed purchase, quitting saves NoAD and NoSound as 1.
    /// </summary>
    [Fact]
    public void SettingsAndPurchase()
    {
        using var game = new Game().Menu();
        game.Run("click Canvas/bSetting").Screen();
        game.Run("click Canvas/dSettingPopup/bMute");
        Assert.Equal(0.957f, Game.Find<Image>("Canvas/dSettingPopup/bMute/Image").color.r);
        Assert.Contains("sounds: \n", game.Run("click Canvas/dSettingPopup/bClose").Screen());
        game.Run("click Canvas/bSetting", "click Canvas/dSettingPopup/bRate", "click Canvas/dSettingPopup/bNoAD", "wait 0.1", "click Canvas/dSettingPopup/bRestore");
        string log = game.Log();
        Assert.Contains("OpenURL https://", log);
        Assert.Contains("RestorePurchases FAIL", log);
        Assert.Equal("PaymentDeclined", Game.Text("Canvas/log"));
        Assert.False(GameManager.gameData.GameData.NoAD);

        // ProcessPurchase is called on the first InAppPurchase found with a built no_advertisement
        // product. This hides the banner and, after reopening settings, removes the no-ads button.
        Object.FindObjectsOfType<IAP.InAppPurchase>()[0].ProcessPurchase(new PurchaseEventArgs(new Product("no_advertisement", ProductType.NonConsumable)));
        Assert.Contains("[Ads] banner hidden", game.Log());
        game.Run("click Canvas/dSettingPopup/bClose", "click Canvas/bSetting");
        Assert.False(Game.Visible("Canvas/dSettingPopup/bNoAD"));
        game.Run("quit");
        Assert.Equal(1, PlayerPrefs.GetInt("NoAD"));
        Assert.Equal(1, PlayerPrefs.GetInt("NoSound"));
    }

    /// <summary>
    /// After one short round, the leaderboard button posts the best score to stage 1's board, and
    /// the achievements button logs the DID entry.
    /// </summary>
    [Fact]
    public void LeaderboardsAndAchievements()
    {
        using var game = new Game().Menu();
        game.FlyShort(5).Run("click Canvas/bReset", "click Canvas/bSetting", "click Canvas/dSettingPopup/bLeaderboard", "click Canvas/dSettingPopup/bAchievement");
        string log = game.Log();
        Assert.Contains("leaderboards: LEADERBOARD_ID_STAGE_1 " + Game.Stage().BestScore, log);
        Assert.Contains("achievements: ACHIEVEMENT_ID_DID", log);
    }

    [Fact]
    public void CloudSave()
    {
        using var game = new Game();
        PlayerPrefs.SetInt("Coin", 500);
        game.Menu().Run("quit");
        // Quit leaves the save in the cloud folder with a .played file beside it.
        string saved = Path.Combine(game.Data, "cloud", "SodaPOPSavedFile");
        GameManager.UserData data = JsonUtility.FromJson<GameManager.UserData>(File.ReadAllText(saved));
        Assert.Equal(500, data.Coin);
        // The played time is the 2.5 s of this run, not the time of day.
        Assert.InRange(double.Parse(File.ReadAllText(saved + ".played"), CultureInfo.InvariantCulture), 2.5, 3);

        // The local data was saved an hour ago: a saved game from two hours ago loses, one from half an hour ago wins.
        data.Coin = 4321;
        foreach (var (ago, coins) in new[] { (7200, "500"), (1800, "4321") })
        {
            data.SavedTime = GameManager.GetNowTime() - ago;
            File.WriteAllText(saved, JsonUtility.ToJson(data));
            game.Start();
            PlayerPrefs.SetInt("SavedTime", GameManager.GetNowTime() - 3600);
            game.Menu();
            // The coin label reads 500 where the local copy is kept and 4321 where the cloud copy
            // is loaded.
            Assert.Equal(coins, Game.Text("Canvas/Coins/tCoin"));
        }
    }

    /// <summary>
    /// Pausing schedules three notifications at 2, 5 and 29 hours, each with one of the two titles.
    /// Resuming empties the list, and quitting schedules three again.
    /// </summary>
    [Fact]
    public void Notifications()
    {
        using var game = new Game().Menu();
        game.Run("pause");
        Assert.Equal(new[] { 2.0, 5, 29 }, NotificationManager.Scheduled.Select(n => n.Delay.TotalHours));
        Assert.All(NotificationManager.Scheduled, n => Assert.Contains(n.Title, new[] { "THE ROCKET IS READY", "THE ELVES MISS YOU" }));
        game.Run("resume");
        Assert.Empty(NotificationManager.Scheduled);
        game.Run("quit");
        Assert.Equal(3, NotificationManager.Scheduled.Count);
    }

    /// <summary>
    /// The tuning panel replaces the Canvas in the screen dump and shows defaults such as
    /// f1StageScore 6000, f5 1.5 and f6 0 as disabled. Typing 100 into f1StageScore and closing
    /// sets ScoreToPlanet[0] and writes modify.json. The value survives a relaunch, and Reset
    /// deletes the file and quits.
    /// </summary>
    [Fact]
    public void TuningPanel()
    {
        using var game = new Game().Menu();
        game.Run("click Canvas/bSetting", "click Canvas/dSettingPopup/bModify");
        string screen = game.Screen();
        Assert.DoesNotContain("Canvas/", screen);
        Assert.Contains("Modify/Game/f1StageScore = 6000", screen);
        game.Run("click Modify/bRocketBurning");
        screen = game.Screen();
        Assert.Contains("Modify/RocketBurning/f5 = 1.5\n", screen);
        Assert.Contains("Modify/RocketBurning/f6 = 0 (disabled)", screen);
        game.Run("click Modify/bGame", "type Modify/Game/f1StageScore 100", "click Modify/bClose");
        Assert.True(Game.Visible("Canvas"));
        Assert.Equal(100, PlayingManager.ScoreToPlanet[0]);
        Assert.True(File.Exists(Path.Combine(game.Data, "modify.json")));
        game.Run("click Canvas/bSetting", "click Canvas/dSettingPopup/bModify");
        Assert.True(Game.Visible("Modify"));

        game.Run("quit");
        game.Start();
        game.Menu();
        Assert.Equal(100, PlayingManager.ScoreToPlanet[0]);
        game.Run("click Canvas/bSetting", "click Canvas/dSettingPopup/bModify");
        Assert.Equal("100", Game.Find<InputField>("Modify/Game/f1StageScore").text);
        game.Run("click Modify/bReset");
        Assert.False(File.Exists(Path.Combine(game.Data, "modify.json")));
        Assert.True(StandIn.HasQuit);
    }

    /// <summary>
    /// The test-coin button adds 100000000, turning 500 into 100000500. Erase data zeroes the coins
    /// and shows how-to-play again after 2.5 s.
    /// </summary>
    [Fact]
    public void DebugTools()
    {
        using var game = new Game();
        PlayerPrefs.SetInt("Coin", 500);
        PlayerPrefs.SetInt("PlayCount0", 3);
        game.Menu().Run("click Canvas/bSetting", "click Canvas/dSettingPopup/bTestCoin");
        Assert.Equal(100000500, GameManager.gameData.Coin);
        game.Run("click Canvas/dSettingPopup/bEraseData", "wait 2.5");
        Assert.Equal("0", Game.Text("Canvas/Coins/tCoin"));
        Assert.True(Game.Visible("Canvas/dHowToPlay"));
        game.Run("click Canvas/bSetting", "click Canvas/dSettingPopup/bNoAD");
        // Read right after the tap, the label shows BuyNoAD; SettingsAndPurchase waits 0.1 s and
        // then sees PaymentDeclined.
        Assert.Equal("BuyNoAD", Game.Text("Canvas/log"));
    }
}
