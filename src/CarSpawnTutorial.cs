using UnityEngine;

/// <summary>
/// Spawns one car at a time from the first car group and points the arrow at its lane.
/// </summary>
public class CarSpawnTutorial : MonoBehaviour {
    public Cars[] allcars = new Cars[3]; // Отдельный класс, объединяющий массив префабов с размером мешей.
    [HideInInspector]
    public Transform[] spawnPoints = new Transform[4]; // Положение спавна объектов 
    public Transform[] arrowPosition = new Transform[5]; // Положение спавна сверки
    public Cars[] cars; // Отдельный класс, объединяющий массив префабов с размером мешей.
    private int carsLength;
    public int spawnIndex; // Сгенирированный индекс спавна игрового объекта
    public float minTime; // минимальное время между спавнами
    public float maxTime; // максимальное время между спавнами
    private float coolDown; // общее время между спавнами

    private GameObject arrow;

    private float arrowShowTime = 0.5f;

    private GameObject car;
    public int carIndex; // Сгенирированный индекс выбора игрового объекта из массива  
    private int carPrefabIndex; // Сгенирированный индекс выбора 

    void Start()
    {
        arrow = GameObject.Find("Arrow");
        coolDown = Random.Range(minTime, maxTime);
        cars = new Cars[1];
        // The tutorial only draws from allcars[0]; the other groups are ignored.
        cars[0] = allcars[0];
    }

    void Update()
    {
        coolDown -= Time.deltaTime;
        arrowShowTime -= Time.deltaTime;
        if (arrowShowTime <= 0)
        {
            // After 0.5 seconds the arrow returns to its idle spot, arrowPosition[0].
            arrow.transform.position = arrowPosition[0].position;
        }
        if (!staticManager.gameIsOver)
        {
            // A new car spawns only when none remain; the count drops when a car reaches EndLevel.
            if(staticManager.carsOnScene <= 0)
            {
                spawnIndex = Random.Range(0, spawnPoints.Length);
                carIndex = Random.Range(0, cars.Length);
                carPrefabIndex = Random.Range(0, cars[carIndex]._cars.Length);
                // Arrow slots are offset by one from spawn points, so arrowPosition needs
                // spawnPoints.Length + 1 entries.
                arrow.transform.position = arrowPosition[spawnIndex + 1].position;
                arrowShowTime = 0.5f;
                Instantiate(cars[carIndex]._cars[carPrefabIndex], spawnPoints[spawnIndex].position, spawnPoints[spawnIndex].rotation);
                staticManager.carsOnScene++;
            }
        }
    }
}
