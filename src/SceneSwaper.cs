using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSwaper : MonoBehaviour 
{
	int curScene;
	/*
		что бы начал с первой локации поставить в настройках Bulits 
		порядок первой локации на 0 , второй на 1 и тд
	*/
	void Awake()
	{
		curScene = SceneManager.GetActiveScene().buildIndex;
	}

	/// <summary>
	/// Loads the next build index, wrapping to scene 0 after the last one.
	/// </summary>
	public void NextScene(){
		if (curScene + 1 <= SceneManager.sceneCountInBuildSettings-1) {
			SceneManager.LoadScene (curScene + 1);
		}
		else
			SceneManager.LoadScene (0);

	}
}
