using UnityEngine;

/// <summary>
/// An avatar's body, with one Animator for each of its parts.
/// </summary>
public class AvatarBody : MonoBehaviour
{
    public Animator[] animatorArray;
}
