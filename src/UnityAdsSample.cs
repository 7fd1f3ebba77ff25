using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class UnityAdsSample : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

        // do not destroy this unity ads gameobject as we want the code to persist
        // in both of our game scenes
        DontDestroyOnLoad(gameObject);

        // The second argument turns test mode off.
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Show a video ad once one is ready
    /// </summary>
    public void ShowUnityVideo()
    {
        StartCoroutine(ShowAdWhenReady());
    }

    /// <summary>
    /// Show a video ad if one is ready, if not wait and try again
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowAdWhenReady()
    {
        // Checks the default placement once per frame and never gives up. Each call to
        // ShowUnityVideo starts its own waiting loop, so two calls can show two ads.
        while (!Advertisement.isReady())
            yield return null;

        Advertisement.Show();
    }

}
