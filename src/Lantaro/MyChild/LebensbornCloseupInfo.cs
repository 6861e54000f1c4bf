/*
 * Shows a document item's body text in a TextMeshPro label and switches the label to right-to-left
 * whenever the current language is Arabic. The text comes from DialogueService each time
 * UpdatedDocumentItem is called, and the direction is rechecked both then and on every
 * language-change event from LocalisationService.
 */
using System;
using PRIBEVAN;
using Lantaro.MyChild.Model;
using TMPro;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class LebensbornCloseupInfo : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _bodyTextUI;
        private void Start()
        {
            // Removing the listener before adding it leaves a single subscription even if Start
            // runs again, so each language change calls OnLanguageChanged once.
            LocalisationService.Instance.OnLanguageUpdated.RemoveListener(OnLanguageChanged);
            LocalisationService.Instance.OnLanguageUpdated.AddListener(OnLanguageChanged);
        }

        private void OnLanguageChanged()
        {
            CheckArabicLanguage();
        }

        private void CheckArabicLanguage()
        {
            if (LocalisationService.GetLanguage().Equals("Arabic", StringComparison.OrdinalIgnoreCase))
            {
                _bodyTextUI.isRightToLeftText = true;
                return;
            }

            _bodyTextUI.isRightToLeftText = false;
        }

        public void UpdatedDocumentItem(GameItem item)
        {
            DocumentItem documentItem = item as DocumentItem;

            if (documentItem == null)
            {
                Log.Error("GameItem", "Did not receive gameitem of type DocumentItem, got " + item.Name + " of type " + item.ItemType + " instead");
                return;
            }
            // The direction is checked here as well because Start only subscribes to later changes
            // and never checks the language that is already active.
            CheckArabicLanguage();
            _bodyTextUI.text = DialogueService.Instance.GetGameData(documentItem.Body, documentItem.ItemNiceNameLocalisationKey);
        }
    }
}
