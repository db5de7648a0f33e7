/*
 * Maps each PlayerAnim value to an Animator trigger name and fires that trigger on every animator
 * of the current avatar body.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerAnimator : MonoBehaviour
{
    public enum PlayerAnim {Happy, Scared, Excited, JumpRight, JumpLeft }

    public PlayerVisual playerVisual;
    private Dictionary<PlayerAnim,string> animDict= new Dictionary<PlayerAnim, string>();

    void Awake()
    {
        animDict.Add(PlayerAnim.Happy, "isHappy");
        animDict.Add(PlayerAnim.Scared, "isScared");
        animDict.Add(PlayerAnim.Excited, "isExcited");
        animDict.Add(PlayerAnim.JumpRight, "jumpRight");
        animDict.Add(PlayerAnim.JumpLeft, "jumpLeft");
    }

    public void SetTrigger(PlayerAnim anim )
    {       
        foreach (var animator in playerVisual.GetAvatarBody().animatorArray)
        {
            // animDict is filled in Awake, so calling SetTrigger earlier throws
            // KeyNotFoundException.
            animator.SetTrigger(animDict[anim]);
        }

    }
}
