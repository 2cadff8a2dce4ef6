/*
 * Runs the player's side of a match: it loads saved money and capture-mode flags, picks a starting
 * weapon, checks mission goals during play, and keeps the score, health, ammo and mission HUD up
 * to date. Update checks goals every 5th frame and refreshes the HUD every 20th frame. Both Win
 * and Lose freeze time with Time.timeScale 0, show a GameController screen and send
 * StopController. Ressurect and ResurrectMP bring the player back. Money is written to the "Score"
 * pref on every UpdateScore and on Win, so the balance persists between sessions.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour {

	public bool isActive;
	//===MONEY===
	public int money;
	//===========
	//======MISSION
	//kill
	public bool missionFlag_Kills;
	public int missionFlag_KillsNeed;
	//objectGoal
	public bool missionFlag_ObjectDestruction;
	public int missionFlag_ObjectDestructionNeed;
	//захват
	public bool Capture;
	public bool Capture_attack;
	public bool Capture_defence;
	public int Capture_need;
	public int Capture_now;
	//выжить
	public bool survive;
	//achieveGoal
	public bool missionFlag_Distance;
	//time
	public bool missionFlag_Timer;
	//mission variable
	public int mission_Kills;
	public int ObjectDestruction;
	public float mission_Distance;
	public float mission_Timer;
	public Vector3 mission_Target;

	//GUI
	public Text[] wtxt;
	public Text weapontxt;
	public Image weaponimage;

	public Sprite[] weaponImass;


	public Image[] WeaponBack;


	public Text score1;
	public Text score2;
	public Text health1;
	public Text health2;
	public Image hpBar;
	public int hpPercentAmount = 1;

	public Text Time1;
	public Text Time2;

	public Text Kills1;
	public Text Kills2;

	public Text Destroy1;
	public Text Destroy2;



	public GameObject Ammoout;
	public float timer_Ammo;
	public Text targetText;

	private WeaponController wc;
	public GameController gameController;

	public Player player;
	public Transform[] rndPosPlayer;

	private bool isMP;
	private PlayerIOController PIOC;

	private bool adstime;

	public GameObject DeadPanel;


	void Awake(){
		isActive = true;
		wc = GetComponent<WeaponController>();

		// A first run with no saved "Score" starts with 5000.
		money = PlayerPrefs.HasKey("Score") ? PlayerPrefs.GetInt("Score") : 5000;

		//raid
		int raid = PlayerPrefs.GetInt("Capture", 0);
		// The prefs hold ints, so any non-zero value counts as true; this holds for all three
		// capture flags.
		if (raid == 0)
			Capture = false;
		else
			Capture = true;

		int raidA = PlayerPrefs.GetInt("CaptureA", 0);
		if (raidA == 0)
			Capture_attack = false;
		else
			Capture_attack = true;

		int raidD = PlayerPrefs.GetInt("CaptureD", 0);
		if (raidD == 0)
			Capture_defence = false;
		else
			Capture_defence = true;



		//GUI
		StartCoroutine("UpdateWGUIALL");
		// This is integer division, so a maxHealth of 250 gives 2 and a maxHealth below 100 gives
		// 0.
		hpPercentAmount = player.maxHealth/100;
		UpdateScore();

		// Selects the first weapon that has rounds in its magazine or spare magazines. If the loop
		// ends without a break, i equals the weapon count and weapon 0 is used.
		int i = 0;
		for (; i<wc.weapons.Length;i++) {
			Weapon w = wc.weapons[i];
			if(w.bulletsInMag>0 || w.bulletsMag>0)
			{
				wc.ChangeWeaponTo(i);
				break;
			}
		}	
		if (i >= wc.weapons.Length)
			wc.ChangeWeaponTo(0);

		// Guarantees weapon 0 at least one spare magazine, so the player never starts fully dry on
		// it.
		if (wc.weapons [0].bulletsMag < 1) {
			wc.weapons[0].bulletsMag++;
		}
	}

	void Start () {
		//стартуем таймер показа рекламы
		if(PlayerPrefs.GetInt("isDeathMatch")==1)
			isMP = true;
		PIOC = FindObjectOfType<PlayerIOController>();
		StartCoroutine("AdsTimer");
	}

	/// <summary>
	/// Sets adstime every three minutes by restarting itself after each wait; nothing in this class
	/// clears the flag.
	/// </summary>
	IEnumerator AdsTimer(){
		yield return new WaitForSeconds(3*60f);
		adstime = true;
		StartCoroutine("AdsTimer");
	}

	/// <summary>
	/// Survive and Capture force both text pairs visible whatever the mission flags say. Capture is
	/// checked last, so when both are set its best-fit setting (on) wins.
	/// </summary>
	public void UpdMissionGUI(){
		Time1.enabled = missionFlag_Timer;
		Time2.enabled = missionFlag_Timer;
		Kills1.enabled = missionFlag_Kills;
		Kills2.enabled = missionFlag_Kills;
		if (survive) {
			Kills1.enabled = true;
			Kills2.enabled = true;
			Time1.enabled = true;
			Time2.enabled = true;

			Time1.resizeTextForBestFit = false;
			Time2.resizeTextForBestFit = false;
		}

		if (Capture){
			Kills1.enabled = true;
			Kills2.enabled = true;
			Time1.enabled = true;
			Time2.enabled = true;

			Time1.resizeTextForBestFit = true;
			Time2.resizeTextForBestFit = true;
		}
	}

	public void UpdateScore(){
		PlayerPrefs.SetInt("Score", money);
		score1.text = money.ToString();
		score2.text = money.ToString();
	}

	public void UpdateHealth(){
		// Health over max health, for example 250/500 gives a fill of 0.5. The cast to float keeps
		// the result from being truncated to 0.
		hpBar.fillAmount = (float)player.health/player.maxHealth;
	}

	/// <summary>
	/// Waits a quarter second, then writes every weapon's ammo as "in magazine/reserve", where
	/// reserve is spare magazines times magazine size: 12 rounds and 3 mags of 30 give "12/90".
	/// wtxt must have at least as many entries as wc.weapons.
	/// </summary>
	IEnumerator UpdateWGUIALL(){
		yield return new WaitForSeconds(0.25f);
		for (int i = 0; i < wc.weapons.Length; i++) {
			wtxt [i].text = wc.weapons [i].bulletsInMag.ToString () + "/"
			+ (wc.weapons [i].bulletsMag * wc.weapons [i].bulletsMagSize).ToString ();
		}
	}

	/// <summary>
	/// Refreshes only the current weapon's label, using the same format as UpdateWGUIALL.
	/// </summary>
	public void UpdateWGUI(){
		wtxt [wc.currentWeaponId].text = wc.weapons [wc.currentWeaponId].bulletsInMag.ToString () + "/"
		+ (wc.weapons [wc.currentWeaponId].bulletsMag * wc.weapons [wc.currentWeaponId].bulletsMagSize).ToString ();
	}

	public void UpdateWeaponGUI(){
		for (int i = 0; i < WeaponBack.Length; i++) {
			// Marks the selected weapon slot red and all other slots white.
			if (wc.currentWeaponId == i)
				WeaponBack [i].color = Color.red;
			else
				WeaponBack[i].color = Color.white;
		}

		// While timer_Ammo is above 0 the out-of-ammo popup is not re-shown. It is set to 4 when
		// the popup opens and then counts down.
		if (timer_Ammo <= 0) {
			//ammoout
			if (wc.weapons [wc.currentWeaponId].bulletsMag < 1 && wc.weapons [wc.currentWeaponId].bulletsInMag < 1) {
				Ammoout.SetActive (true);
				timer_Ammo = 4.0f;
			}
		} else {
			// This runs once per 20 frames, so deltaTime times 20 approximates the time that has
			// really passed.
			timer_Ammo -= Time.deltaTime * 20; //called every 20th frame
		}

		weapontxt.text = wc.weapons [wc.currentWeaponId].bulletsInMag.ToString () + "/"
						+ (wc.weapons [wc.currentWeaponId].bulletsMag * wc.weapons [wc.currentWeaponId].bulletsMagSize).ToString ();
		weaponimage.sprite = weaponImass [wc.currentWeaponId];
	}

	void checkCrosshairTarget(){
		Debug.Log ("BAAAAAAAAAAAAAAAA!!!!!");
		float FinalCrosshairShakeValue = 0f;
		// With a shake value of 0 all three offsets are 0, so the ray starts straight ahead of the
		// player.
		float AccuracyX = UnityEngine.Random.Range(-1f, 1f) * FinalCrosshairShakeValue;
		float AccuracyY = UnityEngine.Random.Range(-1f, 1f) * FinalCrosshairShakeValue;
		float AccuracyZ = UnityEngine.Random.Range(-1f, 1f) * FinalCrosshairShakeValue;
		Vector3 fireAccuracy = new Vector3(AccuracyX, AccuracyY, AccuracyZ);

		// The origin sits 0.25 units in front of the player so the ray does not start inside the
		// player's own collider.
		Ray ray = new Ray(transform.position + transform.forward * 0.25f + fireAccuracy, transform.forward);
		RaycastHit hit = new RaycastHit();

		if (Physics.Raycast(ray, out hit, 100f))
		{
			Debug.DrawLine(ray.origin, hit.point, new Color(1f, 0, 0), 0.1f);
			Debug.Log("hit.collider.tag: " + hit.collider.tag);
			Debug.Log("hit.collider.gameObject.name: " + hit.collider.gameObject.name);
			Debug.Log("hit.collider.name: " + hit.collider.name);

			// Fire is turned on only while the ray hits a "bot" or "mpbot" collider. A miss within
			// 100 units leaves the current fire state unchanged.
			if (hit.collider.tag == "bot" || hit.collider.tag == "mpbot")
			{
				wc.SetFire(true);
			}
			else
				wc.SetFire(false);
		}
	}

	void Update () {
		if (isActive) {
            //РАБОТА С МИССИЕЙ
            //смена времени
            mission_Timer -= Time.deltaTime;
            // Goal checks run only every 5th frame. Several goals can be met in the same pass.
            if (Time.frameCount % 5 == 0){
				//миссия достичь цель
				if(missionFlag_Distance){
					mission_Distance = Vector3.Distance(transform.position, mission_Target);
					if(mission_Distance <= 2f){
						Win();
					}
				}

				//Mission: KILL
				if(missionFlag_Kills && mission_Kills>=missionFlag_KillsNeed){
					Win();
				}
				if (missionFlag_Timer && mission_Timer <= 0f) {
					mission_Timer = 0;
					// When time runs out, an attacker loses and a defender wins. Any other timed
					// mission is lost.
					if (Capture_attack) {
						Lose ();
					} else if (Capture_defence) {
						Win ();
					} else
						Lose ();
				}

				//mission objectCount
				if(missionFlag_ObjectDestruction && ObjectDestruction>=missionFlag_ObjectDestructionNeed){
					Win();
				}
                //захват завод
				if(Capture && Capture_attack && Capture_now >= Capture_need){
					Win();
				}
			}
		}



		// HUD refresh runs even after isActive is cleared, so the final values stay visible.
		if (Time.frameCount % 20 == 0) {
			//GUI
			UpdateWGUI ();
			UpdateHealth ();
            UpdateMissionGUI();
			UpdateWeaponGUI ();
        }
	}

	/// <summary>
	/// Writes the mission text. Sections run in order, so later ones overwrite Kills/Time text set
	/// by earlier ones: survive overwrites capture, and a timer overwrites survive's Best Score.
	/// </summary>
	public void UpdateMissionGUI(){
        //kill
        if (missionFlag_Kills) {
            string killc = mission_Kills.ToString() + "/" + missionFlag_KillsNeed.ToString();
            Kills1.text = "Kills: " + killc;
            Kills2.text = "Kills: " + killc;
        }

		if (Capture) {
			string Capc = Capture_now.ToString() + "/" + Capture_need.ToString();
			if (Capture_attack) {
				Capc = Capture_now.ToString () + "/" + Capture_need.ToString ();
				Kills1.text = "Capture: " + Capc;
				Kills2.text = "Capture: " + Capc;
			} else if (Capture_defence) {
				// Defenders see how much remains: with a need of 10 and a current value of 3 the
				// label reads "Defend: 7/10".
				Capc = (Capture_need-Capture_now).ToString () + "/" + Capture_need.ToString ();
				Kills1.text = "Defend: " + Capc;
				Kills2.text = "Defend: " + Capc;
			}
		}
        if (survive) {
            string killc = mission_Kills.ToString();
            Kills1.text = "Kills: " + killc;
            Kills2.text = "Kills: " + killc;
			// The label shows the stored record before this frame's update, so a new best appears
			// one refresh later.
			string m = PlayerPrefs.GetInt ("maxkill", 0).ToString ();
			Time1.text = "Best Score: " + m;
			Time2.text = "Best Score: " + m;
			if (PlayerPrefs.GetInt ("maxkill", 0) < mission_Kills) {
				PlayerPrefs.SetInt ("maxkill", mission_Kills);
				Debug.Log(PlayerPrefs.GetInt ("maxkill", 0));
			}
        }

        //time
        if (missionFlag_Timer){
			string time;
			// Formats whole seconds as m:ss. For example 125.7 truncates to 125, which gives 2 and
			// 5, and the zero pad turns it into "2:05".
			if ((int)mission_Timer % 60 < 10)
				time = ((int)mission_Timer/60).ToString()+":0" + ((int)mission_Timer  % 60).ToString();
			else
				time = ((int)mission_Timer/60).ToString() + ":" + ((int)mission_Timer % 60).ToString ();
			Time1.text = "Time: " + time;
			Time2.text = "Time: " + time;
		}

		//destroying mission
		if (missionFlag_ObjectDestruction) {
			string destroyc = ObjectDestruction.ToString() + "/" + missionFlag_ObjectDestructionNeed.ToString();
			Destroy1.text = "Destroyed: " + destroyc;
			Destroy2.text = "Destroyed: " + destroyc;
		}
	}

    public void Death(){
		// In multiplayer the player is not stopped; the dead panel opens and a death message goes
		// to the server, blaming the last shooter.
		if (isMP) {
			DeadPanel.SetActive (true);
			PIOC.Death ();
		} else {
			isActive = false;
			Debug.LogWarning ("YOU DIE!");
			GameObject.Find ("sndDie").GetComponent<AudioSource> ().Play ();
			SendMessage ("StopController");
			Lose ();
		}
    }

	public void ResurrectMP(){
		// Respawns at a random point; Random.Range with ints excludes the upper bound, so every
		// index is valid. isActive3 set to true makes the next Positioner pass send the new
		// position.
		transform.position = rndPosPlayer [Random.Range(0, rndPosPlayer.Length)].position;
		PIOC.isActive3 = true;
		player.health = 500;
		DeadPanel.SetActive (false);
	}

	public void HideGameGUI(){
		GameObject.Find ("Game").SetActive (false);
	}

    public void Win(){
		isActive = false;
		Debug.LogWarning ("YOU WIN!");

		GameObject.Find ("GameController").GetComponent<GameController> ().ScreenWin.SetActive (true);
		GameObject.Find ("GameController").GetComponent<GameController> ().HideJOY ();
		Time.timeScale = 0;

		//Done Level
		int location = PlayerPrefs.GetInt("Location");
		int levelEnded = PlayerPrefs.GetInt("LevelEnded"+location);
		int levelCurrent = PlayerPrefs.GetInt("LevelCurrent"+location);
		if(levelCurrent > levelEnded){
			PlayerPrefs.SetInt("LevelEnded"+location, levelEnded+1);
		}

		//Сохраняем деньги
		PlayerPrefs.SetInt("Score", money);

		//Звездочка
		float hpc = (float)player.health / player.maxHealth;
		int star = 1;
		if (hpc > 0.7f)
			star = 3;
		else if (hpc > 0.3f)
			star = 2;
		else
			star = 1;

		// Location 1, level 4 gives the key "lvl1_4". A replay overwrites the earlier star count.
		string namestar = "lvl" + location + "_" + levelCurrent.ToString();
		PlayerPrefs.SetInt(namestar, star);

		SendMessage ("StopController");
    }

    public void Lose(){
		// In survive mode the kill record is saved before the screen freezes.
		if (survive) {
			if (PlayerPrefs.GetInt ("maxkill", 0) < mission_Kills) {
				PlayerPrefs.SetInt ("maxkill", mission_Kills);
			}
		} else if (mission_Timer <= 0 && missionFlag_Timer) {
			GameObject.Find ("GameController").GetComponent<GameController> ().ScreenLose.transform.GetChild(8).gameObject.SetActive (false); //faint
		}

		isActive = false;
		Debug.LogWarning ("YOU LOSE!");
		GameObject.Find ("GameController").GetComponent<GameController> ().ScreenLose.SetActive (true);
		GameObject.Find ("GameController").GetComponent<GameController> ().HideJOY ();
        Time.timeScale = 0;
        SendMessage("StopController");
    }

	public void Ressurect(){
		// A revive costs 500: health is restored to full and money is deducted and saved. With
		// less than 500 the no-money dialog opens instead.
		if (money >= 500) {
			player.health = player.maxHealth;
			money -= 500;
			UpdateScore ();

			gameController.SetPause (true);
			gameController.ScreenLose.SetActive (false);
			gameController.GAME.SetActive(true);
			SendMessage ("RunController");
		}
		else {
			gameController.openNoMoney ();
		}
	}
}
