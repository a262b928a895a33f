/*
 * Plays a video ad through the shared video manager, tagged with the MakeMoney type.
 */
using UnityEngine;

public class VideoPlatform : MonoBehaviour {

    public void PlayVideoAd()
    {
        Singleton<AdVideoManager>.Instance.PlayAdVideo(TypePromoteVideo.MakeMoney);
    }
}
