using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

/// <summary>
/// Drives a loading panel and a status text. The panel appears whenever the object is enabled and
/// is hidden when the ads-load callback reports in, appending a success or failure line either way.
/// Restart shows the panel again and reloads scene 0. Reward replaces the status text.
/// </summary>
public class TestAds : MonoBehaviour {

	[SerializeField]
	private GameObject loadingPanel;

	[SerializeField]
	private Text charText;

	[SerializeField]
	private string bookId;

	private bool adsLoaded;
	private bool balanceLoaded;


	private void Start() {
		charText.text = "Загрузка данных..\n";
	}
	private void OnEnable() {
		loadingPanel.SetActive (true);
	}
	private void OnDesable() {
	}

	private void OnAdsLoad (bool ok)
	{
		charText.text += ok ? "Загружены данные по Crosspromo и Youtube\n" : "Не загружены данные по Crosspromo и Youtube\n";
		adsLoaded = true;
		loadingPanel.SetActive (false);
	}

	private void OnLoad (string id, bool succsess) {
	}
	public void Restart() {
		loadingPanel.SetActive (true);
		SceneManager.LoadScene (0);
	}
	public void Reward() {

		charText.text = "Reward\n";
	}

	[Serializable]
	public class CharInfo {
		public string name;
		public int age;
		public float health;
	}
}
