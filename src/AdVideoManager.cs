/*
 * Plays rewarded video ads through a small queue of ad networks and credits the player when a
 * MakeMoney video is rewarded. Networks are added lazily: AdColony on Start, Unity on the next
 * IsReady call, and none after that. PlayAdVideo records the promotion type, then PlayIfAvailable
 * shows the first loaded network. When none is loaded and the internet check passes, ReLoadAd
 * polls until one loads or time runs out, then retries. HandleResultCallBack wires each network's
 * events to pay out, raise this manager's events and clear the watching flag that blocks
 * overlapping plays.
 */
using MyAd;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdVideoManager : Singleton<AdVideoManager>
{
    /// <summary>
    /// Both events start with an empty delegate, so they can be raised without a null check even
    /// when nobody subscribes.
    /// </summary>
    public event EventHandler<EventArgs> OnAdRewarded = delegate { };
    public event EventHandler<EventArgs> OnAdFinished = delegate { };

    /// <summary>
    /// Seconds budget for ReLoadAd's polling; ReLoadAd shows how it is spent.
    /// </summary>
    float timeInit = 15;
    TypePromoteVideo typeVideo = TypePromoteVideo.MakeMoney;
    Parameters _parameter = new Parameters();

    List<MyAdNetwork> ListNetwork = new List<MyAdNetwork>();
    /// <summary>
    /// Set when an ad starts playing and cleared by the rewarded, skipped, limited and closed
    /// callbacks; while it is set, PlayIfAvailable does nothing.
    /// </summary>
    ObscuredBool _isWatching = false;

    void Start()
    {
        AddNetworkQueue();
    }

    public void AddNetwork(string nameNetwork)
    {
        MyAdNetwork n = new MyAdNetwork(nameNetwork);
        n.CreateAd();
        ListNetwork.Add(n);
        HandleResultCallBack(n);
    }

    public void AddNetworkQueue()
    {
        string n = "Adcolony";
        // The list count picks the next network: 0 gives AdColony, 1 gives Unity, and 2 or more
        // adds nothing, so this path adds at most two networks.
        switch (ListNetwork.Count)
        {
            case 0:
                n = "Adcolony";
                break;

            case 1:
                n = "Unity";
                break;

            default:
                return;
        }
        AddNetwork(n);
    }

    public bool IsReady()
    {
        bool isReady = false;
        foreach (var n in ListNetwork)
        {
            if (n.IsLoaded())
            {
                isReady = true;
            }
        }
        // Loaded state is read before this call, so a network added here is not counted until the
        // next check.
        AddNetworkQueue();
        return isReady;
    }

    public void LoadAd()
    {
        foreach (var n in ListNetwork)
        {
            n.LoadAd();
        }
    }

    public void SwitchGame()
    {
        foreach (var n in ListNetwork)
        {
            // Only networks that have initialized but hold no loaded ad are switched.
            if (!n.IsLoaded() && n.IsInit())
            {
                n.SwitchGame();
            }
        }

    }

    public void PlayAdVideo(TypePromoteVideo type)
    {
        typeVideo = type;
        PlayIfAvailable();
    }

    void PlayIfAvailable()
    {
        if (_isWatching) { return; }
        if (IsReady())
        {
            // The first loaded network in list order wins, so AdColony is preferred when both are
            // loaded.
            foreach (var n in ListNetwork)
            {
                if (n.IsLoaded())
                {
                    n.PlayAd();
                    _isWatching = true;
                    return;
                }
            }
        }

        NotiBoard.OpenLoading("Đang khởi tạo Video...");
        CheckNetworkAvailble(() =>
        {
            StartCoroutine(ReLoadAd());
        }, () =>
        {
            NotiBoard.OpenNoti("Tính năng này yêu cầu kết nối mạng!\nVui lòng kết nối Wifi hoặc 3G.");
        });
    }

    void CheckNetworkAvailble(Action success, Action failed)
    {
        StartCoroutine(Util.checkInternetConnection((bool isConnected) =>
        {
            if (isConnected)
            {
                success();
            }
            else
            {
                failed();
            }
        }));
    }

    IEnumerator ReLoadAd()
    {
        LoadAd();
        float _timeWatch = timeInit;
        float _timeWait = 0.5f;
        while (!IsReady())
        {
            // Each pass subtracts the frame time plus the half-second wait. With a 0.016 s frame,
            // 15 - 0.516k goes below zero at k = 30, so polling gives up after about 29
            // half-second pauses, roughly 14.5 s.
            _timeWatch -= Time.deltaTime + _timeWait;
            if (_timeWatch < 0)
            {
                NotiBoard.OpenNoti("Không thể khởi tạo 'Video Tài Trợ'.\nVui lòng thử lại sau 1 phút nữa.");
                yield break;
            }
            yield return new WaitForSeconds(_timeWait);
        }
        NotiBoard.DestroyNoti();

        // Goes back through PlayIfAvailable, so the watching guard and the loaded check run again
        // before anything plays.
        PlayAdVideo(typeVideo);
    }

    void HandleResultCallBack(MyAdNetwork n)
    {
        // The payout runs before the public events, so OnAdRewarded subscribers already see the
        // updated balance.
        n.OnAdRewarded += (object sender, EventArgs args) =>
        {
            OnRewardedHandle();
            OnAdRewarded(sender, args);
            OnAdFinished(sender, args);
            _isWatching = false;
        };
        n.OnAdSkipping += (object sender, EventArgs args) =>
        {
            Debug.Log("The ad was skipped before reaching the end.");
            NotiBoard.OpenNoti("Video đã bị bỏ qua!\nBạn không được thưởng Xu.", "Cảnh báo");
            OnAdFinished(sender, args);
            _isWatching = false;
        };
        n.OnAdLimited += (object sender, EventArgs args) =>
        {
            NotiBoard.OpenNoti("Lỗi không xác định!\nKhông hiển thị được video.", "Báo lỗi");
            Debug.LogError("The ad failed to be shown.");
            OnAdFinished(sender, args);
            _isWatching = false;
        };

        n.OnAdLoaded += (object sender, EventArgs args) =>
        {

        };

        // A load failure raises OnAdFinished and leaves the watching flag as it is.
        n.OnAdFailedToLoad += (object sender, EventArgs args) =>
        {

            OnAdFinished(sender, args);
        };

        n.OnAdOpening += (object sender, EventArgs args) =>
        {
        };

        n.OnAdStarted += (object sender, EventArgs args) =>
        {
        };
        n.OnAdClosed += (object sender, EventArgs args) =>
        {
            OnAdFinished(sender, args);
            _isWatching = false;
        };
        n.OnAdLeavingApplication += (object sender, EventArgs args) =>
        {
            OnAdFinished(sender, args);
        };
    }

    void OnRewardedHandle()
    {
        // typeVideo holds whatever the last PlayAdVideo call set, so the reward follows the type
        // in force when the callback arrives.
        switch (typeVideo)
        {
            case TypePromoteVideo.MakeMoney:
                NotiBoard.OpenNoti("Đã xem xong video!\nBạn nhận được " + _parameter.VideoSalary.ToString("N0", Const.CultureXu) + " Xu.");

                // Adds VideoSalary to the stored playerXu balance and saves at once, then raises
                // ChangePlayerInfo so listeners can refresh.
                ObscuredPrefs.SetLong("playerXu", ObscuredPrefs.GetLong("playerXu") + _parameter.VideoSalary);
                ObscuredPrefs.Save();
                GameEvents.ChangePlayerInfo.Raise();
                break;

            // Các thể loại promote khác

            case TypePromoteVideo.DoubleBet:

                break;

            case TypePromoteVideo.DoubleWin:

                break;

            case TypePromoteVideo.DecreaseLose:

                break;
        }
    }
}
