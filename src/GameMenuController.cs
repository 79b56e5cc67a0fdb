/*
 * Runs one round's HUD and end-of-round flow. Each frame, LateUpdate counts down the round timer,
 * settles finished combos into the score and, once staticManager.gameIsOver is set, saves progress
 * to PlayerPrefs, files the score into the high-score table and shows the game-over panel. Round
 * and combo state lives in static staticManager fields, which outlast a scene reload, so Start
 * zeroes them. Restart, MainMenu and Exit write the encrypted progress record before leaving the
 * scene or the app. Start subscribes Google Play callbacks and OnDestroy removes the same set; the
 * connection callbacks keep staticManager.logined current, and that flag gates score submission.
 */
using UnityEngine;
using System.Collections.Generic;
using UnionAssets.FLE;
using System.Xml.Serialization;
using System.IO;

public class GameMenuController : MonoBehaviour
{
    public Transform gamePlayPanel;
    public Transform pausePanel;
    public Transform gameOverPanel;
    public UILabel uiHighscore;
    public UILabel uiScore;
    public TextMesh score;
    public TextMesh timer;
    public TextMesh _timer;
    public TextMesh _score;
    public UILabel gameOverReason;
    public UILabel comboLabel;
    public UILabel TimeBonusLabel;
    public AudioClip[] sounds;
    public GameObject submitBtn;

    /// <summary>
    /// Round time left. It drops by staticManager.timeUnit at each timer tick and grows with combo
    /// bonuses; the round ends once it goes below zero.
    /// </summary>
    public float timeLeft = staticManager.maxTime;
    /// <summary>
    /// Countdown to the next timer tick, reset to staticManager.timeUnit each time it runs out.
    /// </summary>
    public float timeUnit = staticManager.timeUnit;
    /// <summary>
    /// Local countdown for how long the combo labels stay visible after a combo settles. It is
    /// separate from staticManager.comboTime, which decides when the combo settles.
    /// </summary>
    float comboTime = staticManager.timeUnit / 2;


    /// <summary>
    /// Set on a tick so the timer label update and the out-of-time check happen once per tick
    /// rather than every frame.
    /// </summary>
    bool timeUnitFinish = false;
    int previousCombo = 0;
    bool isAudioPlayed = false;

    /// <summary>
    /// Number of ticks elapsed, capped at 150.
    /// </summary>
    public int timePassed;
    /// <summary>
    /// Size of the last settled combo, kept so the labels can show it while comboTime runs down.
    /// </summary>
    private int comboSizeTemp;
    /// <summary>
    /// True while the pause panel is shown; LateUpdate then only polls Escape to resume.
    /// </summary>
    private bool pause;

    private Vector3 activePos = new Vector3(-100, 0, 0);
    private Vector3 deactivePos = new Vector3(0, 0, 0);

    /// <summary>
    /// Guards the high-score insertion so the score is placed into the table at most once per game
    /// over.
    /// </summary>
    private bool setScore = false;

    private const string LEADERBOARD_NAME = "Highscore";

    private const string PIE_GIFT_ID = "Pie";


    /// <summary>
    /// Latest instance, assigned in Awake, for static access from elsewhere.
    /// </summary>
    public static GameMenuController instanse;

    private const string LEADERBOARD_ID = "LEADERBOARD_ID_PLACEHOLDER";

    private void Awake()
    {
        // Quits when Unity reports the build as not genuine.
        if (!Application.genuine)
        {
            Application.Quit();
        }
        instanse = this;
    }


    void Start()
    {
        // Each round starts with the full staticManager.maxTime.
        timeLeft = staticManager.maxTime;
        if (staticManager.language == "Russian")
        {
            _timer.text = "Время: ";
            _score.text = "Очки: ";
        }
        else
        {
            _timer.text = "Time: ";
            _score.text = "Score: ";
        }


        // Static fields survive a scene reload, and Restart reloads this scene, so the shared
        // round state is zeroed here.
        staticManager.gameIsOver = false;
        staticManager.allowMoving = false;
        staticManager.comboSize = 0;
        staticManager.comboTime = 0;
        staticManager.comboStarts = false;
        staticManager.tempScore = 0;
        staticManager.score = 0;
        staticManager.pedsOnScene = 0;


        // A pause before Restart or a scene change can leave timeScale at 0; setting it to 1 keeps
        // deltaTime moving.
        Time.timeScale = 1;

        // Connection listeners keep staticManager.logined in sync; OnDestroy removes each of these
        // subscriptions.
        SA_Singleton<GooglePlayConnection>.instance.addEventListener(GooglePlayConnection.PLAYER_CONNECTED, OnPlayerConnected);
        SA_Singleton<GooglePlayConnection>.instance.addEventListener(GooglePlayConnection.PLAYER_DISCONNECTED, OnPlayerDisconnected);
        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;

        SA_Singleton<GooglePlayManager>.instance.addEventListener(GooglePlayManager.ACHIEVEMENT_UPDATED, OnAchievementUpdated);
        SA_Singleton<GooglePlayManager>.instance.addEventListener(GooglePlayManager.SCORE_SUBMITED, OnScoreSubmited);
        SA_Singleton<GooglePlayManager>.instance.addEventListener(GooglePlayManager.SCORE_REQUEST_RECEIVED, OnScoreUpdated);


        SA_Singleton<GooglePlayManager>.instance.addEventListener(GooglePlayManager.SEND_GIFT_RESULT_RECEIVED, OnGiftResult);
        SA_Singleton<GooglePlayManager>.instance.addEventListener(GooglePlayManager.PEDING_GAME_REQUEST_DETECTED, OnPendingGiftsDetected);
        SA_Singleton<GooglePlayManager>.instance.addEventListener(GooglePlayManager.GAME_REQUEST_ACCEPTED, OnGameRequestAccepted);



        GooglePlayManager.ActionOAuthTokenLoaded += ActionOAuthTokenLoaded;
        GooglePlayManager.ActionAvailableDeviceAccountsLoaded += ActionAvailableDeviceAccountsLoaded;


        SA_Singleton<GooglePlayManager>.instance.addEventListener(GooglePlayManager.ACHIEVEMENTS_LOADED, OnAchievmnetsLoadedInfoListner);


        // The connected event may have fired before these listeners existed, so the handler is
        // called directly to set staticManager.logined.
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
            OnPlayerConnected();
        }
    }



    /// <summary>
    /// Per-frame game loop. While playing it runs the combo countdown, pause input and the tick
    /// timer; once the game is over it saves and shows the results instead.
    /// </summary>
    void LateUpdate()
    {
        // Does nothing until the timer label is assigned.
        if (timer != null)
        {
            if (!staticManager.gameIsOver)
            {
                if (!pause)
                {
                    // staticManager.comboTime counts down while a combo is open; once it falls
                    // below zero, the combo is settled.
                    if (staticManager.comboTime >= 0)
                    {
                        staticManager.comboTime -= Time.deltaTime;
                    }
                    else
                    {
                        // Settles the combo once: tempScore is banked into score. If comboSize / 2
                        // exceeds 1, comboSize / 2 + 1 is added to timeLeft and the combos
                        // statistic increments. Example: comboSize 6 gives 3 > 1, so timeLeft
                        // grows by 4. comboSize 3 gives 1, so there is no time bonus.
                        if (staticManager.comboStarts)
                        {
                            comboSizeTemp = staticManager.comboSize;
                            staticManager.score += staticManager.tempScore;
                            staticManager.tempScore = 0;

                            if ((comboSizeTemp / 2) > 1)
                            {
                                timeLeft += comboSizeTemp / 2 + 1;

                                staticManager.player.statistic.combos++;

                            }

                            staticManager.comboStarts = false;
                            staticManager.comboSize = 0;

                            // Starts the label display countdown at half a time unit.
                            comboTime = staticManager.timeUnit / 2;
                        }

                        // Shows the multiplier labels while the display countdown lasts and the
                        // settled combo earned a bonus. Otherwise it clears the labels and the
                        // temp values. staticManager.comboTime stays negative, so this branch runs
                        // every frame until something sets it non-negative again.
                        if (comboTime >= 0 && (comboSizeTemp / 2) > 1)
                        {
                            if (staticManager.language == "Russian")
                            {
                                comboLabel.text = "Очки x" + (comboSizeTemp / 2);
                                TimeBonusLabel.text = "Время +" + (comboSizeTemp/2) + "s";
                            }
                            else
                            {
                                comboLabel.text = "Score x" + (comboSizeTemp / 2);
                                TimeBonusLabel.text = "Time +" + (comboSizeTemp / 2) + "s";
                            }
                            comboTime -= Time.deltaTime;
                        }
                        else
                        {
                            comboLabel.text = "";
                            TimeBonusLabel.text = "";
                            comboSizeTemp = 0;
                            staticManager.tempScore = 0;
                        }
                    }

                    // Escape opens the pause panel during play.
                    if (Input.GetKeyDown(KeyCode.Escape))
                    {
                        Pause();
                    }

                    // On each tick, timeUnit is reset first and then a full unit is subtracted
                    // from timeLeft. For example, with a unit of 1 and timeLeft 60, five ticks
                    // leave 55.
                    if (timeUnit > 0)
                    {
                        timeUnit -= Time.deltaTime;
                    }
                    else
                    {
                        timeUnitFinish = true;
                        timeUnit = staticManager.timeUnit;
                        timeLeft -= timeUnit;

                        if (timePassed < 150)
                        {
                            timePassed++;
                        }
                    }

                    score.text = "" + staticManager.score;
                    // The timer label changes only on a tick and shows timeLeft truncated to an
                    // int. Once timeLeft goes below zero, the game ends with the timeIsOver
                    // reason.
                    if (timeUnitFinish)
                    {
                            if (timeLeft >= 0)
                            {
                                timer.text = "" + (int)timeLeft;
                                timeUnitFinish = false;
                            }
                            else
                            {
                                staticManager.gameIsOver = true;
                                staticManager.gameOverReason = staticManager.GameOverReasons.timeIsOver;
                            }
                    }


                   
                }
                else
                {
                    // timeScale is 0 while paused, but input still arrives, so Escape resumes
                    // here.
                    if (Input.GetKeyDown(KeyCode.Escape))
                    {
                        Resume();
                    }
                }
            }
            else
            {
                {
                    // While the game is over, this branch runs every frame. It rebuilds the
                    // progress record as eight pipe-separated fields with a trailing pipe, passes
                    // it to coder.Encrypt with the device model among the inputs, and overwrites
                    // the "string" key.
                    string data =
                        staticManager.cash + "|" +
                        staticManager.carsBought + "|" +
                        staticManager.pedsOwned + "|" +
                        staticManager.levelsOwned + "|" +
                        staticManager.psString + "|" +
                        staticManager._bnr + "|" +
                        staticManager._timer + "|" +
                        staticManager.ads + "|";

                    string encryptedString = coder.Encrypt(data, SystemInfo.deviceModel, "SALT_PLACEHOLDER",
                                                           "SHA1", 2, "IV_PLACEHOLDER16",
                                                           128);

                    PlayerPrefs.SetString("string", encryptedString);

                    // Player statistics are joined the same way, as six fields with a trailing
                    // pipe, and stored under "stats".
                    string stats =
                        staticManager.player.statistic.pedestrianKills + "|" +
                        staticManager.player.statistic.carCrashes + "|" +
                        staticManager.player.statistic.pedestriansAlive + "|" +
                        staticManager.player.statistic.carTransfered + "|" + 
                        staticManager.player.statistic.trafficSwitches + "|" +
                        staticManager.player.statistic.combos + "|";

                    string stats_encrypt = coder.Encrypt(stats, SystemInfo.deviceModel, "SALT_PLACEHOLDER", "SHA1", 2, "IV_PLACEHOLDER16", 128);

                    PlayerPrefs.SetString("stats", stats_encrypt);

                    gamePlayPanel.gameObject.SetActive(false);
                    gameOverPanel.gameObject.SetActive(true);

                    // setScore stays false when the score beats no entry, so this block repeats
                    // each frame without changing the table.
                    if (!setScore)
                    {
                        Debug.Log("" + staticManager.score);

                        // The submit button appears only for a signed-in player whose score beats
                        // the top entry. This is checked before the table is updated.
                        if(staticManager.logined)
                            if(staticManager.score > staticManager.highScores[0]) {
                                submitBtn.SetActive(true);
                            }
                        // Inserts the score at the first entry it beats, shifting the lower
                        // entries down one place and dropping the last. Example: [50,40,30,20,10]
                        // with score 35 stops at i = 2; the shifts give [50,40,30,30,20], then the
                        // insert gives [50,40,35,30,20].
                        for (int i = 0; i < staticManager.highScores.Length; i++)
                        {
                            if (staticManager.score > staticManager.highScores[i] && !setScore)
                            {					
					            for (int j = staticManager.highScores.Length-1; j > i; j--)
					            {
						            staticManager.highScores[j] = staticManager.highScores[j-1];
					            }					
				                staticManager.highScores[i] = staticManager.score;
                                setScore = true;


                                for (int j = 0; j < staticManager.highScores.Length; j++)
                                {
                                    Debug.Log("" + staticManager.highScores[j]);
                                }
                            }
                        }
                    }



                    // The game-over text depends on the language and on
                    // staticManager.gameOverReason. A reason matching none of the three branches
                    // leaves the label unchanged.
                    if (staticManager.language == "Russian")
                    {
                        if (staticManager.gameOverReason == staticManager.GameOverReasons.pedsOverflow)
                        {
                            gameOverReason.text = "Слишком много пешеходов.\nВаш счёт: " + staticManager.score;
                        }
                        else if (staticManager.gameOverReason == staticManager.GameOverReasons.carCrash)
                        {
                            gameOverReason.text = "Упс, авария.\nВаш счёт: " + staticManager.score;
                        }
                        else if (staticManager.gameOverReason == staticManager.GameOverReasons.timeIsOver)
                        {
                            // isAudioPlayed stops the time-over clip from restarting every frame
                            // while the game-over screen shows.
                            if (!isAudioPlayed)
                            {
                                AudioSource.PlayClipAtPoint(sounds[0], Camera.main.transform.position);
                                isAudioPlayed = true;
                            }
                            gameOverReason.text = "Время вышло.\nВаш счёт: " + staticManager.score;
                        }
                        // Reads the top entry after any insertion above, so a new best score shows
                        // at once.
                        uiHighscore.text = "Лучший счёт : " + staticManager.highScores[0];
                    }
                    else
                    {
                        if (staticManager.gameOverReason == staticManager.GameOverReasons.pedsOverflow)
                        {
                            gameOverReason.text = "Too many pedestrians alive.\nYour score: " + staticManager.score;
                        }
                        else if (staticManager.gameOverReason == staticManager.GameOverReasons.carCrash)
                        {
                            gameOverReason.text = "Ups, car crash.\nYour score: " + staticManager.score;
                        }
                        else if (staticManager.gameOverReason == staticManager.GameOverReasons.timeIsOver)
                        {
                            if (!isAudioPlayed)
                            {
                                AudioSource.PlayClipAtPoint(sounds[0], Camera.main.transform.position);
                                isAudioPlayed = true;
                            }
                            gameOverReason.text = "Time is over, buddy.\nYour score: " + staticManager.score;
                        }
                        uiHighscore.text = "Your highscore : " + staticManager.highScores[0];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Freezes game time by setting timeScale to 0 and swaps the gameplay panel for the pause
    /// panel.
    /// </summary>
    public void Pause()
    {
        pause = true;
        gamePlayPanel.gameObject.SetActive(false);
        pausePanel.gameObject.SetActive(true);
        Time.timeScale = 0;
    }

    /// <summary>
    /// Undoes Pause: restores timeScale and swaps the panels back.
    /// </summary>
    public void Resume()
    {
        pause = false;
        Time.timeScale = 1;
        pausePanel.gameObject.SetActive(false);
        gamePlayPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Writes the progress record, the high-score string and the stats to PlayerPrefs in that
    /// order, then quits the application.
    /// </summary>
    public void Exit()
    {
        string data =
        staticManager.cash + "|" +
        staticManager.carsBought + "|" +
        staticManager.pedsOwned + "|" +
        staticManager.levelsOwned + "|" +
        staticManager.psString + "|" +
        staticManager._bnr + "|" +
        staticManager._timer + "|" +
        staticManager.ads + "|";

        string encryptedString =
            coder.Encrypt(data, SystemInfo.deviceModel, "SALT_PLACEHOLDER",
                                                       "SHA1", 2, "IV_PLACEHOLDER16",
                                                       128);

        PlayerPrefs.SetString("string", encryptedString);


        // Joins the first five high scores with semicolons, for example 50;40;35;30;20. The
        // indexing requires at least five entries in highScores.
        staticManager.hsString = "" + staticManager.highScores[0] + ";" + staticManager.highScores[1] + ";" + staticManager.highScores[2] + ";" + staticManager.highScores[3] + ";" + staticManager.highScores[4];
        PlayerPrefs.SetString("hsString", staticManager.hsString);


        string stats =
                staticManager.player.statistic.pedestrianKills + "|" +
                staticManager.player.statistic.carCrashes + "|" +
                staticManager.player.statistic.pedestriansAlive + "|" +
                staticManager.player.statistic.carTransfered + "|" +
                staticManager.player.statistic.trafficSwitches + "|" +
                staticManager.player.statistic.combos + "|";

        string stats_encrypt = coder.Encrypt(stats, SystemInfo.deviceModel, "SALT_PLACEHOLDER", "SHA1", 2, "IV_PLACEHOLDER16", 128);

        PlayerPrefs.SetString("stats", stats_encrypt);


        Application.Quit();
    }

    /// <summary>
    /// Restores timeScale and writes only the progress record, then reloads the current scene. High
    /// scores and stats stay in the static staticManager fields across the reload.
    /// </summary>
    public void Restart()
    {
        Time.timeScale = 1;


        string data =
        staticManager.cash + "|" +
        staticManager.carsBought + "|" +
        staticManager.pedsOwned + "|" +
        staticManager.levelsOwned + "|" +
        staticManager.psString + "|" +
        staticManager._bnr + "|" +
        staticManager._timer + "|" +
        staticManager.ads + "|";

        string encryptedString =
            coder.Encrypt(data, SystemInfo.deviceModel, "SALT_PLACEHOLDER",
                                                       "SHA1", 2, "IV_PLACEHOLDER16",
                                                       128);

        PlayerPrefs.SetString("string", encryptedString);




        Application.LoadLevel(Application.loadedLevel);

        
    }

    /// <summary>
    /// Submits to the leaderboard only while signed in. OnScoreSubmited handles the result.
    /// </summary>
    public void SubmitScore()
    {
        if(staticManager.logined)
            SA_Singleton<GooglePlayManager>.instance.SubmitScoreById(LEADERBOARD_ID, staticManager.score);
    }


    /// <summary>
    /// Shows an ad unless staticManager.ads is "1", saves high scores, the progress record and
    /// stats, then loads scene index 0.
    /// </summary>
    public void MainMenu()
    {
        if (staticManager.ads != "1")
        {
            AdsController.ShowAds();
        }

        Time.timeScale = 1;
        
        staticManager.hsString = "" + staticManager.highScores[0] + ";" + staticManager.highScores[1] + ";" + staticManager.highScores[2] + ";" + staticManager.highScores[3] + ";" + staticManager.highScores[4];
        PlayerPrefs.SetString("hsString", staticManager.hsString);

        string data =
        staticManager.cash + "|" +
        staticManager.carsBought + "|" +
        staticManager.pedsOwned + "|" +
        staticManager.levelsOwned + "|" +
        staticManager.psString + "|" +
        staticManager._bnr + "|" +
        staticManager._timer + "|" +
        staticManager.ads + "|";

        string encryptedString =
            coder.Encrypt(data, SystemInfo.deviceModel, "SALT_PLACEHOLDER",
                                                       "SHA1", 2, "IV_PLACEHOLDER16",
                                                       128);

        PlayerPrefs.SetString("string", encryptedString);




        string stats =
            staticManager.player.statistic.pedestrianKills + "|" +
            staticManager.player.statistic.carCrashes + "|" +
            staticManager.player.statistic.pedestriansAlive + "|" +
            staticManager.player.statistic.carTransfered + "|" +
            staticManager.player.statistic.trafficSwitches + "|" +
            staticManager.player.statistic.combos + "|";

        string stats_encrypt = coder.Encrypt(stats, SystemInfo.deviceModel, "SALT_PLACEHOLDER", "SHA1", 2, "IV_PLACEHOLDER16", 128);

        PlayerPrefs.SetString("stats", stats_encrypt);

        
        Application.LoadLevel(0);
    }

    /// <summary>
    /// Removes every listener Start added, skipping any Google Play singleton that is already
    /// destroyed.
    /// </summary>
    private void OnDestroy()
    {
        if (!SA_Singleton<GooglePlayConnection>.IsDestroyed)
        {
            SA_Singleton<GooglePlayConnection>.instance.removeEventListener(GooglePlayConnection.PLAYER_CONNECTED, OnPlayerConnected);
            SA_Singleton<GooglePlayConnection>.instance.removeEventListener(GooglePlayConnection.PLAYER_DISCONNECTED, OnPlayerDisconnected);
            GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;

        }

        if (!SA_Singleton<GooglePlayManager>.IsDestroyed)
        {

            SA_Singleton<GooglePlayManager>.instance.removeEventListener(GooglePlayManager.ACHIEVEMENT_UPDATED, OnAchievementUpdated);
            SA_Singleton<GooglePlayManager>.instance.removeEventListener(GooglePlayManager.SCORE_SUBMITED, OnScoreSubmited);
            SA_Singleton<GooglePlayManager>.instance.removeEventListener(GooglePlayManager.SCORE_REQUEST_RECEIVED, OnScoreUpdated);

            SA_Singleton<GooglePlayManager>.instance.removeEventListener(GooglePlayManager.SEND_GIFT_RESULT_RECEIVED, OnGiftResult);
            SA_Singleton<GooglePlayManager>.instance.removeEventListener(GooglePlayManager.PEDING_GAME_REQUEST_DETECTED, OnPendingGiftsDetected);
            SA_Singleton<GooglePlayManager>.instance.removeEventListener(GooglePlayManager.GAME_REQUEST_ACCEPTED, OnGameRequestAccepted);


            GooglePlayManager.ActionAvailableDeviceAccountsLoaded -= ActionAvailableDeviceAccountsLoaded;
            GooglePlayManager.ActionOAuthTokenLoaded -= ActionOAuthTokenLoaded;




            SA_Singleton<GooglePlayManager>.instance.removeEventListener(GooglePlayManager.ACHIEVEMENTS_LOADED, OnAchievmnetsLoadedInfoListner);
        }
    }

    /// <summary>
    /// Unsubscribes itself on its first call, so it handles one result per subscription.
    /// </summary>
    private void ActionAdvertisingIdLoaded(GP_AdvertisingIdLoadResult res) {
        GooglePlayUtils.ActionAdvertisingIdLoaded -= ActionAdvertisingIdLoaded;
    }

    private void OnAchievmnetsLoadedInfoListner() {
    }

    /// <summary>
    /// Removes itself on the first result. On success it logs each achievement's fields and shows
    /// the total count; on failure it shows the result message.
    /// </summary>
    private void OnAchievementsLoaded(CEvent e)
    {
        SA_Singleton<GooglePlayManager>.instance.removeEventListener(GooglePlayManager.ACHIEVEMENTS_LOADED, OnAchievementsLoaded);

        GooglePlayResult result = e.data as GooglePlayResult;
        if (result.isSuccess)
        {
            foreach (string achievemnet_id in SA_Singleton<GooglePlayManager>.instance.achievements.Keys)
            {
                GPAchievement achievement = SA_Singleton<GooglePlayManager>.instance.GetAchievement(achievemnet_id);

                Debug.Log(achievement.id);
                Debug.Log(achievement.name);
                Debug.Log(achievement.description);

                Debug.Log(achievement.type);
                Debug.Log(achievement.state);

                Debug.Log(achievement.currentSteps);
                Debug.Log(achievement.totalSteps);
            }

            SA_StatusBar.text = "Total Achievement: " + SA_Singleton<GooglePlayManager>.instance.achievements.Count.ToString();

            AN_PoupsProxy.showMessage("Achievments Loaded", "Total Achievements: " + SA_Singleton<GooglePlayManager>.instance.achievements.Count.ToString());
        }
        else
        {
            SA_StatusBar.text = result.message;
            AN_PoupsProxy.showMessage("Achievments Loaded error: ", result.message);
        }
    }

    /// <summary>
    /// Reports the achievement id and the status message from the update result in the status bar
    /// and a popup.
    /// </summary>
    private void OnAchievementUpdated(CEvent e)
    {
        GP_GamesResult res = e.data as GP_GamesResult;
        SA_StatusBar.text = "Achievment Updated: Id: " + res.achievementId + "\n status: " + res.message;

        AN_PoupsProxy.showMessage("Achievment Updated ", "Id: " + res.achievementId + "\n status: " + res.message);
    }

    /// <summary>
    /// Removes itself on the first result. If the leaderboard id isn't in the loaded list, it
    /// returns before UpdateBoardInfo. Otherwise it shows the player's all-time global score.
    /// </summary>
    private void OnLeaderBoardsLoaded(CEvent e)
    {
        SA_Singleton<GooglePlayManager>.instance.removeEventListener(GooglePlayManager.LEADERBOARDS_LOADED, OnLeaderBoardsLoaded);

        GooglePlayResult result = e.data as GooglePlayResult;
        if (result.isSuccess)
        {
            if (SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_ID) == null)
            {
                AN_PoupsProxy.showMessage("Leader boards loaded", LEADERBOARD_ID + " not found in leader boards list");
                return;
            }

            SA_StatusBar.text = "Highscore  score  " + SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_ID).GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL).score.ToString();
            AN_PoupsProxy.showMessage("Highscore  score", SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_ID).GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL).score.ToString());
        }
        else
        {
            SA_StatusBar.text = result.message;
            AN_PoupsProxy.showMessage("Leader-Boards Loaded error: ", result.message);
        }


        UpdateBoardInfo();


    }

    private void UpdateBoardInfo()
    {
        GPLeaderBoard leaderBoard = SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_ID);
    }

    /// <summary>
    /// After a submission result arrives, it shows the message and opens the leaderboard UI for the
    /// same id.
    /// </summary>
    private void OnScoreSubmited(CEvent e)
    {
        GooglePlayResult result = e.data as GooglePlayResult;
        SA_StatusBar.text = "Score Submited:  " + result.message;

        SA_Singleton<GooglePlayManager>.instance.ShowLeaderBoardById(LEADERBOARD_ID);
    }

    private void OnScoreUpdated()
    {
        UpdateBoardInfo();
    }


    /// <summary>
    /// Clearing logined hides the path to score submission: both SubmitScore and the submit button
    /// check this flag.
    /// </summary>
    private void OnPlayerDisconnected()
    {
        staticManager.logined = false;
        SA_StatusBar.text = "Player Disconnected";
    }

    /// <summary>
    /// Sets the flag that SubmitScore and the game-over submit button require.
    /// </summary>
    private void OnPlayerConnected()
    {
        staticManager.logined = true;
        SA_StatusBar.text = "Player Connected";
    }

    /// <summary>
    /// Logs success or the failure code and shows the code in the status bar.
    /// </summary>
    private void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        if (result.IsSuccess) {
            Debug.Log("Connected!");
        } else {
            Debug.Log("Cnnection failed with code: " + result.code);
        }
        SA_StatusBar.text = "ConnectionResul:  " + result.code.ToString();
    }

    private void OnGiftResult(CEvent e)
    {
        GooglePlayGiftRequestResult result = e.data as GooglePlayGiftRequestResult;
        SA_StatusBar.text = "Gift Send Result:  " + result.code.ToString();
    }

    /// <summary>
    /// Asks the player whether to view pending gifts. OnPromtGiftDialogClose handles the answer.
    /// </summary>
    private void OnPendingGiftsDetected(CEvent e)
    {
        AndroidDialog dialog =  AndroidDialog.Create("Pending Gifts Detected", "You got few gifts from your friends, do you whant to take a look?");
        dialog.addEventListener(BaseEvent.COMPLETE, OnPromtGiftDialogClose);
    }


    /// <summary>
    /// Detaches itself from the dialog that raised it. Only a YES answer opens the request
    /// acceptance dialog; other answers do nothing.
    /// </summary>
    private void OnPromtGiftDialogClose(CEvent e)
    {

        (e.dispatcher as AndroidDialog).removeEventListener(BaseEvent.COMPLETE, OnPromtGiftDialogClose);
        AndroidDialogResult result = (AndroidDialogResult)e.data;
        

        switch (result)
        {
            case AndroidDialogResult.YES:
                SA_Singleton<GooglePlayManager>.instance.ShowRequestsAccepDialog();

                break;
        }
    }


    /// <summary>
    /// Shows one popup per accepted request with its payload.
    /// </summary>
    private void OnGameRequestAccepted(CEvent e)
    {

        List<GPGameRequest> requests = e.data as List<GPGameRequest>;

        foreach (GPGameRequest r in requests) {
            AN_PoupsProxy.showMessage("Gfit Accepted", r.playload + " is excepted");
        }

    }

    /// <summary>
    /// Builds the account list from the manager's deviceGoogleAccountList rather than the accounts
    /// argument, then offers to sign in with the first entry.
    /// </summary>
    private void ActionAvailableDeviceAccountsLoaded(List<string> accounts)
    {

        string account_list = "Device contains following google accounts:\n";
        foreach (string a in SA_Singleton<GooglePlayManager>.instance.deviceGoogleAccountList) 
        {
            account_list += a + "\n";
        }

        AndroidDialog dialog  = AndroidDialog.Create("Accounts Loaded", account_list, "Sign With Fitst one", "Do Nothing");
        dialog.OnComplete += SighDialogComplete;
    }

    /// <summary>
    /// On YES, it connects with the first device account, and only if the list is non-empty.
    /// </summary>
    private void SighDialogComplete(AndroidDialogResult res)
    {
        switch (res)
        {
            case AndroidDialogResult.YES:
                if (SA_Singleton<GooglePlayManager>.instance.deviceGoogleAccountList.Count > 0)
                    SA_Singleton<GooglePlayConnection>.instance.connect(SA_Singleton<GooglePlayManager>.instance.deviceGoogleAccountList[0]);
                break;
        }
    }

    /// <summary>
    /// Shows the manager's loadedAuthToken, not the token argument.
    /// </summary>
    private void ActionOAuthTokenLoaded(string token)
    {
        AN_PoupsProxy.showMessage("Token Loaded", SA_Singleton<GooglePlayManager>.instance.loadedAuthToken);
    }
}
