/*
 * Runs a table-creation popup. On enable it fills the level and bet labels, restores the
 * player-count slider from saved prefs, and then writes both slider choices back. Each Update
 * method reads its slider, refreshes its label and saves the value at once. The static IsActive
 * flag is true only while the popup is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupTaoBan : MonoBehaviour
{
    public Text CapDoText;
    public Text MucCuocText;
    public Text SoNguoiChoiText;

    public Slider SliderMucCuoc;
    public Slider SliderSoNguoiChoi;

    public static bool IsActive = false;

    private void OnEnable()
    {
        CapDoText.text = LevelManager.MoneyToLevelName();
        MucCuocText.text = LevelManager.GetMoneyBet()[1].ToString("N0", Const.CultureXu);
        SliderMucCuoc.value = 1;
        SliderSoNguoiChoi.value = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("soNguoiChoi", 6);

        UpdateMucCuoc();
        UpdateSoNguoiChoi();
        IsActive = true;
    }
    public void UpdateMucCuoc()
    {
        // The slider value is used as an index into GetMoneyBet(), so the slider's range must stay
        // within that array's bounds; OnEnable starts it at index 1.
        int mucCuoc = (int)SliderMucCuoc.value;
        MucCuocText.text = LevelManager.GetMoneyBet()[mucCuoc].ToString("N0", Const.CultureXu);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetLong("moneyBet", LevelManager.GetMoneyBet()[mucCuoc]);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
    }

    public void UpdateSoNguoiChoi()
    {
        int soNguoiChoi = (int)SliderSoNguoiChoi.value;
        SoNguoiChoiText.text = soNguoiChoi.ToString();
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("soNguoiChoi", soNguoiChoi);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
    }

    private void OnDisable()
    {
        IsActive = false;
    }

}
