/*
 * Chooses background music by time of day. A lazily created single instance fills a static map
 * from period keys to track names. GetBackgroundAudioUrl turns the local hour into a period and
 * returns the Resources path of a random track for it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundBackground
{
    static SoundBackground _thisBackground;

    const string Url = "Sound/background";

    SoundBackground()
    {
        // The static Day map is already created by its initializer before this constructor fills
        // it.
        Day["morning"] = new List<string>() { "catchy-comedy-jazz"};
        Day["afternoon"] = new List<string>() { "grenadier-jazz" };
        Day["night"] = new List<string>() { "grenadier-jazz" };

    }
    public static SoundBackground GetBackground()
    {
        if (_thisBackground == null)
            _thisBackground = new SoundBackground();
        return _thisBackground;
    }

    static Dictionary<string, List<string>> Day = new Dictionary<string, List<string>>();

    /// <summary>
    /// Throws KeyNotFoundException for any key other than "morning", "afternoon" or "night".
    /// </summary>
    public string GetBackgroundAudioName(string day)
    {
        int length = Day[day].Count;
        // The integer upper bound is exclusive, so with one track the index is always 0.
        int num = UnityEngine.Random.Range(0, length);
        return Day[day][num];
    }

    public string GetBackgroundAudioUrl()
    {
        int hour;

        DateTime dt = System.DateTime.Now;
        hour = dt.Hour;
        string day = "morning";
        // Hours 0–11 map to morning, 12–16 to afternoon, and 17–23 to night, so 14 gives
        // afternoon.
        if (hour < 12)
            day = "morning";
        else if (hour < 17)
            day = "afternoon";
        else
            day = "night";
        int length = Day[day].Count;
        int num = UnityEngine.Random.Range(0, length);
        // For example, this returns "Sound/background/grenadier-jazz" at night.
        return Url + "/" + Day[day][num];
    }
}
