/*
 * Holds an array of Weapon components, activates the chosen one via ChangeWeaponTo, and while
 * isFire is set calls its Fire each frame. Each Weapon's canFire lock paces the shots. For the
 * player, spare magazine counts load from PlayerPrefs keys w1 to w5 into the first five weapons,
 * and weapon index 3 becomes the flare. It hands itself to every weapon as wp.
 */
using UnityEngine;
public class WeaponController : MonoBehaviour
{
	public bool isBot;
	public bool isActive;
	
	public Weapon[] weapons;
	public int defaultWeaponId;
	
	public Transform arm;
	public Transform armRotator;
	
	public int currentWeaponId;
	
	public bool isFire;

    public GameObject blood;
    public GameObject fireFlare;
    public Animator blinkerAnimator;

    void Awake()
	{
		if (!isBot)
		{
			weapons[0].bulletsMag = PlayerPrefs.GetInt("w1");
			weapons[1].bulletsMag = PlayerPrefs.GetInt("w2");
			weapons[2].bulletsMag = PlayerPrefs.GetInt("w3");
			weapons[3].bulletsMag = PlayerPrefs.GetInt("w4");
			weapons[4].bulletsMag = PlayerPrefs.GetInt("w5");
			weapons[0].WeaponFix();
			weapons[1].WeaponFix();
			weapons[2].WeaponFix();
			weapons[3].WeaponFix();
			weapons[4].WeaponFix();
		}
        // Every controller, bots included, copies the blinker animator from the one on the
        // PlayerController object.
        blinkerAnimator = FindObjectOfType<PlayerController>().GetComponent<WeaponController>().blinkerAnimator;

		foreach(Weapon w in weapons)
		{
			w.wp = this;
		}
	}

    void Start()
    {
        if (!isBot)
        {
            fireFlare = GameObject.Find("GlobalFire");
            fireFlare.SetActive(false);
			weapons[3].wp = this;
			weapons[3].isFlare = true;
        }
    }

	void Update()
	{
		if(isFire)
		{
			Fire();
		}
		if(!isBot)
		{
			// The player's arm follows the rotator's world rotation each frame.
			arm.rotation = armRotator.transform.rotation;
		}
	}
	
	public void SetFire(bool on)
	{
		isFire = on;
	}
	
	public void Fire()
	{
		weapons[currentWeaponId].Fire();
	}
	
	public void ArtTo(Vector3 _v)
	{
		arm.LookAt(_v);
		// Keeps the pitch and yaw from LookAt but zeroes the roll.
		float targetRotationX =  arm.rotation.eulerAngles.x;
		float targetRotationY =  arm.rotation.eulerAngles.y;
		arm.rotation = Quaternion.Euler(new Vector3(targetRotationX, targetRotationY, 0f));
	}
	
	public void ChangeWeaponTo(int id)
	{
		for(int i = 0; i < weapons.Length; i++)
		{
			if (i == id)
			{
				weapons[i].SetActive(true);
				currentWeaponId = id;
				isActive = true;
			}
			else
				weapons[i].SetActive(false);
		}
		FindObjectOfType<PlayerController>().timer_Ammo = 0;
	}

	public void ChangeWeaponToZERO()
	{
		for (int i = 0; i < weapons.Length; i++)
		{
			weapons[i].SetActive(false);
		}
	}
}
