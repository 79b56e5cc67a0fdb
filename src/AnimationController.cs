/*
 * Sets the Animator's "gameOver" flag on every frame once the shared game-over flag is raised.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour {

    private Transform me;

    //анимации
    private Animator myAnim;

	void Start () {
        me = this.transform;
        myAnim = me.GetComponent<Animator>();
	}
	
	void Update () {
        if (staticManager.gameIsOver)
        {
            myAnim.SetBool("gameOver",true);
        }
    }
}
