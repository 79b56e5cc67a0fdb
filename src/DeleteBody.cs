/*
 * Counts one more combo step in shared state when spawned, then destroys its own object after
 * deleteTime seconds.
 */
using UnityEngine;

public class DeleteBody : MonoBehaviour {

   

    //таймер удаления
    public float deleteTime = 1.5f;
 
	void Start () {
        staticManager.comboStarts = true;
        staticManager.comboSize++;
        
    }
	
	void Update () {
        deleteTime -= Time.deltaTime;
        if (deleteTime <= 0)
        {
            Destroy(this.gameObject);
        }
	}
}
