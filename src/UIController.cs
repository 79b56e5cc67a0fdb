/*
 * Runs the tutorial as a chain of pausing panels. Each Start step method freezes time with
 * timeScale 0 and shows its panel; the matching Confirm method resumes time and moves tutorialStep
 * forward. Cars and input call the Start methods only at the expected tutorialStep, so the steps
 * advance from 0 to 4 in order. The last step fires once the score reaches 1000 during step 3.
 */
using UnityEngine;

public class UIController : MonoBehaviour
{
    public static UIController instance;

    public Transform gamePlayPanel;
    public Transform gameOverPanel;
    public GameObject firstStepPanel;
    public GameObject secondStepPanel;
    public GameObject thirdStepPanel;
    public int tutorialStep = 0;
	public UILabel uiScore; // Счет в интерфейсе
    public TextMesh score;
    public TextMesh _score;
    public UILabel gameOverReason;
    private bool pause;

    void Awake()
    {
        // Cars and input reach this object through instance, so it must be set before they trigger
        // any step.
        instance = this;
    }

    void Start()
    {
        // An earlier run may have left time frozen by a step panel.
        Time.timeScale = 1;
        if (staticManager.language == "Russian")
        {
            _score.text = "Очки: ";
        }
        else
        { _score.text = "Score: "; }
        // The staticManager fields are static and outlive scene loads, so each one is reset here.
        staticManager.gameIsOver = false; // Перемнная, игра закончилась надо быть в false
        staticManager.allowMoving = false; // Каждый раз при запуске игры запрещается двигаться
		staticManager.comboSize = 0; //Счетчик комбо
        staticManager.comboTime = 0;
		staticManager.comboStarts = false; //Начинается комбо
		staticManager.tempScore = 0; //Рассчёт очков
        staticManager.score = 0;// Очки перешли в статик - мне нужно обнулить их в вывод в конце игры и начале игры
        staticManager.pedsOnScene = 0; // Кол-во педов на сцене
    }

    public void StartFirstStep()
    {
        Debug.Log("Start first step");
        // With timeScale 0, deltaTime is 0, so cars and pedestrians stand still while the panel
        // shows.
        Time.timeScale = 0;
        gamePlayPanel.gameObject.SetActive(false);
        firstStepPanel.SetActive(true);
    }

    public void ConfirmFirstStep()
    {
        Time.timeScale = 1;
        tutorialStep = 1;
        gamePlayPanel.gameObject.SetActive(true);
        firstStepPanel.SetActive(false);
    }

    public void StartSecondStep()
    {
        Debug.Log("Start second step");
        Time.timeScale = 0;
        gamePlayPanel.gameObject.SetActive(false);
        secondStepPanel.SetActive(true);
    }

    public void ConfirmSecondStep()
    {
        Time.timeScale = 1;
        tutorialStep = 2;
        gamePlayPanel.gameObject.SetActive(true);
        secondStepPanel.SetActive(false);
    }

    public void StartThirdStep()
    {
        Debug.Log("Start third step");
        Time.timeScale = 0;
        gamePlayPanel.gameObject.SetActive(false);
        thirdStepPanel.SetActive(true);
    }

    public void ConfirmThirdStep()
    {
        Time.timeScale = 1;
        tutorialStep = 3;
        gamePlayPanel.gameObject.SetActive(true);
        thirdStepPanel.SetActive(false);
    }

    public void GoToRealChallenge()
    {
        Time.timeScale = 1;
        // Stores 0 under the "tutorial" key before loading scene index 1.
        PlayerPrefs.SetInt("tutorial", 0);
        Application.LoadLevel(1);
    }

    public void StartFourghtStep()
    {
        Debug.Log("Start Fourght step");
        staticManager.gameIsOver = true;
        // Moving past 3 stops LateUpdate from calling this again every frame.
        tutorialStep = 4;
        gamePlayPanel.gameObject.SetActive(false);
        gameOverPanel.gameObject.SetActive(true);
    }

    void LateUpdate()
    {
        // LateUpdate runs after this frame's Update and trigger calls, so it shows the score they
        // produced.
        score.text = "" + staticManager.score;
        if(tutorialStep == 3 && staticManager.score >= 1000)
            StartFourghtStep();
    }
}
