/*
 * Supplies a device id: the first call takes SystemInfo's identifier and stores it under the
 * "unique" key in ObscuredPrefs, and later calls read that stored value back.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class DeviceUniqueIdentifier
{
    private static string _id = string.Empty;
    public static string Id { get { if (_id == string.Empty)
            {
                return SinhId();
            } else
            {
                return _id;
            } } }


    static string SinhId()
    {
        string id = ObscuredPrefs.GetString("unique");
        // Empty means nothing saved yet; once saved, the stored id is returned instead of
        // SystemInfo's.
        if (id == string.Empty)
        {
            id = SystemInfo.deviceUniqueIdentifier;
            ObscuredPrefs.SetString("unique", SystemInfo.deviceUniqueIdentifier);
            ObscuredPrefs.Save();
        }

        return id;
    }
}
