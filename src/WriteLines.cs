/*
 * Reveals a localised document response one line at a time in a TextMeshPro field and raises
 * FinishedWriting once every line is visible. UpdateGameItem must supply a DocumentItem before
 * SetupLines runs. SetupLines sets the text and hides all lines, and each WriteLine call then
 * shows one more.
 */
using System;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.Events;
using PRIBEVAN;
using TMPro;

public class WriteLines : ManagedBehaviour {
    public TextMeshProUGUI TextField;
    private TMP_Text _baseTextComponent;
    private bool _hasFinished;
    public UnityEvent FinishedWriting;
    private DocumentItem _documentItem = null;

    protected override void OnAwake() {
        base.OnAwake();
        _baseTextComponent = TextField.GetComponent<TMP_Text>();
        // Removing the listener before adding it keeps a single registration if OnAwake runs
        // again.
        LocalisationService.Instance.OnLanguageUpdated.RemoveListener(LanguageUpdated);
        LocalisationService.Instance.OnLanguageUpdated.AddListener(LanguageUpdated);
    }
    private void LanguageUpdated() {
        CheckArabicLanguage();
    }
    /// <summary>
    /// Only Arabic switches the field to right-to-left, and the comparison ignores case.
    /// </summary>
    private void CheckArabicLanguage() {
        if (LocalisationService.GetLanguage().Equals("Arabic", StringComparison.InvariantCultureIgnoreCase)) {
            TextField.isRightToLeftText = true;
        } else {
            TextField.isRightToLeftText = false;
        }
    }

    public void UpdateGameItem(GameItem item) {
        _documentItem = item as DocumentItem;
    }
    public void SetupLines() {
        if(_documentItem == null) {
            Log.Error("Workroom", "Unable to create writable script due to no DocumentItem being set");
            return;
        }
        CheckArabicLanguage();
        _hasFinished = false;
        TextField.text = GameRules<MyChildRules>.GetLocalisedGameText<GameItem>(_documentItem.ResponseText, _documentItem.Name, "ResponseText");
        TextField.maxVisibleLines = 0;
    }
    public void WriteLine() {
        TextField.maxVisibleLines++;
        // With three laid-out lines, the third call raises maxVisibleLines to 3 and fires the
        // event, and later calls return early through _hasFinished.
        if (TextField.maxVisibleLines >= TextField.textInfo.lineCount) {
            if (_hasFinished) {
                return;
            }
            _hasFinished = true;
            FinishedWriting.Invoke();
        }
    }
    public void SendLetter() {
        _documentItem.UseMacros();
    }
}
