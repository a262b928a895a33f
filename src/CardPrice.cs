/*
 * Each time it is enabled, fills six labels with the coin amounts GetCardSalary returns for six
 * fixed card values, prefixed with "+" and formatted with group separators and no decimals.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class CardPrice : MonoBehaviour 
{
    public UnityEngine.UI.Text[] Prices;
    public UnityEngine.UI.Text[] Gia;
    private Parameters _parameter = new Parameters();

    void OnEnable()
    {
        // Prices needs at least six entries, ordered to match the card values from 10000 up to
        // 500000.
        Prices[0].text = "+" +_parameter.GetCardSalary(10000).ToString("N0", Const.CultureXu);
        Prices[1].text = "+" +_parameter.GetCardSalary(20000).ToString("N0", Const.CultureXu);
        Prices[2].text = "+" +_parameter.GetCardSalary(50000).ToString("N0", Const.CultureXu);
        Prices[3].text = "+" + _parameter.GetCardSalary(100000).ToString("N0",Const.CultureXu);
        Prices[4].text = "+" + _parameter.GetCardSalary(200000).ToString("N0",Const.CultureXu);
        Prices[5].text = "+" + _parameter.GetCardSalary(500000).ToString("N0",Const.CultureXu);
    }
}
