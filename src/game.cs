using UnityEngine;

public class game : MonoBehaviour
{
    void Start()
    {
        // The object name must match "GameManager" exactly. If no level was ever chosen, the level
        // is set to 0.
        GameObject.Find("GameManager").GetComponent<GameManager>().level = PlayerPrefs.GetInt("levelSelected");

    }

    void Update()
    {

    }
}
