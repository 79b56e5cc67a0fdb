/*
 * Moves a car each frame along the direction it faced on Awake, driven by shared flags in
 * staticManager. While moving is allowed it runs at 20. After game over it slows and drifts into a
 * small random turn. At a stop line, while moving is not allowed, it halts and its score decays.
 * Trigger contacts end the game on car crashes, count cars that leave, and award cash and score
 * when the player tag is hit.
 */
using UnityEngine;

public class CarControl : MonoBehaviour {

    public float speed = 20;
    public float score = 200;
	public AudioClip[] sounds;
    private Transform me;
    private Vector3 forward;
    private float rotationDistance;
    private bool stop;
    private bool stoped;
    private bool showed;
    private float cooldown=0.1f;



    void Awake () {
        me = this.transform;
        forward = this.me.forward;
    }

    void Start() {
        rotationDistance = Random.Range(-0.5f,0.5f);
    }

	void Update () {
        Move();
    }


    private void Move(){

		if(stop && speed==0 && score > 100){
			// Score loses its own share each second, so it decays until it is no longer above 100;
			// at 200 with deltaTime 0.02 it loses 4.
			score -= Time.deltaTime*score;
		}
		
        if(staticManager.allowMoving && !staticManager.gameIsOver){
			stop=false;
			speed=20;
		}
		else if (staticManager.gameIsOver){
            speed -= speed * Time.deltaTime * 1.5f;
            if (speed > 2)
                me.rotation = Quaternion.Lerp(me.rotation, new Quaternion(me.rotation.x, me.rotation.y + rotationDistance, me.rotation.z, 1), 1 * Time.deltaTime);
        }
		me.position += forward * speed * Time.deltaTime;
    }


    private void OnTriggerEnter(Collider col){
        if(col.tag=="Car" && !staticManager.gameIsOver){
			AudioSource.PlayClipAtPoint (sounds [1], Camera.main.transform.position);
            staticManager.gameIsOver = true;
            staticManager.player.statistic.carCrashes++;
            staticManager.gameOverReason = staticManager.GameOverReasons.carCrash;
        }
        else if(col.tag=="StopLine"){
            if (!staticManager.allowMoving && !stoped){
				AudioSource.PlayClipAtPoint (sounds [0], Camera.main.transform.position,0.2f);
                speed = 0;
				stop=true;
            }
            stoped = true;
        }
        else if (col.tag=="EndLevel") {
            staticManager.player.statistic.carTransfered++;
            Destroy(this.gameObject);
        }
        else if (col.tag == "Player"){
            // Retagging keeps the same player collider from awarding twice; a score of 200 gives 5
            // cash and 200 tempScore.
            col.tag = "Untagged";
            staticManager.comboSize += 1;
            staticManager.comboStarts = true;
            staticManager.comboTime = staticManager.timeUnit/2;
            staticManager.cash += (int)(score/40);
            staticManager.tempScore += (int)score;
        }
    }

}
