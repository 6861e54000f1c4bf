/*
 * Connects Dialogue to the dialogue panel and the game properties. Dialogue yields ShowLine for
 * each shown line and ShowOptions for each choice, and reads variables through GetVar; "$" is
 * trimmed from each variable name before the GlobalProperties call. A press comes from Continue,
 * wired to the speech panel's button, or from DialogueService's dialogue input, and IsPressed
 * clears the Continue flag as it reads it, so one button press is used once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIBEVAN
{
    /// <summary>
    /// Shows the running dialogue on the dialogue panel and keeps its variables: "$Name" is the
    /// game property Name. A line is typed out and waits for the speech panel's button or the
    /// dialogue input; a choice waits for one of the option panel's buttons.
    /// </summary>
    public class DialogueImplementation : ManagedBehaviour
    {
        [SerializeField] private AbstractDialoguePanel _panel;

        /// <summary>
        /// Seconds per typed character; the faster one applies after a press during typing.
        /// </summary>
        private float _textDelayPerCharacter = 0.03f;
        private float _spedUpTextDelayPerCharacter = 0.015f;
        private bool _showAllTextInstantlyOnDialoguePress;
        private bool _continuePressed;
        private int _chosenOption = -1;

        public Dialogue Dialogue => GetComponent<Dialogue>();

        /// <summary>
        /// A found panel is cached; while none is found the search repeats on each access.
        /// </summary>
        private AbstractDialoguePanel Panel => _panel != null ? _panel : _panel = Game.Find<AbstractDialoguePanel>();

        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this);
        }

        public void SetTextDelaySettings(float textDelayPerCharacter, float spedUpTextDelayPerCharacter, bool showAllTextInstantlyOnDialoguePress)
        {
            _textDelayPerCharacter = textDelayPerCharacter;
            _spedUpTextDelayPerCharacter = spedUpTextDelayPerCharacter;
            _showAllTextInstantlyOnDialoguePress = showAllTextInstantlyOnDialoguePress;
        }

        public bool IsTutorialNotificationShowing()
        {
            var panel = Game.Find<NotificationPanel>();
            return panel != null && panel.HasActivateNotification;
        }

        public object GetVar(string name)
        {
            var propertyName = name.TrimStart('$');
            // An unknown property gives null.
            return GlobalProperties.Has(propertyName) ? GlobalProperties.Instance[propertyName].Value : null;
        }

        public void SetVar(string name, object value, Type type)
        {
            GlobalProperties.Set(name.TrimStart('$'), value);
        }

        public void AddToVar(string name, object value, Type type)
        {
            GlobalProperties.Add(name.TrimStart('$'), value);
        }

        public void SubtrackFromVar(string name, object value, Type type)
        {
            // Subtraction adds the value negated as a double, so it must convert to a number: 3 is
            // added as -3.
            GlobalProperties.Add(name.TrimStart('$'), -Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The speech panel's button calls this to go on.
        /// </summary>
        public void Continue()
        {
            _continuePressed = true;
        }

        public void SelectOption(int index)
        {
            _chosenOption = index;
        }

        internal void DialogueStarted()
        {
            if (Panel != null)
            {
                Panel.DialogueStarted();
            }
        }

        internal void DialogueCompleted(string dialogueName)
        {
            if (Panel != null)
            {
                Panel.DialogueCompleted(dialogueName);
            }
        }

        internal IEnumerator ShowLine(string text)
        {
            // Clears a press left from before, so it can't skip this line.
            _continuePressed = false;
            var panel = Panel;
            if (panel == null || panel.Text == null)
            {
                Log.InfoRelease(Log.LogVerbosity.Normal, "Dialogue", text);
            }
            else
            {
                panel.OptionlessChat();
                var button = panel.SpeechPanel != null ? panel.SpeechPanel.GetComponentInChildren<Button>() : null;
                if (button != null)
                {
                    // Removing first keeps a single Continue listener however many lines run.
                    button.onClick.RemoveListener(Continue);
                    button.onClick.AddListener(Continue);
                }

                // shown counts characters as a float, rising by deltaTime / delay each frame: at
                // 0.03 s per character and 60 frames per second, about 0.56 per frame. A delay of
                // 0 or less shows the whole text on the next pass.
                var delay = _textDelayPerCharacter;
                var shown = 0f;
                while (shown < text.Length)
                {
                    // A press while typing either shows all at once or switches to the faster
                    // delay; IsPressed has used it up, so going on takes another press.
                    if (IsPressed())
                    {
                        if (_showAllTextInstantlyOnDialoguePress)
                        {
                            break;
                        }
                        delay = _spedUpTextDelayPerCharacter;
                    }
                    // shown stays below the length here, so the cut is in range.
                    panel.Text.text = text.Substring(0, (int)shown);
                    shown = delay > 0 ? shown + Time.deltaTime / delay : text.Length;
                    yield return null;
                }
                panel.Text.text = text;
            }

            SetWaiting(panel, true);
            // Even without a panel the line waits, for the dialogue input or Continue.
            while (!IsPressed())
            {
                yield return null;
            }
            SetWaiting(panel, false);
        }

        internal IEnumerator ShowOptions(List<string> options, Action<int> onChosen)
        {
            // Resets so a selection from an earlier choice isn't taken.
            _chosenOption = -1;
            var buttons = new List<Button>();
            var panel = Panel;
            if (panel != null && panel.OptionsPanel != null)
            {
                panel.ChatOptions();
                // Inactive buttons are included, since buttons hidden for an earlier, shorter
                // choice must be found again.
                buttons.AddRange(panel.OptionsPanel.GetComponentsInChildren<Button>(true));
            }
            Log.ErrorIf("Dialogue", buttons.Count < options.Count, $"{Dialogue.Position}{options.Count} choices but {buttons.Count} option buttons");

            for (var i = 0; i < buttons.Count; i++)
            {
                // A copy of i for the closure, which would otherwise see i after the loop.
                var index = i;
                // Buttons beyond the options are hidden, and all listeners are replaced so each
                // button selects only its own index.
                buttons[i].gameObject.SetActive(i < options.Count);
                buttons[i].onClick.RemoveAllListeners();
                buttons[i].onClick.AddListener(() => SelectOption(index));
                var label = buttons[i].GetComponentInChildren<TMP_Text>(true);
                if (label != null && i < options.Count)
                {
                    label.text = options[i];
                }
            }

            // An index outside the options is ignored and the wait goes on.
            while (_chosenOption < 0 || _chosenOption >= options.Count)
            {
                yield return null;
            }
            onChosen(_chosenOption);
        }

        private bool IsPressed()
        {
            // Reading clears the Continue flag; the dialogue input is asked of DialogueService on
            // each call.
            var pressed = _continuePressed || DialogueService.Instance.IsDialogInputPressed();
            _continuePressed = false;
            return pressed;
        }

        private static void SetWaiting(AbstractDialoguePanel panel, bool waiting)
        {
            if (panel != null && panel.WaitingText != null)
            {
                panel.WaitingText.gameObject.SetActive(waiting);
            }
        }
    }
}
