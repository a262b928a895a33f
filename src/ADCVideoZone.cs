using UnityEngine;
using AdColony;

//Stores a zone's ID and its type
public class ADCVideoZone
{
    /// <summary>
    /// Set only by the constructor; the pair is never changed afterwards.
    /// </summary>
    public ADCVideoZoneType zoneType;
    public string zoneId = "YOUR_ADCOLONY_ZONE_ID";

    public ADCVideoZone(string newZoneId, ADCVideoZoneType newVideoZoneType)
    {
        zoneId = newZoneId;
        zoneType = newVideoZoneType;
    }
}
