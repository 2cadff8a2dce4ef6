/*
 * Spawns bot prefabs at random points around this object, but only while the GameController allows
 * it. With makeNewBots off, it attempts one spawn at Start. With it on, it attempts one every
 * botTimeDelay seconds, the first after one full delay.
 */
using UnityEngine;

public class BotAdder : MonoBehaviour
{
    GameController gm;
    public float radius;
    public float botTimeDelay;
    public GameObject bot;

    private float _t;
    public bool makeNewBots;

    void Start()
    {
        // Needs a scene object named exactly "GameController" with that component. Otherwise Start
        // fails here.
        gm = GameObject.Find("GameController").GetComponent<GameController>();
        if (makeNewBots)
        {
            _t = botTimeDelay;
        }
        else
        {
            MakeBot();
        }
    }

    void Update()
    {
        if (makeNewBots)
        {
            _t -= Time.deltaTime;
            if (_t <= 0)
            {
                _t = botTimeDelay;
                MakeBot();
            }
        }
    }

    void MakeBot()
    {
        if (gm.CanMakeBot())
        {
            // The offset falls in a square of side 2 * radius on the ground plane. For example,
            // radius 10 gives x and z each between -10 and 10, with no height change.
            Vector3 randomPoint = new Vector3(Random.Range(-radius, radius), 0, Random.Range(-radius, radius));
            Instantiate(bot, transform.position+randomPoint, Quaternion.Euler(new Vector3(0, Random.Range(0, 360), 0)));
        }
    }
}
