using UnityEngine;

/// <summary>
/// Spawns pedestrians at random points while the game runs, keeping fewer than three alive.
/// </summary>
public class PesSpawnTutorial : MonoBehaviour {

    public GameObject[] peds = new GameObject[4]; //Назначаем в инспекторе префабы пешеходов
    public int pedsIndex;
    public int spawnIndex;
    public Transform[] spawnPoints = new Transform[4];

    private float coolDown = 1;

    void Start()
    {
    }

    void Update()
    {
        coolDown -= Time.deltaTime;
        // The loop runs at most once per frame, because the cooldown is reset to a positive value
        // inside it.
        while (!staticManager.gameIsOver && coolDown <= 0 && staticManager.pedsOnScene < 3) // Если игра не окончена и пришло время - спавним пешехода (максимум 3 пешехода на сцене, а то начнутся рандомные пробки - неинтересно)
        {
            pedsIndex = Random.Range(0, peds.Length);
            spawnIndex = Random.Range(0, spawnPoints.Length);
            Instantiate(peds[pedsIndex], spawnPoints[spawnIndex].position, spawnPoints[spawnIndex].rotation);
            coolDown = Random.Range(0.5f, 1.5f);
        }
    }
}
