using UnityEngine;

/// <summary>
/// What the player looks like.
/// </summary>
public class PlayerVisual : MonoBehaviour
{
    #region Fields
    [SerializeField]
    private AvatarBody avatarBody;
    #endregion

    #region Methods
    /// <summary>
    /// The current avatar body.
    /// </summary>
    public AvatarBody GetAvatarBody()
    {
        return avatarBody;
    }
    #endregion
}
