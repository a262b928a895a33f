/*
 * Fills a scroll content with one tile per AvatarSprites sprite and lets the player pick a tile by
 * its sprite name. On save it stores the index of the matching sprite as idAvatar. The picked name
 * is shared between SetAvatar and SaveAvatar, so SaveAvatar refuses until a tile has been chosen.
 * A first-run save also grants the starting coins once the notice is confirmed.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class SelectAvatarManager : MonoBehaviour
{

    public GameObject contentElement;
    public GameObject avatarElement;
    public GameObject borderAvatarElement;

    private string nameAvatar;
    
	private GameObject lastAvatarElement;

	/// <summary>
	/// Instance prefers the object set in OnEnable and falls back to a scene lookup.
	/// </summary>
	private static SelectAvatarManager _instance;

    Parameters _parameter = new Parameters();

    public static SelectAvatarManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SelectAvatarManager>();
                if (_instance == null)
                    Debug.LogError("Try to get CheckClick Instance but it don't have!");
            }
            return _instance;
        }
    }

    void OnEnable()
    {
        _instance = this;
        // The tiles are built on the first enable only; from then on lastAvatarElement is set.
        if (lastAvatarElement == null)
        {
            var sprites = AvatarSprites.GetSprites();
            foreach (var spr in sprites)
            {
                GameObject element = Instantiate(avatarElement, contentElement.transform, false);
                element.GetComponent<Image>().sprite = spr;
                element.transform.localScale = Vector3.one;
                if(lastAvatarElement == null)
                {
                    // lastAvatarElement starts at the first tile, so SetAvatar has a previous tile
                    // to restore on the first pick.
                    lastAvatarElement = element;
                }
            }
        }
        // The selection border stays hidden until a tile is chosen.
        borderAvatarElement.SetActive(false);
    }

    public void SetAvatar(GameObject avatarElement)
    {
        nameAvatar = avatarElement.GetComponent<Image>().sprite.name;
        // The previous tile is restored to full opacity and the chosen one is dimmed to alpha 150.
        lastAvatarElement.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        avatarElement.GetComponent<Image>().color = new Color32(255, 255, 255, 150);
        borderAvatarElement.transform.localPosition = avatarElement.transform.localPosition;
        lastAvatarElement = avatarElement;

        borderAvatarElement.SetActive(true);
    }

    public void SaveAvatar()
    {
        if (nameAvatar != null)
        {
            var sprites = AvatarSprites.GetSprites();
            // Sprites are searched by name and the first match wins, so a duplicate name after it
            // is never stored.
            for (int i = 0; i < sprites.Length; ++i )
            {
                if (sprites[i].name == nameAvatar)
                {
                    ObscuredPrefs.SetInt("idAvatar", i);
                    ObscuredPrefs.Save();
                    break;
                }
            }
            gameObject.SetActive(false);

            if (Switcher.Get("first_run"))
            {
                // playerXu and first_run are written only when the notice is confirmed, while
                // ChangePlayerInfo is raised straight away.
                NotiBoard.OpenNoti("Lần đầu gia nhập!\n Bạn được tặng " + _parameter.FirstSalary + " Xu", "Chúc mừng", () =>
                {
                    ObscuredPrefs.SetLong("playerXu", _parameter.FirstSalary);
                    ObscuredPrefs.SetInt("first_run", 1);
                    ObscuredPrefs.Save();
                });
            }
            GameEvents.ChangePlayerInfo.Raise();
        }
        else
        {
            NotiBoard.FadeText("Hãy chọn 1 ảnh đại diện");
        }
    }
}
