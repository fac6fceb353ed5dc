using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-game HUD: the mission texts, the eating progress bar and the full-screen fade overlay.
/// </summary>
public class UIController : MonoBehaviour
{
    private static UIController instance;
    public static UIController Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<UIController>();
            return instance;
        }
    }

    public Text missionTime;
    public Text missionText;
    [Tooltip("Filled image (fillAmount 0..1).")]
    public Image progressBar;
    public Image progressIcon;
    [Tooltip("Full-screen overlay image.")]
    public Image fadeImage;

    private Coroutine fadeCoroutine;

    public void SetProgress(string text)
    {
        missionText.text = text;
    }

    public void ClearMissionTexts()
    {
        missionText.text = string.Empty;
        missionTime.text = string.Empty;
    }

    /// <summary>
    /// Starts showing a new progress: the icon, and the bar at value (0..1).
    /// </summary>
    public void ResetProgressBar(Sprite icon, float value)
    {
        progressIcon.sprite = icon;
        progressBar.fillAmount = value;
    }

    /// <summary>
    /// Shows value out of max on the bar. inverse: the bar shows what is left (max - value)
    /// instead of what is done.
    /// </summary>
    public void ShowProgress(Sprite icon, float value, float max, bool inverse)
    {
        progressIcon.sprite = icon;
        float part = Mathf.Clamp01(value / max);
        progressBar.fillAmount = inverse ? 1 - part : part;
    }

    /// <summary>
    /// Fades the overlay from its current colour to color over the given seconds of game time.
    /// </summary>
    public void FadeTo(Color color, float seconds)
    {
        if (fadeCoroutine != null) StopCoroutine(fadeCoroutine);
        fadeCoroutine = StartCoroutine(Fade(color, seconds));
    }

    private IEnumerator Fade(Color color, float seconds)
    {
        Color start = fadeImage.color;
        for (float t = 0; t < seconds; t += Time.deltaTime)
        {
            fadeImage.color = Color.Lerp(start, color, t / seconds);
            yield return null;
        }
        fadeImage.color = color;
        fadeCoroutine = null;
    }
}
