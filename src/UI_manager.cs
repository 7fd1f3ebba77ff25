using UnityEngine;

public class UI_manager : MonoBehaviour
{
	public GameObject Panel;
	public GameObject GUiPanel;
	public GameObject inGame;
	public GameObject brief;
	int lock_no;
	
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
		lock_no = GameObject.Find("GameManager").GetComponent<GameManager>().level;
		lock_no = lock_no -1;
		
		PlayerPrefs.SetInt("SelectLevel",1);
		print(lock_no + "lock No");
		
		if(PlayerPrefs.GetInt("Modes") == 1){
			// Keeps the larger of lock_no and this mode's stored value, so level 5 gives lock_no 4, and
			// with "1" at 6, Locked gets 6.
			if(lock_no>PlayerPrefs.GetInt("1")){
			}else{
			lock_no = PlayerPrefs.GetInt("1");
			}
			PlayerPrefs.SetInt("Locked",lock_no);
		}
		if(PlayerPrefs.GetInt("Modes") == 2){
			if(lock_no>PlayerPrefs.GetInt("2")){
			}else{
			lock_no = PlayerPrefs.GetInt("2");
			}
			PlayerPrefs.SetInt("Locked2",lock_no);
		}
		// Modes outside 1 to 3 leave every Locked key unchanged.
		if(PlayerPrefs.GetInt("Modes")== 3){
			if(lock_no>PlayerPrefs.GetInt("3")){
			}else{
			lock_no = PlayerPrefs.GetInt("3");
			}
			PlayerPrefs.SetInt("Locked3",lock_no);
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
