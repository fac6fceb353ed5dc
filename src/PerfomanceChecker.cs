/*
 * Provides a lazily created singleton that watches the frame rate and raises a saved performance
 * grade. Start detaches the object to the scene root, sets the target frame rate to 200, loads the
 * grade and applies it, then starts the check coroutine. Every 10 seconds the coroutine counts the
 * frames rendered; if that count is below 290, which is about 29 fps, it raises the grade, saves
 * it and applies it again.
 */
using UnityEngine;
using System.Collections;

public class PerfomanceChecker : MonoBehaviour
{
    private static PerfomanceChecker instance;
    public static PerfomanceChecker Instance
    {
        get
        {
            // Reuses a component already in the scene, or creates a new GameObject carrying one if
            // none exists.
            if(instance == null)
            {
                instance = FindObjectOfType<PerfomanceChecker>();
                if(instance == null)
                {
                    instance = new GameObject("PerfomanceChecker", typeof(PerfomanceChecker)).GetComponent<PerfomanceChecker>();
                }
            }
            return instance;
        }
    }

    public bool isLowFps;
    public bool isVeryLowFps;
    [SerializeField]
    private int perfomanceGrade;
    public static int PerfomanceGrade
    {
        get { return Instance.perfomanceGrade; }
    }
    void Start()
    {
        transform.parent = null;
        Application.targetFrameRate = 200;
        perfomanceGrade = PlayerPrefs.GetInt("PerfomanceGrade", 0);
        UpdatePerfomanceGrade();
        StartCoroutine(CheckPerfomanceGrade());
    }
    IEnumerator CheckPerfomanceGrade()
    {
        yield return new WaitForSeconds(3);
        float frames = Time.frameCount;
        // Starting 10000 frames back makes the first window's count far above 290, so the first
        // pass never lowers the grade.
        float lastFramesCount = Time.frameCount - 10000;
        while (true)
        {
            frames = Time.frameCount;
            if(frames - lastFramesCount < 290)
            {
                Debug.Log((frames - lastFramesCount).ToString() + " frames per 10 seconds");
                perfomanceGrade++;
                PlayerPrefs.SetInt("PerfomanceGrade", perfomanceGrade);
                UpdatePerfomanceGrade();
                yield return new WaitForSeconds(3);
            }
            lastFramesCount = Time.frameCount;
            yield return new WaitForSeconds(10);
        }
    }
    /// <summary>
    /// Applies each grade from 0 up to the current one in order, so the highest matching case wins:
    /// grade 0 gives a physics step of 0.02 s and any grade of 1 or more gives 0.03 s.
    /// </summary>
    void UpdatePerfomanceGrade()
    {
        for (int i = 0; i <= perfomanceGrade; i++)
        {
            switch (i)
            {
                case 0:
                    Time.fixedDeltaTime = 0.02f;
                    break;
                case 1:
                    Time.fixedDeltaTime = 0.03f;
                    break;
                default:
                    break;
            }
        }
    }
}
