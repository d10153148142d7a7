/*
 * Wraps Unity's Social API for achievements and leaderboards. It signs the local user in at Start
 * and keeps the result in signed. Each public call acts only when signed is true; otherwise it
 * logs, starts another sign-in and drops the request rather than queuing it.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GooglePlayGameService : MonoBehaviour {

    Achkeystore[] keys;
    bool signed = false;

    public class Achkeystore
    {
        /// <summary>
        /// One achievement id per store for the same achievement.
        /// </summary>
        public string androidkey, ioskey;

        public Achkeystore(string android, string ios)
        {
            androidkey = android;
            ioskey = ios;
        }
    }

    void Start ()
    {
        // Eleven slots let ids 1 to 10 index directly; slot 0 is never filled.
        keys = new Achkeystore[11];

        keys[1] = new Achkeystore("ACHIEVEMENT_ID_1", "Decent_Flipper");
        keys[2] = new Achkeystore("ACHIEVEMENT_ID_2", "Pretty_Good_Flipper");
        keys[3] = new Achkeystore("ACHIEVEMENT_ID_3", "Crazy_Flipper");
        keys[4] = new Achkeystore("ACHIEVEMENT_ID_4", "Awesome_Flipper");
        keys[5] = new Achkeystore("ACHIEVEMENT_ID_5", "Master_Flipper");

        keys[6] = new Achkeystore("ACHIEVEMENT_ID_6", "Collector");
        keys[7] = new Achkeystore("ACHIEVEMENT_ID_7", "Connoisseur");
        keys[8] = new Achkeystore("ACHIEVEMENT_ID_8", "True_Faceless_Person");
        keys[9] = new Achkeystore("ACHIEVEMENT_ID_9", "Ultimate_Sprinter");
        keys[10] = new Achkeystore("ACHIEVEMENT_ID_10", "Marathon");

        signIn();
    }

    public void signIn()
    {
        // Authenticate finishes asynchronously; signed changes only when the callback runs, so
        // calls made before then take the not-signed path.
        Social.localUser.Authenticate((bool success) => {
            log("GPGS Authenticate : " + success);
            signed = success;
        }); 

    }

    public void log(string s)
    {
        Debug.Log(s);
    }

    // Update is called once per frame
    void Update ()
    {

    }
    
    //Public per-call functions
    public void openAchievement(int id)
    {
        if (signed)
        {
            // Reports 100 percent progress, using the android key on every platform; the result
            // passed to the callback is ignored.
            Social.ReportProgress(keys[id].androidkey, 100.0f, (bool success) => {
                return;
            });


        } else
        {
            log("GPGS : openAchievement aborted : not signed");
            signIn();
        }
    }

    public void postEndlessScore(int score)
    {
        if (signed)
        {
            // Scores go to fixed leaderboard ids, one for endless and one for arcade.
            Social.ReportScore(score, "LEADERBOARD_ID_ENDLESS", (bool success) => {
                return;
            });
        }
        else
        {
            log("GPGS : postEndlessScore aborted : not signed");
            signIn();
        }
    }
    
    public void postArcadeScore(int score)
    {
        if (signed)
        {
            Social.ReportScore(score, "LEADERBOARD_ID_ARCADE", (bool success) => {
                return;
            });

        }
        else
        {
            log("GPGS : postArcadeScore aborted : not signed");
            signIn();
        }
    }

    public void openLeaderboardScreen()
    {
        if (signed)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            log("GPGS : openLeaderboard aborted : not signed");
            signIn();
        }
    }

    public void openAchievementScreen()
    {
        if (signed)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            log("GPGS : openAchievement screen aborted : not signed");
            signIn();
        }
    }
}
