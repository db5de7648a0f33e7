using UnityEngine;

/// <summary>
/// The player's values kept in PlayerPrefs.
/// </summary>
public static class PlayerPrefsAdapter
{
    #region Fields
    private const string PLAYER_SKILL_KEY = "PlayerSkill";
    #endregion

    #region Properties
    public static float PlayerSkill
    {
        get { return PlayerPrefs.GetFloat(PLAYER_SKILL_KEY); }
        set { PlayerPrefs.SetFloat(PLAYER_SKILL_KEY, value); }
    }
    #endregion
}
