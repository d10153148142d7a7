/*
 * Runs the screen flow and the per-frame gameplay rules for one scene. A screen change is
 * requested through load, which only stores a numeric key. fading then raises a full-screen image
 * to opaque, calls loadbykey to swap screen, phase and level while the view is hidden, and fades
 * back out. Update reads the current Phase each frame to time arcade runs, raise hero speed, add
 * traps as coins arrive and count down the revive timer. Coins, best scores and launch counts
 * persist in PlayerPrefs, and gamesession gates the revive and rate-us prompts.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    //Instances
    [Header("Instances")]
    public Ads ads;
    public Storage storage;
    public Hero hero;
    public Spawner spawner;
    public UImanager ui;
    public LevelLoader level;
    public TutorialKit tk;
    public CrossPromotion promo;
    public SkinSelector skselector;
    public EventTracker ev;
    public AudioSystem aus;
    public IapControl iap;
    public GooglePlayGameService gpgs;
    public CamControl camc;

    //Enviroment variables
    [Header("Enviroment variables")]
    public int current_level_id = -1;
    //

    //private and specific values
    private float hero_boost_value;
    private int max_coins_per_level = new int();
    private int max_traps_per_level = new int();
    private int coins_for_level = new int();
    private int coins_for_increase_traps = new int();
    /// <summary>
    /// Goes up once per LoadLevel call, so retries count too; Start sets it to 0.
    /// </summary>
    public int gamesession = new int();
    public int revive_frequency = new int();
    /// <summary>
    /// -10 is the idle value; a positive value is the seconds left on the revive countdown that
    /// Update runs down.
    /// </summary>
    public float revivetimer = -10f;
    //


    //Gameplay vriables
    [Header("Gameplay variables")]
    public int coins = new int();
    /// <summary>
    /// Coins from the current run only; arcade compares it with coins_for_level, and endless
    /// multiplies it by 5 for the score.
    /// </summary>
    public int levelcoins = new int();
    public Phase gamephase = Phase.SPLASH;
    /// <summary>
    /// Holds the phase in force before the latest setGamePhase call; resume, continue and retry
    /// switch back to it.
    /// </summary>
    public Phase oldphase = Phase.MENU;
    /// <summary>
    /// Seconds of arcade play, not counting frames while an ad is showing.
    /// </summary>
    public float arcadetime = new float();   
    /// <summary>
    /// -1 means no delay; setting it to 0 holds the next fade-in for about one second.
    /// </summary>
    private float waitingtimer = -1f;
    private bool increase_locker = false;
    /// <summary>
    /// Screen id that loadbykey will use once the fade reaches full opacity; oldkey keeps the one
    /// requested before it.
    /// </summary>
    private int key = -1;
    private int oldkey = -1;
    /// <summary>
    /// Fade state: -1 idle, 0 fading to opaque, 1 fading back to clear.
    /// </summary>
    private int access = -1;
    [Space(10)]
    public int increaser = 0;
    //

    //Other modules
    private float boost_limiter = new float();
    private float boosttimer = 0f;
    public Image fade;
    //

    public int skinpopupcounter = 0;
    /// <summary>
    /// Set when a revive screen is offered and cleared only on level complete or game over, so each
    /// run gets at most one revive.
    /// </summary>
    public bool revivelocker = false;
    //
    public enum Phase
    {
        SPLASH,
        MENU,
        ARCADE,
        PAUSE,
        ENDLESS
    }

    void Start()
    {
        // Counts app launches in PlayerPrefs; the first launch keeps the tutorial hidden for use,
        // and later launches destroy it.
        int launchsessions = PlayerPrefs.HasKey("launchsessions") ? PlayerPrefs.GetInt("launchsessions") : 0;
        launchsessions++;
        PlayerPrefs.SetInt("launchsessions", launchsessions);

        // The fade image is turned on before LoadMenu queues screen 0, because the first
        // transition runs behind it.
        fade.gameObject.SetActive(true);
        LoadMenu();

        loadcoins();
        gamesession = 0;

        if(launchsessions == 1)
        {
            tk.hide();
        } else
        {
            // A destroyed Unity object compares equal to null, so the later tk != null checks skip
            // tutorial calls.
            Destroy(tk.gameObject);
            Destroy(GameObject.Find("TutorialCanvas"));
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Escape opens the pause popup during play and resumes when already paused.
        if (Input.GetKeyDown(KeyCode.Escape))
            if (isGamePhase(Phase.ARCADE) || isGamePhase(Phase.ENDLESS))
                PauseButton();
            else if (isGamePhase(Phase.PAUSE))
                pauseResumeButton();

        if (isGamePhase(Phase.ARCADE) || isGamePhase(Phase.ENDLESS))
        {
            // Timing stops while an ad shows. On the frame the target is reached, the good-job
            // popup opens and levelcoins goes back to 0, so it fires once.
            if (isGamePhase(Phase.ARCADE) && !ads.showing)
            {
                if (levelcoins >= coins_for_level)
                {
                    showGoodJobPopup();
                    levelcoins = 0;
                } else
                    arcadetime += Time.deltaTime;
            }

            if(isGamePhase(Phase.ENDLESS))
            {
                // Checks exact counts, so the report repeats on each frame that levelcoins stays
                // at 30 or 50.
                if (levelcoins == 30)
                    gpgs.openAchievement(9);
                else if (levelcoins == 50)
                    gpgs.openAchievement(10);

            }

            // Example: with boost_limiter 5, the hero gets hero_boost_value added about every 5
            // seconds of play.
            if (boosttimer >= boost_limiter)
            {
                heroboost();
                boosttimer = 0;
            }

            else boosttimer += Time.deltaTime;

            // Example: with a threshold of 10, the tenth coin adds a trap, or at the cap removes
            // one first so the count holds. increaser then restarts at 0. The locker stops repeats
            // while increaser still equals the threshold, which a threshold of 0 would otherwise
            // cause every frame.
            if (increaser == coins_for_increase_traps)
            {
                if (!increase_locker)
                {
                    increase_locker = true;

                    if (spawner.getTrapCount() >= max_traps_per_level)
                    {
                        spawner.removetrap(null);
                        spawner.spawntrap();
                    }
                    else spawner.spawntrap();

                    increaser = 0;
                }
            }
            else
            {
                if (increase_locker) increase_locker = false;
            }
            
        }

        // Example: revive_countdown 30 gives 3.0 seconds. When the value drops to 0 or below,
        // LoadContinue runs once and the timer returns to -10.
        if(revivetimer > 0)
        {
            ui.setReviveTimerValue(revivetimer);

            revivetimer -= Time.deltaTime;
        }
        else
        {
            if (revivetimer > -10)
            {
                LoadContinue();
                revivetimer = -10;

            }
        }

        fading();

        // A coroutine starts on every frame spent in SPLASH; the phase check inside means only the
        // first one to finish changes anything.
        if (isGamePhase(Phase.SPLASH))
            StartCoroutine(splashroutine());
    }

    /// <summary>
    /// Moves alpha 0.1 per frame, so each direction takes about ten frames. The screen swap happens
    /// only at full opacity.
    /// </summary>
    private void fading()  //0 - in ; 1 - out
    {
        if (access == 0)
        {
            // After the one-second hold ends, waitingtimer returns to -1 and the fade starts on
            // the same frame.
            if (waitingtimer != -1f)
            {
                if (waitingtimer >= 1f)
                    waitingtimer = -1f;
                else
                {
                    waitingtimer += Time.deltaTime;
                    return;
                }
            }

            // Clamp makes alpha land on exactly 1 even if float steps overshoot, so the != 1 test
            // ends.
            if (fade.color.a != 1)
                fade.color = new Color(fade.color.r, fade.color.g, fade.color.b, Mathf.Clamp(fade.color.a + 0.1f, 0, 1));
            else
            {
                // The opaque image blocks touches while loadbykey rebuilds the scene behind it.
                fade.raycastTarget = true;
                loadbykey(key);
                access = 1;
            }
        }

        if (access == 1)
        {
            if (fade.color.a != 0)
                fade.color = new Color(fade.color.r, fade.color.g, fade.color.b, Mathf.Clamp(fade.color.a - 0.1f, 0, 1));
            else
            {
                access = -1;
                fade.raycastTarget = false;
            }

        }
        
    }

    IEnumerator splashroutine()
    {
        yield return new WaitForSeconds(2f);

        if (isGamePhase(Phase.SPLASH))
        {
            setGamePhase(Phase.MENU);
            LoadMenu();
        }
    }

    /// <summary>
    /// Audio is in game mode during ARCADE, ENDLESS and PAUSE, and out of it in the other phases.
    /// </summary>
    public void setGamePhase(Phase p)
    {
        oldphase = gamephase;

        gamephase = p;

        if (isGamePhase(Phase.ARCADE) || isGamePhase(Phase.ENDLESS) || isGamePhase(Phase.PAUSE))
            aus.setIsGame(true);
        else
            aus.setIsGame(false);
    }

    public bool isGamePhase(Phase p)
    {
        return (gamephase == p);
    }

    public bool isOldPhase(Phase p)
    {
        return (oldphase == p);
    }

    public void addCoins(int value)
    {
        coins += value;
        savecoins();
    }

    /// <summary>
    /// Changes nothing at once; calling it again mid-fade replaces the key and restarts the fade-in
    /// from the current alpha.
    /// </summary>
    void load(int key)
    {
        oldkey = this.key;
        this.key = key;
        access = 0;
    }

    /// <summary>
    /// Sets the level id before the key so that case 2 reads the new id when the fade completes.
    /// </summary>
    void load(int key, int extra)
    {
        current_level_id = extra;
        load(key);
    }    
    
    public void prescreenchanged(int k)
    {
        // Saves only when the total is above 1, whatever screen k is.
        if (coins > 1) savecoins();

    }
    
    public void screenchanged(int k)
    {
        // Stops the interstitial when the screen being left was level complete (3) or game over
        // (4).
        if (oldkey == 3 || oldkey == 4)
            ads.stop_inter();

    }
    
    /// <summary>
    /// Runs at full opacity between prescreenchanged and screenchanged; keys without a case still
    /// call both hooks.
    /// </summary>
    void loadbykey(int k)
    {
        prescreenchanged(k);

        switch (k)
        {
            // Loads level 0 behind the menu with a non-interactive hero; coins collected there go
            // through the menu branch of coincollected.
            case 0:     //Main menu
                setGamePhase(Phase.MENU);

                hero.hide();
                loadscreen(0);
                level.loadlevel(0);
                hero.enable();
                hero.revival();
                hero.resetSpeed();
                update_boost();
                hero.isInteractive = false;
                break;

            case 1:     //Level select screen
                setGamePhase(Phase.MENU);

                hero.hide();
                loadscreen(1);
                level.Clear();

                if(ads.bannerView != null)
                    ads.bannerView.Destroy();
                break;

            case 2:     //Arcade game screen

                ads.request_inter();
                ads.RequestBanner();

                // The coin limits and slider range must be set before LoadLevel starts the
                // spawner.
                max_coins_per_level = storage.get("max_coins_per_level");
                spawner.setMaxCoins(max_coins_per_level);
                coins_for_level = storage.get("coins_for_level_" + current_level_id);
                ui.setSliderMaxValue(coins_for_level);

                loadscreen(2);

                LoadLevel(current_level_id);

                setGamePhase(Phase.ARCADE);
                hero.moving = true;

                if (tk != null)
                    tk.notice(0, Vector3.zero);

                break;

            case 3:     //Level complete screen
                ads.show_inter(gamesession);

                ui.hidepopup();
                setGamePhase(Phase.MENU);
                spawner.off();
                hero.hide();
                level.Clear();

                level.complete(current_level_id);
                level.open(current_level_id + 1);


                // Example: a 25-second run scores 10000 / 25 = 400; a faster run scores higher.
                int curscore = (int)(10000f / arcadetime);
                int bestscore = PlayerPrefs.GetInt("arcade_bestscore",0);

                if (curscore > bestscore)
                {
                    PlayerPrefs.SetInt("arcade_bestscore", curscore);
                    bestscore = curscore;

                    gpgs.postArcadeScore(curscore);
                }

                if (current_level_id == 2)
                {
                    NativeReviewRequest.RequestReview();
                    Debug.Log("Review Triggered");
                }

                ui.loadlevelcomplete(curscore, bestscore, coins);

                PlayerPrefs.Save();
                savecoins();

                // After the level-complete screen, only one extra popup opens: rate-us first,
                // otherwise the skin-unlock one.
                if (!LoadRateUs())
                    LoadUnlockPopup();

                revivelocker = false;
                break;

            case 4:     //Game over screen
                ads.show_inter(gamesession);

                hero.hide();
                spawner.off();
                level.Clear();

                if (ads.bannerView != null)
                    ads.bannerView.Destroy();

                int endless_curscore;
                int endless_bestscore;

                // Endless runs score 5 per coin, e.g. 12 coins give 60. Arcade game over shows 0
                // against the stored arcade best.
                if (isGamePhase(Phase.ENDLESS))
                {
                    endless_curscore = levelcoins*5;
                    endless_bestscore = PlayerPrefs.GetInt("endless_bestscore", 0);


                    if(endless_curscore > endless_bestscore)
                    {
                        PlayerPrefs.SetInt("endless_bestscore", endless_curscore);
                        endless_bestscore = endless_curscore;

                        gpgs.postEndlessScore(endless_curscore);
                    }

                }
                else
                {
                    endless_curscore = 0;
                    endless_bestscore = PlayerPrefs.GetInt("arcade_bestscore", 0);
                }

                ui.loadgameover(endless_curscore, endless_bestscore, coins);
                setGamePhase(Phase.MENU);

                promo.ShowPromo(gamesession, storage.get("promo_frequency"));

              
                PlayerPrefs.Save();
                savecoins();


                // When neither popup opens, another interstitial is requested after game over.
                if (!LoadRateUs() && !LoadUnlockPopup())
                    ads.show_inter(gamesession);

                revivelocker = false;
                break;

            case 5:     //Revive screen

                // The revive screen hides the level and stops spawning but leaves the phase
                // unchanged.
                level.hide();
                spawner.off();

                loadscreen(5);
                break;

            case 6:     //Revive screen after AD
                level.show();
                hero.revival();

                loadscreen(6);

                // Setting MENU here records the run's ARCADE or ENDLESS phase in oldphase, which
                // LoadContinue restores when the timer runs out.
                revivetimer = (storage.get("revive_countdown")/10f);

                setGamePhase(Phase.MENU);
                break;

            case 8:     //Character screen
                setGamePhase(Phase.MENU);

                spawner.off();
                hero.hide();
                level.Clear();
                loadscreen(8);
                skselector.updatecounter();
                break;

            case 9:     //Endless game screen
                ads.request_inter();

                loadscreen(9);
                // Endless reads its coin limit and level from PlayerPrefs, with defaults of 5 and
                // 1.
                spawner.setMaxCoins(PlayerPrefs.GetInt("coins_per_endless", 5));
                LoadLevel(PlayerPrefs.GetInt("endless_level", 1));
                setGamePhase(Phase.ENDLESS);
                break;

            case 13:
                loadscreen(13);
                break;

            case 15:
                loadscreen(15);
                break;

            case 16:
                setGamePhase(Phase.SPLASH);
                loadscreen(16);
                break;
                
            case 18:
                setGamePhase(Phase.MENU);
                loadscreen(18);
                break;


        }

        screenchanged(k);
    }

    void loadscreen(int id)
    {
        ui.loadscreen(id);
    }

    //PUBLIC FUNCTIONS
    public void LoadSplash()
    {
        load(16);
    }

    public void LoadOptions()
    {
        load(13);
        ev.throwevent("OpenOptions");
    }


    public void LoadEnd()
    {
        load(18);
    }
    
    public void LoadMenu()
    {
        load(0);
    }

    public void LoadLevelSelectFromGameOver()
    {
        ev.throwevent("Open_Level_Select_GameOver", current_level_id);
        LoadLevelSelect();
    }

    public void LoadLevelSelect()
    {
        load(1);
    }

    public void LoadEndlessLevel()
    {
        load(9);
        ev.throwevent("Start_Endless_Mode");
    }

    public void LoadArcadeLevel(int id)
    {
        load(2, id);
        ev.throwevent("Start_Arcade_Mode");
    }

    /// <summary>
    /// Offers a revive only when isRevive allows it and a revive ad is ready. Returning false tells
    /// traphit to go straight to game over.
    /// </summary>
    public bool LoadRevive()
    {
        if (isRevive() && ads.isReviveAdReady())
        {
            // Holds the fade for a second so the death can be seen before the revive screen.
            waitingtimer = 0f;
            load(5);
            revivelocker = true;
            return true;
        }
        return false;
    }

    public void LoadGameOver()
    {
        // The one-second hold lets the death play out before the game-over screen fades in.
        waitingtimer = 0f;
        ev.throwevent("Level_Lose", current_level_id);
        load(4);
    }

    public void LoadGamerOverWithoutWaiting()
    {
        LoadGameOver();
        // Must follow LoadGameOver, which sets the hold to 0; setting -1 afterwards cancels it
        // before fading next runs.
        waitingtimer = -1f;
    }

    public void LoadNextLevel()
    {
        // load(2, id) writes the same incremented id again and then reloads the arcade screen.
        current_level_id++;
        load(2, current_level_id);
    }

    public void LoadReviveTimer()
    {
        load(6);
        // Removes the trap recorded by traphit right away, while the fade to screen 6 is still
        // running.
        spawner.removetrap(spawner.hitted);
    }

    public void LoadCharacter()
    {
        load(8);
        ev.throwevent("MM_OpenCharacter");
    }

    public void LoadContinue()
    {
        // Skips the fade: it restores the play screen and spawner at once and calls both screen
        // hooks directly with key 17.
        prescreenchanged(17);
        loadscreen(2);
        spawner.on();
        hero.moving = true;
        setGamePhase(oldphase);
        screenchanged(17);
    }

    public void LoadCharacterFromMenu()
    {
        ev.throwevent("MM_OpenCharacter");
        load(8);
    }

    public void LoadCharacterFromGameOver()
    {
        ev.throwevent("Open_Character_Screen_GameOver", current_level_id);
        load(8);
    }

    public void LoadStore()
    {
        hidepopup();
        load(15);
    }

    public void LoadAdForFreeCoins()
    {
        ads.showRewardedAd();
    }

    public void LoadLeaderboard()
    {
        gpgs.openLeaderboardScreen();
    }

    public void LoadAchievements()
    {
        gpgs.openAchievementScreen();
    }

    public void LoadLevelComplete()
    {
        hidepopup();
        // Level 50 leads to the end screen instead of the level-complete screen.
        if (current_level_id == 50)
            LoadEnd();
        else
        {
            ads.show_inter(gamesession);
            aus.levelcomplete();
            ev.throwevent("Level_Win", current_level_id);
            load(3);
        }
    }

    private bool LoadUnlockPopup()
    {
        // Shows the unlock popup at most twice per app run, because the counter lives only in
        // memory.
        if (skselector.checkaboutunlockableskins())
        {
            if(skinpopupcounter < 2)
            {
                skinpopupcounter++;
                ui.loadpopup(11);
                return true;
            }
        }

        return false;
    }

    public void showNomoneyPopup()
    {
        ui.loadpopup(10);
    }

    public void showGoodJobPopup()
    {
        level.besafe();
        ui.loadGJPopup();
        hero.hide();

        aus.goodjob();
    }

    public void hidepopup()
    {
        ui.hidepopup();
    }

    public void YesUnlockedSkinPopup()
    {
        hidepopup();
        load(8);
    }

    public void YesNomoneyPopup()
    {
        hidepopup();
        LoadStore();
    }

    public bool LoadRateUs()
    {
        // Example: with rateus_freq 5, the prompt can appear at sessions 5, 10, 15 until the rate
        // link has been opened once.
        if (PlayerPrefs.GetInt("ratelinkwasopen", 0) == 0 && (gamesession % storage.get("rateus_freq") == 0) && gamesession != 0)
        {
            ui.loadpopup(17);
            return true;
        }
        return false;
    }

    public void acceptRateUs()
    {
        OpenRateUsLinkFromGameOverOrOptions();
        hidepopup();
    }

    public void declineRateUs()
    {
        hidepopup();
    }

    public void OpenRateUsLinkFromGameOverOrOptions()
    {
        ev.throwevent("Rate_Us_GameOver", current_level_id);
        OpenRateUsLink();
    }

    public void acceptRevive()
    {
        hidepopup();

        ev.throwevent("Revive", "Yes");

        ads.showReviveAd();
        log("GM: Revive: accept");
    }

    public void reviveAfterAds()
    {
        log("GM : revive after ads");
        LoadReviveTimer();
    }

    public void declineRevive()
    {
        hidepopup();

        ev.throwevent("Revive", "No");

        log("GM : Revive: decline");
        LoadGamerOverWithoutWaiting();
    }

    public void PauseButton()
    {
        sessionpause();
        ui.loadpopup(12);
    }

    public void pauseResumeButton()
    {
        hidepopup();
        sessionresume();    
    }

    public void pauseLevelSelectButton()
    {
        hidepopup();

        sessionresume();
        LoadLevelSelect();

        if(tk != null)
            tk.reset();
    }

    public void pauseRetryButton()
    {
        hidepopup();

        // RetryLevel must run before sessionresume. Resuming sets oldphase to PAUSE, and then
        // neither branch in RetryLevel would match.
        RetryLevel();

        if (tk != null)
            tk.reset();

        sessionresume();
    }

    public void sessionpause()
    {
        // sessionresume later switches back to whatever phase was active before this call.
        setGamePhase(Phase.PAUSE);
        spawner.off();
        hero.moving = false;
    }

    public void sessionresume()
    {
        setGamePhase(oldphase);
        spawner.on();
        hero.moving = true;
    }

    public void open50th()
    {
        level.open(48);
    }

    // * Debug * //
    [ContextMenu("Resetgame")]
    public void resetgame()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        Application.LoadLevel(Application.loadedLevel);
    }

    // * Sound switcher * //
    public void SoundSwitch()
    {
        aus.toggle();
    }

    // * Launching Level * //
    void LoadLevel(int id)
    {
        // Each launch counts as a session, resets run counters and clears the old level before
        // loading the new one.
        gamesession++;

        ResetValues();
        spawner.off();
        level.Clear();
        hero.hide();

        level.loadlevel(id);
        // The id is set before update_boost, which reads its speed keys by current_level_id.
        current_level_id = id;
        update_boost();

        hero.resetSpeed();

        // Levels 23 and 24 get their own camera zoom; every other level uses the default.
        if (current_level_id == 23)
            camc.setStarBirdZoom();
        else if (current_level_id == 24)
            camc.setDirewolfZoom();
        else
            camc.setDefaultZoom();
        
        hero.enable();
        hero.revival();

        spawner.on();
        hero.isInteractive = true;
    }

    public void RetryLevel()
    {
        ev.throwevent("Retry", current_level_id);

        // Uses oldphase to tell which mode to restart; from game over it holds ARCADE or ENDLESS
        // because case 4 switched to MENU.
        if (isOldPhase(Phase.ARCADE))   LoadArcadeLevel(current_level_id);
        else if (isOldPhase(Phase.ENDLESS)) LoadEndlessLevel();
        else log("GM : RetryLevel не сработал, потому что oldphase = " + oldphase);
    }
    //Other URL openers
    public void OpenFacebookLink()
    {
        ev.throwevent("Open_Facebook");
        Application.OpenURL(@"https://www.facebook.com/renlanors");
    }

    public void OpenTwitterLink()
    {
        ev.throwevent("Open_Twitter");
        Application.OpenURL(@"https://twitter.com/RenlaNor");
    }

    public void OpenMoreGamesLink()
    {
        ev.throwevent("More_Games");
        Application.OpenURL(@"http://links.example/fp_moregames");
    }

    public void OpenRateUsLink()
    {
        Application.OpenURL(@"http://links.example/fp_rateus");
        // Once set, this flag keeps LoadRateUs from ever showing the prompt again.
        PlayerPrefs.SetInt("ratelinkwasopen", 1);
        PlayerPrefs.Save();
    }
    //Save and load coins
    public void savecoins()
    {
        // Writes the total and flushes PlayerPrefs to disk at once.
        PlayerPrefs.SetInt("coins", coins);
        PlayerPrefs.Save();
    }

    public void loadcoins()
    {
        coins = PlayerPrefs.GetInt("coins", 0);
    }

    public void updateValues()
    {
        boost_limiter = storage.get("boost_limiter");
        // Clamps the stored trap cap to 0..5, e.g. 8 becomes 5 and -2 becomes 0.
        max_traps_per_level = Mathf.Min(Mathf.Max(0, storage.get("max_traps_per_level")), 5);
        coins_for_increase_traps = storage.get("coins_for_increase_traps");
        revive_frequency = storage.get("revive_frequency");
        ads.ad_frequency = storage.get("ad_interstitial_frequency");
        hero.flipspeed = (storage.get("flipspeed")/100f);
    }

    public void update_boost()
    {
        // Stored values are hundredths: hero_boost_7 = 25 gives a 0.25 boost. The keys use
        // current_level_id at call time, which is -1 before any level has been chosen.
        hero_boost_value = (storage.get("hero_boost_" +current_level_id) / 100f);
        hero.setStartSpeed(storage.get("base_" +current_level_id) / 100f);
        log("GM : Hero boost value : " + hero_boost_value + "for level " +current_level_id);
    }

    void heroboost()
    {
        log("GM : Ускорение на " + hero_boost_value);
        hero.boost(hero_boost_value);
    }

    public void ResetValues()
    {
        increase_locker = false;
        increaser = 0;

        // Reloads coins from the saved value, so the in-memory total matches PlayerPrefs at the
        // start of each level.
        loadcoins();

        levelcoins = 0;
        arcadetime = 0f;

        boosttimer = 0f;
        boost_limiter = storage.get("boost_limiter");

        hero.resettargetscale();
        ui.setSliderValue(0);
    }

    public void coincollected(Node n)
    {
        aus.coin();
        spawner.removecoin(n);

        // During play, coins feed the run counters, the trap counter and the slider. In MENU only
        // the total rises, and it is saved later by prescreenchanged.
        if (!isGamePhase(Phase.MENU))
        {
            levelcoins++;
            coins++;

            increaser++;
            ui.incSliderValue(1);
            if (isGamePhase(Phase.ENDLESS))
                ui.updatecopanelfromendless(coins);

        } else
        {
            coins++;
            ui.updatecopanelfrommenu(coins);
        }

       
        
    }

    public void traphit(Trap t)
    {
        // When a revive is offered, the trap that hit is stored so LoadReviveTimer can remove it
        // before play resumes.
        hero.death();

        if (LoadRevive()) // True, если нужно грузить сцену возрождения
            spawner.hitted = t;
        else // False, если гружу сразу Game Over
            LoadGameOver();
    }

    public bool isRevive()
    {

        // Example: with revive_frequency 3, sessions 3, 6 and 9 can offer a revive. The value must
        // be nonzero, because the modulo divides by it.
        return ((gamesession % revive_frequency == 0) && !revivelocker);
    }

    public void log(string s)
    {
        Debug.Log(s);
    }
}
