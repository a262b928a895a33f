/*
 * Keeps a balance label in step with the stored "playerXu" value, filling it on enable and again
 * whenever the player-info event fires.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class UpdateLabelMakeMoney : MonoBehaviour
{
    public UnityEngine.UI.Text moneyLabel;
    private Parameters _parameter = new Parameters();

	void Awake () {
        GameEvents.ChangePlayerInfo += UpdateMoneyLabel;
    }
    private void OnEnable()
    {
        moneyLabel.text = ObscuredPrefs.GetLong("playerXu").ToString("N0",Const.CultureXu);
    }
    private void UpdateMoneyLabel()
    {
        // Skips the update when the label reference is unassigned or destroyed while the event
        // still fires.
        if(moneyLabel != null)
        {
            moneyLabel.text = ObscuredPrefs.GetLong("playerXu").ToString("N0", Const.CultureXu);
        }
    }
}
