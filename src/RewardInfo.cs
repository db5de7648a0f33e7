using UnityEngine;

/// <summary>
/// Scene object that GiftForWachingAd looks up; the scripts call no member of it.
/// </summary>
public class RewardInfo : MonoBehaviour
{
}
