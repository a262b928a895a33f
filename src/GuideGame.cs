/*
 * Drives a guide character's speech bubble in three modes. GUIDE is a scripted walkthrough through
 * listTexts that gates listTouch objects by toggling their 2D colliders and hand children. CHAT
 * shows random lines, and GUIDE_PLAY is set by a subclass. NextState does the advancing, and
 * OnClickNext calls it only while flagTouchNext is set. Subclasses override NextState to open the
 * touch target for the new step.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class GuideGame : MonoBehaviour
{
    public GameObject[] listTouch;
    public string[] listTexts;
    public string[] listChats;
    public string[] listSexyChats;

    public GameObject objGuide;
    public GameObject objChat;
    public GameObject objText;

    /// <summary>
    /// state counts the listTexts entries already shown. It grows in NextState and is read by
    /// subclasses after the base call.
    /// </summary>
    public int state;
    public bool flagTouchNext;
    public bool flagSelectPopup;

    public LilyState lilyState = LilyState.CHAT;

    public enum LilyState
    {
        GUIDE,
        CHAT,
        GUIDE_PLAY
    }

    /// <summary>
    /// Looks up a GuideMenuStart in the scene on every access, with no caching, and returns null
    /// when none exists.
    /// </summary>
    public static GuideGame Instance
    {
        get
        {
            return FindObjectOfType<GuideMenuStart>();
        }
    }

    public void StartGuide()
    {
        SetFalseAllCollider();
        objChat.SetActive(false);
        objGuide.SetActive(true);
        objText.GetComponent<Text>().text = "Xin chào " + ObscuredPrefs.GetString("playerName") + "! Mình tên Lily, là nhân viên của Sòng Bài. Lily xin hướng dẫn sơ qua về cách chơi để bạn biết nhé..";
        objChat.SetActive(true);
        lilyState = LilyState.GUIDE;
    }

    public void WelcomeBack()
    {
        objChat.SetActive(false);
        objGuide.SetActive(true);
        objText.GetComponent<Text>().text = "Chào mừng " + ObscuredPrefs.GetString("playerName") + " quay trở lại Sòng Bài!";
        objChat.SetActive(true);
        lilyState = LilyState.CHAT;
    }

    public virtual void NextState()
    {
        switch (lilyState)
        {
            case LilyState.GUIDE:
                // Once every listTexts entry has been shown, GUIDE turns into CHAT without
                // changing the text. Each earlier step disables all targets and hands, then shows
                // the next entry, and state is incremented after it is used as the index.
                if (state >= listTexts.Length)
                {
                    lilyState = LilyState.CHAT;
                    return;
                }
                SetFalseAllCollider();
                SetFalseAllHand();
                ChangeText(listTexts[state++]);
                break;
            case LilyState.CHAT:
                ToggleChat(RandomChat());
                break;
        }
    }

    public void TurnOffChat()
    {
        if (lilyState == LilyState.GUIDE)
        {
            return;
        }
        if (objChat.activeSelf)
        {
            objChat.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the bubble if it is shown, otherwise shows chatOn. During GUIDE the hide is skipped,
    /// so the bubble stays visible.
    /// </summary>
    public void ToggleChat(string chatOn)
    {
        if (objChat.activeSelf)
        {
            TurnOffChat();
        }
        else
        {
            ChangeText(chatOn);
        }
    }

    /// <summary>
    /// In CHAT it shows a random line from listSexyChats. In GUIDE it acts as a tap on next, still
    /// gated by flagTouchNext.
    /// </summary>
    public void SexyAction()
    {
        switch (lilyState)
        {
            case LilyState.CHAT:
                ChangeText(RandomSexyChat());
                break;
            case LilyState.GUIDE:
                OnClickNext();
                break;
        }
    }

    public virtual void SetFalseAllCollider()
    {
        foreach (var obj in listTouch)
        {
            if (obj.GetComponent<BoxCollider2D>() != null)
            {
                obj.GetComponent<BoxCollider2D>().enabled = false;
            }
            if (obj.GetComponent<CircleCollider2D>() != null)
            {
                obj.GetComponent<CircleCollider2D>().enabled = false;
            }
        }
    }

    public virtual void SetFalseAllHand()
    {
        foreach (var obj in listTouch)
        {
            Transform hand = obj.transform.Find("hand");
            if (hand != null)
            {
                hand.gameObject.SetActive(false);
            }
        }
    }

    public virtual void EnableCollider(int indexTouch)
    {
        if(listTouch[indexTouch].GetComponent<BoxCollider2D>() != null)
        {
            listTouch[indexTouch].GetComponent<BoxCollider2D>().enabled = true;
        }
        if (listTouch[indexTouch].GetComponent<CircleCollider2D>() != null)
        {
            listTouch[indexTouch].GetComponent<CircleCollider2D>().enabled = true;
        }
        // Enabling a target clears flagTouchNext, so OnClickNext no longer advances until the flag
        // is set again.
        flagTouchNext = false;
    }

    public virtual void EnableHand(int indexTouch)
    {
        Transform hand = listTouch[indexTouch].transform.Find("hand");
        if (hand != null)
        {
            hand.gameObject.SetActive(true);
        }
    }

    public virtual void OnClickNext()
    {
        if (flagTouchNext)
        {
            NextState();
        }
    }

    public void ChangeText(string t)
    {
        objChat.SetActive(false);
        objText.GetComponent<Text>().text = t;
        objChat.SetActive(true);
    }

    public string RandomChat()
    {
        // Random.Range with int bounds excludes the upper bound, so the index is always within the
        // array. An empty list makes the access throw.
        int index = Random.Range(0, listChats.Length);
        return listChats[index];
    }

    public string RandomSexyChat()
    {
        int index = Random.Range(0, listSexyChats.Length);
        return listSexyChats[index];
    }
}
