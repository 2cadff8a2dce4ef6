using UnityEngine;

public class HideByTimer : MonoBehaviour {

	public float timer=1;//отсчет до выкл визуала

	float t;//таймер

	void OnEnable () {
		t = timer;
	}
	
	void Update ()//скрываем когда время вышло
	{
		if(t>=0)
		{
			t -= Time.unscaledDeltaTime;
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
