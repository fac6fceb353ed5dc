/*
 * Holds the sound and music volume sliders and values plus a control sensitivity. It exposes one
 * instance through a lazy Instance property. LoadPlayerPrefs reads both saved volumes and pushes
 * them into the sliders.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour 
{
	static SettingsManager instance;
	
	[Header("GUI")]

	public Slider soundSlider;
	public Slider musicSlider;

	[Header("Sounds")]
	
	public AudioSource[] soundEffects; 
	public float soundVolume = 1.0f;


	public AudioSource music;        
	public float musicVolume = 1.0f;
	
	[Header("Controls")]

	[Range(0, 1)]
	public float sensitivity = .5f;

	public static SettingsManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<SettingsManager>();
				if (instance == null) {
					// If the scene has no SettingsManager, a new GameObject carrying one is
					// created, so Instance is never null.
					instance = new GameObject("SettingsManager", typeof(SettingsManager)).GetComponent<SettingsManager>();
				}
			}
			return instance;
		}
	}

	void Awake(){
	}

	// Загрузка настроек из сохранения
	private void LoadPlayerPrefs()
	{
		// Each volume defaults to 1 when unsaved, and both sliders must be assigned.
		soundVolume = PlayerPrefs.GetFloat("soundVolume", 1.0f);
		musicVolume =  PlayerPrefs.GetFloat("musicVolume", 1.0f);

		soundSlider.value = soundVolume;
		musicSlider.value = musicVolume;
  }
}
