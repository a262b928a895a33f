/*
 * Reports game events to Unity Analytics through static calls. One method packs eight round values
 * into a custom event, one sends a custom event with no parameters, and one records a money amount
 * as a VND transaction.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public static class AnalyticManager
{
    public static void TongKetVanBai(long xuNhanDuoc, float time, int soLanBamTuDong, bool thangGame, bool hienThiVideo, bool xemVideo, bool boQuaLily, bool hienThiTrungGian)
    {
        string name = "tongKetVanBai";
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("xuNhanDuoc", xuNhanDuoc);
        parameters.Add("time", time);
        parameters.Add("soLanBamTuDong", soLanBamTuDong);
        // The value of thangGame is sent under the key "winGame", while the other parameters keep
        // their own names as keys.
        parameters.Add("winGame", thangGame);
        parameters.Add("hienThiVideo", hienThiVideo);
        parameters.Add("xemVideo", xemVideo);
        parameters.Add("boQuaLily", boQuaLily);
        parameters.Add("hienThiTrungGian", hienThiTrungGian);
        Analytics.CustomEvent(name, parameters);
    }

    public static void HetXu()
    {
        Analytics.CustomEvent("hetXu");
    }

    public static void NapTien(decimal soTienVND)
    {
        // The product id is "napThe", the currency is "VND", and no receipt or signature is
        // passed.
        Analytics.Transaction("napThe", soTienVND, "VND",null,null);
    }
}
