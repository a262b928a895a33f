/*
 * Process-wide static values; the PlayerPrefs reads and the fader prefab load happen once when the
 * class is initialized, so later PlayerPrefs changes are not reflected here.
 */
using UnityEngine;

public static class TemporaryGameVars 
{
	public static int playerScore = 0;
	public static int highestPlayerScore = PlayerPrefs.GetInt ("highestPlayerScore");
	public static float soundVolume = 0.2f;
	public static GameObject screenFaderPrefab = Resources.Load ("Prefab/FaderCanvas(DontDestroyOnLoad)") as GameObject;
	public static int highestScoreAchieved = PlayerPrefs.GetInt ("highestScore");
    public static int mutedVolume = PlayerPrefs.GetInt("mutedAudio");
}
