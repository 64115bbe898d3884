/*
 * Builds one toggle row per known language from a template and ticks the current language. A click
 * sets Localization.language and saves the choice in PlayerPrefs. Each row's name holds its
 * language for the handler.
 */
using UnityEngine;

public class LanguageSelectBhv : MonoBehaviour {
	public UIGrid grid;
	public GameObject languageRow;

	void Start()
	{
		foreach (string language in Localization.knownLanguages)
		{
			GameObject row = NGUITools.AddChild(grid.gameObject, languageRow);
			row.name = language;
			row.GetComponent<UILabel>().text = language;
			row.GetComponent<UIToggle>().value = (language == Localization.language);
			row.SetActive(true);
			UIEventListener.Get(row).onClick = OnLanguagePressed;
		}
		grid.Reposition();
	}

	void OnLanguagePressed(GameObject row)
	{
		Localization.language = row.name;
		PlayerPrefs.SetString("selectedLanguage", row.name);
		PlayerPrefs.Save();
	}
}
