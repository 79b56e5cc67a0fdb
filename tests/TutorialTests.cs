/*
 * Walks a fresh install through the tutorial scene: each step panel is confirmed in turn, kills
 * are staged until the score reaches 1000, and the game-over panel then leads to the game scene
 * with the tutorial flag cleared.
 */
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
    [Fact]
    public void TutorialStepsLeadToTheRealChallenge()
    {
        StartMenu();
        Find<MainMenuController>("mainMenu").Play();
        Engine.Frame();
        UIController ui = Find<UIController>("tutorial");
        GameObject car = Find<CarSpawnTutorial>("carSpawner").allcars[0]._cars[0];
        GameObject ped = Find<PesSpawnTutorial>("pedSpawner").peds[0];

        RunUntil(() => ui.firstStepPanel.activeSelf, 5);
        // The first step panel stops time until it is confirmed.
        Assert.Equal(0, Time.timeScale);
        ui.ConfirmFirstStep();
        Engine.Press(KeyCode.Mouse0);
        Engine.Frame();
        Assert.True(ui.secondStepPanel.activeSelf);
        ui.ConfirmSecondStep();
        CarMeetsPedestrian(car, ped, 0);
        RunUntil(() => ui.thirdStepPanel.activeSelf, 1);
        ui.ConfirmThirdStep();
        // There are at most ten kills, alternating between lanes 0 and 1, and the game-over panel
        // must stay hidden until the score first reaches 1000.
        for (int kill = 0; kill < 10 && staticManager.score < 1000; kill++)
        {
            Assert.False(ui.gameOverPanel.gameObject.activeSelf);
            CarMeetsPedestrian(car, ped, kill % 2);
            Engine.Run(0.5f);
        }
        Assert.True(ui.gameOverPanel.gameObject.activeSelf);
        Assert.Equal(4, ui.tutorialStep);

        ui.GoToRealChallenge();
        Engine.Frame();
        Assert.Equal(0, PlayerPrefs.GetInt("tutorial", 1));
        Assert.Equal(1, Application.loadedLevel);
    }
}
