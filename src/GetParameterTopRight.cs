using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class GetParameterTopRight : MonoBehaviour
{
    public Text bet;
    public Text level;

    /// <summary>
    /// Redraws the bet and level whenever player info changes or a game starts, once per
    /// component however often it is enabled, until it is destroyed.
    /// </summary>
    void OnEnable()
    {
        GameEvents.ChangePlayerInfo -= UpdateText;
        GameEvents.ChangePlayerInfo += UpdateText;
        GameEvents.BatDauHandler -= UpdateText;
        GameEvents.BatDauHandler += UpdateText;
    }

    void OnDestroy()
    {
        GameEvents.ChangePlayerInfo -= UpdateText;
        GameEvents.BatDauHandler -= UpdateText;
    }

    void UpdateText(BatDauEventArgs e)
    {
        UpdateText();
    }

    void UpdateText()
    {
        bet.text = "Mức cược: " + Util.MoneyToString(ObscuredPrefs.GetLong("moneyBet"));
        level.text = "Cấp độ: " + LevelManager.MoneyToLevelName();
    }

}
