// Stand-in for the UI toolkit's localization (NGUI 2.x API), not the toolkit: languages are TextAssets
// of "key = value" lines; choosing one re-labels every UILocalize.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	public static Localization instance;
	public Object[] languages;
	string mLanguage;
	Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		if (mLanguage == null && languages != null && languages.Length > 0)
		{
			currentLanguage = languages[0].name;
		}
	}

	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			foreach (Object language in languages)
			{
				if (language.name == value)
				{
					mLanguage = value;
					mDictionary = Parse(language.ToString());
					foreach (UILocalize localize in FindObjectsOfType<UILocalize>())
					{
						localize.Localize();
					}
				}
			}
		}
	}

	static Dictionary<string, string> Parse(string text)
	{
		Dictionary<string, string> entries = new Dictionary<string, string>();
		foreach (string line in text.Split('\n'))
		{
			int split = line.IndexOf('=');
			if (split > 0)
			{
				entries[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim().Replace("\\n", "\n");
			}
		}
		return entries;
	}

	/// <summary>The text of the key in the current language, or the key itself where it has none.</summary>
	public string Get(string key)
	{
		string value;
		return mDictionary.TryGetValue(key, out value) ? value : key;
	}
}

public class UILocalize : MonoBehaviour
{
	public string key;

	void Start()
	{
		Localize();
	}

	public void SetKey(string key)
	{
		this.key = key;
		Localize();
	}

	public string GetVal()
	{
		return Localization.instance != null ? Localization.instance.Get(key) : key;
	}

	public void Localize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key))
		{
			label.text = GetVal();
		}
	}
}
