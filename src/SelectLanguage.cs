/*
 * On each click, advances the saved language index, wrapping to 0 after the last of Localization's
 * languages, and switches the current language by that entry's name. Nothing happens without a
 * Localization instance.
 */
using UnityEngine;

public class SelectLanguage : MonoBehaviour
{	
	void Start ()
	{
	}
	
	void Update ()
	{
	}
	
	void OnClick()
	{
		if (Localization.instance != null)
		{
			GameDataControl.gameData.settingData.language++;
			if(GameDataControl.gameData.settingData.language>Localization.instance.languages.Length-1)
			{
				GameDataControl.gameData.settingData.language=0;
			}
			Localization.instance.currentLanguage = Localization.instance.languages[GameDataControl.gameData.settingData.language].name;
		}
	}
}
