/*
 * Offers a rewarded video at the end of a game and pays out through RealPlay when the ad reports a
 * reward. The two end-game methods roll a chance; if an ad is ready, ShowPromoteVideo then shows a
 * guide and spawns one offer object whose button starts the ad. Awake caches RealPlay and
 * subscribes to the ad manager's reward and finish events. The static flags and videoObjUnique are
 * shared by all instances, and FillingDone closes the offer when the guide is dismissed or the ad
 * finishes.
 */
using UnityEngine;
using UnityEngine.UI;

using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Events;
using System;

public class VideoPromoteManager : MonoBehaviour
{
    public static bool isFillingVideo = false;
    public static bool IsRewarded { get { return _isRewarded; } }
    public GameObject VideoPrefab;
    public GameObject CanvasObj;
    public GameObject TopRight;
    public TypePromoteVideo typePromote;

    private RealPlay _realPlay;
    private static CodeStage.AntiCheat.ObscuredTypes.ObscuredBool _isRewarded = false;
    /// <summary>
    /// Only one offer object exists at a time; a new offer destroys any previous one still
    /// referenced here.
    /// </summary>
    private static GameObject videoObjUnique = null;
    private static bool hadDoubleBet = false;
    public bool HienThiVideo;
    public bool XemVideo;
    public bool BoQuaLily;
    public float speedShow = 0.2f;
    public int probalityBet = 80;
    public int probalityDouble = 20;
    public int probalityLose = 50;
    ObscuredLong soXuThayDoi = 0;
    void Awake()
    {

        _realPlay = GetComponent<RealPlay>();
        Singleton<AdVideoManager>.Instance.OnAdRewarded += OnAdRewarded;
        Singleton<AdVideoManager>.Instance.OnAdFinished += OnAdFinished;

    }

    public bool ShowEndGamePromoteWin(ObscuredLong s)
    {
        soXuThayDoi = s;
        // Integer Range(0, 99) yields 0 to 98, so the offer only proceeds when the roll is below
        // probalityDouble; with 20, rolls 0 to 19 pass, which is 20 of 99 outcomes.
        int pro = UnityEngine.Random.Range(0, 99);
        if (pro >= probalityDouble)
        {
            return false;
        }
        return ShowPromoteVideo(TypePromoteVideo.DoubleWin);
    }

    public bool ShowEndGamePromoteLose(ObscuredLong s)
    {
        soXuThayDoi = s;
        // With probalityLose at 50, rolls 0 to 49 pass, which is 50 of 99 outcomes.
        int pro = UnityEngine.Random.Range(0, 99);
        if (pro >= probalityLose)
        {
            return false;
        }
        return ShowPromoteVideo(TypePromoteVideo.DecreaseLose);
    }

    public void ShowVideo(TypePromoteVideo type)
    {
        Singleton<AdVideoManager>.Instance.PlayAdVideo(type);
    }

    private void ChangeText(string t)
    {
        Text textHienThi = VideoPrefab.GetComponentInChildren<Text>();
        textHienThi.text = t;
    }

    bool ShowPromoteVideo(TypePromoteVideo type)
    {
        if (Singleton<AdVideoManager>.Instance.IsReady())
        {
            HienThiVideo = true;
            // Set before Instantiate below, so a FillVideoComponent on the new object reads this
            // speed in its OnEnable.
            FillVideoComponent._speedFill = speedShow;
            
            typePromote = type;
            switch (type)
            {
                case TypePromoteVideo.DoubleBet:
                    // Dismissing the guide closes the offer through FillingDone and then sets
                    // BoQuaLily.
                    GuidePlay.Instance.ShowGuide("(Bỏ Qua bằng cách chạm vào người Lily)", () => { FillingDone(); BoQuaLily = true; });
                    ChangeText("x2 mức cược");
                    break;
                case TypePromoteVideo.DoubleWin:
                    GuidePlay.Instance.ShowGuide("(Bỏ Qua bằng cách chạm vào người Lily)", () => { FillingDone(); BoQuaLily = true; });
                    ChangeText("x2 số Xu thắng");
                    break;
                case TypePromoteVideo.DecreaseLose:
                    GuidePlay.Instance.ShowGuide("(Bỏ Qua bằng cách chạm vào người Lily)", () => { FillingDone(); BoQuaLily = true; });
                    ChangeText("Miễn số Xu bị thua");
                    break;
                default:
                    break;
            }

            
            if (videoObjUnique != null)
            {
                Destroy(videoObjUnique);
            }
            videoObjUnique = Instantiate(VideoPrefab);
            // Passing false keeps the prefab's local layout under the canvas instead of preserving
            // its world position.
            videoObjUnique.transform.SetParent(CanvasObj.transform, false);
            
            isFillingVideo = true;
            // Resets per-offer flags, so a reward from an earlier offer cannot carry over to this
            // one.
            _isRewarded = false;
            XemVideo = false;
            
            // Clicking starts the ad, unless the offer has closed meanwhile. The button is disabled
            // and the animator frozen so the countdown pauses while the video plays.
            videoObjUnique.GetComponent<Button>().onClick.AddListener(() => {
                if (!isFillingVideo) return;
                XemVideo = true;
                ShowVideo(type);
                videoObjUnique.GetComponent<Button>().enabled = false;
                videoObjUnique.GetComponent<Animator>().speed = 0;
                Singleton<AudioManager>.Instance.Stop();
                GuidePlay.Instance.DisableGuideCollider();
            });
            Singleton<AudioManager>.Instance.PlayAudioRepeat("TikTok");
            return true;
        }
        // With no ad ready, nothing is shown: a load is requested so a later call can succeed, and
        // the caller gets false.
        Singleton<AdVideoManager>.Instance.LoadAd();
        return false;
    }

    private void OnAdFinished(object sender, EventArgs args)
    {
        // Ignored once the offer is already closed, for example after the guide was dismissed.
        if (!isFillingVideo) return;
        FillingDone();
    }

    private void OnAdRewarded(object sender, EventArgs args)
    {
        // Only ads started from the offer button set XemVideo, so a reward event for any other ad
        // pays nothing.
        if (!XemVideo) return;
        _isRewarded = true;
        switch (typePromote)
        {
            // DoubleBet sets the reward flag but calls nothing on RealPlay.
            case TypePromoteVideo.DoubleBet:
                break;
            case TypePromoteVideo.DoubleWin:
                Debug.Log("xem xong! nhan doi");
                _realPlay.NhanDoiXu();
                break;
            case TypePromoteVideo.DecreaseLose:
                Debug.Log("xem xong! mien thua");
                _realPlay.MienThuaXu();
                break;
            default:
                break;
        }
        // Cleared so a repeated reward event for the same view does not pay out twice.
        XemVideo = false;
    }

    /// <summary>
    /// Restores the Animator speed before playing DisAppear, because the click handler froze it at
    /// 0. The reference is dropped rather than destroyed, so the next ShowPromoteVideo does not
    /// destroy the closing object.
    /// </summary>
    static void CallDisAppearAnimation()
    {

        if (videoObjUnique != null)
        {
            videoObjUnique.GetComponent<Animator>().speed = 1;
            videoObjUnique.GetComponent<Animator>().Play("DisAppear");
            videoObjUnique = null;
        }
        GuidePlay.Instance.DisAppearGuide();
    }

    /// <summary>
    /// Static, so the guide callback can call it directly; OnAdFinished calls it as well.
    /// </summary>
    public static void FillingDone()
    {
        isFillingVideo = false;
        CallDisAppearAnimation();
        Singleton<AudioManager>.Instance.PlayAudio("Ding");
    }

    /// <summary>
    /// True whenever no offer is counting down, including before any offer has been shown.
    /// </summary>
    public static bool isFillingDone { get { return !isFillingVideo; } }
    void OnDestroy()
    {
    }
}
