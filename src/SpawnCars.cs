using UnityEngine;

/// <summary>
/// Prefab variants of one car type; one variant is picked at random per spawn.
/// </summary>
[System.Serializable]
public class Cars {
	public GameObject[] _cars = new GameObject[4];
}


public class SpawnCars : MonoBehaviour {

	//появление машин
	//массив префабов
	public Cars[] cars;

	//массив машин, которые равны числу купленных машин
	public Cars[] allcars = new Cars[3];


	private int carsLength;
	

	//массив точек спавна

	public Transform[] spawnPoints = new Transform[4];

	//массив позиций стрелок

	public Transform[] arrowPosition = new Transform[5];

	//индекс точки спавна
	public int spawnIndex;

	//таймер
	public float minTime;
	public float maxTime;
	private float coolDown;

	//таймер для появления стрелки
	private float arrowShowTime = 0.5f;

	//указатель
	private GameObject arrow;

	//для быстрого создания машин
	//создаем переменную для сохранения спавнимой машины
	private GameObject car;

	//индекс машины
	public int carIndex;

	//индекс префаба
	private int carPrefabIndex;


	void Start() {
		arrow = GameObject.Find("Arrow");
		// minTime is used only for this first delay. Later delays use the shrinking 1.5 bound.
		coolDown = Random.Range(minTime,maxTime);

		//узнаем число не 0
		for(int i = 0; i < staticManager.carsBought.Length;i++) {
			if(staticManager.carsBought[i] == '1') {
				carsLength++;
			}
		}


		// Keeps only owned types; "101" gives {allcars[0], allcars[2]}. With no '1' the array is
		// empty and spawning throws.
		cars = new Cars[carsLength];

		int h = 0;

		//присваиваем массиву соответствующие машины
		for(int i = 0; i < staticManager.carsBought.Length; i++) {
			if(staticManager.carsBought[i] == '1') {
				cars[h] = allcars[i];
				h++;
			}
		}



	}

	void Update() {



		coolDown -= Time.deltaTime;



		arrowShowTime -= Time.deltaTime;
		// 0.5 s after the last spawn, the arrow goes back to rest slot 0.
		if(arrowShowTime <= 0) {
			arrow.transform.position = arrowPosition[0].position;
		}

		// A loop, not an if: a delay of zero or less spawns again in the same frame.
		while((!staticManager.gameIsOver) && (coolDown <= 0)) {

			//Вычисляем точку и тип машины
			spawnIndex = Random.Range(0,spawnPoints.Length);

			carIndex = Random.Range(0,cars.Length);
			carPrefabIndex = Random.Range(0, cars[carIndex]._cars.Length);

			//Показываем стрелку
			arrow.transform.position = arrowPosition[spawnIndex+1].position;
			arrowShowTime = 0.5f;

			//Создание машины
			Instantiate(cars[carIndex]._cars[carPrefabIndex],spawnPoints[spawnIndex].position,spawnPoints[spawnIndex].rotation);

			//таймер создания машин
			coolDown = Random.Range((float)(1.5f - 0.007 * GameMenuController.instanse.timePassed),maxTime);

		}
	}
}
