using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Làm mờ màn hình bằng TemporaryGameVars.screenFaderPrefab nếu có, rồi chuyển sang scene kế
/// tiếp hoặc trước đó theo build index, hoặc thoát game.
/// </summary>
public class ScreenFaderSingleton : Singleton<ScreenFaderSingleton>
{
    public float thoiGianMo = 1f;
    public float thoiGianMoNhanh = 0.5f;

    public void FadeAndLoadNextLevel()
    {
        StartCoroutine(FadeRoi(thoiGianMo, () => SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1)));
    }

    public void FadeAndLoadNextLevelFaster()
    {
        StartCoroutine(FadeRoi(thoiGianMoNhanh, () => SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1)));
    }

    public void FadeAndLoadPreviousLevel()
    {
        StartCoroutine(FadeRoi(thoiGianMo, () => SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1)));
    }

    public void FadeAndQuitApplication()
    {
        StartCoroutine(FadeRoi(thoiGianMo, Application.Quit));
    }

    /// <summary>
    /// Tấm mờ giữ lại qua lần chuyển scene để mờ dần ở scene mới.
    /// </summary>
    private IEnumerator FadeRoi(float thoiGian, Action hanhDong)
    {
        if (TemporaryGameVars.screenFaderPrefab != null)
        {
            DontDestroyOnLoad(Instantiate(TemporaryGameVars.screenFaderPrefab));
            yield return new WaitForSeconds(thoiGian);
        }
        hanhDong();
    }
}
