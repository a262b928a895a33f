/*
 * Fills up to four seat panels with each player's avatar sprite, name and money text, then hides
 * the unused panels. The static sprite table is loaded in Awake, so SetupPlayerAvatar must run
 * after it; IdAvt indexes that table directly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerAvatars : MonoBehaviour {

    public GameObject[] PlayerObjs;
    public Image[] AvatarImages;
    public Text[] NameTexts;
    public Text[] XuTexts;

    private static string[] _namesText = Names.TiengViet;
    private static Sprite[] _avatarsSprites;


    // Use this for initialization
	public void Awake () {
        _avatarsSprites = AvatarSprites.GetSprites();
    }

    public void SetupPlayerAvatar(List<ThongTinNguoiChoi> t)
    {
        for (int i = 0; i < t.Count; i++)
        {
            AvatarImages[i].sprite = _avatarsSprites[t[i].IdAvt];
            NameTexts[i].text = t[i].Ten;
            XuTexts[i].text = Util.MoneyToString(t[i].SoXu);
        }
        for (int i = t.Count; i < 4; i++)
        {
            PlayerObjs[i].SetActive(false);
        }
    }
}
