using UnityEngine;

public class UI_manager : MonoBehaviour
{
	public GameObject Panel;
	public GameObject GUiPanel;
	public GameObject inGame;
	public GameObject brief;
	int temp;
	
	// Use this for initialization
	void Start()
	{
		UiManager.BackToSelection = false;
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

	public void Next(){
		UiManager.BackToSelection =true;
		temp = GameObject.Find("GameManager").GetComponent<GameManager>().level;
		temp = temp -1;
		
		PlayerPrefs.SetInt("SelectLevel",1);
		print(temp + "lock No");
		
		if(PlayerPrefs.GetInt("Modes") == 1){
			// Keeps the larger of temp and this mode's stored value, so level 5 gives temp 4, and
			// with "1" at 6, Locked gets 6.
			if(temp>PlayerPrefs.GetInt("1")){
			}else{
			temp = PlayerPrefs.GetInt("1");
			}
			PlayerPrefs.SetInt("Locked",temp);
		}
		if(PlayerPrefs.GetInt("Modes") == 2){
			if(temp>PlayerPrefs.GetInt("2")){
			}else{
			temp = PlayerPrefs.GetInt("2");
			}
			PlayerPrefs.SetInt("Locked2",temp);
		}
		// Modes outside 1 to 3 leave every Locked key unchanged.
		if(PlayerPrefs.GetInt("Modes")== 3){
			if(temp>PlayerPrefs.GetInt("3")){
			}else{
			temp = PlayerPrefs.GetInt("3");
			}
			PlayerPrefs.SetInt("Locked3",temp);
		}
			
		
		
		PlayerPrefs.SetInt("Next",1);
		
		Application.LoadLevel(0);
	}
	
	public void Home(){
		PlayerPrefs.SetInt("Next",0);
		Time.timeScale = 1;
		Application.LoadLevel(0);
	}
	
	public void Restart(){
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void Paused(){
		AlternateAdCall.CallInterstitialAd("Pause");
		GUiPanel.SetActive(false);
		Panel.SetActive(true);
		// Freezes time-scaled motion until Resume, Ok, Home or Restart sets the scale back to 1.
		Time.timeScale = 0;
	}
	
	public void Resume(){
		Panel.SetActive(false);
		GUiPanel.SetActive(true);
		inGame.SetActive(true);
		Time.timeScale = 1;		
	}
	
	public void Ok(){
		brief.SetActive(false);
		Time.timeScale = 1;
	}
}
