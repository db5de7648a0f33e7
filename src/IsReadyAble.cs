using UnityEngine;

/// <summary>
/// A button that SpecialButtonActivator shows while it is ready.
/// </summary>
public abstract class IsReadyAble : MonoBehaviour
{
    #region Methods
    public abstract bool IsReady();

    public abstract bool CouldBeShow();
    #endregion
}
