/*
 * Checks for the Escape key each frame and asks for confirmation. In a scene whose name contains
 * MenuStart it fades and quits; in one containing Play it fades back to the previous level.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class ExitGame : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            var scene = SceneManager.GetActiveScene();
            if (scene.name.Contains("MenuStart"))
            {
                NotiBoard.OpenNotiChoosen("Bạn thật sự muốn thoát?", () => { Singleton<ScreenFaderSingleton>.Instance.FadeAndQuitApplication(); }, null);
            }
            if (SceneManager.GetActiveScene().name.Contains("Play"))
            {
                NotiBoard.OpenNotiChoosen("Bạn muốn thoát ván bài?", () => { Singleton<ScreenFaderSingleton>.Instance.FadeAndLoadPreviousLevel(); }, null);
            }
        }
    }
}
