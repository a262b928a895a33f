using UnityEngine;

/// <summary>
/// Placed in a scene to move straight on: as soon as it wakes, it fades and loads the next level.
/// </summary>
public class FaderCaller : MonoBehaviour
{

	// Use this for initialization
	void Awake () 
	{
		Singleton<ScreenFaderSingleton>.Instance.FadeAndLoadNextLevelFaster ();
	}
}
