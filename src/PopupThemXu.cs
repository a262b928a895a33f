/*
 * Drives the coin-earning popup. SetText is subscribed to the player-info change event on wake and
 * removed on destroy, so the balance and labels refresh whenever that event fires while the object
 * exists. Each enable refreshes the text, returns the panels to the main view, and shows the
 * banner through the ad manager. Disable hides the banner.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using System;
using Catte.NgonNgu;

public class PopupThemXu : MonoBehaviour
{
    public UnityEngine.UI.Text TitleText;
    public UnityEngine.UI.Text XuPlayer;
    public UnityEngine.UI.Text ChiaBaiXu;
    public UnityEngine.UI.Text XemVideoXu;
    public UnityEngine.UI.Text GiftXu;
    public Text DealerLabelText;
    public Text WatchVideoLabelText;
    public Text PurchaseLabelText;
    public GameObject ButtonNapCard;
    public GameObject NapCardBody;
    public GameObject MainBody;
    public GameObject Top;
    public GameObject ChiaBai;

    Parameters _parameter = new Parameters();
    void Awake()
    {
        // Subscribing in Awake rather than OnEnable keeps the labels updating even while the popup
        // is inactive, until OnDestroy removes the handler.
        GameEvents.ChangePlayerInfo += SetText;
    }

    public void OnEnable() {
        SetText();
        // Every reopen starts from the main body with the card-purchase button, card body and
        // dealer panel hidden.
        ButtonNapCard.SetActive(false);
        NapCardBody.SetActive(false);
        ChiaBai.SetActive(false);
        MainBody.SetActive(true);
        Top.SetActive(true);
        ShowAdmobBanner();
    }

    public void SetText()
    {
        ChiaBaiXu.text = "+" + _parameter.DealerSalary.ToString("N0", Const.CultureXu);
        XemVideoXu.text = "+" + _parameter.VideoSalary.ToString("N0", Const.CultureXu);
        // The balance is read fresh from ObscuredPrefs each time, so it reflects credits saved
        // elsewhere, such as the dealer reward.
        XuPlayer.text = ObscuredPrefs.GetLong("playerXu").ToString("N0", Const.CultureXu);
        DealerLabelText.text = NgonNguFactory.Instance.Dealer;
        WatchVideoLabelText.text = NgonNguFactory.Instance.WatchVideo;
        PurchaseLabelText.text = NgonNguFactory.Instance.Purchase;
        // Only the title is upper-cased; the other labels are used as the factory returns them.
        TitleText.text = NgonNguFactory.Instance.MakeMoney.ToUpper();
    }

    public void OnDisable() {
        DisableAdmobBanner();
    }

    void OnDestroy()
    {
        GameEvents.ChangePlayerInfo -= SetText;
    }

    public void ShowAdmobBanner()
    {
        // This check lets the popup open and close in scenes where no ad manager instance exists.
        if(Singleton<AdMobManager>.Instance != null)
        {
            Singleton<AdMobManager>.Instance.ShowBanner();
        }
    }

    public void DisableAdmobBanner()
    {
        if(Singleton<AdMobManager>.Instance != null)
        {
            Singleton<AdMobManager>.Instance.HideBanner();
        }
    }
}
