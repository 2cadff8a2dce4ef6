/*
 * Tracks a game state and level progress stored in PlayerPrefs. Start loads the current level, the
 * ended level and the score, resets the stars and enters Play. Win shows the win screen, clamps
 * the stars, keeps the best star count and raises LevelEnded. The restart and menu methods save
 * the data and reset the time scale before loading a scene. Level keys end with the Location pref,
 * so each location keeps its own progress.
 */
using UnityEngine;

using UnityEngine.UI;

public class GameManager : MonoBehaviour 
{
	public GameObject screenGame;
	public GameObject screenPause;
	public GameObject screenWin;
	public GameObject screenLose;
	public enum GameState
	{
		Play,
		Pause,
		Win,
		Lose
	}

	[System.Serializable]
	public struct PlayerData
	{
		public int LevelCurrent;
		public int LevelEnded;
		public int LevelMax;
		public int Score;
		public int Star; //Для победного экрана.
	}

	public GameState gameState = GameState.Play;
	public PlayerData playerInfo;

	public Sprite[] star;

	void Start () 
	{
		LoadPlayerData();
		playerInfo.Star = 0;
		ChangeState ("Play"); //Starting the game.
	}

	void Update () 
	{
		if (gameState == GameState.Play)
		{
			
		}
	}



	public void ChangeState (string state)
	{
		Debug.Log ("Switch game state to "+ state);
		// Unknown names only log a warning and keep the current state. Win and Lose leave
		// Time.timeScale unchanged.
		switch (state)
		{
		case "Play":
			gameState = GameState.Play;
			Time.timeScale = 1f;
			break;
		case "Pause": 
			gameState = GameState.Pause;
			Time.timeScale = 0f;
			break;
		case "Win":
			gameState = GameState.Win;
			break;
		case "Lose":
			gameState = GameState.Lose;
			break;
		default:
			Debug.LogWarning ("STATE NOT FOUND!");
			break;
		}
	}



	public void LevelRestart ()
	{
		SavePlayerData ();
		// Time.timeScale is global and carries over scene loads, so a paused game would otherwise
		// reload frozen.
		Time.timeScale = 1f;
		Application.LoadLevel ("game");
	}

	public void LoadMenu()
	{
		// The two menu exits differ only in this value: 0 here, 1 in LoadMenulLevel.
		PlayerPrefs.SetInt("param_level",0);
		SavePlayerData();
		Time.timeScale = 1f;
		Application.LoadLevel("menu");
	}
	
	public void LoadMenulLevel()
	{
		PlayerPrefs.SetInt("param_level",1);
		SavePlayerData();
		Time.timeScale = 1f;
		Application.LoadLevel("menu");
	}


	public void Lose ()
	{

		Debug.Log ("Lose");
		screenGame.SetActive (false);
		screenLose.SetActive (true);
	}

	public void Win ()
	{
		Debug.Log ("Win "+ playerInfo.Star.ToString()+" stars");
		screenGame.SetActive (false);
		screenWin.SetActive (true);
		// Clamped because the value indexes the star sprite array below, so star needs at least
		// four sprites; for example, 5 becomes 3.
		playerInfo.Star = Mathf.Clamp (playerInfo.Star, 0, 3);
		SetLevelStar (playerInfo.Star);
		
		if (playerInfo.LevelCurrent > playerInfo.LevelEnded)
		{
			playerInfo.LevelEnded = playerInfo.LevelCurrent;
		}
		
		screenWin.transform.Find ("Image").GetComponent<Image>().sprite = star[playerInfo.Star];
	}

	
	void LoadPlayerData () //Получаем данные, хранящиеся в PlayerPrefs
	{
		// A missing key leaves that field as it was.
		if (PlayerPrefs.HasKey ("LevelCurrent" + PlayerPrefs.GetInt ("Location")))
		{
			playerInfo.LevelCurrent = PlayerPrefs.GetInt ("LevelCurrent" + PlayerPrefs.GetInt ("Location"));
		}
		
		if (PlayerPrefs.HasKey ("LevelEnded" + PlayerPrefs.GetInt ("Location")))
		{
			playerInfo.LevelEnded = PlayerPrefs.GetInt ("LevelEnded" + PlayerPrefs.GetInt ("Location"));
		}
		
		if (PlayerPrefs.HasKey ("Score"))
		{
			playerInfo.Score = PlayerPrefs.GetInt ("Score");
		}
	}

	void SavePlayerData () //Сохрание данных в PlayerPrefs
	{
		PlayerPrefs.SetInt ("LevelCurrent" + PlayerPrefs.GetInt ("Location"), playerInfo.LevelCurrent);
		PlayerPrefs.SetInt ("LevelEnded" + PlayerPrefs.GetInt ("Location"), playerInfo.LevelEnded);
		PlayerPrefs.SetInt ("Score", playerInfo.Score);
		PlayerPrefs.Save ();
	}

	int GetLevelStar()//Получить кол-во звезд на уровне
	{
		int stars = 0;
		// For Location 2 and level 5, the key is lvl2_5.
		string key = "lvl"+PlayerPrefs.GetInt ("Location")+"_"+playerInfo.LevelCurrent.ToString ();
		if (PlayerPrefs.HasKey (key))
		{
			stars = PlayerPrefs.GetInt (key);
		}
		return stars;
	}

	void SetLevelStar (int stars)//Запись кол-ва звезд на уровне
	{
		int savedStars = 0;
		string key = "lvl"+PlayerPrefs.GetInt ("Location")+"_"+playerInfo.LevelCurrent.ToString ();
		if (PlayerPrefs.HasKey (key))
		{
			savedStars = PlayerPrefs.GetInt (key);
			// Only a higher count overwrites the saved one, so a replay with fewer stars keeps the
			// best result.
			if (savedStars < stars)
			{
				PlayerPrefs.SetInt (key, stars);
				Debug.Log ("saved stars: ");
				Debug.Log (stars);
			}
		}	
		else 
		{
			PlayerPrefs.SetInt (key ,stars);
			Debug.Log ("saved stars: ");
			Debug.Log (stars);
		}
	}
}
