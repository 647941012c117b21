using UnityEngine;
using System.Xml.Serialization;

public class LocalizationInit : MonoBehaviour
{
    private void Start()
    {
        // Applies the saved language once when the object starts; other code can call the public
        // method again after the setting changes.
        UpdateLocalizationLanguage();
    }

    // Update is called once per frame
    private void Update()
    {

    }

    public void UpdateLocalizationLanguage()
    {
        if (Localization.instance != null)
        {
            // The stored language setting is used as an index into languages, so it must lie
            // within that list's bounds.
            Localization.instance.currentLanguage = Localization.instance.languages[GameDataControl.gameData.settingData.language].name;
        }
    }
}
