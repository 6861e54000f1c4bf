/*
 * Sets the attached TextMeshPro label to right-to-left whenever the localisation service reports a
 * language change to Arabic, and back to left-to-right for any other language. A context-menu
 * action also runs the label's text through DialogueService.GetGameData and writes the result
 * back.
 */
using UnityEngine;
using TMPro;
using System;
using PRIBEVAN;

[RequireComponent(typeof(TextMeshProUGUI))]
public class TextMeshProGameData : MonoBehaviour {
    
    [ContextMenu("Replace game data in text")]
    public void ReplaceGameDataInText()
    {
        TextMeshProUGUI textContainer = GetComponent<TextMeshProUGUI>();
        if (textContainer == null)
        {
            return;
        }

        textContainer.text = Singleton<DialogueService>.Instance.GetGameData(textContainer.text);
    }

    private void Start()
    {
        // The handler runs only on later language changes; nothing here sets the text direction at
        // start.
        Singleton<LocalisationService>.Instance.OnLanguageUpdated.RemoveListener(OnLanguageChanged);
        Singleton<LocalisationService>.Instance.OnLanguageUpdated.AddListener(OnLanguageChanged);
    }

    private void OnLanguageChanged()
    {
        CheckArabicLanguage();
    }

    private void CheckArabicLanguage()
    {
        // The comparison ignores case, so "arabic" also switches the label to right-to-left.
        if (LocalisationService.GetLanguage().Equals("Arabic", StringComparison.OrdinalIgnoreCase) == true)
        {
            TextMeshProUGUI textContainer = GetComponent<TextMeshProUGUI>();
            if (textContainer == null)
            {
                return;
            }
            textContainer.isRightToLeftText = true;
        }
        else
        {
            TextMeshProUGUI textContainer = GetComponent<TextMeshProUGUI>();
            if (textContainer == null)
            {
                return;
            }
            textContainer.isRightToLeftText = false;
        }
    }
}
