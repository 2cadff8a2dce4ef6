/*
 * Runs the main menu. It loads per-location progress, score, mode and location from PlayerPrefs
 * into playerInfo, shows one of three panels, lets the player buy locations with score, and draws
 * level buttons as locked, next or starred. Start sizes the progress arrays to the number of
 * location buttons, loads them and shows the score. SelectLocation sets the Location that
 * LoadLevel, LoadSurvival and UpdateStars all index, so it must run before them. Saving writes the
 * same keys that loading reads.
 */
using UnityEngine;
using UnityEngine.UI;


public class MenuManager: MonoBehaviour {
	private bool isSurvival;
	
	public RectTransform MainMenu;
	public RectTransform LocationsMenu;
	public RectTransform LevelMenu;
	
	public Sprite blocked;
	public Sprite unlocked;
	public Sprite[] star;
	
	public GameObject[] lvlButtons;
	public GameObject[] locationButtons;
	
	public GameObject textLoading;
	
	public PlayerData playerInfo;
	
	public const int mainMenuSelector = 0;
	public const int locationsSelector = 1;
	public const int levelsSelector = 2;
	public GameObject[] Buybtn;
	public GameObject[] CloseImage;
	public float[] spent;
	public bool giveall = false;
	public bool giveone = false;
	

	// Use this for initialization
	void Start () {
		// One slot per location. These arrays must exist before LoadPlayerData fills them, and the
		// load and save loops use the same count.
		playerInfo.LevelsCurrent = new int[locationButtons.Length];
		playerInfo.LevelsEnded = new int[locationButtons.Length];
		LoadPlayerData();
		UpdateScore();
		// If "levels" is 1, the level buttons are redrawn and the flag is reset. If it is 0, the
		// main panel is shown. If the key is absent, neither happens.
		if(PlayerPrefs.HasKey("levels")){
			if(PlayerPrefs.GetInt("levels", 0) == 1){
				UpdateStars (lvlButtons.Length);
				PlayerPrefs.SetInt("levels", 0);
			}else{
				SelectMenu(mainMenuSelector);
			}
		}
	}

    public Text ScoreText;

	/// <summary>
	/// Exactly the panel whose constant equals i is active; a value outside 0 to 2 hides all three.
	/// </summary>
	void SelectMenu(int i){
		//switch off everything

		LevelMenu.gameObject.SetActive(i == levelsSelector?true:false);
		LocationsMenu.gameObject.SetActive(i == locationsSelector?true:false);
		MainMenu.gameObject.SetActive(i == mainMenuSelector?true:false);

	}

	public void SetCaptureMod(int mod)
	{
		PlayerPrefs.SetInt ("Capture",mod);
	}

	public void UpdateScore()
	{
		ScoreText.text = playerInfo.Score.ToString();
	}

	public void LoadLocation()
	{
		// Buybtn and CloseImage are indexed together, so CloseImage needs at least Buybtn.Length
		// entries. An owned location, stored as "LocationHave"+i equal to 1, hides both.
		for(int i = 0; i < Buybtn.Length;i++)
		{
			if(PlayerPrefs.GetInt("LocationHave"+i,0)==1)
			{
				Buybtn[i].SetActive(false);
				CloseImage[i].SetActive(false);
			}
			else
			{
				Buybtn[i].SetActive(true);
				CloseImage[i].SetActive(true);
			}
		}
	}

	void LoadPlayerData(){
			// When giveall is set, each stored per-location value is replaced with 20. A missing
			// LevelEnded key gives 0, and a missing LevelCurrent key leaves the array's default of
			// 0.
			if (!(giveall)) {
				for (int i = 0; i < locationButtons.Length; i++) {
					if (PlayerPrefs.HasKey ("LevelCurrent" + i)) {
						playerInfo.LevelsCurrent [i] = PlayerPrefs.GetInt ("LevelCurrent" + i);
					}
					if (PlayerPrefs.HasKey ("LevelEnded" + i)) {
						playerInfo.LevelsEnded [i] = PlayerPrefs.GetInt ("LevelEnded" + i);
					} else {
						playerInfo.LevelsEnded [i] = 0;
					}
				}
			} else {
				for(int i = 0; i< locationButtons.Length;i++)
				{
					if(PlayerPrefs.HasKey("LevelCurrent" + i))
					{
						playerInfo.LevelsCurrent[i] = 20;
					}
					if(PlayerPrefs.HasKey("LevelEnded"+i))
					{
						playerInfo.LevelsEnded[i] = 20;
						}
				    else
				{
				playerInfo.LevelsEnded[i] = 0;
				}
				}
		}
		// With no saved score, the player starts with 5000.
		playerInfo.Score = (PlayerPrefs.HasKey("Score") ?PlayerPrefs.GetInt("Score"): 5000);
		if(PlayerPrefs.HasKey("GAMEMODE")){playerInfo.GAMEMODE = PlayerPrefs.GetInt("GAMEMODE");}
		if(PlayerPrefs.HasKey("Location")){playerInfo.Location = PlayerPrefs.GetInt("Location");}
	}

	public void SetGameMode(int mode){
		playerInfo.GAMEMODE = mode;
	}

	public void SelectLocation(int locNum){
		playerInfo.Location = locNum;

		// In survival mode, choosing a location loads the scene at once instead of opening the
		// level panel.
		if(isSurvival){
			LoadSurvival();
		}
		else{
			SelectMenu(levelsSelector);
			UpdateStars(lvlButtons.Length);
		}		
	}

	public void Click_YoutubeButton(){
		Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID?sub_confirmation=1");
  }

	//PLAYER DATA
	void SavePlayerData(){
		for(int i=0; i < locationButtons.Length; i++){
			PlayerPrefs.SetInt("LevelCurrent"+i ,playerInfo.LevelsCurrent[i] );
			PlayerPrefs.SetInt("LevelEnded"+i ,playerInfo.LevelsEnded[i] );
		}		
		PlayerPrefs.SetInt("Score" , playerInfo.Score);
		PlayerPrefs.SetInt("GAMEMODE" , playerInfo.GAMEMODE);
		PlayerPrefs.SetInt("Location" , playerInfo.Location);
	}



	//GAME LEVELS
	public void LoadLevel(int levelID) {
		
		int currentLocalLocation = playerInfo.Location;
		
		// A level loads only if it is at most one past the last ended level and within LevelsMax.
		// Example: with ended 3 and max 20, IDs up to 4 load and 5 is ignored. The scene name is
		// "game" plus Location+1, so location 0 loads "game1".
		if ((levelID <= playerInfo.LevelsEnded [currentLocalLocation] + 1) && (levelID <= playerInfo.LevelsMax [currentLocalLocation])) {
			playerInfo.LevelsCurrent [currentLocalLocation] = levelID;
			SavePlayerData ();
			textLoading.SetActive (true);
			Debug.Log ("Loading level " + levelID.ToString () + " in location " + currentLocalLocation);
			Application.LoadLevel ("game" + (playerInfo.Location + 1));
		}
	}

	public void SwitchSurvival(bool on){
		this.isSurvival = on;
	}

	public void LoadSurvival(){
		int currentLocalLocation = playerInfo.Location;
			Debug.Log ("SURVIVAL MODE ACTIVATED");
			// Survival stores 21 as the current level, then follows the same save-and-load path as
			// LoadLevel.
			playerInfo.LevelsCurrent [currentLocalLocation] = 21;
		
			SavePlayerData ();
			textLoading.SetActive (true);
			Application.LoadLevel ("game" + (playerInfo.Location + 1));
	}

public void buyloc(int locnumber)
	{ 
		// The float cost is truncated when subtracted. Example: score 5000 and cost 1200.7 passes
		// the check and leaves 3800. Ownership is written to PlayerPrefs here, but the score is
		// written only by SavePlayerData.
		if(playerInfo.Score - spent[locnumber] >=0)
		{
			playerInfo.Score -=(int)spent[locnumber];
			UpdateScore();
			Buybtn[locnumber].SetActive(false);
			CloseImage[locnumber].SetActive(false);
			PlayerPrefs.SetInt("LocationHave"+locnumber,1);
		}
	}

	void UpdateStars(int n){
		int currentLocalLocation = playerInfo.Location;	
		for(int i = 0; i < n; i++){			
			// Button i is locked if it lies past the ended count or at or beyond LevelsMax. This
			// check comes first, so the "next" case never applies at the max. Example: with ended
			// 2, buttons 0 and 1 show stars, 2 shows star[0], and 3 and up are locked.
			if(i > playerInfo.LevelsEnded[currentLocalLocation] || i >= playerInfo.LevelsMax[currentLocalLocation]){
				lvlButtons[i].transform.FindChild("Image").GetComponent<Image>().sprite = star[4];
				lvlButtons[i].transform.FindChild("Text").gameObject.SetActive(false);				
				lvlButtons[i].GetComponent<Image>().sprite = blocked;
			}
			else if(i == playerInfo.LevelsEnded[currentLocalLocation]){
				lvlButtons[i].transform.FindChild("Image").GetComponent<Image>().sprite = star[0];
				lvlButtons[i].transform.FindChild("Text").gameObject.SetActive(true);				
				lvlButtons[i].GetComponent<Image>().sprite = unlocked;
					
			}
			else{
				int st = 0;
				// The star key uses the 1-based level number. A stored value outside 0 to 3 leaves
				// the sprite unchanged.
				string key = "lvl" + currentLocalLocation + "_" + (i+1);
				if(PlayerPrefs.HasKey(key)){
					st = PlayerPrefs.GetInt(key);	
				}
				if(st >=0 && st < 4){
					lvlButtons[i].transform.FindChild("Image").GetComponent<Image>().sprite = star[st];
				}
				lvlButtons[i].transform.FindChild("Text").gameObject.SetActive(true);				
				lvlButtons[i].GetComponent<Image>().sprite = unlocked;
					
			}			
		}		
	}


	public void OpenGameURL(string sURL){
		   Application.OpenURL(sURL);
	  }

    public void SetGameRegime(int i)
    {
        Debug.Log("isDeathMatch: " + i);

        // Player.Start reads this key, and a value of 1 switches it to multiplayer health.
        PlayerPrefs.SetInt("isDeathMatch", i);
    }
}
