/*
 * Starts the background music on Awake. Entry to the play scene is allowed only when the saved
 * balance covers the selected bet.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using CodeStage.AntiCheat.ObscuredTypes;

public class MenuStart : MonoBehaviour
{
    public GameObject PopupThemXu;

    public AudioSource AudioBackground;

    void Awake()
    {
        PlayBackgroundMusic();
    }

    private void PlayBackgroundMusic()
    {
        SoundBackground theme = SoundBackground.GetBackground();
        AudioBackground.clip = Resources.Load<AudioClip>(theme.GetBackgroundAudioUrl());
        AudioBackground.Play();
    }

    public void LoadPlayScene()
	{
        // Entry needs playerXu minus moneyBet to be zero or more; for example, a balance of 500
        // with a bet of 500 still enters. The level name is stored in capDoVanBai before fading to
        // the next level.
        long remainXu = ObscuredPrefs.GetLong("playerXu") - ObscuredPrefs.GetLong("moneyBet");
        if (remainXu >= 0)
        {
            GameObject.Find("Canvas").SetActive(false);
            PlayerPrefs.SetString("capDoVanBai", LevelManager.MoneyToLevelName());
            Singleton<ScreenFaderSingleton>.Instance.FadeAndLoadNextLevel();
        }
        else
        {
            AnalyticManager.HetXu();
            NotiBoard.OpenNoti("Bạn không đủ Xu để vào bàn chơi, hãy chọn lại mức cược nhỏ hơn hoặc kiếm thêm Xu để tiếp tục", () => { PopupThemXu.SetActive(true); });
        }
    }
}
