/*
 * Opens a fixed external feedback page through Application.OpenURL when invoked.
 */
using UnityEngine;

public class PopupSetting : MonoBehaviour
{
    public void OpenFeedbackForm()
    {
        Application.OpenURL("https://feedback.example/form");
    }
}
