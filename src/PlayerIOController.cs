/*
 * Connects to a PlayerIO multiplayer room in deathmatch mode and keeps the other players in sync.
 * Start connects, joins the room saved in "RoomName", subscribes to messages and starts the
 * Positioner loop. Incoming messages are queued by the connection callback and handled in
 * FixedUpdate, which applies damage, spawns, moves or removes remote player proxies, handles
 * deaths and fills the stats text. Outgoing traffic is position updates sent at most every delay
 * seconds, plus the shoot, death and stats messages sent by the public methods. The isActive flags
 * decide whether a position update is worth sending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using PlayerIOClient;
using UnityStandardAssets.CrossPlatformInput;

public class PlayerIOController : MonoBehaviour {
	private Client _client;
	private Connection _conn;
    /// <summary>
    /// Массив игроков MP
    /// </summary>
	public GameObject[] mp;
    /// <summary>
    /// задержка в отправлении пакетов
    /// </summary>
    [Header("Задержка в отправлении пакетов")]
    public float delay = 0.3f;

	private float horizontal;
	private float vertical;

	private WeaponController WC;

	private string PlayerID;
	private Transform player;

	private List<Message> mess = new List<Message>();
	/// <summary>
	/// Remote player proxies keyed by their PlayerID; an entry is added on a player's first "pos"
	/// message.
	/// </summary>
	private Dictionary<string, MultiPlayerController> mpController = new Dictionary<string, MultiPlayerController>();


	//isActives
	public bool isActive1;
	public bool isActive2;
	public bool isActive3;
	public bool isActive4;
	public bool isFire;

	//ссылка на плеера
	private PlayerController PC;
	//имя
	public Text stats_name;
	//кол
	public Text stats_date;
    //кто этот сука?
    private string EnemyID;
	//заплатка
	public GameObject ReplayBtn;

	//Кровь эффект
	public GameObject Blood;

    [Header("HidenUI in Multiplayer")]
    public GameObject[] hidenUIMP;
    [Header("HidenUI in Singleplayer")]
    public GameObject[] hidenUISP;


	void Start() {
        if(PlayerPrefs.GetInt("isDeathMatch") == 0)
            CloseUIInMp(hidenUISP);

		player = GameObject.FindGameObjectWithTag ("Player").transform;
		WC = FindObjectOfType<WeaponController> ();
		PC = FindObjectOfType<PlayerController> ();
		// The nickname plus a random 0–999 suffix, so two players with the same nick usually get
		// different IDs.
		PlayerID = PlayerPrefs.GetString ("PlayerNick") + UnityEngine.Random.Range (0, 1000).ToString ();

		if (PlayerPrefs.GetInt ("isDeathMatch") == 1) {

			ReplayBtn.SetActive (false);
			CloseUIInMp (hidenUIMP);
			//Connect to PlayerIO.com. When connected we create a room and join it.
			PlayerIO.Connect(
				"YOUR_PLAYERIO_GAME_ID",		//Game id
				"public",							//Connection id, default is public.
				PlayerID,						//User id
				null,
				null,
				null,
				delegate(Client client) {			//On successful connection
					_client = client;
					Debug.Log("Server Connect");
					// The join data sends the spawn position and yaw truncated to whole units.
					_client.Multiplayer.CreateJoinRoom(PlayerPrefs.GetString ("RoomName"),"test",
						true,null,new System.Collections.Generic.Dictionary<string,string>() {
							{"posx",((int)player.transform.position.x).ToString()},
							{"posy",((int)player.transform.position.y).ToString()},
							{"posz",((int)player.transform.position.z).ToString()},
							{"rot",((int)player.transform.eulerAngles.y).ToString()},
						},delegate(Connection conn) {
							//Connection to the room is done, add the event handler and start sending events.
							//Messages from the server are received in the _conn_OnMessage function
							_conn = conn;
							Debug.Log("Room Connect");
							_conn.OnMessage += _conn_OnMessage;
							StartCoroutine("Positioner");
						}
					);
				}
			);
		} else 
			CloseUIInMp (hidenUISP);
	}

	void Update(){
        horizontal = CrossPlatformInputManager.GetAxis ("Horizontal");
        vertical = CrossPlatformInputManager.GetAxis ("Vertical");
        // isActive1 means movement input is held this frame.
        if (horizontal == 0 && vertical == 0) {
			isActive1 = false;
		} else {
			isActive1 = true;
		}
		//Перезарядка
		isActive4 = WC.isActive;
    }


    /// <summary>
    /// Only queues the message; FixedUpdate reads the queue and empties it.
    /// </summary>
    private void _conn_OnMessage(object sender, Message e) {
		mess.Add (e);
	}

    void FixedUpdate() {
        //SERVER message receive
        foreach (Message m in mess) {
            switch (m.Type) {
			case "ping":
				break;

			case "shoot":
				// Damage is subtracted directly, and the sender's ID is kept so a later Death call
				// can credit that shooter.
				PC.player.health -= m.GetInt(0);
                    EnemyID = m.GetString(1);
				//Колор
				StartCoroutine("DamageReceive");
				break;

			case "pos":
				// A "pos" message carries ID, x, y, z, yaw, weapon index and the isActive3 flag.
				// The local player's own echo is ignored.
				if (m.GetString(0) != PlayerID) {
					if (mpController.ContainsKey (m.GetString (0))) {
						mpController [m.GetString (0)].SetData (
							new Vector3 (m.GetFloat (1), m.GetFloat (2), m.GetFloat (3)),
							new Vector3 (0, m.GetFloat (4), 0), m.GetInt (5), m.GetBoolean (6));
					} else {
						// An unknown ID gets a new proxy spawned from mp[0] at the reported
						// position and yaw, then registered and filled with the same data.
						GameObject eplayer = Instantiate (mp [0], new Vector3 (m.GetFloat (1), m.GetFloat (2), m.GetFloat (3)),
							Quaternion.Euler (0, m.GetFloat (4), 0));
						mpController.Add (m.GetString (0), eplayer.GetComponent<MultiPlayerController> ());
						mpController [m.GetString (0)].PlayerID = m.GetString (0);
						mpController [m.GetString (0)].SetData (
							new Vector3 (m.GetFloat (1), m.GetFloat (2), m.GetFloat (3)),
							new Vector3 (0, m.GetFloat (4), 0), m.GetInt (5), m.GetBoolean (6));
					}
				}
				break;

			case "PlayerLeft":
				if (mpController.ContainsKey (m.GetString (0))) {
					mpController [m.GetString (0)].Destroyer ();
					mpController.Remove(m.GetString (0));
				}
				break;

			// Field 0 is the victim and field 1 the killer. The local player earns 100 money when
			// named as the killer of someone else.
			case "death":
				if (m.GetString (0) != PlayerID) {
					if (mpController.ContainsKey (m.GetString (0))) {
						mpController [m.GetString (0)].isDead = true; 
						mpController [m.GetString (0)].StartCoroutine ("Death");
					}
					if (m.GetString (1) == PlayerID) {
						PC.money += 100;
						PC.UpdateScore ();
					}
				}
				break;

			case "stats":
				// Appends one line per player; Stats clears both texts first.
				stats_name.text += "\n" + m.GetString (0);
				stats_date.text += "\nkills: " + m.GetInt (1) + "   death: " + m.GetInt (2);
				break;
          }
            
        }
        //обнуляем лист
        mess.Clear();
        
    }
	IEnumerator DamageReceive(){
		Blood.SetActive (true);
		yield return new WaitForSeconds (0.1f);
		Blood.SetActive (false);
	}

    /// <summary>
    /// Sends one position update when moving, SetActive(true), a respawn or weapon activity has
    /// flagged it. The one-shot flags are then cleared, while isActive1 and isActive2 are
    /// recomputed or set elsewhere. The loop restarts itself every delay seconds, 0.3 by default.
    /// </summary>
    IEnumerator Positioner() {
        // Отправляем позицию, поворот и текущее оружие, если игрок был активен.
        if (isActive1 || isActive2 || isActive3 || isActive4) {
            _conn.Send("pos", player.transform.position.x, player.transform.position.y, player.transform.position.z,
                player.transform.eulerAngles.y, WC.currentWeaponId, isActive3);
            WC.isActive = false;
            isActive3 = false;
            isActive4 = false;
        }
        yield return new WaitForSeconds(delay);
        StartCoroutine("Positioner");
    }


    void OnDisable() {
        //Отключиться при выходе из клиента.
        if (_conn != null)
            _conn.Disconnect();
    }

    public void SetActive(bool i) {
        isActive2 = i;
    }

    public void ReceiveDamage(string PlayerID, int Damage) {
        // Sends the target's ID, the damage and this client's own ID, which the target reads back
        // as field 1 of its "shoot" message.
        _conn.Send("shoot", PlayerID, Damage, this.PlayerID);
    }

    public void Death() {
        _conn.Send("death", EnemyID);
    }

    public void Stats() {
        // Without a room connection nothing is sent and the old stats stay shown.
        if (_conn != null) {
            _conn.Send("stats");
            stats_name.text = "";
            stats_date.text = "";
        }
    }

    public void CloseUIInMp(GameObject[] go) {
        for (int i = 0; i < go.Length; i++) {
            go[i].SetActive(false);
        }
    }
}
