/*
 * Shows one randomly picked promo entry from ListApp and opens a store page for one of three apps
 * by key. On wake it sets three labels from the language factory, hides every entry, then
 * activates one.
 */
using UnityEngine;
using Catte.NgonNgu;

public class MyAdsApp : MonoBehaviour
{
    public GameObject[] ListApp;
    public UnityEngine.UI.Text TienLenText;
    public UnityEngine.UI.Text PhomText;
    public UnityEngine.UI.Text MauBinhText;
    // Use this for initialization
    void Awake()
    {
        SetText();
        // The int overload of Random.Range excludes its upper bound, so index runs from 0 to
        // Length-1; with an empty ListApp the access below throws.
        int index = Random.Range(0, ListApp.Length);
        foreach (var item in ListApp)
        {
            item.SetActive(false);
        }

        ListApp[index].SetActive(true);
    }

    void SetText()
    {
        TienLenText.text = NgonNguFactory.Instance.TienLenName;
        PhomText.text = NgonNguFactory.Instance.PhomName;
        MauBinhText.text = NgonNguFactory.Instance.BinhName;
    }

    public void OpenApp(string name)
    {
        // Any name other than "tienlen", "phom" or "binh" does nothing.
        switch (name)
        {
            case "tienlen":
                Application.OpenURL("market://details?id=" + "com.solrodor.tienlenoffline");
                return;
            case "phom":
                Application.OpenURL("market://details?id=" + "tala.danh.bai.phom.offline");
                return;
            case "binh":
                Application.OpenURL("market://details?id=" + "danh.bai.mau.binh.offline");
                return;
        }
    }
}
