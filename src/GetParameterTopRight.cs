using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class GetParameterTopRight : MonoBehaviour
{
    public Text bet;
    public Text level;

    /// <summary>
    /// Redraws the bet and level whenever player info changes or a game starts.
    /// </summary>
    void OnEnable()
    {
        GameEvents.ChangePlayerInfo += UpdateText;
        GameEvents.BatDauHandler += e => UpdateText();
    }

    void UpdateText()
    {
        bet.text = "Mức cược: " + Util.MoneyToString(ObscuredPrefs.GetLong("moneyBet"));
        level.text = "Cấp độ: " + LevelManager.MoneyToLevelName();
    }

}
