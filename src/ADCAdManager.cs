using System;
using System.Collections.Generic;
using System.Linq;
using AdColony;

/// <summary>
/// Quản lý zone AdColony: cấu hình plugin với các zone của game, rồi chuyển mỗi callback của
/// AdColony tới các hàm đã đăng ký.
/// </summary>
public class ADCAdManager
{
    private static ADCAdManager _instance;

    private static Action _onVideoStarted;
    private static Action<bool> _onVideoFinished;
    private static Action<AdColonyAd> _onVideoFinishedWithInfo;
    private static Action<bool, string, int> _onV4VCResult;
    private static Action<bool, string> _onAdAvailabilityChange;

    private string _appId = "YOUR_ADCOLONY_APP_ID";
    private List<ADCVideoZone> _zones = new List<ADCVideoZone>
    {
        new ADCVideoZone("YOUR_ADCOLONY_ZONE_ID", ADCVideoZoneType.Interstitial)
    };
    private bool _daNoiCallback = false;

    public static ADCAdManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ADCAdManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Nối callback của AdColony một lần, rồi cấu hình lại với các zone; mỗi zone có quảng cáo
    /// sẵn sàng sẽ báo qua OnAdAvailabilityChange.
    /// </summary>
    public void ConfigureADCPlugin()
    {
        if (!_daNoiCallback)
        {
            Ads.OnVideoStarted += () => _onVideoStarted?.Invoke();
            Ads.OnVideoFinished += shown => _onVideoFinished?.Invoke(shown);
            Ads.OnVideoFinishedWithInfo += ad => _onVideoFinishedWithInfo?.Invoke(ad);
            Ads.OnAdAvailabilityChange += (avail, zoneId) => _onAdAvailabilityChange?.Invoke(avail, zoneId);
            _daNoiCallback = true;
        }
        Ads.Configure(_appId, _zones.Select(z => z.zoneId).ToArray());
    }

    public static void AddOnVideoStartedMethod(Action method)
    {
        _onVideoStarted += method;
    }

    public static void AddOnVideoFinishedMethod(Action<bool> method)
    {
        _onVideoFinished += method;
    }

    public static void AddOnVideoFinishedWithInfoMethod(Action<AdColonyAd> method)
    {
        _onVideoFinishedWithInfo += method;
    }

    /// <summary>
    /// Chỉ zone V4VC trả kết quả này; game không có zone V4VC nào.
    /// </summary>
    public static void AddOnV4VCResultMethod(Action<bool, string, int> method)
    {
        _onV4VCResult += method;
    }

    public static void AddOnAdAvailabilityChangeMethod(Action<bool, string> method)
    {
        _onAdAvailabilityChange += method;
    }

    /// <summary>
    /// Phát video của zone; popup trước và sau chỉ dành cho zone V4VC.
    /// </summary>
    public static void ShowVideoAdByZoneId(string zoneId, bool showPopUpBefore, bool showPopUpAfter)
    {
        Ads.ShowVideoAd(zoneId);
    }
}
