/*
 * Walks a pedestrian forward, stopping it in some cases while cars may move and releasing it when
 * traffic is held. A car hit destroys it and leaves a dead body; reaching the level end counts it
 * as alive. staticManager.pedsOnScene counts it from creation until it leaves a stop line trigger,
 * and the pedestrian spawner only spawns while that count is below 3.
 */
using UnityEngine;

public class PedMoving : MonoBehaviour
{
    public float speed = 5;
    public Transform deadBody;
    public AudioClip dieSound;

    private Transform me;
    private Vector3 forward;
    private float rotationDistance;
    private bool dead;
    private Animator myAnim;

    private bool stop;
    private bool stoped;

    /// <summary>
    /// Seconds this pedestrian has existed; Player contacts are ignored during its first 0.3 s.
    /// </summary>
    private float cooldown;

    void Awake()//WakeUp function is called once when object is created.
    {
        me = transform;
        forward = me.forward;
        myAnim = me.GetComponent<Animator>();
    }

    void Start()
    {
        staticManager.pedsOnScene++; // Увеличиваем количество пешеходов на сцене
    }

    void Update()
    {
        cooldown += Time.deltaTime;
        // Clearing stop every frame while traffic is held lets every waiting pedestrian walk
        // again.
        if (!staticManager.allowMoving)//Если стоп - то пешеход может шатнуться, что вызовет стоп всех
        {
            stop = false;
        }
        Move();
    }

    void Move()
    {
        if (!staticManager.gameIsOver)
        {
            if (!stop)
            {
                myAnim.SetBool("stop", false);
                // Overrides the inspector speed from the first frame on.
                speed = 6;
            }
            else
            {
                myAnim.SetBool("stop", true);
                speed = 0;
            }
        }
        else
        {
            speed = 0;
            myAnim.SetBool("stop", true);
        }

        // forward was cached in Awake, so the walking direction never changes.
        me.position += forward * speed * Time.deltaTime;
    }

    void OnTriggerEnter(Collider col)
    {

        // dead keeps a second car trigger from running Detonate again before destruction.
        if (col.tag == "Car" && !dead) // Если проехала машина - помираем
        {
            dead = true;
            Detonate();
        }

        if (col.tag == "EndLevel")
        {
            Destroy(gameObject);
            staticManager.player.statistic.pedestriansAlive++; //Добавляем пешехода в статистику - дошёл
        }

        // Stops the pedestrian at most once, only while cars may move, on touching another
        // Player-tagged collider, and never in its first 0.3 s.
        if (staticManager.allowMoving && col.tag == "Player" && col.transform != me && cooldown > 0.3f && !stoped) //Если нажали - начинают ждать всех по всей линии (кроме тех, кто уже встал)
        {
            stoped = true;
            stop = true; // Остановка
        }
    }

    void OnTriggerStay(Collider col)
    {
        if (col.tag == "StopLine") // Если любой пешеход на стоп линии - все кто в процессе остановки - остановились
        {
            if (col.transform != me && staticManager.allowMoving && !stoped)
            {
                speed = 0;
                stop = true;
            }
            // Set on any frame spent inside a stop line, so only the first stay check can stop the
            // pedestrian.
            stoped = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag == "StopLine")
        {
            staticManager.pedsOnScene--;
            Debug.Log("" + staticManager.pedsOnScene);
        }
    }

    private void Detonate()
    {
        // Destroy takes effect at the end of the frame, so me.position is still readable for the
        // dead body below.
        Destroy(gameObject);
        staticManager.player.statistic.pedestrianKills++;
        if (dieSound)
        {
            AudioSource.PlayClipAtPoint(dieSound, Camera.main.transform.position);
        }

        Instantiate(deadBody, me.position, me.rotation);
    }

    /// <summary>
    /// Copies dst's position and rotation onto src, then recurses into each child of dst that has a
    /// same-named child under src. Unmatched children are skipped.
    /// </summary>
    void CopyTransformsRecurse(Transform src, Transform dst)
    {
        src.position = dst.position;
        src.rotation = dst.rotation;

        foreach (Transform child in dst)
        {
            var curSrc = src.Find(child.name);
            if (curSrc)
                CopyTransformsRecurse(curSrc, child);
        }
    }
}
