/*
 * Shows the results of two asynchronous loads on screen and hides a loading panel once both have
 * reported. OnEnable subscribes OnAdsLoad to PromoDataLoader and OnLoad to SheetReader, and
 * OnDisable removes both. Each handler appends a status line to charText and sets its own flag.
 * Whichever handler runs second sees the other flag already set and hides the panel. OnLoad
 * ignores notifications for other ids and reads the "characters" sheet of bookId into CharInfo
 * rows.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DatastoreExample : MonoBehaviour 
{

	[Serializable]
	public class CharInfo
	{
		public string name;
		public int age;
		public float health;
	}

	[SerializeField] GameObject loadingPanel;
	[SerializeField] Text charText;
	[SerializeField] string bookId;


	/// <summary>
	/// Set by the two handlers; the panel is hidden only once both are true, whatever order they
	/// arrive in.
	/// </summary>
	private bool adsLoaded = false;
	private bool balanceLoaded = false;

	void Awake()
	{
		charText.text = "Загрузка данных..\n";
	}


	void OnEnable()
	{
		loadingPanel.SetActive(true);
		PromoDataLoader.AddOnLoadListener(OnAdsLoad);
		SheetReader.AddOnLoadListener(OnLoad);
	}

	void OnDisable()
	{
		PromoDataLoader.RemoveOnLoadListener(OnAdsLoad);
		SheetReader.RemoveOnLoadListener(OnLoad);
	}

	void OnAdsLoad(bool ok)
	{
		charText.text += ok ? "Загружены данные по Crosspromo и Youtube\n" : "Не загружены данные по Crosspromo и Youtube\n";
		adsLoaded = true;
		if(balanceLoaded)
			loadingPanel.SetActive(false);
	}
		
	/// <summary>
	/// succsess only picks the status wording; the sheet is read either way, and a null result
	/// takes the no-data branch.
	/// </summary>
	void OnLoad(string id, bool succsess)
	{
		if(id == bookId)
		{
			var results = SheetReader.ReadSheet<DatastoreExample.CharInfo>(bookId, "characters");
			if(results != null)
			{
				charText.text += succsess ? "Облако доступно\nЗагружены данные из <b>облака</b>\n" 
					: "<color=red>Облако недоступно</color>\nЗагружены данные из <b>файла</b>\n";
				for(var i = 0; i < results.Length; i++)
					charText.text += i + " - " + results[i].name + " (" + results[i].age + ") <color=red>" + results[i].health+ "</color>\n";
			}
			else
			{
				charText.text += succsess ? "Облако доступно\nДанных нет\n" 
					: "<color=red>Облако недоступно</color>\nДанных в файле нет\n";

			}

			balanceLoaded = true;

			if(adsLoaded)
				loadingPanel.SetActive(false);
		}
	}

	public void Restart()
	{
		loadingPanel.SetActive(true);
		// Reloading scene 0 recreates this component, so Awake resets the text and both flags
		// start false again.
		UnityEngine.SceneManagement.SceneManager.LoadScene(0);
	}

	public void Reward()
	{
		charText.text = "Reward\n";
	}
}
