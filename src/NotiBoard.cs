/*
 * Shows modal boards (a message, a yes/no choice or a loading notice) and short fading texts, all
 * built from prefabs loaded from Resources. All three board kinds share the static notiBoard slot:
 * each opener destroys the board already there, and DestroyNoti closes whichever is open. Button
 * listeners close the board first and then run the caller's action. Fading texts are tracked in a
 * separate list, so each new one makes the earlier ones play their fade-out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NotiBoard : MonoBehaviour
{
    #region Noti

    /// <summary>
    /// The board currently open, or null; shared by the message, choice and loading boards.
    /// </summary>
    public static GameObject notiBoard;

    /// <summary>
    /// Texts are filled by position, and GetComponentsInChildren returns them in hierarchy order,
    /// so the BoardNoti prefab must keep title, message and OK label as its first three Text
    /// children.
    /// </summary>
    public static void OpenNoti(string text, string okText, string title, Action action = null)
    {
        if (notiBoard != null)
        {
            DestroyNoti();
        }
        GameObject gameObject = Resources.Load<GameObject>("Prefab/Noti/BoardNoti");
        notiBoard = Instantiate(gameObject);
        // Passing false keeps the prefab's local layout relative to the canvas; if no active
        // object named CanvasNoti exists, Find returns null and this line throws.
        notiBoard.transform.SetParent(GameObject.Find("CanvasNoti").transform, false);

        Text[] texts = notiBoard.transform.GetComponentsInChildren<Text>();    //0--titleNoti 1--textNoti 2--okText
        texts[0].text = title;
        texts[1].text = text;
        texts[2].text = okText;

        Button[] buttons = notiBoard.transform.GetComponentsInChildren<Button>();
        foreach (var button in buttons)
        {
            // Only the button named "ButtonOk" gets the listener. The board is removed before the
            // action runs, so a board the action opens stays.
            if (button.name == "ButtonOk")//yes
            {
                button.onClick.AddListener(() =>
                {
                    DestroyNoti();
                    if (action != null)
                    {
                        action();                  
                    }
                });
            }
        }
    }

    #region Simple Noti
    public static void OpenNoti(string text, Action action = null)
    {
        OpenNoti(text, "Ok", "Thông Báo", action);
    }

    public static void OpenNoti(string text, string title, Action action = null)
    {
        OpenNoti(text, "Ok", title, action);
    }

    #endregion
    #endregion

    #region OpenPopUpChoose

    /// <summary>
    /// Same flow as OpenNoti but with the BoardChoose prefab, whose Text children in hierarchy
    /// order must be title, message, cancel label, then OK label, with cancel before OK.
    /// </summary>
    public static void OpenNotiChoosen(string text, string okText = "Ok", string cancelText = "Không", string title = "Thông Báo", Action okAction = null, Action cancelAction = null)
    {
        if (notiBoard != null)
        {
            DestroyNoti();
        }
        GameObject gameObject = Resources.Load<GameObject>("Prefab/Noti/BoardChoose");
        notiBoard = Instantiate(gameObject);
        notiBoard.transform.SetParent(GameObject.Find("CanvasNoti").transform, false);

        Text[] texts = notiBoard.transform.GetComponentsInChildren<Text>();    //0--titleChoose 1--textChoose 2--cancelText 3--okText
        texts[0].text = title;
        texts[1].text = text;
        texts[2].text = cancelText;
        texts[3].text = okText;

        Button[] buttons = notiBoard.transform.GetComponentsInChildren<Button>();
        foreach (var button in buttons)
        {
            // Each button closes the board before running its own action; a null action only
            // closes the board.
            if(button.name == "ButtonYes")//yes
            {
                button.onClick.AddListener(() =>
                {
                    DestroyNoti();
                    if (okAction != null)
                    {
                        okAction();
                    }
                });
            }
            if(button.name == "ButtonNo")//no
            {
                button.onClick.AddListener(() =>
                {
                    DestroyNoti();
                    if (cancelAction != null)
                    {
                        cancelAction();
                    }
                });
            }
        }
    }


    #region Simple NotiChoosen
    public static void OpenNotiChoosen(string text, Action okAction = null, Action cancelAction = null)
    {
        OpenNotiChoosen(text, "Ok", "Không", "Thông Báo", okAction, cancelAction);
    }

    public static void OpenNotiChoosen(string text, string title = "Thông Báo", Action okAction = null, Action cancelAction = null)
    {
        OpenNotiChoosen(text, "Ok", "Không", title, okAction, cancelAction);
    }

    public static void OpenNotiChoosen(string text, string okText = "Ok", string cancelText = "Cancel", Action okAction = null, Action cancelAction = null)
    {
        OpenNotiChoosen(text, okText, cancelText, "Thông Báo", okAction, cancelAction);
    }
    #endregion
    #endregion

    #region Fade_Text

    /// <summary>
    /// Fading texts created so far; entries are pruned lazily on the next FadeText call once
    /// destroyed or inactive.
    /// </summary>
    private static List<GameObject> _fadeTextList = new List<GameObject>();

    public static void FadeText(string text)
    {
        GameObject gameObject = Resources.Load<GameObject>("Prefab/Text/FadeText");
        GameObject fadeText = Instantiate(gameObject);
        fadeText.GetComponent<Text>().text = text;
        fadeText.transform.SetParent(GameObject.Find("CanvasOverLay").transform.Find("ContainFadeText"), false);

        //Fade lại cái trước và xóa những cái nào xóa rồi
        for (int i = _fadeTextList.Count - 1; i >= 0; i--)
        {
            // The loop runs backwards so removing entry i does not shift entries still to be
            // visited. A destroyed object compares equal to null under Unity's equality, so it is
            // dropped along with inactive texts, and active ones play fadeOut; any exception, such
            // as a missing Animator, also drops the entry.
            try
            {
                if (_fadeTextList[i] != null && _fadeTextList[i].activeSelf == true)
                {
                    _fadeTextList[i].GetComponent<Animator>().Play("fadeOut");
                }
                else
                {
                    _fadeTextList.Remove(_fadeTextList[i]);
                }
            }
            catch (Exception)
            {
                _fadeTextList.Remove(_fadeTextList[i]);
            }
        }

        // Activated and added only after the loop, so the new text is not faded out itself.
        fadeText.SetActive(true);
        _fadeTextList.Add(fadeText);
    }

    public static void RemoveFadeText(GameObject g)
    {
        if (_fadeTextList.Contains(g)) _fadeTextList.Remove(g);
    }

    #endregion

    #region Loading

    /// <summary>
    /// Takes the same slot as the other boards, so opening any board replaces the loading notice.
    /// </summary>
    public static void OpenLoading(string text)
    {
        if (notiBoard != null)
        {
            DestroyNoti();
        }
        GameObject g = Resources.Load<GameObject>("Prefab/Noti/BoardLoading");
        notiBoard = Instantiate(g);
        notiBoard.transform.SetParent(GameObject.Find("CanvasNoti").transform, false);

        Text[] texts = notiBoard.transform.GetComponentsInChildren<Text>();    //0--Chữ Loading
        texts[0].text = text;
    }
    #endregion

    /// <summary>
    /// Destroy is deferred to the end of the frame, but clearing the field at once lets a board
    /// opened by a button action in the same frame take the slot without being destroyed.
    /// </summary>
    public static void DestroyNoti()
    {
        Destroy(notiBoard);
        notiBoard = null;
    }
}
