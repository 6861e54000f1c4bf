/*
 * Shows a close-up of the current DocumentItem. UpdateActiveGameitem stores the item, and
 * SpawnDocument then runs validation, prefab instantiation, content filling and button setup in
 * that order. Each step either returns false or, for the image, skips quietly, and SpawnDocument
 * stops at the first false after an error is logged under "Workroom". Only one instantiated
 * container is kept, and each new spawn destroys the previous one. UpdateActiveGameitem has to be
 * called before SpawnDocument, or validation fails.
 */
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using System;
using PRIBEVAN;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WorkroomCloseupSpawner : ManagedBehaviour
{
    GameObject _upcloseContainer;
    public GameObject CloseButton;

    DocumentItem _documentItem;
    public DocumentItem DocumentItem { get => _documentItem; }

    public GameObject ActionRespondButton;
    public TextMeshProUGUI ActionRespondButtonText;
    public GameObject ActionCloseButton;
    public TextMeshProUGUI ActionCloseButtonText;

    public bool ResponseDisabled;

	public void UpdateActiveGameitem(GameItem item) { 
		// The as cast gives null for any GameItem that is not a DocumentItem, and
		// HaveNecessaryResources then reports it.
		_documentItem = item as DocumentItem;
	}

	public void DespawnDocument() {
        DestroyCurrentUpCloseContainer();
	}

    private void DestroyCurrentUpCloseContainer() {
        if (_upcloseContainer != null) {
            Destroy(_upcloseContainer);
        }
    }

	public void SpawnDocument() {
		// The object is activated before any check, so it stays active even when a later step
		// fails and nothing is shown.
		gameObject.SetActive(true);

		if(!HaveNecessaryResources()) {
			return;
		}
		if(!TryInstantiatePrefab()) {
			return;
		}
		if(!TryAssignCloseUpInformation()) {
			return;
		}

        SetupButtonsTextAndState();
    }

	private bool HaveNecessaryResources()
	{
		if(_documentItem == null) {
			Log.Error("Workroom", "Unable to spawn closeup content since there is no DocumentItem to read from");
			return false;
		}
		if(_documentItem.UpclosePrefab == null) {
			Log.Error("Workroom", "Unable to spawn in prefab for upclose content, due to " + _documentItem.Name + " not having any prefab associated");
			return false;
		}
		return true;
	}

	private bool TryInstantiatePrefab()
	{
		var prefabPath = _documentItem.UpclosePrefab;

        DestroyCurrentUpCloseContainer();

		// With worldPositionStays set to false, the prefab keeps its local layout under the new
		// parent. The as cast gives null when the loaded asset is not a GameObject, which the next
		// check logs.
		_upcloseContainer = Instantiate(Resources.Load(prefabPath), RectTransform, false) as GameObject;
		if(_upcloseContainer == null) {
			Log.Error("Workroom", "Unable to instantiate prefab " + prefabPath);
			return false;
		}
		return true;
	}

	private bool TryAssignCloseUpInformation()
	{
		// Finds the first active WorkroomCloseupInfo on the container or any of its descendants.
		var closeupCanvasViewSettings = _upcloseContainer.GetComponentInChildren<WorkroomCloseupInfo>();
		if(closeupCanvasViewSettings == null) {
			Log.Error("Workroom", "Unable to set values to upclose content as there is no WorkroomCloseupInfo component in prefab");
			return false;
		}
		
		// Each slot is filled only when both the prefab field and the item data are present, so a
		// prefab may leave out any of the three. An image path that loads no sprite keeps the
		// prefab's own image.
		if(closeupCanvasViewSettings.BodyText != null && !string.IsNullOrEmpty(_documentItem.Body)) {
            closeupCanvasViewSettings.BodyText.text = GameRules<MyChildRules>.GetLocalisedGameText<GameItem>(_documentItem.Body, _documentItem.Name, "Body");
            // This is the lower bound TextMeshPro uses when auto-sizing is enabled.
            closeupCanvasViewSettings.BodyText.fontSizeMin = 5;
            CheckArabicLanguage(closeupCanvasViewSettings.BodyText);
		}
		if(closeupCanvasViewSettings.TitleText != null && !string.IsNullOrEmpty(_documentItem.Title)) {
            closeupCanvasViewSettings.TitleText.text = GameRules<MyChildRules>.GetLocalisedGameText<GameItem>(_documentItem.Title, _documentItem.Name, "Title");
            CheckArabicLanguage(closeupCanvasViewSettings.TitleText);
        }
		if(closeupCanvasViewSettings.DisplayImage != null && !string.IsNullOrEmpty(_documentItem.UpcloseImageResource)) {
            var sprite = Resources.Load<Sprite>(_documentItem.UpcloseImageResource);
            if (sprite != null) {
                closeupCanvasViewSettings.DisplayImage.sprite = sprite;
            }
		}
		// Missing optional content is not a failure; only a missing WorkroomCloseupInfo component
		// stops the spawn.
		return true;
	}

    private void SetupButtonsTextAndState()
    {
        if (!string.IsNullOrEmpty(_documentItem.ActionButtonText)) 
        {
            // Both buttons get the same localised text. When ActionButtonText is empty, they keep
            // whatever labels they already had.
            ActionRespondButtonText.text = GameRules<MyChildRules>.GetLocalisedGameText<GameItem>(_documentItem.ActionButtonText, _documentItem.Name, "ActionButtonText");
            ActionCloseButtonText.text = GameRules<MyChildRules>.GetLocalisedGameText<GameItem>(_documentItem.ActionButtonText, _documentItem.Name, "ActionButtonText");
            CheckArabicLanguage(ActionCloseButtonText);
            CheckArabicLanguage(ActionRespondButtonText);
        }
		// The close button is forced on, while the respond button keeps whatever active state it
		// already had.
		if (ResponseDisabled) {
            ActionCloseButton.SetActive(true);
            return;
        }

		// Otherwise exactly one of the two buttons is shown, depending on CanRespondTo.
		ActionRespondButton.SetActive(_documentItem.CanRespondTo);
        ActionCloseButton.SetActive(!_documentItem.CanRespondTo);
    }

    private void CheckArabicLanguage(TextMeshProUGUI tmp)
    {
        // The language name is matched case-insensitively. Any other language resets the text to
        // left-to-right, so a reused text field does not keep an earlier right-to-left setting.
        if (LocalisationService.GetLanguage().Equals("Arabic", StringComparison.OrdinalIgnoreCase))
            tmp.isRightToLeftText = true;
        else
            tmp.isRightToLeftText = false;
    }
}
