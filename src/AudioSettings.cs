/*
 * Keeps the sound and music levels and their on/off flags in PlayerPrefs in step with two sliders,
 * two toggle buttons and the music AudioSource. Awake fills in any missing keys, then loads the
 * sliders, the music volume and the button sprites. The toggle methods flip a channel's flag and
 * either stash or restore its level. SaveSoundValue writes slider changes back and derives both
 * flags from whether each slider sits at 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioSettings : MonoBehaviour
{
    public AudioSource musicSource;

    [Header("Button sound On/Off")]
    public Image imageSoundButton;
    public Sprite soundEnabled;
    public Sprite soundDisabled;
    public Slider soundSlider;

    [Header("Button music On/Off")]
    public Image imageMusicButton;
    public Sprite musicEnabled;
    public Sprite musicDisabled;
    public Slider musicSlider;

    /// <summary>
    /// SaveSoundValue does nothing until this is set at the end of Awake, so the slider values
    /// Awake assigns while loading are not written back.
    /// </summary>
    private bool inited;

    /// <summary>
    /// Switching off stores the current slider level before zeroing the slider, and switching on
    /// restores it: slider 0.8, off gives "sound" 0.8 and slider 0, and on again gives slider 0.8.
    /// </summary>
    public void btnSoundOnOff()
    {
        if (PlayerPrefs.GetInt("soundOnOff", 1) == 0)
        {
            PlayerPrefs.SetInt("soundOnOff", 1);
            imageSoundButton.sprite = soundEnabled;
            soundSlider.value = PlayerPrefs.GetFloat("sound");
            // A stored level of 0 would turn the channel on with its slider still at 0, so the
            // midpoint 0.5 is shown and stored instead.
            if (soundSlider.value == 0)
            {
                soundSlider.value = 0.5f;
                PlayerPrefs.SetFloat("sound", 0.5f);
            }
        }
        else
        {
            PlayerPrefs.SetInt("soundOnOff", 0);
            PlayerPrefs.SetFloat("sound", soundSlider.value);
            imageSoundButton.sprite = soundDisabled;
            soundSlider.value = 0;
        }
    }



    /// <summary>
    /// Works like btnSoundOnOff for music and ends by applying the resulting slider level to
    /// musicSource.
    /// </summary>
    public void btnMusicOnOff()
    {
        if (PlayerPrefs.GetInt("musicOnOff", 1) == 0)
        {
            PlayerPrefs.SetInt("musicOnOff", 1);
            imageMusicButton.sprite = musicEnabled;
            musicSlider.value = PlayerPrefs.GetFloat("music");
            if (musicSlider.value == 0)
            {
                musicSlider.value = 0.5f;
                PlayerPrefs.SetFloat("music", 0.5f);
            }
        }
        else
        {
            PlayerPrefs.SetInt("musicOnOff", 0);
            PlayerPrefs.SetFloat("music", musicSlider.value);
            imageMusicButton.sprite = musicDisabled;
            musicSlider.value = 0;
        }
        musicSource.volume = musicSlider.value;

    }

    /// <summary>
    /// Seeds each missing key before anything reads it, then shows 0 on any channel whose flag is
    /// off.
    /// </summary>
    void Awake()
    {
        if (!PlayerPrefs.HasKey("sound"))
            PlayerPrefs.SetInt("sound", 1);
        if (!PlayerPrefs.HasKey("music"))
            PlayerPrefs.SetInt("music", 1);

        if (!PlayerPrefs.HasKey("soundOnOff"))
            PlayerPrefs.SetInt("soundOnOff", 1);
        if (!PlayerPrefs.HasKey("musicOnOff"))
            PlayerPrefs.SetInt("musicOnOff", 1);

        musicSource.volume = PlayerPrefs.GetInt("musicOnOff", 1) == 1 ? PlayerPrefs.GetFloat("music", 1) : 0;
        musicSlider.value = musicSource.volume;
        soundSlider.value = PlayerPrefs.GetInt("soundOnOff", 1) == 1 ? PlayerPrefs.GetFloat("sound", 1) : 0;

        // The sprites follow the slider value rather than the flag, so a channel that is on with a
        // level of 0 also shows the disabled sprite.
        imageSoundButton.sprite = (soundSlider.value == 0) ? soundDisabled : soundEnabled;
        imageMusicButton.sprite = (musicSlider.value == 0) ? musicDisabled : musicEnabled;


        inited = true;
    }


    /// <summary>
    /// Example: dragging the music slider to 0 while music is on stores "music" as 0, because the
    /// old flag is still 1, and then clears the flag; a later btnMusicOnOff reads that 0 and falls
    /// back to 0.5.
    /// </summary>
    public void SaveSoundValue()
    {
        if (inited)
        {
            // A channel switched off keeps its stored level while its slider shows 0: the switch
            // zeroes the slider after clearing the flag, and either slider's change calls this.
            if (soundSlider.value != 0 || PlayerPrefs.GetInt("soundOnOff", 1) == 1)
                PlayerPrefs.SetFloat("sound", soundSlider.value);
            if (musicSlider.value != 0 || PlayerPrefs.GetInt("musicOnOff", 1) == 1)
                PlayerPrefs.SetFloat("music", musicSlider.value);
            musicSource.volume = musicSlider.value;

            imageSoundButton.sprite = (soundSlider.value == 0) ? soundDisabled : soundEnabled;
            imageMusicButton.sprite = (musicSlider.value == 0) ? musicDisabled : musicEnabled;

            // The flags are rewritten only after the level writes, because those writes test the
            // old flag value.
            PlayerPrefs.SetInt("musicOnOff", musicSlider.value == 0 ? 0 : 1);
            PlayerPrefs.SetInt("soundOnOff", soundSlider.value == 0 ? 0 : 1);
        }
    }
}
