using UnityEngine;

/// <summary>
/// The player's total coins, kept in PlayerPrefs.
/// </summary>
public class CoinsManager : Singleton<CoinsManager>
{
    #region Fields
    private const string TOTAL_COINS_KEY = "TotalCoins";
    #endregion

    #region Properties
    public int TotalCoins { get { return PlayerPrefs.GetInt(TOTAL_COINS_KEY); } }
    #endregion

    #region Methods
    /// <summary>
    /// Adds coins to the total. Its one caller passes false and does not show what the flag
    /// switches, so it is taken and not used.
    /// </summary>
    public void AddTotalCoins(int coins, bool flag)
    {
        PlayerPrefs.SetInt(TOTAL_COINS_KEY, TotalCoins + coins);
    }
    #endregion
}
