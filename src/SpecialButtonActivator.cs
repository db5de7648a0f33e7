using UnityEngine;

/// <summary>
/// Shows the first of its IsReadyAble children that is ready and hides the others.
/// </summary>
public class SpecialButtonActivator : MonoBehaviour
{
    #region Methods
    #region UnityMethods
    private void Update()
    {
        ActivateButton();
    }
    #endregion

    public void ActivateButton()
    {
        bool shown = false;
        foreach (IsReadyAble button in GetComponentsInChildren<IsReadyAble>(true))
        {
            bool show = !shown && button.IsReady();
            button.gameObject.SetActive(show);
            shown |= show;
        }
    }
    #endregion
}
