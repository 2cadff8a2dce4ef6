using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Weapon ammo shop that works on the player's WeaponController and money. Open must run first,
/// because it caches the controllers, copies current spare-magazine counts into mags for weapons
/// 0–4 and redraws the buttons. Buy spends money, refills the magazine and adds one spare.
/// SaveShopPrefs writes magazine counts to prefs, reloads empty weapons and refreshes the player's
/// ammo and score HUD.
/// </summary>
public class Shop : MonoBehaviour {
	public string[] weaponName;
	public Image[] btnImg;
	public Text[] btnTxt;
	public Text[] btnTxt2;
	public int[] mags;
	public int[] price;
	public int money;

	private WeaponController wc;
	private GameController gameController;

	public void Open(){
		wc = GameObject.Find("FPSController").GetComponent<WeaponController>();
		money = GameObject.Find ("FPSController").GetComponent<PlayerController> ().money;
		gameController = GameObject.Find ("GameController").GetComponent<GameController> ();
		mags [0] = wc.weapons[0].bulletsMag;
        mags[1] = wc.weapons[1].bulletsMag;
        mags[2] = wc.weapons[2].bulletsMag;
        mags[3] = wc.weapons[3].bulletsMag;
        mags[4] = wc.weapons[4].bulletsMag;
        UpdateBtn (0);
		UpdateBtn (1);
		UpdateBtn (2);
		UpdateBtn (3);
		UpdateBtn (4);
	}

	public void GetShopPrefs(){
		mags[0] = PlayerPrefs.GetInt ("w1");
		mags[1] = PlayerPrefs.GetInt ("w2");
		mags[2] = PlayerPrefs.GetInt ("w3");
		mags[3] = PlayerPrefs.GetInt ("w4");
		mags[4] = PlayerPrefs.GetInt ("w5");
        mags[5] = PlayerPrefs.GetInt("w6");
        mags[6] = PlayerPrefs.GetInt("w7");
    }

	public void SaveShopPrefs(){
		PlayerPrefs.SetInt ("w1", mags[0]);
		PlayerPrefs.SetInt ("w2", mags[1]);
		PlayerPrefs.SetInt ("w3", mags[2]);
		PlayerPrefs.SetInt ("w4", mags[3]);
		PlayerPrefs.SetInt ("w5", mags[4]);

		WeaponController wc = GameObject.Find("FPSController").GetComponent<WeaponController>();
		for (int i = 0; i < wc.weapons.Length; i++) {
			// Any weapon left with an empty magazine reloads right away so purchased ammo is
			// ready.
			if (wc.weapons[i] && wc.weapons[i].bulletsInMag == 0) {
				wc.weapons[i].WeaponRechargeNow();
			}
		}

		GameObject.Find ("FPSController").GetComponent<PlayerController> ().StartCoroutine ("UpdateWGUIALL");
		GameObject.Find ("FPSController").GetComponent<PlayerController> ().UpdateScore ();
	}

	public void Buy(int id){
		//GUI
		if (money >= price [id]) {
			WeaponController wc = GameObject.Find ("FPSController").GetComponent<WeaponController> ();
			// A purchase also tops up the loaded magazine to full.
			if (wc.weapons [id].bulletsInMag < wc.weapons [id].bulletsMagSize){
				wc.weapons [id].bulletsInMag = wc.weapons [id].bulletsMagSize;
            }

            mags [id]++;
			money -= price [id];
			// Money is copied back to PlayerController but not saved until UpdateScore runs.
			GameObject.Find ("FPSController").GetComponent<PlayerController> ().money = money;
			UpdateBtn (id);
			wc.weapons [id].bulletsMag = mags [id];
			wc.weapons [id].canFire = true;
		} else {
			gameController.openNoMoney ();
		}
	}

	private void UpdateBtn(int id){
		btnTxt [id].text = weaponName [id];
		// Shows rounds in the magazine times spare magazines, for example 30 × 3 gives "90".
		btnTxt2 [id].text = (wc.weapons[id].bulletsInMag*mags[id]).ToString ();
		// White means affordable and reddish means too expensive, using the shop's own money copy.
		if (money >= price [id]) {
			btnTxt[id].color = new Color(1,1,1);
		} else {
			btnTxt[id].color = new Color(0.75f,0.25f,0.25f);
		}
	}
}
