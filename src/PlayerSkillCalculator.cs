/*
 * After each session summary, blends the saved player skill with the session's distance and saves
 * the result; the handler is added in Start and removed in OnDestroy.
 */
using UnityEngine;

public class PlayerSkillCalculator : MonoBehaviour {
 
	[Range(0f,1f)]
	[SerializeField]
	private float playerSkillRatio;

	[SerializeField]
	[Range(0f,1f)]
	private float sessionDistanceRatio;

	[SerializeField]
	private int maxSessionDistance = 20;

	// Use this for initialization
	void Start () {
		GameManager.OnSessionSummary += recalculatePlayerSkill;
	}

	void OnDestroy () {
		GameManager.OnSessionSummary -= recalculatePlayerSkill;
	}
	
	public void recalculatePlayerSkill(){

		int sessionDistance = Singleton<SessionInfo>.Instance.SessionDistance;
		sessionDistance = Mathf.Clamp(sessionDistance,0, maxSessionDistance);

		// A distance of 10 with a maximum of 20 gives 0.5.
		float percentageSessionDistance = (float)sessionDistance / maxSessionDistance;
		float playerSkill = PlayerPrefsAdapter.PlayerSkill;

		playerSkill = playerSkillRatio * playerSkill + percentageSessionDistance * sessionDistanceRatio;
		// The two ratios need not sum to 1, so the result is clamped back to 0..1.
		playerSkill = Mathf.Clamp(playerSkill,0f,1f);

		PlayerPrefsAdapter.PlayerSkill = playerSkill;

	}

}
