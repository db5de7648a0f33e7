/// <summary>
/// What the current session has reached.
/// </summary>
public class SessionInfo : Singleton<SessionInfo>
{
    #region Properties
    public int SessionDistance { get; set; }
    #endregion
}
