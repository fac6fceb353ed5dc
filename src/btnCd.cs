/*
 * Cooldown overlay on a button's child image. SetTimer starts a cooldown of xTime times
 * CD_multiplier, and each LateUpdate disables the parent button while the cooldown runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class btnCd : MonoBehaviour
{
    public float timer;
    public float duration;
    public float startTimer;
    public float CD_multiplier = 1f;
    public int water;
    public int energy;
    Button button;

    void Start()
    {
        button = transform.parent.GetComponent<Button>();
    }

    void LateUpdate()
    {
        if (timer > Time.time)
        {
            GetComponent<Image>().enabled = true;
            button.interactable = false;
        }
        else
        {
            button.interactable = true;
        }

        // Remaining share of the cooldown: 1 second left of 4 gives 0.25.
        GetComponent<Image>().fillAmount = (timer - Time.time) / duration;
    }

    public void SetTimer(float xTime)
    {
        duration = xTime * CD_multiplier;
        startTimer = Time.time;
        timer = Time.time + duration;
    }
}
