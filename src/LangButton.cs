/*
 * Shows the current language's sprite on this Image, once in Start and again on each
 * Languages.OnLangChange while enabled. Awake indexes lang_array by parsing each sprite's name as
 * a Language, so every non-null sprite must be named exactly like a member or Enum.Parse throws.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class LangButton : MonoBehaviour
{
	[Header("en fr ge pt ru sp")]
	public Sprite[] lang_array;
	Image img;

	Dictionary<Languages.Language, int> lang_icons;

	void Awake()
	{
		img = GetComponent<Image>();

		lang_icons = new Dictionary<Languages.Language, int>();

		for (int i = 0; i < lang_array.Length; i++)
		{
			if (lang_array[i] != null)
			{
				Languages.Language key = (Languages.Language)System.Enum.Parse(typeof(Languages.Language), lang_array[i].name);
				// A second sprite for the same language is logged and skipped, so the first one
				// keeps the key.
				if (!lang_icons.ContainsKey(key))
				{
					lang_icons.Add(key, i);
				}
				else
				{
					Debug.Log("Key duplicate " + key.ToString() + " icon name : " + lang_array[i].name);
				}
			}
		}
	}

	void OnEnable()
	{
		Languages.OnLangChange += SetSprite;
	}

	void OnDisable()
	{
		Languages.OnLangChange -= SetSprite;
	}

	void SetSprite(Languages.Language current_lang)
	{
		if (lang_icons.ContainsKey(current_lang))
		{
			img.sprite = lang_array[lang_icons[current_lang]];
		}
	}

	// Use this for initialization
	void Start()
	{
		Languages.Language l = Languages.GetLanguage();

		SetSprite(l);
	}
}
