/*
 * Public actions that add money through the game manager or reset saved preferences.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NotFinalVersionAddMoney : MonoBehaviour {
    public void AddMoney(int count)
    {
        GameCore.GameManager.Instance.AddMoney(count);
    }

    public void ClearPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
        // Reloads the current scene by its build index after the preferences are deleted.
        SceneManager.LoadScene(Application.loadedLevel);
    }

    void Update()
    {
    }
}
