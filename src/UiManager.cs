/*
 * Switches among three menu screens in scenes, with index 0 logged as the main menu and index 2 as
 * level selection. Difficulty is stored under Modes. Lock runs at start and every frame, showing
 * padlocks from that mode's progress, and LevelSelect checks those padlocks before loading a
 * level. Start also requests interstitial ads.
 */
using UnityEngine;

public class UiManager : MonoBehaviour
{
    public GameObject[] scenes;
    public GameObject loading;
    public GameObject[] Locks; 
    public GameObject BG;

    public GameObject[] btns; 
    int next;
    int lock_no;
    int temp2;
    bool ison;

    /// <summary>
    /// Static, so it keeps its value across scene loads; when true, Start opens on level selection
    /// instead of the main menu.
    /// </summary>
    public static bool BackToSelection = false;
    void Start()
    {
        Lock();
        // Next is written as 0 right before it is read, so screen 0 is shown unless
        // BackToSelection overrides it below.
        PlayerPrefs.SetInt("Next",0);
        next = PlayerPrefs.GetInt("Next");
        if (next == 1)
        {

            scenes[0].SetActive(false);
            scenes[1].SetActive(false);
            scenes[2].SetActive(true);
        }
        else
        {

            scenes[0].SetActive(true);
            scenes[1].SetActive(false);
            scenes[2].SetActive(false);
        }


        if (BackToSelection)
        {
            scenes[0].SetActive(false);
            scenes[1].SetActive(false);
            scenes[2].SetActive(true);
            AlternateAdCall.CallInterstitialAd("LevelSelection");
            GssAdSdk.TenlogixAds.logScreen("LevelSelection");
        }
        else
        {
            AlternateAdCall.CallInterstitialAd("MainMenu");
            // Only the main-menu path polls for an ad: first after 0.1 s, then every 0.4 s until
            // an interstitial is shown.
            InvokeRepeating("callChartAds", 0.1f, 0.4f);
            GssAdSdk.TenlogixAds.logScreen("MainMenu");
        }

    }
    /// <summary>
    /// Each tick either shows a cached interstitial and cancels the repeat, or asks for one to be
    /// cached so a later tick can show it.
    /// </summary>
    void callChartAds()
    {
        if (ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default))
        {
            ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
            CancelInvoke("callChartAds");
        }
        else
        {
            ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
        }
    }

    void Update()
    {
		// Refreshing every frame lets the padlocks follow a Mode change at once.
		Lock();
    }

    public void start()
    {
        scenes[0].SetActive(false);
        scenes[1].SetActive(true);
        scenes[2].SetActive(false);
    }

    public void more()
    {

			Application.OpenURL ("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }

    public void rate()
    {

        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.escapegame");
    }

    /// <summary>
    /// Stores easy, medium or hard as Modes 1, 2 or 3; any other name leaves Modes unchanged.
    /// </summary>
    public void Mode(string name)
    {
        scenes[0].SetActive(false);
        scenes[1].SetActive(false);
        scenes[2].SetActive(true);
        if (name == "easy")
        {
            PlayerPrefs.SetInt("Modes", 1);
        }
        if (name == "medium")
        {
            PlayerPrefs.SetInt("Modes", 2);
        }
        if (name == "hard")
        {
            PlayerPrefs.SetInt("Modes", 3);
        }
    }

    /// <summary>
    /// Level 1 is always open; level i otherwise needs padlock Locks[i-2] hidden, so with lock_no
    /// 2, levels 1 to 4 are open. The short-circuit keeps i == 1 from reading Locks[-1].
    /// </summary>
    public void LevelSelect(int i)
    {
        if (i == 1 || Locks[i - 2].activeSelf == false)
        {

            PlayerPrefs.SetInt("levelSelected", i);

            // Levels 4 to 8 load build scene 2 and all others scene 1; levelSelected carries the
            // choice into that scene.
            if (i >= 4 && i <= 8)
            {
                loading.SetActive(true);
                Application.LoadLevel(2);
            }
            else
            {
                loading.SetActive(true);
                Application.LoadLevel(1);
            }
            AlternateAdCall.CallInterstitialAd("LevelSelection");
            GssAdSdk.TenlogixAds.logScreen("LevelSelection");

        }
    }
 

    public void back()
    {
        scenes[0].SetActive(true);
        scenes[1].SetActive(false);
        scenes[2].SetActive(false);
    }

    public void back2()
    {
        scenes[0].SetActive(false);
        scenes[1].SetActive(true);
        scenes[2].SetActive(false);
    }

    /// <summary>
    /// Modes 1, 2 or 3 read Locked, Locked2 or Locked3, copy the value to key "1", "2" or "3", and
    /// hide each padlock whose index is at most that value. Any other Modes, such as 0 when unset,
    /// leaves the padlocks as they are.
    /// </summary>
    public void Lock()
    {
        if (PlayerPrefs.GetInt("Modes") == 1)
        {
            lock_no = PlayerPrefs.GetInt("Locked");
            PlayerPrefs.SetInt("1", lock_no);
            for (int i = 0; i < Locks.Length; i++)
            {
                if (i <= lock_no)
                {
                    Locks[i].SetActive(false);
                }
                else
                {
                    Locks[i].SetActive(true);
                }
            }

        }
        if (PlayerPrefs.GetInt("Modes") == 2)
        {
            lock_no = PlayerPrefs.GetInt("Locked2");
            PlayerPrefs.SetInt("2", lock_no);
            for (int i = 0; i < Locks.Length; i++)
            {
                if (i <= lock_no)
                {
                    Locks[i].SetActive(false);
                }
                else
                {
                    Locks[i].SetActive(true);
                }
            }

        }
        if (PlayerPrefs.GetInt("Modes") == 3)
        {
            lock_no = PlayerPrefs.GetInt("Locked3");
            PlayerPrefs.SetInt("3", lock_no);
            for (int i = 0; i < Locks.Length; i++)
            {
                if (i <= lock_no)
                {
                    Locks[i].SetActive(false);
                }
                else
                {
                    Locks[i].SetActive(true);
                }
            }

        }
    }
    /// <summary>
    /// Flips BG and shows btns[1] while BG is on and btns[0] while it is off.
    /// </summary>
    public void Sound()
    {
        print(BG.activeSelf);
        if (BG.activeSelf)
        {
            BG.SetActive(false);
            btns[0].SetActive(true);
            btns[1].SetActive(false);
        }
        else if (!BG.activeSelf)
        {
            BG.SetActive(true);
            btns[0].SetActive(false);
            btns[1].SetActive(true);
        }
    }

}
