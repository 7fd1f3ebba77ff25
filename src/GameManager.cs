using UnityEngine;

/// <summary>
/// Holds the level being played, set by game.Start, and shows the failed panel when the level is lost.
/// </summary>
public class GameManager : MonoBehaviour
{
	public int level;
	public GameObject failedPanel;

	public void LevelFailed()
	{
		failedPanel.SetActive(true);
	}
}
