using UnityEngine;
using UnityEngine.SceneManagement;

public class NotFinalVersionAddMoney : MonoBehaviour {
    public void AddMoney(int count)
    {
        Game.GameManager.Instance.Reward(count);
    }

    public void ClearPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
        // Reload the scene so its objects restart without saved preferences.
        SceneManager.LoadScene(Application.loadedLevel);
    }

    void Update()
    {
    }
}
