/*
 * When enabled, fills the name field from saved prefs. On save it stores a non-empty name, moves
 * on to the avatar picker and raises ChangePlayerInfo. An empty field only shows a fading message.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class InputName : MonoBehaviour
{
    public InputField inputName;
    public GameObject ChonAvatar;

    void OnEnable()
    {
        string namePrefs = ObscuredPrefs.GetString("playerName");
        if (namePrefs != string.Empty)
        {
            inputName.text = namePrefs;
        }
    }

    public void SavePlayerName()
    {
        if (inputName.text != string.Empty)
        {
            ChonAvatar.SetActive(true);
            gameObject.SetActive(false);

            ObscuredPrefs.SetString("playerName", inputName.text);
            ObscuredPrefs.Save();

            GameEvents.ChangePlayerInfo.Raise();
        }
        else
        {
            NotiBoard.FadeText("Tên không được để trống");
        }
    }
}
