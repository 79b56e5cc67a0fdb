/*
 * Plays the game scenes through Engine frame by frame and checks the round's rules: light
 * switching, collisions, combos and time bonuses, game over with its saves and high scores, pause,
 * scene changes, the leaderboard and the debug panel. Each test begins from GameTest's fresh
 * install with Random seeded, so numbers that depend on spawns repeat from run to run. Results are
 * read from staticManager statics, scene labels, PlayerPrefs and the decrypted saves.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : GameTest
{
    /// <summary>
    /// This is taken from the spawner in the loaded game scene, so it and PedPrefab are valid only
    /// once that scene has loaded.
    /// </summary>
    static GameObject CarPrefab => Find<SpawnCars>("carSpawner").allcars[0]._cars[0];
    static GameObject PedPrefab => Find<SpawnPeds>("pedSpawner").peds[0];

    [Fact]
    public void TapSwitchesTheLightUnlessOverAWidget()
    {
        StartGame();
        GameObject[] light = Find<TrafficLightController>("trafficLight").light;
        Engine.Press(KeyCode.Mouse0);
        Engine.Run(0.04f);
        Assert.True(staticManager.allowMoving);
        Assert.True(light[0].activeSelf);
        Assert.False(light[1].activeSelf);
        Engine.Press(KeyCode.Space);
        Engine.Run(0.04f);
        Assert.False(staticManager.allowMoving);
        Assert.True(light[1].activeSelf);
        UICamera.hoveredObject = GameObject.Find("debugButton");
        Engine.Press(KeyCode.Mouse0);
        Engine.Frame();
        Assert.False(staticManager.allowMoving);
        Assert.Equal(3, staticManager.player.statistic.trafficSwitches);
    }

    [Fact]
    public void OnlyOwnedCarsComeAndTheNextCarRunsIntoOneStoppedOnRed()
    {
        PlayerPrefs.SetInt("tutorial", 0);
        StartMenu();
        // This is set after the menu has restored its saves, so it is not overwritten. There is
        // one character per car, so "010" owns only car1 and every spawned car must be its clone.
        staticManager.carsBought = "010";
        Find<MainMenuController>("mainMenu").Play();
        Engine.Run(0.04f);
        CarControl stopped = null;
        RunUntil(() =>
        {
            Assert.All(Engine.Objects.Where(g => g.tag == "Car"), car => Assert.Equal("car1(Clone)", car.name));
            // With no tap, traffic waits on red, so the first car seen at speed 0 is one held at
            // its stop line. The next car then runs into it.
            stopped ??= Engine.Objects.Select(g => g.GetComponent<CarControl>()).FirstOrDefault(c => c != null && c.speed == 0);
            return staticManager.gameIsOver;
        }, 60);
        // Abs covers cars that come from either side of the crossing.
        Assert.InRange(System.Math.Abs(stopped.transform.position.x), 10, 11); // its front at the stop line, 8
        Engine.Frame();
        Assert.StartsWith("Ups, car crash.", Find<UILabel>("gameOverReason").text);
        Assert.Equal(1, staticManager.player.statistic.carCrashes);
    }

    [Fact]
    public void CarKillsAPedestrianLeavingABodyForASecondAndAHalf()
    {
        StartGame();
        // The tap lets traffic move, so a car placed 6 units before the pedestrian reaches it
        // within the 0.4 s run.
        Engine.Press(KeyCode.Mouse0);
        Engine.Frame();
        CarMeetsPedestrian(CarPrefab, PedPrefab, 0);
        Engine.Run(0.4f);
        Assert.Equal(1, staticManager.player.statistic.pedestrianKills);
        Assert.Contains(Engine.Objects, g => g.name == "body(Clone)");
        Engine.Run(1.5f);
        Assert.DoesNotContain(Engine.Objects, g => g.name == "body(Clone)");

        // Two cars on the same spot collide at once and end the round, after which every Animator
        // left must have gameOver set.
        Object.Instantiate(CarPrefab, new Vector3(0, 0, 30), Quaternion.identity);
        Object.Instantiate(CarPrefab, new Vector3(0, 0, 30), Quaternion.identity);
        Engine.Run(0.04f);
        Animator[] animators = Engine.Objects.Select(g => g.GetComponent<Animator>()).Where(a => a != null).ToArray();
        Assert.NotEmpty(animators);
        Assert.All(animators, a => Assert.True(a.GetBool("gameOver")));
    }

    [Fact]
    public void TwoKillsMakeAComboAndTheRoundEndsWhenTimeIsOver()
    {
        // With five saved high scores, the final 600 ranks second and the lowest, 0, drops off the
        // table.
        PlayerPrefs.SetString("hsString", "1000;500;300;100;0");
        StartGame();
        Engine.Press(KeyCode.Mouse0);
        Engine.Frame();
        CarMeetsPedestrian(CarPrefab, PedPrefab, 0);
        CarMeetsPedestrian(CarPrefab, PedPrefab, 1);
        // Kills in lanes 0 and 1 at the same moment count as a combo, which also adds 2 s to the
        // clock.
        RunUntil(() => Find<UILabel>("combo").text == "Score x2", 1);
        Assert.Equal("Time +2s", Find<UILabel>("timeBonus").text);
        Assert.Equal(400, staticManager.score);
        Assert.Equal(1, staticManager.player.statistic.combos);
        CarMeetsPedestrian(CarPrefab, PedPrefab, 0); // a kill while the combo is still shown
        Engine.Run(1);
        Assert.Equal(600, staticManager.score);

        // The round starts at 60 s and gained 2 s, so 70 s of frames is enough to reach its end.
        RunUntil(() => staticManager.gameIsOver, 70);
        Engine.Frame();
        Assert.False(GameObject.Find("gamePlayPanel"));
        Assert.Equal("Time is over, buddy.\nYour score: 600", Find<UILabel>("gameOverReason").text);
        Assert.Equal(new[] { 1000, 600, 500, 300, 100 }, staticManager.highScores);
        // Cash comes first in this save, so 1015 is 15 above the 1000 the run started with.
        Assert.Equal("1015|100|1000|100|||0|0|", Decrypt("string"));
        Statistics statistic = staticManager.player.statistic;
        // The fourth field is read from the live statistic because its value depends on the seeded
        // spawns.
        Assert.Equal("3|0|0|" + statistic.carTransfered + "|1|1|", Decrypt("stats"));
        Assert.True(statistic.carTransfered > 0);
    }

    /// <summary>
    /// This reads a save as the game wrote it. The password is the device model, which this engine
    /// takes from the machine name, and the other arguments are the same ones SaveTests
    /// round-trips.
    /// </summary>
    static string Decrypt(string key) =>
        coder.Decrypt(PlayerPrefs.GetString(key), SystemInfo.deviceModel, "SALT_PLACEHOLDER", "SHA1", 2, "IV_PLACEHOLDER16", 128);

    // The submit button shows only to a logged-in player who beats the best score.
    [Theory]
    [InlineData(true, 0, true)]
    [InlineData(false, 0, false)]
    [InlineData(true, 5000, false)]
    public void SubmitButtonShowsWhenLoggedInAndBeatingTheBest(bool logined, int best, bool shown)
    {
        StartGame();
        staticManager.logined = logined;
        staticManager.highScores[0] = best;
        staticManager.score = 300;
        staticManager.gameIsOver = true;
        Engine.Frame();
        Assert.Equal(shown, Find<GameMenuController>("gameMenu").submitBtn.activeSelf);
    }

    // The menu takes the language from the system.
    [Fact]
    public void RussianSystemGetsTheRoundInRussian()
    {
        // The stub reads the current culture for the system language. The finally block restores
        // the invariant culture so that later tests, which run one at a time, get English.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("ru-RU");
        try
        {
            StartGame();
            staticManager.gameOverReason = staticManager.GameOverReasons.carCrash;
            staticManager.gameIsOver = true;
            Engine.Frame();
            Assert.Equal("Время: ", Find<TextMesh>("timeCaption").text);
            Assert.Equal("Упс, авария.\nВаш счёт: 0", Find<UILabel>("gameOverReason").text);
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        }
    }

    [Fact]
    public void PauseStopsTimeAndResumeRestartsIt()
    {
        StartGame();
        Engine.Press(KeyCode.Escape);
        Engine.Frame();
        // Escape pauses the round, so time stops and three seconds later the clock still reads 60.
        Assert.Equal(0, Time.timeScale);
        Assert.True(GameObject.Find("paused"));
        Engine.Run(3);
        Assert.Equal("60", Find<TextMesh>("time").text);
        Find<GameMenuController>("gameMenu").Resume();
        Assert.Equal(1, Time.timeScale);
        Assert.False(GameObject.Find("paused"));
        Assert.True(GameObject.Find("gamePlayPanel"));

        Find<GameMenuController>("gameMenu").Pause();
        Engine.Frame();
        // Escape while paused resumes the round, and 1.1 s of play then brings the clock down to
        // 59.
        Engine.Press(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal(1, Time.timeScale);
        Engine.Run(1.1f);
        Assert.Equal("59", Find<TextMesh>("time").text);
    }

    [Fact]
    public void RestartMainMenuAndExitSave()
    {
        StartGame();
        GameMenuController round = Find<GameMenuController>("gameMenu");
        Engine.Run(2.1f);
        // Restart reloads the game scene, which destroys the old controller (so it compares
        // false), and the new round's clock starts again at 60.
        round.Restart();
        Engine.Run(0.04f);
        Assert.Equal(1, Application.loadedLevel);
        Assert.False(round);
        Assert.Equal(60, Find<GameMenuController>("gameMenu").timeLeft);

        staticManager.highScores[0] = 700;
        Find<GameMenuController>("gameMenu").MainMenu();
        Engine.Frame();
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal("700;0;0;0;0", PlayerPrefs.GetString("hsString"));
        Assert.Equal(1500, staticManager.cash); // the ad shown on the way out paid

        Find<MainMenuController>("mainMenu").Play();
        Engine.Run(0.04f);
        // This is cleared because loading the game scene in a build that is not genuine asks to
        // quit, as OnlyTheGameSceneAsksToQuitSinceTheBuildIsNotGenuine shows.
        Engine.quitRequested = false;
        staticManager.cash = 1234;
        Find<GameMenuController>("gameMenu").Exit();
        Assert.True(Engine.quitRequested);
        Assert.StartsWith("1234|", Decrypt("string"));
    }

    [Fact]
    public void SubmitScoreWhenLoggedInPutsItOnTheLeaderboardAndOpensIt()
    {
        StartGame();
        staticManager.score = 1234;
        GameMenuController round = Find<GameMenuController>("gameMenu");
        Find<GoogleHandler>("googleHandler").Logout();
        // While logged out, submitting records nothing, so no leaderboard exists yet.
        round.SubmitScore();
        Assert.Null(SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard("LEADERBOARD_ID_PLACEHOLDER"));

        Find<GoogleHandler>("googleHandler").Login();
        round.SubmitScore();
        GPLeaderBoard board = SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard("LEADERBOARD_ID_PLACEHOLDER");
        Assert.Equal(1234, board.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL).score);
        Assert.Contains("leaderboard LEADERBOARD_ID_PLACEHOLDER: 1234", output.ToString());
    }

    [Fact]
    public void OnlyTheGameSceneAsksToQuitSinceTheBuildIsNotGenuine()
    {
        // A fresh install has not done the tutorial, so Play loads scene 2 and nothing asks to
        // quit there.
        StartMenu();
        Find<MainMenuController>("mainMenu").Play();
        Engine.Frame();
        Assert.Equal(2, Application.loadedLevel);
        Assert.False(Engine.quitRequested);
        Engine.Load(1);
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void DebugEnableSwapsThePanels()
    {
        StartGame();
        Find<DebugUI>("debug").DebugEnable();
        Assert.False(GameObject.Find("debugButton"));
        Assert.True(GameObject.Find("debugPanel"));
    }
}
