/*
 * On every frame, turns on the green light (element 0) while the shared moving flag allows it, and
 * the red light (element 1) otherwise.
 */
using UnityEngine;

public class TrafficLightController : MonoBehaviour {

    //контроллер светофоров

    //зеленый и красный
    public GameObject[] light = new GameObject[2];

	void Start () {
        
	}
	
	void Update () {
        if (staticManager.allowMoving)
        {
            //включаем зеленый
            light[1].SetActive(false);
            light[0].SetActive(true);
        }
        else
        {
            light[0].SetActive(false);
            light[1].SetActive(true);
        }
    }
}
