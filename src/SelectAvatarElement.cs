/*
 * Passes this element's game object to the avatar manager when selected.
 */
using UnityEngine;

public class SelectAvatarElement : MonoBehaviour {
    public void SelectAvatar()
    {
        SelectAvatarManager.Instance.SetAvatar(gameObject);
    }
}
