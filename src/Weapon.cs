/*
 * Fire starts the FireAction coroutine only when the weapon is active and unlocked. FireAction
 * shows the muzzle fire, plays sound, calls FireType, waits shootDelay, spends a round, then
 * either unlocks or starts WeaponRecharge. FireType either raycasts for hit damage (type 1) or
 * launches a physics projectile (type 2). canFire is the lock shared by firing and reloading;
 * bulletsInMag holds loaded rounds and bulletsMag spare magazines. The owning WeaponController
 * sets wp, through which hits reach the blood, flare and blinker objects.
 */
using UnityEngine;

public class Weapon : MonoBehaviour 
{
	/// <summary>
	/// Bots damage objects tagged Player; non-bots damage bot and mpbot targets and also fire
	/// automatically when the crosshair ray finds one.
	/// </summary>
	public bool isBot;
	public bool hasSound;
	public bool isActive;
	
	public string weaponName;
	public int energy;
	/// <summary>
	/// Each spare magazine counted in bulletsMag refills bulletsInMag to bulletsMagSize when spent.
	/// </summary>
	public int bulletsInMag;
	public int bulletsMag;
	public int bulletsMagSize;
	public float shootDelay;
	public float rechargeDelay;
	
	public GameObject weaponObject;
	
	AudioSource sound;
	public AudioClip soundFire;
	public AudioClip soundRecharge;

	/// <summary>
	/// 1 fires a raycast and 2 launches bulletPrefab; any other value fires nothing but still takes
	/// the delay and a round.
	/// </summary>
	public int weaponType;
	
	public float weaponGranade_force;
	public float weaponGranade_forceH;
	public float weaponGranade_rotation;
	
	public GameObject bulletPrefab;

    public bool isFlare = false;

    public WeaponController wp;
    /// <summary>
    /// Frames left before Update hides the shared flare object; each flare hit sets it to 10.
    /// </summary>
    int flareTime = 0;

	/// <summary>
	/// Largest random shift per axis applied to the ray origin of a type 1 shot.
	/// </summary>
	public float OFFSET;

	/// <summary>
	/// Cleared for the whole of a shot or a reload, so overlapping coroutines cannot start.
	/// </summary>
	public bool canFire = true;
	public bool recharging = false;
	public bool isMiniGun = false;
	public Transform MiniGun_gun;
	public float MiniGun_speed;
	/// <summary>
	/// Barrel spin in degrees per frame: each shot adds 1.75, Update decays it and caps it at
	/// MiniGun_speed.
	/// </summary>
	private float _minigunA = 0.0f;

	public bool fireBall = false;
	public GameObject fireP;
	/// <summary>
	/// Seconds the muzzle fire stays visible; each shot resets it to _ft_max.
	/// </summary>
	private float _ft_s = 0.0f;
	private float _ft_max = 0.1f;

	private MultiPlayerController MPC;

	[Header("Multiplayer_Setter")]
	public bool MultiPlayer = false;
	private PlayerIOController PIOC;

	void Start()
	{
		sound = GetComponent<AudioSource>();
		PIOC = FindObjectOfType<PlayerIOController>();
	}

	public void SetActive(bool on)
	{
		if (on) isActive = true; else isActive = false;
		weaponObject.SetActive(on);
	}

	/// <summary>
	/// WeaponController calls this every frame while firing is held, so the lock paces shots to one
	/// per shootDelay.
	/// </summary>
	public void Fire()
	{
		if (isActive && canFire)
            StartCoroutine("FireAction");
	}

	private System.Collections.IEnumerator FireAction()
	{
		// With an empty magazine nothing happens here; the shot that emptied it has already
		// started the reload.
		if (bulletsInMag > 0 && !MultiPlayer)
		{
			canFire = false;
			if (PIOC != null)
				PIOC.isActive3 = true;

			if(fireBall)
			{ 
				_ft_s = _ft_max;
				// Integer range 0 to 179 degrees, so successive muzzle flashes look different.
				fireP.transform.Rotate(0, 0, Random.Range(0, 180)); 
				fireP.SetActive(true);
			}
			if (hasSound)
			{
				// The same AudioSource also plays the reload clip, so the fire clip is swapped
				// back when needed.
				if (sound.clip.name != soundFire.name)
					sound.clip = soundFire;
				sound.Play();
			}
			
			FireType();
			yield return new WaitForSeconds(shootDelay);
			if(!MultiPlayer)
				bulletsInMag -= 1;
			
			// Example: bulletsInMag 1 drops to 0 here, so the reload starts and canFire stays
			// false until it ends.
			if (bulletsInMag == 0)
			{
				StartCoroutine("WeaponRecharge");
				Debug.Log("recharging...");
			}
			else
				canFire = true;
		}

		if (bulletsInMag > 0 && MultiPlayer)
		{
			canFire = false;
			Debug.Log("mpTrue");

			if (fireBall)
			{
				_ft_s = _ft_max;
				fireP.transform.Rotate(0, 0, Random.Range(0, 180));
				fireP.SetActive(true);
			}
			if (hasSound)
			{
				if (sound.clip.name != soundFire.name)
					sound.clip = soundFire;
				sound.Play();
			}

			FireType();
			yield return new WaitForSeconds(shootDelay);
			if (!MultiPlayer)
				bulletsInMag -= 1;

			if (bulletsInMag == 0)
			{
				StartCoroutine("WeaponRecharge");
				Debug.Log("recharging...");
			}
			else
				canFire = true;
		}
	}

	/// <summary>
	/// Refills the loaded rounds without spending a spare magazine, but only when at least one
	/// spare exists.
	/// </summary>
	public void WeaponFix()
	{
		if(bulletsMag > 0)
		{
			bulletsInMag = bulletsMagSize; if(transform.gameObject.name == "w4") Debug.LogError("bulletsInMag");
		}
        
    }

    /// <summary>
    /// Reload without the animation; with no spares it changes nothing.
    /// </summary>
    public void WeaponRechargeNow()
    {
        if (bulletsMag > 0){
            bulletsMag--;
            canFire = true;
            bulletsInMag = bulletsMagSize;

            Debug.LogError("Recharged!!!");
        }
    }

    private System.Collections.IEnumerator WeaponRecharge()
	{
		canFire = false;
		recharging = true;
		if(hasSound)
		{ 
			if (sound.clip.name != soundRecharge.name)
				sound.clip = soundRecharge;
			sound.Play();
		}

		Vector3 pos = transform.localPosition;

		// Each loop usually takes five steps of rechargeDelay/20; with rechargeDelay 2 each step
		// moves 0.05, so 0.25 down and back.
		for (float i = 0f; i < rechargeDelay / 2; i+=rechargeDelay/10)
		{
			transform.localPosition += new Vector3(0, -0.05f * rechargeDelay / 2, 0);
			yield return new WaitForSeconds(rechargeDelay/20f);
		}
		for (float i = 0f; i < rechargeDelay / 2; i += rechargeDelay / 10)
		{
			transform.localPosition += new Vector3(0, 0.05f * rechargeDelay / 2, 0);
			yield return new WaitForSeconds(rechargeDelay / 20f);
		}

		// Restores the saved position so float drift from the steps cannot leave the weapon
		// displaced.
		transform.localPosition = pos;
        // With no spare magazine, canFire stays false and recharging stays true.
        if (bulletsMag > 0){ 
		    bulletsMag--;
		    canFire = true;
		    bulletsInMag = bulletsMagSize;
		    recharging = false;
        }
	}

	/// <summary>
	/// A straight ray of up to 100 units from 0.25 ahead; OFFSET_Bot is zero, so the offset is
	/// always zero.
	/// </summary>
	void checkCrosshairTarget()
	{
		float OFFSET_Bot = 0.0f;

		float x = Random.Range(-1f, 1f) * OFFSET_Bot;
		float y = Random.Range(-1f, 1f) * OFFSET_Bot;
		float z = Random.Range(-1f, 1f) * OFFSET_Bot;
		Vector3 offsetV = new Vector3(x, y, z);

		Ray r = new Ray(transform.position + transform.forward * 0.25f + offsetV, transform.forward);
		RaycastHit hit;
		if (Physics.Raycast(r, out hit, 100))
		{
			Debug.DrawLine(r.origin, hit.point, Color.red, 0.1f);
			if(hit.collider.tag == "bot" || hit.collider.tag == "mpbot")  Fire();

		}
	}

	void Update()
	{
		if (isActive)
		{
			if(!isBot) checkCrosshairTarget();
			if(isMiniGun)
			{
				// Decay is per frame, not per second, so the spin-down speed follows the frame
				// rate.
				_minigunA *= 0.985f;
				if (_minigunA > MiniGun_speed) _minigunA = MiniGun_speed;
				MiniGun_gun.Rotate(0, _minigunA, 0);
			}
			if(fireBall)
			{
				if (_ft_s > 0)
				{
					_ft_s -= Time.deltaTime;
					if (_ft_s <= 0)
						fireP.SetActive(false);
				}
			}
		}
		// Counts frames even while the weapon is inactive, hiding the flare 10 frames after the
		// last flare hit.
		if(isFlare){
			if(flareTime > 0){
				flareTime -= 1;
			}else{
				if(wp.fireFlare.activeSelf){
					wp.fireFlare.SetActive(false);
				}
			}
		}
	}

	void FireType()
	{
		if (weaponType == 1 && !MultiPlayer)
		{
			if(isMiniGun)
				_minigunA += 1.75f;

			// Each axis gets a uniform shift in [-OFFSET, OFFSET] on the ray origin, not its
			// direction.
			float x = Random.Range(-1f, 1f) * OFFSET;
			float y = Random.Range(-1f, 1f) * OFFSET;
			float z = Random.Range(-1f, 1f) * OFFSET;
			Vector3 offsetV = new Vector3(x, y, z);
			Ray r = new Ray(transform.position + transform.forward * 0.25f+offsetV, transform.forward);
			RaycastHit hit;
			if (Physics.Raycast(r, out hit, 100))
			{
				Debug.DrawLine(r.origin, hit.point,Color.red , 0.1f);
				if (isBot)
				{
					if (hit.collider.tag == "Player")
					{
						PlayerController playerAction = hit.transform.GetComponent<PlayerController>();
						// Integer damage from energy/2 up to energy minus one; energy 20 deals 10
						// to 19.
						playerAction.player.health -= Random.Range(energy / 2, energy);
						// Example: hpPercentAmount 10, energy 20, health 47 leaves 7, below 10, so
						// the blinker fires.
						if (playerAction.player.health % playerAction.hpPercentAmount < energy / 2)
							wp.blinkerAnimator.SetTrigger("RemHealth");
					}else if(isFlare){
						flareTime = 10;
						if(!wp.fireFlare.activeSelf){
							wp.fireFlare.SetActive(true);
						}
						wp.fireFlare.transform.position = hit.point;
					}
				}
				else
				{
					if (hit.collider.tag == "bot")
					{
						Player botInfo = hit.transform.GetComponent<Player>();
						botInfo.health -= Random.Range(energy/2, energy);
                        Instantiate(wp.blood, hit.point, Quaternion.identity);
                    }
					else if (hit.collider.tag == "mpbot")
					{
						// Damage goes through PIOC by PlayerID, only while the target is not dead;
						// blood spawns either way.
						MPC = hit.transform.GetComponent<MultiPlayerController>();
						if (!MPC.isDead)
							PIOC.ReceiveDamage(MPC.PlayerID, Random.Range(energy / 2, energy));
						Instantiate(wp.blood, hit.point, Quaternion.identity);
					}else if(isFlare){
						flareTime = 10;
						if(!wp.fireFlare.activeSelf){
							wp.fireFlare.SetActive(true);
						}
						wp.fireFlare.transform.position = hit.point;
					}
				}
			}
		}else if(weaponType == 2)
		{
			Debug.Log("granade");
			GameObject bullet = Instantiate(bulletPrefab, transform.position + transform.forward * 1.0f, transform.rotation);
			// Forward force plus half of weaponGranade_forceH upward; 500 and 200 give 500 forward
			// and 100 up.
			bullet.GetComponent<Rigidbody>().AddForce(transform.forward * weaponGranade_force + new Vector3(0, 0.5f, 0) * weaponGranade_forceH);
			bullet.tag = "PlayerBullet";
			
			if (weaponGranade_rotation != 0f)
			{
				float x = Random.Range(-1f, 1f) * weaponGranade_rotation;
				float y = Random.Range(-1f, 1f) * weaponGranade_rotation;
				float z = Random.Range(-1f, 1f) * weaponGranade_rotation;
				bullet.GetComponent<Rigidbody>().AddTorque(new Vector3(x, y, z));
			}
			// Aims the projectile 5 units along the firing direction.
			bullet.transform.LookAt(transform.forward*5f + transform.position);
			if(!isBot)
                bullet.GetComponent<WGranade>().byPlayer = true;
			
		}
		
	}
}
