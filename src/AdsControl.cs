/*
 * Keeps one AdsControl reachable through Instance, plus a real-time stamp, lastFreeModeAds, that
 * Update moves forward in free mode. Awake claims the static instance or disables a duplicate's
 * object. Start loads the saved win/lose count and caches the player's Health, which Update checks
 * every frame.
 */
using UnityEngine;

public class AdsControl : MonoBehaviour {
	private int countPauses;
	private int countUpgrades;
	private int countWinLose = 0;
	
	private static AdsControl _instance;
	public static AdsControl Instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType<AdsControl>();
				if(_instance == null) {
					_instance = new GameObject("AdsControl",typeof(AdsControl)).GetComponent<AdsControl>();
                }
			}
			return _instance;
		}
	}
	
	private static float lastAds;
	public static float lastFreeModeAds;
	
	private void Awake()
	{
		if(_instance == null)
			_instance = this;
		else if(_instance != this)
		{
			gameObject.SetActive(false);
		}
		lastFreeModeAds = Time.realtimeSinceStartup;
	}

	private Health playerHealth;

	private void Start()
	{
		countWinLose = PlayerPrefs.GetInt("countWinLose", 0);
		playerHealth = Player.Instance.GetAbility<Health>();
	}

	public void Update()
	{
		// Needs 150 real seconds since the last stamp and 10 since the player's last damage. For
		// example, a stamp at 100 and damage at 245 give no reset at 251 but one at 256.
		if (Application.loadedLevel != 0 && MissionManager.Instance != null && !MissionManager.Instance.missionMode
		    && lastFreeModeAds + 150 < Time.realtimeSinceStartup
		    && playerHealth.lastDamage + 10 < Time.realtimeSinceStartup )
		{
			lastFreeModeAds = Time.realtimeSinceStartup;
		}
	}
}
