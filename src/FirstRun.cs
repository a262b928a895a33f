/*
 * On start, shows the name popup when the first_run switch is set and saves the running app
 * version. Otherwise it greets the player through GuideGame and compares the running version with
 * the saved one to decide whether to show an update prompt. It then asks AdVideoManager whether it
 * is ready.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class FirstRun : MonoBehaviour
{
    public GameObject PopupInputName;
    public GuideMenuStart guide;

    Parameters _parameter = new Parameters();

    // Event tết
    public GameObject effectTet;

    void Start()
    {
        if (Switcher.Get("first_run"))
        {
            ObscuredPrefs.Save();
            PopupInputName.SetActive(true);
            PlayerPrefs.SetString("nowVersion", Application.version);
            PlayerPrefs.Save();
        }
        else
        {
            GuideGame.Instance.WelcomeBack();
            // show version change
            try
            {
                var nowVersion = new System.Version(Application.version);
                // If nowVersion was never saved or cannot be parsed, the Version constructor
                // throws and the catch path runs instead of the prompt.
                var savedVersion = new System.Version(PlayerPrefs.GetString("nowVersion"));
                var newFeatures = PlayerPrefs.GetString("newFeatures");
                // khác bản
                if (nowVersion.CompareTo(savedVersion) == -1)
                {
                    // The prompt appears only when the running version compares lower than the
                    // saved one. The saved newFeatures text is appended to it, and either answer
                    // leads to NhanThuongTet.
                    NotiBoard.OpenNotiChoosen("Đã có bản cập nhật của Phom - Ta La\n" + newFeatures, "Ok", "Để sau", () =>
                     {
                         Application.OpenURL("market://details?id=" + Application.identifier);
                         NhanThuongTet();
                     },
                     () => { NhanThuongTet(); });
                }
                else
                {
                    // Nhận thưởng tết
                    NhanThuongTet();
                }
            }
            catch (System.Exception e )
            {
                NhanThuongTet();
                Debug.Log("Error format version: " + e.ToString());
            }
        }
        Singleton<AdVideoManager>.Instance.IsReady();
    }

    private void NhanThuongTet()
    {
    }

    public void OpenFeedbackForm()
    {
        Application.OpenURL("https://feedback.example/form");
    }
}
