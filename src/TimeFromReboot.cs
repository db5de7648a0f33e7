using UnityEngine;

/// <summary>
/// A wait on the clock since start-up; ready once it is over.
/// </summary>
public class TimeFromReboot : MonoBehaviour
{
    #region Fields
    [SerializeField]
    private float minWaitSeconds = 60;
    [SerializeField]
    private float maxWaitSeconds = 300;
    private float readyTime;
    #endregion

    #region Methods
    /// <summary>
    /// True before any wait was chosen.
    /// </summary>
    public bool IsReady()
    {
        return Time.realtimeSinceStartup >= readyTime;
    }

    /// <summary>
    /// A taken gift starts a new wait; otherwise the gift stays as it is.
    /// </summary>
    public void ChooseNewTime(bool giftTaken)
    {
        if (giftTaken)
            readyTime = Time.realtimeSinceStartup + Random.Range(minWaitSeconds, maxWaitSeconds);
    }
    #endregion
}
