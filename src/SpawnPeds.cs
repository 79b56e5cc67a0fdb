using UnityEngine;

public class SpawnPeds : MonoBehaviour {

	//появление пешеходов
	//массив префабов
	public GameObject[] peds = new GameObject[4];

	//массив точек спавна
	public Transform[] spawnPoints = new Transform[4];



	//таймер
	private float coolDown = 1;


	//индекс префаба пешехода
	public int pedsIndex;

	//индекс точки спавна
	public int spawnIndex;


	void Start() { 

	}

	void Update() {



		coolDown -= Time.deltaTime;


		// Spawns only while fewer than 4 pedestrians are counted on the scene.
		while((!staticManager.gameIsOver) && (coolDown <= 0) && ((staticManager.pedsOnScene < 4))) {

			//Вычисляем точку и тип пешехода
			pedsIndex = Random.Range(0,peds.Length);
			spawnIndex = Random.Range(0,spawnPoints.Length);

			//Создание пешехода
			Instantiate(peds[pedsIndex],spawnPoints[spawnIndex].position,spawnPoints[spawnIndex].rotation);

			//таймер создания пешеходов
			coolDown = Random.Range(1 - 0.003f * GameMenuController.instanse.timePassed,2.3f);

		}
	}
}
