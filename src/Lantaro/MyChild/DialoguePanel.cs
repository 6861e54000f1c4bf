/*
 * Dialogue panel that directs speech and option display to two separately assigned child panels.
 * It shows itself and the speech panel when a dialogue starts, shows or hides options depending on
 * whether the current chat has choices, and hides itself and the speech panel when the dialogue
 * ends. The speech panel can be swapped while running, which also rebinds the text component and
 * sets right-to-left text for Arabic.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Lantaro.MyChild
{
	public class DialoguePanel : PRIBEVAN.AbstractDialoguePanel
	{
		[SerializeField] PRIBEVAN.AbstractPanel _otherTextPanel = null;
	    /// <summary>
	    /// Keeps values saved under the old field name when scenes or prefabs are loaded.
	    /// </summary>
	    [FormerlySerializedAs("dialogueOptionsPanel")] [SerializeField] PRIBEVAN.AbstractPanel _otherOptionsPanel = null;
	    
	    public override PRIBEVAN.AbstractPanel SpeechPanel
	    {
	        get
	        {
	            return _otherTextPanel;
	        }
	    }

	    public override PRIBEVAN.AbstractPanel OptionsPanel
	    {
	        get
	        {
	            return _otherOptionsPanel;
	        }
	    }

	    public override void SetSpeechPanelEnableState(bool state, float afterTime = 0)
	    {
	        _otherTextPanel.SetEnabled(state, afterTime);
	    }

	    public override void SetOptionsPanelEnabledState(bool state, float afterTime = 0)
	    {
	        _otherOptionsPanel.SetEnabled(state, afterTime);
	    }

	    protected override void OnRegister()
		{
			base.OnRegister();

			PRIBEVAN.Game.Register(this);
		}

		protected override void OnDialogueStart()
		{
	        base.Enable();
			// The speech panel is checked for null here but the options panel is not, so the
			// options panel must be assigned.
			if (_otherTextPanel)
			{
				_otherTextPanel.Enable();
	        }
		}

		protected override void OnDialogueOptionlessChat()
		{
			_otherOptionsPanel.Disable();
	    }

		protected override void OnDialogueChatOptions()
		{
			_otherOptionsPanel.Enable();
	    }

		protected override void OnDialogueComplete(string dialogue)
		{
			Disable();
			if (_otherTextPanel)
			{
				_otherTextPanel.Disable();
			}
	    }
		
		/// <summary>
		/// Text and WaitingText come from the new panel's DialogueComponents when it has one;
		/// otherwise Text falls back to the first TextMeshPro text in its children.
		/// </summary>
		public override void ChangeSpeechPanel(PRIBEVAN.AbstractPanel newPanel, bool enable = true)
		{
	        if (enable)
	        {
	            newPanel.Enable();
	        }

	        _otherTextPanel = newPanel;
			DialogueComponents comp = newPanel.GetComponent<DialogueComponents>();
			if (comp != null)
			{
				Text = comp.Text;
				WaitingText = comp.WaitingText;
			}
			else
			{
				Text = newPanel.gameObject.GetComponentInChildren<TMPro.TextMeshProUGUI>();
			}

	        CheckArabicLanguage();
	    }

	    /// <summary>
	    /// Sets right-to-left on the current Text whenever the language is Arabic in any letter
	    /// case and clears it otherwise, so it must run after Text is reassigned.
	    /// </summary>
	    protected void CheckArabicLanguage()
	    {
	        if (PRIBEVAN.LocalisationService.GetLanguage().Equals("Arabic", System.StringComparison.OrdinalIgnoreCase))
	        {
	            Text.isRightToLeftText = true;
	        }
	        else
	        {
	            Text.isRightToLeftText = false;
	        }
	    }
	}
}
