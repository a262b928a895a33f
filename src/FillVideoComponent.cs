/*
 * Passes a shared speed to the attached Animator each time the object is enabled, and flags the
 * Animator once the appear phase ends.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class FillVideoComponent : MonoBehaviour {
    /// <summary>
    /// Static, so each instance reads whatever value was set last; VideoPromoteManager writes it
    /// just before it instantiates an offer.
    /// </summary>
    public static float _speedFill = 1.0f;
    private Animator animator;


    /// <summary>
    /// Reading always gives false; assigning true calls FinishAppear, and assigning false does
    /// nothing.
    /// </summary>
    public bool finishAppear
    {
        get { return false; }
        set { if (value) FinishAppear(); }
    }
    void OnEnable()
    {
        animator = GetComponent<Animator>();
        animator.SetFloat("speedFill", _speedFill);
        
    }

    public void FinishAppear()
    {
        animator.SetBool("doneAppear", true);
    }
	
}
