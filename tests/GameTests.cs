/*
 * Plays the whole game end to end: each test clears the saved preferences, builds the scene
 * through Engine and feeds it typed commands (tap, key, set, wait) through Program.Run. It then
 * checks the GameManager's screen, popup, coins and fields, the saved preferences, and the lines
 * the stubs print to the console. The constructor points PlayerPrefs at a test file and sends
 * Console output into a StringWriter, so ads, leaderboards and links can be found as text.
 * Parallel runs are turned off, because the console, the environment variables and the preferences
 * are shared by the whole process and would mix between tests.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game as the host starts it, from empty saved preferences, with typed commands.
public class GameTests
{
    /// <summary>
    /// Gathers every Debug.Log of the stubs, from the constructor on; tests search it for lines
    /// such as leaderboard, ad or URL output.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    /// <summary>
    /// Set by launch; a rebuild of the scene leaves the old reference comparing equal to null, so
    /// tests fetch it again with FindObjectOfType.
    /// </summary>
    GameManager gm;

    public GameTests()
    {
        // Set before DeleteAll, as PlayerPrefs reads the file path on each access; Save then
        // writes an empty file, so a later load from disk also finds no keys.
        Environment.SetEnvironmentVariable("PLAYERPREFS", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-prefs.txt"));
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        // Redirected after the reset, so the log holds only what the test's own run prints.
        Console.SetOut(log);
    }

    // The tutorial runs on the first launch only, so most tests play from the second.
    void launch(int times = 2)
    {
        // Each pass builds the scene anew on the same preferences; the first test shows
        // launchsessions rising by one per pass.
        for (int i = 0; i < times; i++)
        {
            Engine.Launch(Scene.Build);
            Engine.Run(1);
        }
        // Fetched after the last pass, since each launch replaces the earlier scene's objects.
        gm = UnityEngine.Object.FindObjectOfType<GameManager>();
    }

    /// <summary>
    /// Program.Run reads commands such as "tap Object.method arg", "key F", "set Object.field
    /// value" and "wait 0.5".
    /// </summary>
    void run(params string[] commands)
    {
        foreach (string c in commands)
            Program.Run(c);
    }

    /// <summary>
    /// Name of the panel the UI shows now, such as MainMenu, LevelSelect, ArcadeGame or GameOver.
    /// </summary>
    string screen => gm.ui.current_panel.name;
    /// <summary>
    /// A popup counts only while its object is active, so a closed popup still held in
    /// current_popup reads as none.
    /// </summary>
    string popup => gm.ui.current_popup != null && gm.ui.current_popup.activeSelf ? gm.ui.current_popup.name : "none";

    // Runs frames until done, tapping a flip every 1.3 s when flipping; false when time runs out.
    bool play(Func<bool> done, bool flipping = true, float seconds = 120)
    {
        // With the stub's 60 frames a second, 78 frames are 1.3 s; 120 s gives 7199 frames and 92
        // taps. done is checked before each frame, so a condition already true returns at once.
        for (int f = 1; f < seconds * 60; f++)
        {
            if (done()) return true;
            if (flipping && f % 78 == 0) run("tap Hero.tryingtiflip");
            Engine.Frame();
        }
        return false;
    }

    // Every trap of the level is shown and the hero runs on, unflipping, into one of them.
    void hittrap()
    {
        // The -1 here, against the 1000 that startlevel sets, lets a trap stop the hero; play then
        // waits, without flipping, until it no longer moves.
        gm.hero.godmode = -1;
        while (gm.spawner.freetraps.Count > 0) gm.spawner.spawntrap();
        Assert.True(play(() => !gm.hero.moving, false));
        // Lets the game move on to the screen that follows the hit, GameOver or ReviveOffer,
        // before the test looks.
        Engine.Run(2);
    }

    void startlevel(int id)
    {
        // The level id follows the method name as the tap's argument.
        run("tap GameManager.LoadArcadeLevel " + id, "wait 1");
        gm.hero.godmode = 1000;
    }

    [Fact]
    public void LaunchShowsTheMenuWithTheHeroRunningAndCollectingCoins()
    {
        Engine.Launch(Scene.Build);
        gm = UnityEngine.Object.FindObjectOfType<GameManager>();
        // Right after the build the game is in its splash phase; half a run later the menu shows
        // with the fade fully clear.
        Assert.True(gm.isGamePhase(GameManager.Phase.SPLASH));
        Engine.Run(0.5f);
        Assert.Equal("MainMenu", screen);
        Assert.Equal(0, gm.fade.color.a);
        Assert.NotNull(GameObject.Find("MenuCircle(Clone)"));
        Assert.True(play(() => gm.hero.path != null && gm.hero.path.name == "PathBlue", false, 10));
        // The menu hero collects coins on its own, without any tap, two within 30 s.
        Assert.True(play(() => gm.coins == 2, false, 30));
        Assert.Equal("2", gm.ui.main_menu_screen_coin_panel.counter.text);
        Assert.Equal(1, PlayerPrefs.GetInt("launchsessions"));
        // One launch only, so this is the first session: launchsessions is 1 and the tutorial
        // exists.
        Assert.NotNull(GameObject.Find("Tutorial"));
        // With no WWW_SERVER set, the log names DEFAULT as the source of the external properties.
        Assert.Contains("Data was successfully downloaded from DEFAULT", log.ToString());

        // A second launch on the same preferences counts 2 sessions and builds no TutorialCanvas.
        launch(1);
        Assert.Equal(2, PlayerPrefs.GetInt("launchsessions"));
        Assert.Null(GameObject.Find("TutorialCanvas"));
    }

    [Fact]
    public void LevelSelectShowsSavedStatesAndStartsOnlyOpenLevels()
    {
        launch();
        // level_2 at 2 shows level 2 as completed; level 3 has no key and stays locked. LevelItem
        // (n) is level n+1.
        PlayerPrefs.SetInt("level_2", 2);
        run("tap GameManager.LoadLevelSelect", "wait 1");
        Assert.Equal("LevelSelect", screen);
        Assert.Equal("1", GameObject.Find("LevelItem (0)").transform.Find("Number").GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(GameObject.Find("LevelItem (1)").transform.Find("Completed").gameObject.activeSelf);
        Assert.True(GameObject.Find("LevelItem (2)").transform.Find("Lock").gameObject.activeSelf);

        // Tapping a locked item leaves the screen as it was; an open one starts its level, here id
        // 2.
        run("tap LevelItem (2).click", "wait 1");
        Assert.Equal("LevelSelect", screen);
        run("tap LevelItem (1).click", "wait 1");
        Assert.Equal("ArcadeGame", screen);
        Assert.Equal(2, gm.current_level_id);
    }

    [Fact]
    public void TapOrFFlipsTheHeroToTheOtherPath()
    {
        launch();
        // flipspeed is kept in hundredths: 450 becomes 4.5 once updateValues reads the
        // preferences.
        PlayerPrefs.SetInt("flipspeed", 450);
        PlayerPrefs.SetInt("boost_limiter", 1);
        gm.updateValues();
        startlevel(23);
        Assert.Equal(4.5f, gm.hero.flipspeed);
        // Level 23 sets the camera's size to 6.
        Assert.Equal(6, GameObject.Find("Main Camera").GetComponent<Camera>().orthographicSize);
        Assert.Equal("PathGreen", gm.hero.path.name);
        // The F key and a tap each switch the hero between PathGreen and PathBlue.
        run("key F", "wait 0.1");
        Assert.Equal("PathBlue", gm.hero.path.name);
        run("tap Hero.tryingtiflip", "wait 0.1");
        Assert.Equal("PathGreen", gm.hero.path.name);
        run("wait 0.5");
        Assert.True(gm.hero.speed > gm.hero.StartSpeed);
    }

    [Fact]
    public void CoinGoalWinsTheLevelSavesItAndPostsTheBestScore()
    {
        launch();
        // A goal of 3 coins, with a trap added after each coin: when the trap count reaches 1, one
        // coin has been collected.
        PlayerPrefs.SetInt("coins_for_level_1", 3);
        PlayerPrefs.SetInt("coins_for_increase_traps", 1);
        gm.updateValues();
        startlevel(1);
        Assert.True(play(() => gm.spawner.getTrapCount() == 1));
        Assert.Equal(1, gm.levelcoins);
        Assert.True(play(() => popup == "GoodJobPopup"));
        // The coin slider's fill is at full scale, 1, when the goal is met.
        Assert.Equal(1, gm.ui.coinSlider.fill.transform.localScale.x, 3);
        Assert.True(play(() => screen == "LevelComplete", false, 3));

        // The score is 10000 over the level time, cut to an integer: 8 s gives 1250. On a first
        // win the best equals it.
        int score = (int)(10000f / gm.arcadetime);
        Assert.Equal(score.ToString(), gm.ui.complscorelabel.text);
        Assert.Equal(score.ToString(), gm.ui.complbestlabel.text);
        Assert.Equal(gm.coins.ToString(), gm.ui.complete_screen_coin_panel.counter.text);
        // Winning marks level_1 with 2 (completed) and opens level_2 with 1.
        Assert.Equal(2, PlayerPrefs.GetInt("level_1"));
        Assert.Equal(1, PlayerPrefs.GetInt("level_2"));
        run("tap GameManager.LoadLeaderboard");
        // The leaderboard screen lists the board the Social stub received the score on.
        Assert.Contains("Leaderboard LEADERBOARD_ID_ARCADE: ", log.ToString());

        run("tap GameManager.LoadNextLevel", "wait 1");
        Assert.Equal(2, gm.current_level_id);
        // The next level starts its timer again, so well under 1.5 has run.
        Assert.True(gm.arcadetime < 1.5f);
    }

    [Fact]
    public void WinningLevelFiftyLeadsToTheEndScreen()
    {
        launch();
        PlayerPrefs.SetInt("coins_for_level_50", 1);
        startlevel(50);
        // Winning level 50 leads to the End screen, not LevelComplete.
        Assert.True(play(() => screen == "End"));
    }

    [Fact]
    public void EndlessScoreIsFiveTimesTheRunsCoins()
    {
        launch();
        // The account holds 1000 coins, so the counter shows 1002 once the run has collected 2.
        gm.addCoins(1000);
        run("tap GameManager.LoadEndlessLevel", "wait 1");
        Assert.Equal("EndlessGame", screen);
        gm.hero.godmode = 1000;
        Assert.True(play(() => gm.levelcoins == 2));
        Assert.Equal("1002", gm.ui.endless_screen_copanel.counter.text);
        hittrap();
        Assert.Equal("GameOver", screen);
        // The endless score is 5 per coin of the run: 3 coins score 15.
        Assert.Equal((gm.levelcoins * 5).ToString(), gm.ui.endscorelabel.text);
        // The best label shows the saved endless_bestscore.
        Assert.Equal(PlayerPrefs.GetInt("endless_bestscore").ToString(), gm.ui.endbestlabel.text);
        run("tap GameManager.LoadLeaderboard");
        Assert.Contains("Leaderboard LEADERBOARD_ID_ENDLESS: ", log.ToString());

        run("tap GameManager.RetryLevel", "wait 1");
        Assert.Equal("EndlessGame", screen);
    }

    [Fact]
    public void AcceptedReviveShowsTheAdCountsDownAndGoesOnWithoutTheTrap()
    {
        launch();
        startlevel(1);
        // The retry from pause makes this the second game session; the declined test shows that a
        // first session's hit goes straight to GameOver.
        run("tap GameManager.PauseButton", "tap GameManager.pauseRetryButton", "wait 1");
        hittrap();
        Assert.Equal("ReviveOffer", screen);
        Trap hit = gm.spawner.hitted;
        run("tap GameManager.acceptRevive", "wait 0.5");
        // The ad stub logs the rewarded video, and half a run later the countdown shows 2.
        Assert.Contains("Unity Ads: the rewardedVideo video plays", log.ToString());
        Assert.Equal("ReviveCountdown", screen);
        Assert.Equal("2", gm.ui.ReviveTimerText.text);
        run("wait 3");
        Assert.Equal("ArcadeGame", screen);
        Assert.True(gm.isGamePhase(GameManager.Phase.ARCADE) && gm.hero.moving);
        // The trap that was hit is hidden when the run goes on.
        Assert.False(hit.gameObject.activeSelf);

        // A second hit in the same run ends it with GameOver: one revive per run.
        hittrap();
        Assert.Equal("GameOver", screen);
    }

    [Fact]
    public void DeclinedReviveAndFirstSessionHitsEndOnGameOver()
    {
        launch();
        startlevel(1);
        // The first session's hit gives GameOver; after a retry the same hit offers a revive, and
        // declining it gives GameOver.
        hittrap();
        Assert.Equal("GameOver", screen);
        run("tap GameManager.RetryLevel", "wait 1");
        Assert.Equal("ArcadeGame", screen);
        hittrap();
        Assert.Equal("ReviveOffer", screen);
        run("tap GameManager.declineRevive", "wait 0.5");
        Assert.Equal("GameOver", screen);
    }

    [Fact]
    public void GameOverShowsRateUsPromoSkinOfferAndInterstitialsAtTheirCadence()
    {
        launch();
        gm.addCoins(1000);
        // Sets the session count directly, to check what the game over shows at a given count.
        run("set GameManager.gamesession 19");
        startlevel(1);
        run("tap GameManager.LoadGameOver", "wait 2");
        Assert.Equal("RateUsPopup", popup);
        Assert.True(gm.promo.panel.activeSelf);
        // At this game over the rate-us popup and the cross promotion show, and no interstitial.
        Assert.DoesNotContain("AdMob: the interstitial shows", log.ToString());
        run("tap GameManager.acceptRateUs", "tap CrossPromotion.HidePromo");
        Assert.Contains("Open URL: http://links.example/fp_rateus", log.ToString());

        // Each retry then game over is checked at a set session: 23 brings an interstitial and no
        // popup, 24 the skin unlock offer.
        run("set GameManager.gamesession 23", "tap GameManager.RetryLevel", "wait 1", "tap GameManager.LoadGameOver", "wait 2");
        Assert.Equal("none", popup);
        Assert.Contains("AdMob: the interstitial shows", log.ToString());
        run("set GameManager.gamesession 24", "tap GameManager.RetryLevel", "wait 1", "tap GameManager.LoadGameOver", "wait 2");
        Assert.Equal("SkinUnlockPopup", popup);
        // Accepting the skin offer opens the Characters screen.
        run("tap GameManager.YesUnlockedSkinPopup", "wait 1");
        Assert.Equal("Characters", screen);
    }

    [Fact]
    public void PauseByButtonOrEscapeThenResumeRetryOrLevelSelect()
    {
        launch();
        startlevel(1);
        run("tap GameManager.PauseButton", "wait 0.5");
        Assert.Equal("PausePopup", popup);
        // Pausing stops the hero; resuming sets it moving in the ARCADE phase again.
        Assert.False(gm.hero.moving);
        run("tap GameManager.pauseResumeButton", "wait 0.5");
        Assert.True(gm.isGamePhase(GameManager.Phase.ARCADE) && gm.hero.moving);
        // Escape toggles between PAUSE and ARCADE.
        run("key Escape", "wait 0.1");
        Assert.True(gm.isGamePhase(GameManager.Phase.PAUSE));
        run("key Escape", "wait 0.1");
        Assert.True(gm.isGamePhase(GameManager.Phase.ARCADE));
        run("key Escape", "wait 0.1", "tap GameManager.pauseRetryButton", "wait 1");
        // A retry from the pause popup counts a new session, 2.
        Assert.Equal(2, gm.gamesession);
        Assert.True(gm.isGamePhase(GameManager.Phase.ARCADE));
        // Pause and level select are tapped with no wait between them.
        run("tap GameManager.PauseButton", "tap GameManager.pauseLevelSelectButton", "wait 1");
        Assert.Equal("LevelSelect", screen);
    }

    [Fact]
    public void SoundSettingIsSavedAcrossLaunchesAndLinksOpen()
    {
        launch();
        // The switch turns the music to volume 0; the setting stays in the preferences, so the
        // next launch starts with sound off.
        run("tap GameManager.LoadOptions", "wait 1", "tap GameManager.SoundSwitch");
        Assert.Equal("Options", screen);
        Assert.Equal(0, gm.aus.bgaudio.volume);
        launch(1);
        Assert.False(gm.aus.isEnabled);
        run("tap GameManager.SoundSwitch");
        Assert.True(gm.aus.isEnabled);
        // The music plays again after a switch off and on and, in a level, fades out one step a frame.
        run("wait 0.1", "tap GameManager.SoundSwitch", "tap GameManager.SoundSwitch");
        startlevel(1);
        Assert.True(gm.aus.bgaudio.isPlaying);
        Assert.InRange(gm.aus.bgaudio.volume, 0.95f, 0.99f);
        run("tap GameManager.OpenFacebookLink", "tap GameManager.OpenTwitterLink", "tap GameManager.OpenMoreGamesLink");
        // Each link logs one Open URL line, three in all, as the log held none before.
        Assert.Equal(3, log.ToString().Split("Open URL: ").Length - 1);
    }

    [Fact]
    public void SkinsAreBoughtRefusedForWantOfCoinsAndEquipped()
    {
        launch();
        gm.addCoins(100);
        // CharacterItem (n) is skin n+1: the first tap spends all 100 coins on skin 2.
        run("tap GameManager.LoadCharacterFromMenu", "wait 1", "tap CharacterItem (1).click");
        Assert.Equal(0, PlayerPrefs.GetInt("coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("skin_2"));
        Assert.Equal("0", gm.skselector.copanel.counter.text);

        // Skin 3 costs more than the 0 coins left, so the no-money popup shows and offers the
        // store.
        run("tap CharacterItem (2).click");
        Assert.Equal("NoMoneyPopup", popup);
        run("tap GameManager.YesNomoneyPopup", "wait 1");
        Assert.Equal("Store", screen);

        // A tap on an owned skin equips it, and skin 1 stays owned; the hero in a level then wears
        // Skin 2.
        run("tap GameManager.LoadCharacter", "wait 1", "tap CharacterItem (1).click");
        Assert.Equal(2, PlayerPrefs.GetInt("skin_equiped"));
        Assert.Equal(1, PlayerPrefs.GetInt("skin_1"));
        Assert.True(GameObject.Find("CharacterItem (1)").transform.Find("Equipped").gameObject.activeSelf);
        startlevel(1);
        Assert.Equal("Skin 2", gm.hero.sprite.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void StoreAnswersUnpaidAndPaidPurchasesDeliver()
    {
        launch();
        run("tap GameManager.LoadStore", "wait 1");
        int coins = gm.coins;
        // The stub store declines the purchase, and restore on the stub's Android platform reports
        // it is not supported, so the coins stay the same.
        run("tap GameManager.buy 1", "tap GameManager.restore");
        Assert.Contains("OnPurchaseFailed", log.ToString());
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform", log.ToString());
        Assert.Equal(coins, gm.coins);

        // Called directly, as the stub store never calls it: the coin pack adds 1000 saved coins
        // and the unlock-all product sets skin_30.
        gm.iap.ProcessPurchase(new PurchaseEventArgs(new Product("fc_packof1000coins")));
        Assert.Equal(coins + 1000, PlayerPrefs.GetInt("coins"));
        gm.iap.ProcessPurchase(new PurchaseEventArgs(new Product("FC_UnlockAll_Character")));
        Assert.Equal(1, PlayerPrefs.GetInt("skin_30"));
        gm.iap.ProcessPurchase(new PurchaseEventArgs(new Product("fc_noads")));
        // The no-ads product takes effect after a relaunch: show_inter leaves the ad state at 0.
        launch(1);
        Assert.True(gm.ads.no_interstitial_ad);
        gm.ads.show_inter(3);
        Assert.Equal(0, gm.ads.state);
    }

    [Fact]
    public void RewardedAdPaysTheFreeCoins()
    {
        launch();
        // The reward is not paid during the tap: 0 coins right after, 50 once a short wait has
        // run.
        run("tap GameManager.LoadAdForFreeCoins");
        Assert.Equal(0, gm.coins);
        run("wait 0.1");
        Assert.Equal(50, gm.coins);
    }

    [Fact]
    public void ExternalPropertiesServedFromThisMachineOverrideTheDefaults()
    {
        // Port 0 lets the system pick a free port, freed at once so the HttpListener can take it.
        var free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        free.Start();
        string server = "http://localhost:" + ((System.Net.IPEndPoint)free.LocalEndpoint).Port + "/";
        free.Stop();
        var listener = new System.Net.HttpListener();
        listener.Prefixes.Add(server);
        listener.Start();
        // Answers every request with the same properties, version 2 and a reward of 70 coins,
        // until the listener stops.
        System.Threading.Tasks.Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var c = await listener.GetContextAsync();
                c.Response.OutputStream.Write(System.Text.Encoding.UTF8.GetBytes("version=2\nfreecoins_reward=70\n"));
                c.Response.Close();
            }
        });
        // WWW then sends each request here, keeping its path and query.
        Environment.SetEnvironmentVariable("WWW_SERVER", server);
        try
        {
            launch();
            // The served answer comes in real time and must land after the last launch's defaults; the frames that run meanwhile are as many each time.
            for (int i = 0; i < 500; i++)
            {
                // While the last "Version : 1" in the log comes after the last "Version : 2", each
                // frame waits 10 ms to let the real-time answer arrive.
                if (log.ToString().LastIndexOf("Version : 2") < log.ToString().LastIndexOf("Version : 1"))
                    System.Threading.Thread.Sleep(10);
                Engine.Frame();
            }
            int coins = gm.coins;
            run("tap GameManager.LoadAdForFreeCoins", "wait 0.1");
            Assert.Equal(coins + 70, gm.coins);
        }
        finally
        {
            // Cleared in finally, so later tests use their normal URLs even when an assertion
            // fails.
            Environment.SetEnvironmentVariable("WWW_SERVER", null);
            listener.Stop();
        }
    }

    [Fact]
    public void EndlessAchievementsAtThirtyAndFiftyCoinsShowOnTheAchievementsScreen()
    {
        launch();
        // Setting levelcoins to 29, and later 49, puts the run one coin below each achievement at
        // 30 and 50.
        run("tap GameManager.LoadEndlessLevel", "wait 1", "set GameManager.levelcoins 29");
        gm.hero.godmode = 1000;
        Assert.True(play(() => gm.levelcoins == 30));
        run("wait 0.1", "set GameManager.levelcoins 49");
        Assert.True(play(() => gm.levelcoins == 50));
        run("wait 0.1");
        run("tap GameManager.LoadAchievements");
        // The Social stub's achievements screen lists the ids it was sent.
        Assert.Contains("Achievement ACHIEVEMENT_ID_9", log.ToString());
        Assert.Contains("Achievement ACHIEVEMENT_ID_10", log.ToString());
    }

    [Fact]
    public void TutorialWalksThroughItsFourNoticesOnTheFirstLaunch()
    {
        // One launch only, so the tutorial runs and its first notice pauses the level.
        launch(1);
        run("tap GameManager.LoadArcadeLevel 1", "wait 1.5");
        Assert.Equal("Tap to flip to the other path", gm.tk.text.text);
        Assert.True(gm.isGamePhase(GameManager.Phase.PAUSE));
        run("tap Tutorial.nextnotice");
        Assert.Equal("Collect the coins", gm.tk.text.text);
        run("tap Tutorial.nextnotice", "wait 0.1");
        Assert.True(gm.isGamePhase(GameManager.Phase.ARCADE));
        // Spawning a trap brings the third notice and pauses the game again.
        gm.spawner.spawntrap();
        run("wait 0.1");
        Assert.Equal("Flip away from the traps", gm.tk.text.text);
        Assert.True(gm.isGamePhase(GameManager.Phase.PAUSE));
        run("tap Tutorial.nextnotice", "wait 0.1");
        Assert.Equal("Fill the bar with coins to win the level", gm.tk.text.text);
        run("tap Tutorial.nextnotice", "wait 0.1");
        // After the fourth notice the tutorial object is gone and gm.tk compares equal to null.
        Assert.True(gm.tk == null);
        Assert.True(gm.isGamePhase(GameManager.Phase.ARCADE));
    }

    [Fact]
    public void LevelEditingHelperChainsAnglesPlacesPacksAndClearsTraps()
    {
        // One build, with the extra argument true and no run before the commands; each Exec flag
        // acts within the 0.1 wait that follows it.
        Engine.Launch(Scene.Build, true);
        run("set Exec.Parenting true", "wait 0.1");
        // Parenting makes each dot a child of the one before it: dot (5) under dot (4).
        Assert.Equal("dot (4)", GameObject.Find("dot (5)").transform.parent.name);
        run("set Exec.ParentAngeling true", "wait 0.1");
        Assert.Equal(105, GameObject.Find("dot (1)").GetComponent<Node>().angle, 0);
        run("set Exec.RandomTraps true", "wait 0.1");
        int traps = UnityEngine.Object.FindObjectsOfType<Trap>().Length;
        // RandomTraps places between 1 and 10 traps, and PackTraps moves each of them under
        // Pattern.
        Assert.InRange(traps, 1, 10);
        run("set Exec.PackTraps true", "wait 0.1");
        Assert.Equal(traps, GameObject.Find("Pattern").transform.childCount);
        run("set Exec.ClearTraps true", "wait 0.1");
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Trap>());

        // The id is zeroed first, so the check shows Naming sets it from the object's number: item
        // 3 gets 4.
        GameObject.Find("CharacterItem (3)").GetComponent<CharacterItem>().id = 0;
        run("set Exec.Naming true", "set Exec.Cheat true", "wait 0.1");
        Assert.Equal(4, GameObject.Find("CharacterItem (3)").GetComponent<CharacterItem>().id);
        // Cheat sets 2500 coins; ClearPref then deletes every key.
        Assert.Equal(2500, PlayerPrefs.GetInt("coins"));
        run("set Exec.ClearPref true", "wait 0.1");
        Assert.False(PlayerPrefs.HasKey("coins"));
    }

    [Fact]
    public void ResetGameClearsProgressAndBuildsTheSceneAgain()
    {
        launch();
        gm.addCoins(500);
        // The rebuild starts over: the old GameManager compares equal to null, and a new one has
        // no coins, launchsessions 1, the main menu and the tutorial.
        run("tap GameManager.resetgame", "wait 1");
        Assert.True(gm == null);
        gm = UnityEngine.Object.FindObjectOfType<GameManager>();
        Assert.Equal(0, gm.coins);
        Assert.Equal(1, PlayerPrefs.GetInt("launchsessions"));
        Assert.Equal("MainMenu", screen);
        Assert.NotNull(GameObject.Find("Tutorial"));
    }
}
