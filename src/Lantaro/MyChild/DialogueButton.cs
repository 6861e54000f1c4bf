/*
 * Button that appears when a dialogue starts and disappears when it completes, toggling the
 * dialogue panel when pressed. It registers with the dialogue service either at start, when
 * services have already finished, or later on game load.
 */
using Lantaro.MyChild;

using UnityEngine;

namespace Lantaro.MyChild
{
	public class DialogueButton : PRIBEVAN.AbstractButton
	{
		[SerializeField]
		DialoguePanel _dialoguePanel = null;

		protected override void OnStart()
		{
			PRIBEVAN.Log.ErrorIf("UI", _panel == null, "Options button did not specify a panel for the button");
			PRIBEVAN.Log.ErrorIf("UI", _dialoguePanel == null, "Options button did not specify the dialogue panel");
	        // If services finished before this button started, OnGameLoaded may not come, so
	        // registration happens here.
	        if (Singleton<PRIBEVAN.ServiceManager>.Instance.FinishedPulse)
	        {
	            OnGameLoadedInternal();
	        }
	    }
		
		void OnGameLoadedInternal()
		{
	        PRIBEVAN.DialogueService.Instance.RegisterForStart(OnDialogueAvailable);
	        PRIBEVAN.DialogueService.Instance.RegisterForComplete(OnDialogueCompleted);
		}

		protected override void OnReset()
		{
	        // A panel left unassigned in the inspector is looked up in the scene on reset.
	        if(_dialoguePanel == null)
	        {
	            _dialoguePanel = FindObjectOfType<DialoguePanel>();
	        }

		}

		protected override void OnGameLoaded()
		{
	        OnGameLoadedInternal();
	    }

		void OnDialogueAvailable()
		{
			_panel.Enable();
		}

		void OnDialogueCompleted(string dialogue)
		{
			PRIBEVAN.Log.Error("UI", "Dialogue button disabling self, because dialogue had completed");
			_panel.Disable();
		}

	    public override void Run()
		{
	        // Activates the button's object first so it is active in the hierarchy before the
	        // panel toggles.
	        if (!gameObject.activeInHierarchy)
	        {
	            gameObject.SetActive(true);
	        }

	        _dialoguePanel.ToggleEnabled();
		}
	}
}
