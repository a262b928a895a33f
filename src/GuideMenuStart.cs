/*
 * Maps each start-menu walkthrough step to its touch target after the base advance. State 1
 * enables target 0, state 2 allows tapping next, and states 3 and 4 only show hands 1 and 2.
 * States 5 to 12 enable target state - 1; for example, state 7 unlocks listTouch[6].
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideMenuStart : GuideGame
{
    public override void NextState()
    {
        base.NextState();
        switch (state)
        {
            case 1:
                EnableCollider(0);
                EnableHand(0);
                break;
            case 2:
                flagTouchNext = true;
                break;
            case 3:
            case 4:
                EnableHand(state - 2);
                break;
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
                EnableCollider(state - 1);
                EnableHand(state - 1);
                break;
        }
        if (lilyState == LilyState.GUIDE)
        {
            objGuide.SetActive(true);
        }
    }

    public void NextSelectPopup()
    {
        if (flagSelectPopup)
        {
            NextState();
        }
        // The flag is cleared whether or not the step advanced, so each SetTrueFlag allows at most
        // one step.
        flagSelectPopup = false;
    }

    public void SetTrueFlag()
    {
        flagSelectPopup = true;
    }

    public void OnOffPlayPopup()
    {
        switch (lilyState)
        {
            case LilyState.GUIDE:
                objGuide.SetActive(true);
                NextState();
                break;
            case LilyState.CHAT:
                objGuide.SetActive(false);
                break;
        }
    }
}
