/*
 * Syncs a UI toggle with one of two switches: on wake it reads the switch picked by its parent
 * object's name, and its public handlers write the toggle value back under "sound" or "giong_noi".
 */
using UnityEngine;

public class AudioToggle : MonoBehaviour {
    UnityEngine.UI.Toggle toggle;
	// Use this for initialization
	void Awake () {
        toggle = GetComponent<UnityEngine.UI.Toggle>();
        // A parent named neither "AmThanh" nor "GiongNoi" leaves the toggle at its scene value.
        if (transform.parent.name == "AmThanh")
        {
            if (Switcher.Get("sound"))
            {
                toggle.isOn = true;
            }
            else
            {
                toggle.isOn = false;
            }
        }
        else if (transform.parent.name == "GiongNoi")
        {
            if (Switcher.Get("giong_noi"))
            {
                toggle.isOn = true;
            }
            else
            {
                toggle.isOn = false;
            }
        }
	}
	public void ToggleAudio(bool b){
		Switcher.Set ("sound", b);
	}
    public void ToggleVoice(bool b)
    {
        Switcher.Set("giong_noi", b);
    }
}
