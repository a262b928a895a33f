/*
 * Shows in-game guide messages. ShowGuide plays the Appear animation, sets the text, switches to
 * GUIDE_PLAY and binds onClick to every child Button. DisableGuideCollider turns those buttons
 * off, and DisAppearGuide plays the exit animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuidePlay : GuideGame
{
    private static GuidePlay _instance;

    public static GuidePlay Instance
    {
        get
        {
            // The scene lookup is cached after the first success, and it is repeated while no
            // GuidePlay is found.
            if (_instance == null)
            {
                _instance = FindObjectOfType<GuidePlay>();
            }
            return _instance;
        }
    }

    public void ShowGuide(string text, System.Action onClick)
    {
        objGuide.GetComponent<Animator>().Play("Appear");
        objChat.SetActive(false);
        objGuide.SetActive(true);
        objText.GetComponent<Text>().text = text;
        objChat.SetActive(true);
        lilyState = LilyState.GUIDE_PLAY;
        Button[] btns = GetComponentsInChildren<Button>();
        foreach (var btn in btns)
        {
            btn.enabled = true;
            // The onClick action replaces the earlier one on every child Button, so any of them
            // runs it.
            btn.onClick.RemoveAllListeners();
            // onClick is captured for each call, so a null onClick throws only when a button is
            // clicked.
            btn.onClick.AddListener(() => { onClick(); });
        }
    }

    public void DisableGuideCollider()
    {
        Button[] btns = GetComponentsInChildren<Button>();
        foreach (var btn in btns)
        {
            btn.enabled = false;
        }
    }

    public void DisAppearGuide()
    {
        objGuide.GetComponent<Animator>().Play("DisAppearGuideUI");
    }
}
