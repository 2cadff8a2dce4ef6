using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

	public Transform player;//ссылка на объект игрока
	
	public PlayerController playerController;//скрипт контроллера игрока
	public WeaponController playerWeapons;//скрипт оружия игрока
	
	public int botMax;//макс ботов на уровне
	public int botNum;//сколько живых ботов сейчас

	float _t;//таймер
	public bool MakeBotArroundPlayer;//делаем ботов рандомно вокруг плеера (выживание)
	public float botAddDelay;//задержка между созданием ботов
	
	public float radius;//радиус спавна ботов
	
	public GameObject[] bot;//массив префабов ботов


	//для миссий и уровня
	public int currentLevel;
	public int location;
	public GameObject[] missions;//панелька уровня
	public GameObject ScreenWin,ScreenLose;//экран победы и поражения
	public Text MissionInfo;//текст об условиях победы

	

	public GameObject tutor;//панелька с подсказкой
	bool tutorOpened;
	bool isDeathMatch;

	//панелька нехватки денег
	public GameObject NoMoneyPanel;
	//экраны игры и магазина
	public GameObject GAME,SHOP;
	public bool shopOpened;


	
	//joystick
	public GameObject joy1;
	public GameObject joy2;

	//Mission
	public Text miss1;
	public Text miss2;
	public GameObject miss;

	
	public float adsTimer;
	public float adsEvery=150f;

	public void OpenGameURL(string sURL)
	{
		Application.OpenURL(sURL);
	}
	
	//по старту
	void Start()
	{
		if(PlayerPrefs.GetInt("isDeathMatch")==1)
		{
			isDeathMatch = true;
		}
		location = PlayerPrefs.HasKey("Location") ? PlayerPrefs.GetInt("Location") : 0;
		
		if(!isDeathMatch)
		{
			HideJOY();
			if(MakeBotArroundPlayer)
			{
				_t = botAddDelay;
			}
			currentLevel = PlayerPrefs.HasKey("LevelCurrent"+location) ? PlayerPrefs.GetInt("LevelCurrent"+location) : 1;
			LoadMission();
		}
		playerWeapons.ChangeWeaponTo(0);
		playerWeapons.weapons[0].bulletsMag+= 5;
	}
	IEnumerator Mission()
	{
		yield return new WaitForSeconds(3f);
		miss.SetActive(false);
	}
	
	public void openNoMoney()
	{
		SetPause(false);
		NoMoneyPanel.SetActive(true);
	}

	public void OpenTutor()
	{
		if(!tutorOpened)
		{
		int tutors = PlayerPrefs.HasKey("tutor") ? PlayerPrefs.GetInt("tutor") : 2;

					if(tutors>0)
					{
						tutor.SetActive(true);

						SetPause(false);
					}
					else
					{
						SetPause(true);
					}
			tutors--;
			PlayerPrefs.SetInt("tutor",tutors);
			
			tutorOpened = true;
		}
	}


	// shop logic
	public void CloseShop()
	{
		if(shopOpened)
		{
			SHOP.SetActive(false);
			GameObject.Find("Shop").GetComponent<Shop>().SaveShopPrefs();
			GAME.SetActive(false);
		}
		else
		{
			SHOP.SetActive(false);
			GameObject.Find("Shop").GetComponent<Shop>().SaveShopPrefs();
			OpenTutor();
			shopOpened = true;
		}
	}
	
	void StartShop()
	{
		GAME.SetActive(true);
		GameObject.Find("Shop").GetComponent<Shop>().Open();
		SHOP.SetActive(true);
		SetPause(false);
	}
	
	
	public void HideJOY()
	{
		joy1.GetComponent<Canvas>().enabled = false;
	}
	public void ShowJOY()
	{
		joy1.GetComponent<Canvas>().enabled = true;
	}
	
	//загружаем миссию уровня
	public void LoadMission()
	{
		StartShop();
		HideJOY();
			
		string str = string.Empty;
		if(currentLevel<=6)
		{
			missions[currentLevel-1].SetActive(true);	
			
			switch(currentLevel)
			{
				case 1:
					botMax = 10;//макс ботов на уровне
					botNum = 0;//сколько живых ботов сейчас
					MakeBotArroundPlayer = false;//делаем ботов рандомно вокруг плеера (выживание)
					radius = 30f;//радиус спавна ботов
					
					botAddDelay = 2f;
					
					
					playerController.missionFlag_Kills = true;
					playerController.missionFlag_KillsNeed = 15;
				break;
				case 2:
					botMax = 15;//макс ботов на уровне
					botNum = 0;//сколько живых ботов сейчас
					MakeBotArroundPlayer = false;//делаем ботов рандомно вокруг плеера (выживание)
					radius = 30f;//радиус спавна ботов
					
					botAddDelay = 1f;
					
					
					playerController.missionFlag_Kills = true;
					playerController.missionFlag_KillsNeed = 25;
					
					playerController.missionFlag_Timer = true;
					playerController.mission_Timer = 120f;
				break;
				
				case 3:
					botMax = 15;//макс ботов на уровне
					botNum = 0;//сколько живых ботов сейчас
					MakeBotArroundPlayer = false;//делаем ботов рандомно вокруг плеера (выживание)
					radius = 30f;//радиус спавна ботов
					
					botAddDelay = 3f;
					
					playerController.missionFlag_Kills = true;
					playerController.missionFlag_KillsNeed = 45;
				break;
				
				case 4:
					botMax = 20;//макс ботов на уровне
					botNum = 0;//сколько живых ботов сейчас
					MakeBotArroundPlayer = false;//делаем ботов рандомно вокруг плеера (выживание)
					radius = 17f;//радиус спавна ботов
					
					botAddDelay = 1f;
					
					playerController.missionFlag_Kills = true;
					playerController.missionFlag_KillsNeed = 50;
					
					playerController.missionFlag_Timer = true;
					playerController.mission_Timer = 240f;
				break;
				
				
				case 5:
					botMax = 15;//макс ботов на уровне
					botNum = 0;//сколько живых ботов сейчас
					MakeBotArroundPlayer = false;//делаем ботов рандомно вокруг плеера (выживание)
					radius = 17f;//радиус спавна ботов
					
					botAddDelay = 0.7f;
					
					playerController.missionFlag_Kills = true;
					playerController.missionFlag_KillsNeed = 60;
				break;
				
				case 6:
					botMax = 2;//макс ботов на уровне
					botNum = 0;//сколько живых ботов сейчас
					MakeBotArroundPlayer = false;//делаем ботов рандомно вокруг плеера (выживание)
					radius = 20f;//радиус спавна ботов
					
					botAddDelay = 0.7f;
					
					playerController.missionFlag_Kills = true;
					playerController.missionFlag_KillsNeed = 100;
					
					playerController.missionFlag_Timer = true;
					playerController.mission_Timer = 260f;
				break;

				default:
				break;
			}
		}
		else//выживание постоянно
		{
			botMax = 14;//макс ботов на уровне
			botNum = 0;//сколько живых ботов сейчас
			MakeBotArroundPlayer = true;//делаем ботов рандомно вокруг плеера (выживание)
			radius = 30f;//радиус спавна ботов
			
			botAddDelay = 1f;
		}
		
		if(playerController.missionFlag_Kills)
		{
			str += "KILL " + playerController.missionFlag_KillsNeed.ToString() + " ENEMIES";
			if(playerController.missionFlag_Timer)
			{
				str += " IN " + playerController.mission_Timer.ToString() + " SECONDS";
			}
		}
		
		if(currentLevel==21)
		{
			playerController.survive = true;
			str = "SURVIVE!";
		}
		
		MissionInfo.text = str;
		miss1.text = str;
		miss2.text = str;
		StartCoroutine("Mission");		
		GameObject.Find("FPSController").GetComponent<PlayerController>().UpdMissionGUI();
	}
	
	public void LoadMenu()
	{
		PlayerPrefs.SetInt("w1",playerWeapons.weapons[0].bulletsMag);
		PlayerPrefs.SetInt("w2",playerWeapons.weapons[1].bulletsMag);
		PlayerPrefs.SetInt("w3",playerWeapons.weapons[2].bulletsMag);
		PlayerPrefs.SetInt("w4",playerWeapons.weapons[3].bulletsMag);
		PlayerPrefs.SetInt("w5",playerWeapons.weapons[4].bulletsMag);
		PlayerPrefs.SetInt("Score",playerController.money);
		if(currentLevel==10)
		{
		PlayerPrefs.SetInt("levels",10);
		}
		else
		{
		PlayerPrefs.SetInt("levels",1);
		}
		Application.LoadLevel("menu");
		Time.timeScale = 1f;
	}
	
	public void Replay()
	{
		for(int i=0;i<playerWeapons.weapons.Length;i++)
		{
			PlayerPrefs.SetInt("w"+(i+1),playerWeapons.weapons[i].bulletsMag);
		}
		PlayerPrefs.SetInt("Score",playerController.money);
		Application.LoadLevel("game"+(location+1));
		Time.timeScale = 1f;
	}
	
	public void SetPause(bool on)
	{
		GameObject[] pl = GameObject.FindGameObjectsWithTag("Player");
		foreach(GameObject p in pl)
		{
      if(p.GetComponent<Player>().health>0)
      {
			p.GetComponent<Player>().SetActive(on);
      }
		}

		if(on)
		{
			Time.timeScale = 1f;
			ShowJOY();
		}
		else
		{
			Time.timeScale = 0f;
			HideJOY();
		}
	}
	
	//можем ли сделать ботов?
	public bool CanMakeBot()
	{
		if(botNum>=botMax || isDeathMatch){return false;}
		return true;
	}

	void Update () 
	{
		if(MakeBotArroundPlayer)//если рандомно делаем ботов
		{
			_t-=Time.deltaTime;
			if(_t<=0)
			{
				_t = botAddDelay;
				MakeBot();
			}
		}


		if(playerController.survive)
		{
			adsTimer += Time.deltaTime;
			if(adsTimer>adsEvery)
			{

				adsTimer = 0;
			}
		}
	}
	//функция создания бота
	void MakeBot()
	{
		if(CanMakeBot())
		{
			float a = Random.Range(0f, 360f);
			
			Vector3 pos = new Vector3(radius*Mathf.Cos(a), 0, radius*Mathf.Sin(a));
			Instantiate(bot[Random.Range(0,bot.Length)],player.position+pos, (Quaternion.Euler(new Vector3(0, Random.Range(0,360), 0))));	
		}
	}
	
	public void Quit()
	{
		Application.Quit();
	}
}
