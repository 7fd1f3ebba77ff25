using UnityEngine;

public class game : MonoBehaviour
{
    void Start()
    {
        // The object name must match "GameManger" exactly. If no level was ever chosen, the level
        // is set to 0.
        GameObject.Find("GameManger").GetComponent<GameManager>().level = PlayerPrefs.GetInt("levelSelected");

    }

    void Update()
    {

    }
}
