/*
 * Drives one tutorial car along the direction it faced when created. It halts the car at a stop
 * line while traffic is held, and the car's bonus decays while it waits. OnTriggerEnter handles
 * the car's contacts: a car crash ends the game, the level end removes the car, and some contacts
 * advance the UIController tutorial steps. The car shares its flags on staticManager with the
 * input scripts.
 */
using UnityEngine;

public class CarControlTutorial : MonoBehaviour {

    public float speed = 20;
    private Transform me;
    private Vector3 forward;
    private float rotationDistance;
    public AudioClip[] sounds;
    /// <summary>
    /// Bonus added to the score when the car passes a Player trigger in tutorial step 3. It shrinks
    /// while the car waits.
    /// </summary>
    public float score = 200;
    private float cooldown = 0.1f;
    private bool stop;
    private bool stoped;
    private bool showed;

    void Awake()//WakeUp function is called once when object is created.
    {
        me = transform;
        forward = me.forward;
    }

    void Start()
    {
        rotationDistance = Random.Range(-0.5f, 0.5f);
    }
	
    // Update is called once per frame
    void Update()
    {
        Move();
    }

    void Move()
    {
        // Decays exponentially while the car is stopped: at 60 fps a score of 200 loses about 3.3
        // per frame. The check ends once the score is 100 or below, so it can finish slightly
        // under 100.
        if (stop && speed == 0 && score > 100)
            score -= (Time.deltaTime * score);
        if (staticManager.allowMoving && !staticManager.gameIsOver)
        {
            stop = false;
            speed = 20;
        }
        else if (staticManager.gameIsOver)
        {
            // After game over, speed loses 1.5×deltaTime of itself each frame, for example 20
            // becomes 19.5 at deltaTime 0.0167. The skid rotation runs only while speed stays
            // above 2.
            speed -= speed * Time.deltaTime * 1.5f;
            if (speed > 2)
            me.rotation = Quaternion.Lerp(me.rotation, new Quaternion(me.rotation.x, me.rotation.y + rotationDistance, me.rotation.z, 1), 1 * Time.deltaTime);
        }

        // Uses the forward cached in Awake, so the skid rotation never changes the travel
        // direction.
        me.position += forward * speed * Time.deltaTime;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Car" && !staticManager.gameIsOver)
        {
            AudioSource.PlayClipAtPoint(sounds[1], Camera.main.transform.position);
            staticManager.gameIsOver = true;
            staticManager.gameOverReason = staticManager.GameOverReasons.carCrash;
        }
        else if (col.tag == "StopLine")
        {
			// stoped is set on the first stop line whatever happens, so only that line can halt
			// the car.
			if (!staticManager.allowMoving && !stoped)
			{
			    AudioSource.PlayClipAtPoint(sounds[0], Camera.main.transform.position, 0.2f);
				speed = 0;
				stop = true;
                if (UIController.instance.tutorialStep == 0)
                {
                    UIController.instance.StartFirstStep();
                }
			}
			stoped = true;
        }
        else if (col.tag == "EndLevel") // Если нужно, уничтожить транспорт 
        {
            // The car spawner creates a new car only when this count is zero or less.
            staticManager.carsOnScene--;
            Destroy(gameObject);
        }
        else if(col.tag == "Player")
        {
            // Retagging makes each Player trigger count only once.
            col.tag = "Untagged";
            if (UIController.instance.tutorialStep == 3)
            {
                staticManager.score += (int)score;
            }
            if(UIController.instance.tutorialStep == 2)
             UIController.instance.StartThirdStep();
        }
    }
}
