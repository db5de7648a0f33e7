using System;
using UnityEngine;

/// <summary>
/// The state the game is in, and the end of a session.
/// </summary>
public class GameManager : MonoBehaviour
{
    public enum GameState { Game, VideoAd }

    #region Properties
    public static GameState CurrentState { get; set; }
    #endregion

    #region Events
    public static event Action OnSessionSummary;
    #endregion

    #region Methods
    /// <summary>
    /// Ends the session and hands its summary on.
    /// </summary>
    public static void EndSession()
    {
        if (OnSessionSummary != null)
            OnSessionSummary();
    }
    #endregion
}
