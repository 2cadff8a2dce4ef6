/*
 * Controls one enemy bot as a three-state machine driven every frame. State 0 chases the player by
 * NavMesh toward a point jittered around them and switches to 1 on sight or closeness. State 1
 * stops, turns toward the player and fires at random, and now and then goes back to chasing. State
 * 2 walks between waypoints picked on trigger contact until the player is seen. Death updates the
 * shared bot count, pays the player, spawns a ragdoll and removes the bot.
 */
using UnityEngine;
using UnityEngine.AI;

public class BotController : MonoBehaviour
{
    public bool isActive = true;
    public int health;

    Transform player;
    Vector3 p_dv;

    NavMeshAgent agent;

    public bool IsBos;

    public int state;
    public WeaponController weapons;

    public GameObject[] weaponsMesh;

    public Component[] Wp;
    public GameObject WpCur;
    GameObject PrevWp;

    public float RayRange;
    public GameObject coin;

    public Animation anim;
    public Animator animator;

    public GameObject BotRagDoll;
    public GameObject sndDeath;

    public int botID;

    public Material[] Shaders;

    public SkinnedMeshRenderer meshObj;

    int weaponIndex;

    GameController gm;

    void Start()
    {
        gm = FindObjectOfType<GameController>();
        RayRange = 15;
        state = 0;

        // Increments the bot count that Death decrements. Needs objects named "GameController" and
        // "FPSController" in the scene.
        GameObject.Find("GameController").GetComponent<GameController>().botNum += 1;
        player = GameObject.Find("FPSController").transform;
        agent = GetComponent<NavMeshAgent>();

        p_dv = Vector3.zero;

        // The integer Range excludes its maximum, so weaponIndex is 0 to 3. It selects both the shown
        // weapon mesh and the weapon used, so weaponsMesh needs four entries.
        weaponIndex = Random.Range(0, 4);
    }

    void Update()
    {
        if (isActive)
        {
            if (state == 0)
            {
                // Rerolled every frame, giving a speed of 5 or 6.
                agent.speed = Random.Range(5, 7);
                weaponsMesh[weaponIndex].SetActive(true);
                animator.Play("Run");

                if (!agent.isActiveAndEnabled)
                {
                    agent.Resume();
                }

                if (agent.isActiveAndEnabled)
                {
                    if (agent.isOnNavMesh)
                    {
                        agent.SetDestination(player.position + p_dv);
                    }
                    else
                    {
                        // A bot placed off the NavMesh cannot path, so it is removed.
                        Destroy(gameObject);
                    }
                }
                if (Vector3.Distance(transform.position, player.position) < 30)
                {
                    // The sight check runs only every 10th frame to limit raycasts.
                    if (Time.frameCount % 10 == 0)
                    {
                        // LookAt may tilt the bot toward the player's height. Keeping only the yaw
                        // keeps it upright.
                        transform.LookAt(player.position); float f = transform.rotation.eulerAngles.y; transform.rotation = Quaternion.Euler(new Vector3(0, f, 0));

                        RaycastHit hit;

                        // The ray only tests the player's layer. The bot switches to shooting only
                        // if the first hit on that layer is tagged Player.
                        int layerMask = playerlayer;

                        Vector3 dir = player.position - transform.position;
                        dir.Normalize();
                        Ray ray = new Ray(transform.position, dir);

                        if (Physics.Raycast(ray, out hit, 30, layerMask))
                        {
                            if (hit.collider.tag == "Player")
                            { state = 1; }
                        }

                        if (Vector3.Distance(transform.position, player.position) < 5)
                        {
                            state = 1;
                        }
                    }
                }

                // Every 80 frames the chase target shifts by up to 3 units on x and z, so bots do
                // not pile onto one point.
                if (Time.frameCount % 80 == 0)
                {
                    float p_offs = 3.0f;
                    p_dv = new Vector3(Random.Range(-1f, 1f) * p_offs, 0, Random.Range(-1f, 1f) * p_offs);
                }
            }

            if (state == 1)
            {
                agent.Stop();

                // Each check on every 3rd frame has a 1 in 5 chance to fire, with aim jittered by
                // up to 0.5 per axis, and a 1 in 30 chance to resume chasing.
                if (Time.frameCount % 3 == 0)
                {
                    transform.LookAt(player.position); float f = transform.rotation.eulerAngles.y; transform.rotation = Quaternion.Euler(new Vector3(0, f, 0));

                    if (Random.Range(0, 5) == 1)
                    {
                        weapons.Fire();
                        weapons.ArtTo(player.position + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f)));

                        weapons.ChangeWeaponTo(weaponIndex);

                        if (weapons.currentWeaponId == 0)
                        {
                            animator.Play("Fire_Belt");
                        }
                        if (weapons.currentWeaponId == 1)
                        {
                            animator.Play("Fire_Belt");
                        }
                        if (weapons.currentWeaponId == 3)
                        {
                            animator.Play("Fire_standing");
                        }
                    }

                    if (Random.Range(0, 30) == 1)
                    {
                        state = 0;
                        agent.Resume();
                    }
                }
            }

            if (state == 2)
            {
                // Patrol speed is 2 or 3, slower than chasing.
                agent.speed = Random.Range(2, 4);
                animator.Play("Walking");

                if (CanSeePlayer())
                {
                    state = 0;
                }

                agent.SetDestination(WpCur.transform.position);

                if (Time.frameCount % 10 == 0)
                {
                    RaycastHit hit;
                    Ray ray = new Ray(transform.position, transform.forward);
                    if (Physics.Raycast(ray, out hit))
                    {
                        if (hit.collider.tag == "Player")
                        {
                            state = 0;
                        }
                    }
                }


                if (Vector3.Distance(transform.position, player.position) < 3)
                {
                    if (Time.frameCount % 10 == 0)
                    {
                        transform.LookAt(player.position); float f = transform.rotation.eulerAngles.y; transform.rotation = Quaternion.Euler(new Vector3(0, f, 0));

                        RaycastHit hit;
                        Ray ray = new Ray(transform.position, transform.forward);
                        if (Physics.Raycast(ray, out hit))
                        {
                            if (hit.collider.tag == "Player")
                            {
                                state = 0;
                            }
                        }
                    }
                }
            }
        }
    }
    public void Resume()
    {
    }
    /// <summary>
    /// When patrolling and touching an object named "Wp", the bot picks a new waypoint that differs
    /// from the current one. Index 0 is never chosen. Wp needs at least three entries, or the retry
    /// loop cannot find a different one.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        PrevWp = WpCur;
        if ((state == 2) && (other.name == "Wp"))
        {
            WpCur = Wp[Random.Range(1, Wp.Length)].gameObject;
            while (PrevWp == WpCur)
            {
                WpCur = Wp[Random.Range(1, Wp.Length)].gameObject;
            }
        }
    }

    public void Death()
    {
        // Values 2, 3 and 4 pass, so a death sound spawns 3 times in 5.
        if (Random.Range(0, 5) > 1)
        {
            Instantiate(sndDeath, this.transform.position, Quaternion.Euler(Vector3.zero));
        }

        GameObject.Find("GameController").GetComponent<GameController>().botNum -= 1;
        isActive = false;
        // Destroy inside DeathAction takes effect at the end of the frame, so the lines below
        // still run.
        DeathAction();
        animator.SetBool("Death_b", true);

        if (agent.isActiveAndEnabled)
        {
            agent.Stop();
        }

        // The ragdoll faces 180 degrees with up to 5 degrees of random tilt. An impulse of 10
        // along world x then knocks its first rigidbody over.
        GameObject curRagdoll = Instantiate(BotRagDoll, transform.position, Quaternion.Euler(new Vector3(Random.Range(-5f, 5f), 180, Random.Range(-5f, 5f))));

        curRagdoll.GetComponentInChildren<Rigidbody>().AddForce(10, 0, 0, ForceMode.Impulse);
        gameObject.SetActive(false);
        BotRagDoll.SetActive(true);
    }

    void DeathAction()
    {
        // Each kill adds one mission kill and 25 money, then refreshes the score display.
        player.GetComponent<PlayerController>().mission_Kills += 1;
        player.GetComponent<PlayerController>().money += 25;
        player.GetComponent<PlayerController>().UpdateScore();
        Destroy(gameObject);
    }

    static LayerMask playerlayer = 1 << 8;
    static LayerMask envi = 1 << 10;
    public static LayerMask bullet = playerlayer;

    /// <summary>
    /// A player within 10 units and less than 90 degrees off the bot's forward is seen without a
    /// raycast. Beyond that, sight needs a 15-degree cone and a clear ray within RayRange, which
    /// Start sets to 15. Example: a player 12 units away at 10 degrees needs the ray to hit them
    /// first. The same player at 40 degrees is not seen.
    /// </summary>
    bool CanSeePlayer()
    {
        Vector3 direction = player.transform.position - this.transform.position;
        if (Vector3.Angle(direction, this.transform.forward) < 90 && Vector3.Distance(transform.position, player.transform.position) <= 10)
        {
            return true;
        }
        if (Vector3.Angle(direction, this.transform.forward) < 15)
        {
            RaycastHit hit;
            if (Physics.Raycast(this.transform.position, direction, out hit, RayRange))
            {
                if (hit.collider.gameObject == player.gameObject)
                {
                    return true;
                }
                return false;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }
}
