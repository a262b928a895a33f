/// <summary>
/// Lists three video zone kinds; None is first, so it is the default value.
/// </summary>
public enum ADCVideoZoneType
{
    None, Interstitial, V4VC
}
