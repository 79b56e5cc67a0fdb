using UnityEngine;

/// <summary>
/// Static state shared by all scenes. It keeps its values across scene loads until the app
/// restarts.
/// </summary>
public class staticManager : MonoBehaviour {
    //изначальное состояние в меню - глав меню
    public static MenuStates menuState;

    // причина окончания игры
    public enum GameOverReasons { carCrash,timeIsOver,pedsOverflow}
    public static GameOverReasons gameOverReason;



    //разрешение на съезд
    public static bool allowMoving = false;

    //кончилась игра
    public static bool gameIsOver = false;


    //очки
    public static int score = 0;
    /// <summary>
    /// Five high-score slots.
    /// </summary>
    public static int[] highScores = new int[5];
    //единица времени игры
    public static float timeUnit = 1f;
    //максимальное время
    public static float maxTime = 60.0f;
    //число пешеходов
    public static int pedsOnScene = 0;
    //кэш-деньги
    public static int cash = 1000;

    //visible/invisible positions
    public static Vector3 posVis;
    public static Vector3 posInvis;
    public static string psString;
    /// <summary>
    /// One '1' or '0' per car type, read by SpawnCars to build its spawn list.
    /// </summary>
    public static string carsBought;
    public static string levelsOwned;
    public static string pedsOwned;
    public static string hsString;
    public static string language;
    //admob Banner
    public static string _bnr;

    //Остальные страницы
    public enum MenuStates {MainMenu, Store, Pause,Gameplay,GameOver}



    //оно покажет стрелки либо нет (по уровням)
    public static bool[] arrowEnabled = new bool[4];
    //счетчик комбо
    public static int comboSize = 0;
    //отсчет комбо
    public static bool comboStarts = false;
    /// <summary>
    /// Computed once at type initialisation (0.5); later changes to timeUnit do not update it.
    /// </summary>
    public static float comboTime = timeUnit/2;
    //промежуточные очки
    public static int tempScore = 0;
    // испольщуемые даальше power ups
    public static int[] powerupsCount = new int[3];

    //Гугл лэндинг
    public static bool logined = false;

    //сохраняем на серверее
    public static string _timer = "0";

    //first game?
    public static bool tutorial = true;

    //number of cars on scene
    public static int carsOnScene = 0;

    public static string ads = "0";

    /// <summary>
    /// A single player object shared for the whole session.
    /// </summary>
    public static Player player = new Player();
}
