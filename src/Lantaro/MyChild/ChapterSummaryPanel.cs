/*
 * Drives the end-of-chapter summary screen. Once the game is loaded it hides its sub-panels and
 * copies remote-settings percentages onto every game stat. RunChapterEndSequence then shows player
 * statistics, runs the feedback step and disables the panel, in that order.
 * DisplayPlayerStatistics fills each choice row with a percentage and a slider position from the
 * chapter's choices and stat rules. It then waits on the shared _hasInput flag until the stats
 * button is pressed, sends analytics and school statistics, and resets the rows.
 * EnableUserFeedbackForm and PopulateChapterQuestions fill the free-text and question panels,
 * whose button listeners send the answers as analytics events.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using PRIBEVAN;
using RTLTMPro;

using TMPro;

using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    public class ChapterSummaryPanel : AbstractNamedPanel
    {
        /* --- Statics --- */
        public const string QuestionPrefabPath = "UI/Question";
        public const string FeedbackPanelPrefabPath = "UI/FeedbackPanel";
        public const string FeedbackTextInputPrefabPath = "UI/FeedbackTextInput";
        public const string ChoiceUIPrefab = "";
        /// <summary>
        /// Caps how many chapter questions PopulateChapterQuestions will process; a larger count is
        /// logged and cut down to this value.
        /// </summary>
        public const int MaxQuestions = 6;


        /* --- Protected --- */
        [Header("Chapter")]
        [SerializeField]
        string _chapterName;
        [SerializeField]
        int _chapter;

        [Header("Chapter")]
        [SerializeField]
        TextMeshProUGUI _chapterTitle;
        /// <summary>
        /// Unity maps data saved under the old field name "_feedback1" onto this field, so existing
        /// scenes keep their reference.
        /// </summary>
        [FormerlySerializedAs("_feedback1")]
        [SerializeField]
        FeedbackPanel _feedbackPanel;
        [SerializeField]
        StatisticsPanel _stats;
        [SerializeField]
        UserInputFeedbackPanel _userInputFeedbackPanel;
        /// <summary>
        /// Replaced at runtime by DisplayPlayerStatistics with every UserChoice under the stats
        /// grid, so values set in the inspector are overwritten on the first statistics run.
        /// </summary>
        [SerializeField]
        UserChoice[] _choices;
        /// <summary>
        /// Filled once from the feedback grid when empty; entry i is paired with chapter question
        /// i.
        /// </summary>
        [SerializeField]
        List<FeedbackQuestion> _questions = new List<FeedbackQuestion>();
        /// <summary>
        /// Shared scratch buffer for right-to-left reshaping; each use clears it afterwards so the
        /// next call starts empty.
        /// </summary>
        RTLTMPro.FastStringBuilder stringBuilder = new FastStringBuilder(2048);
        
        
        /// <summary>
        /// Set by button listeners and polled every frame by the waiting coroutines; each wait
        /// resets it to false once it ends, so the next wait blocks again.
        /// </summary>
        bool _hasInput;

        /* --- Methods --- */
        /* - Abstract Panel - */
        protected override void OnRegister()
        {
            base.OnRegister();
            // Registers the panel both by type and by name so either lookup can find it.
            Game.Register<ChapterSummaryPanel>(this);
            Game.RegisterByName<ChapterSummaryPanel>(this);

        }

        protected override void OnStart()
        {
            base.OnStart();
            // Removing before adding keeps the handler from being attached twice if OnStart runs
            // more than once.
            Singleton<LocalisationService>.Instance.OnLanguageUpdated.RemoveListener(OnLanguageChanged);
            Singleton<LocalisationService>.Instance.OnLanguageUpdated.AddListener(OnLanguageChanged);
            // If the service manager already reports FinishedPulse, the loaded-state setup runs
            // here immediately instead of waiting for OnGameLoaded.
            if (Singleton<ServiceManager>.Instance.FinishedPulse)
            {
                OnGameLoadedInternal();
                return;
            }
        }

        void OnLanguageChanged()
        {
            CheckArabicLanguage();
        }

        void CheckArabicLanguage()
        {
            // Case-insensitive match, so "arabic" or "ARABIC" also switch every choice question to
            // right-to-left; any other language switches them all back.
            if (LocalisationService.GetLanguage().Equals("Arabic", StringComparison.OrdinalIgnoreCase))
            {
                foreach (UserChoice item in _choices)
                {
                    item.Question.isRightToLeftText = true;
                }
            }
            else
            {
                foreach (UserChoice item in _choices)
                {
                    item.Question.isRightToLeftText = false;
                }
            }
        }

        void OnGameLoadedInternal()
        {

            _userInputFeedbackPanel.Disable();
            _feedbackPanel.Disable();
            _feedbackPanel.DisableChildren();
            _stats.Disable();
            _stats.DisableChildren();

            // Subscribing and then calling the handler once applies the current remote values now,
            // and again on every later remote update.
            RemoteSettings.Updated += HandleRemoteUpdate;

            HandleRemoteUpdate();

        }

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();
            OnGameLoadedInternal();

        }

        void HandleRemoteUpdate()
        {

            // For each GameStat key, RemotePercentage takes the remote float stored under the same
            // key and falls back to the local Percentage when that key is absent.
            foreach (string key in GameRules<MyChildRules>.Instance.GetKeys<Model.GameStat>())
            {

                var gameStat = GameRules<MyChildRules>.Get<Model.GameStat>(key, false);

                gameStat.RemotePercentage = RemoteSettings.GetFloat(key, gameStat.Percentage);

            }

        }

        /* - Methods - */
        public void Clear()
        {
            // Only hides the rows; slider values and texts are left as they were.
            for (int i = 0; i < _choices.Length; i++)
            {
                _choices[i].gameObject.SetActive(false);
            }
        }

        private string FixArabicLanguage(string text)
        {
            // FixRTL writes the reshaped text into the shared builder; the result is read out and
            // the builder cleared before returning.
            RTLSupport.FixRTL(text, stringBuilder, showTatweel: false, farsiSupport: true, addNbsp: true);
            text = stringBuilder.ToString();
            stringBuilder.Clear();
            return text;
        }

        /// <summary>
        /// Each yield return of a nested enumerator makes the coroutine wait until that step
        /// finishes, so statistics, then feedback, then Disable run strictly in sequence.
        /// </summary>
        public IEnumerator RunChapterEndSequence(Model.Chapter chapter, bool hasFeedback = false)
        {
            yield return DisplayPlayerStatistics(chapter);
            yield return DisplayFeedbackForm(chapter);
            Disable();
        }

        public IEnumerator DisplayPlayerStatistics(Model.Chapter chapter, bool hasFeedback = false)
        {
            if (_stats == null)
            {
                Log.Error("Chapter", "Stats is null", this);
                yield break;
            }

            if (_stats.GridObject == null)
            {
                Log.Error("Chapter", "Stats GridObject is null", this);
                yield break;
            }

            // Passing true includes inactive rows, which matters because hidden rows are switched
            // on below.
            _choices = _stats.GridObject.GetComponentsInChildren<UserChoice>(true);

            if (_choices.IsNullOrEmpty())
            {
                Log.Error("Chapter", "Stats has no choices", this);
                yield break;
            }

            CheckArabicLanguage();

            for (int choiceIndex = 0; choiceIndex < _choices.Length; choiceIndex++)
            {
                // Sanity check
                if (chapter.UserChoices.ExistsAt(choiceIndex))
                {
                    // Did the player make this choice?
                    bool didMakeChoice = GlobalProperties.Get<bool>(chapter.UserChoices[choiceIndex]);

                    // Set Choice.
                    _choices[choiceIndex].Slider.value = 0.5f;

                    // For when we re-enable the feedback
                    if (!hasFeedback)
                        _choices[choiceIndex].Slider.interactable = false;

                    // Get Rule for stat.
                    var ruleName = Model.GameStat.GetRuleName(chapter.Name, choiceIndex);

                    // Setup choice text.
                    var resultString = "x%";
                    // Example: with a stat of 72.46 and the choice not made, the value is 100 −
                    // 72.46 = 27.54. The text rounds to one decimal as "27.5", and the slider is
                    // 0.2754 rounded to two decimals, giving 0.28. Both results are clamped to
                    // their ranges.
                    var choiceText = string.Empty;

                    // We got a valid rule, and we found the rule
                    if (!string.IsNullOrEmpty(ruleName) && GameRules<MyChildRules>.Contains<Model.GameStat>(ruleName))
                    {

                        // Get stat.
                        float positiveStat = GameRules<MyChildRules>.Get<Model.GameStat>(ruleName).RemotePercentage;

                        // Setup value for window, invert for negative choices
                        float chapterChoiceValue = didMakeChoice ? positiveStat : 100 - positiveStat;

                        // Keep range 0-100
                        resultString = Mathf.Clamp((float)Math.Round(chapterChoiceValue, 1), 0, 100).ToString();

                        // Setup slider position
                        float chapterResultValue = Mathf.Clamp((float)Math.Round(chapterChoiceValue * 0.01f, 2), 0, 1);
                        _choices[choiceIndex].Slider.value = chapterResultValue;
                    }
                    else
                        Log.Error("GameStat", "Unable to use game stat for: " + chapter.Name + " choice: " + choiceIndex, this);

                    // Setup text based on choice result
                    var ruleResultText = string.Empty;

                    // The result text comes from the positive list when the player made the choice
                    // and from the negative list otherwise, both indexed by the same row.
                    if (didMakeChoice)
                    {
                        ruleResultText = Singleton<DialogueService>.Instance.GetGameData(chapter.PositiveUserChoices[choiceIndex], "ChapterRules_" + chapter.Name + "PositiveUserChoices_" + choiceIndex);
                    }
                    else
                    {
                        ruleResultText = Singleton<DialogueService>.Instance.GetGameData(chapter.NegativeUserChoices[choiceIndex], "ChapterRules_" + chapter.Name + "NegativeUserChoices_" + choiceIndex);
                    }

                    // Set format result for choice text
                    if (ruleResultText.Contains("{"))
                    {
                        // A "}0{" sequence is rewritten to "{0}" before formatting; the value is
                        // inserted with a percent sign, for example "27.5%". Any other unbalanced
                        // brace makes string.Format throw.
                        ruleResultText = ruleResultText.Replace("}0{", "{0}");
                        ruleResultText = string.Format(ruleResultText, resultString + "%");
                        _choices[choiceIndex].Question.text = ruleResultText;
                    }
                    else
                    {
                        _choices[choiceIndex].Question.text = ruleResultText;
                    }

                    // Enable choice gameObject.
                    _choices[choiceIndex].gameObject.SetActive(true);

                }
            }

            // Update the stats panel.
            float authorative = GlobalProperties.Get<float>("Authoritative"); // 0 - 50 -  100
            float open = GlobalProperties.Get<float>("Open"); // 0 - 50 - 100
            float hopeful = GlobalProperties.Get<float>("Hopeful"); // 0 - 50 -  100

            // Setup results for the stats window
            _stats.UpdateStats(hopeful, authorative, open);

            // The listener only sets the flag; the loop below polls it once per frame until the
            // button is clicked.
            _stats.Button.onClick.AddListener(() =>
            {
                _hasInput = true;
            });
            
            // Show stats window.
            SetEnabled(true);
            _stats.Enable();

            while (!_hasInput)
            {
                yield return null;
            }

            _hasInput = false;
            // RemoveAllListeners drops every listener on the stats button, not only the one added
            // above.
            _stats.Button.onClick.RemoveAllListeners();
            _stats.Disable();

            // Sends analytics with the panel's style values first, then submits the choice results
            // to the school service.
            DispatchChapterParentingStyle(chapter, _stats);
            DispatchUserChoices(chapter, _stats);

            // Reset the choices in case we want to show them later once we enable sliders.
            foreach (UserChoice choice in _choices)
            {
                choice.Slider.value = 0;
                choice.Question.text = string.Empty;
            }

        }

        /// <summary>
        /// Waits a single frame and finishes, so RunChapterEndSequence disables the panel one frame
        /// after the statistics close.
        /// </summary>
        public IEnumerator DisplayFeedbackForm(Model.Chapter chapter)
        {
            yield return null;
        }

        public IEnumerator EnableUserFeedbackForm(Model.Chapter chapter)
        {
            // Stores the chapter name that DispatchChapterFeedback and
            // DispatchChapterParentingStyle later use to name their events.
            _chapterName = chapter.Name;
            _chapter = chapter.Order;

            if (_chapterTitle != null)
            {
                // The title is looked up through the chapter rule's LocalisationKey, and only when
                // a title label is assigned.
                var localKey = GameRules<MyChildRules>.Get<Model.Chapter>(_chapterName).LocalisationKey;
                _chapterTitle.text = GameRules<MyChildRules>.GetLocalisedGameText<Model.Chapter>(localKey, _chapterName, nameof(Model.Chapter.Title));
            }

            // Show user input panel
            _userInputFeedbackPanel.Enable();
            // Clearing earlier listeners first ensures a click handles only the current chapter.
            _userInputFeedbackPanel.Button.onClick.RemoveAllListeners();
            // One click sends the text, clears and hides the panel, and releases the wait below.
            _userInputFeedbackPanel.Button.onClick.AddListener(() =>
            {
                DispatchChapterFeedback(chapter, _userInputFeedbackPanel);
                _userInputFeedbackPanel.Clear();
                _userInputFeedbackPanel.Disable();
                _hasInput = true;
            });

            while (!_hasInput)
            {
                yield return null;
            }

            _hasInput = false;
        }

        public void ProgressFeedbackPanel()
        {

        }

        public void PopulateChapterQuestions(Model.Chapter chapter)
        {
            _chapterName = chapter.Name;
            _chapter = chapter.Order;

            if (_chapterTitle != null)
            {
                var localKey = GameRules<MyChildRules>.Get<Model.Chapter>(_chapterName).LocalisationKey;
                _chapterTitle.text = GameRules<MyChildRules>.GetLocalisedGameText<Model.Chapter>(localKey, _chapterName, nameof(Model.Chapter.Title));
            }

            // The question rows are collected and activated only on the first call; later calls
            // reuse the cached list.
            if (_questions.IsEnumerableNullOrEmpty())
            {
                FeedbackQuestion[] questions = _feedbackPanel.GridObject.GetComponentsInChildren<FeedbackQuestion>(true);

                foreach (var q in questions)
                {
                    q.gameObject.SetActive(true);
                }

                _questions.AddRange(questions);
            }


            int userQuestionsCount = chapter.UserQuestions.Count;
            int maxAnwserRangeCount = chapter.UserQuestionsMaxAnswerRange.Count;

            // A mismatch is only logged. SetupFeedbackPanel indexes the question, max and min
            // lists by the same index, so each needs at least userQuestionsCount entries, or
            // indexing past the end throws.
            Log.ErrorIf("Chapter", userQuestionsCount != maxAnwserRangeCount, "Number of choices and text were out of synch. Expected: " + userQuestionsCount, this);

            if (userQuestionsCount > MaxQuestions)
            {
                Log.Error("Chapter", "Too many questions to display: " + userQuestionsCount, this);
                userQuestionsCount = MaxQuestions;

            }

            _feedbackPanel.Enable();

            // Only the first three questions are filled. Each pass rewires the button with the
            // same handler, which always reports the three answers starting at index 0. For
            // example, with five questions, rows 0–2 are set and 3–4 are left untouched.
            for (int i = 0; i < userQuestionsCount; i++)
            {
                if (i < 3)
                {
                    SetupFeedbackPanel(_feedbackPanel, _questions, chapter, i);
                    _feedbackPanel.Button.onClick.RemoveAllListeners();
                    _feedbackPanel.Button.onClick.AddListener(() =>
                    {
                        DispatchChapterAnalytics(chapter, _feedbackPanel, _questions, startingIndex: 0);
                        _feedbackPanel.DisableChildren();
                        _feedbackPanel.Disable();

                    });
                }
                else if (i >= MaxQuestions)
                {
                    Log.Error("Unexpected amount of questions: " + i, null);
                }
            }
        }


        #region Private

        /// <summary>
        /// Sets up the panel for each chapter question.
        /// This method assumes the panel already has a set of questions that just needs enabling.
        /// </summary>
        private FeedbackQuestion SetupFeedbackPanel(FeedbackPanel panel, List<FeedbackQuestion> questions, Model.Chapter chapter, int index)
        {
            // Expects the cached list to already hold a row at this index.
            var question = questions[index];

            var questionStr = chapter.UserQuestions[index];
            var maxStr = chapter.UserQuestionsMaxAnswerRange[index];
            var minStr = chapter.UserQuestionsMinAnswerRange[index];

            question.Question.text = questionStr;
            question.UpperBound.text = maxStr;
            question.LowerBound.text = minStr;

            return question;
        }

        /// <summary>
        /// Sets up the panel for each chapter question.
        /// This method does not assume there is already a set of questions and will add them.
        /// </summary>
        FeedbackQuestion SetupFeedbackPanel(FeedbackPanel panel, Model.Chapter chapter, int index)
        {
            // Creates a new question row from the prefab and parents it under the grid, rather
            // than reusing existing rows.
            var question = panel.GridObject.InstantiatePrefab(QuestionPrefabPath);
            question.transform.parent = panel.GridObject;

            FeedbackQuestion feedback = question.GetComponent<FeedbackQuestion>();

            var questionStr = chapter.UserQuestions[index];
            var maxStr = chapter.UserQuestionsMaxAnswerRange[index];
            var minStr = chapter.UserQuestionsMinAnswerRange[index];

            feedback.Question.text = questionStr;
            feedback.UpperBound.text = maxStr;
            feedback.LowerBound.text = minStr;

            return feedback;
        }

        /// <summary>
        /// Sends exactly three answers from startingIndex, so the list needs at least startingIndex
        /// + 3 entries. Each slider value is scaled by ten and rounded, for example 0.73 becomes 7.
        /// Question texts are the keys, so two identical texts make Dictionary.Add throw.
        /// </summary>
        void DispatchChapterAnalytics(Model.Chapter chaper, FeedbackPanel panel, List<FeedbackQuestion> answers, int startingIndex)
        {

            Dictionary<string, object> dictionary = new Dictionary<string, object>();

            dictionary.Add(answers[startingIndex].Question.text, Mathf.RoundToInt(answers[startingIndex].Slider.value * 10));
            dictionary.Add(answers[startingIndex + 1].Question.text, Mathf.RoundToInt(answers[startingIndex + 1].Slider.value * 10));
            dictionary.Add(answers[startingIndex + 2].Question.text, Mathf.RoundToInt(answers[startingIndex + 2].Slider.value * 10));

            Analytics.CustomEvent(chaper.Name + "End", dictionary);

        }


        /// <summary>
        /// Sends the input field's text under the key "Text", in an event named from _chapterName
        /// plus "FeedbackText".
        /// </summary>
        void DispatchChapterFeedback(Model.Chapter chapter, UserInputFeedbackPanel panel)
        {

            Dictionary<string, object> dictionary = new Dictionary<string, object>();

            dictionary.Add("Text", _userInputFeedbackPanel.InputField.text);

            Analytics.CustomEvent(_chapterName + "FeedbackText", dictionary);

        }

        /// <summary>
        /// Keys carry the chapter name, such as "Name.Supportive". The event name uses
        /// _chapterName, which holds the chapter from the last EnableUserFeedbackForm or
        /// PopulateChapterQuestions call.
        /// </summary>
        void DispatchChapterParentingStyle(Model.Chapter chapter, StatisticsPanel panel)
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();

            dictionary.Add(chapter.Name + ".Supportive", panel.SupportiveValue);
            dictionary.Add(chapter.Name + ".Protective", panel.ProtectiveValue);
            dictionary.Add(chapter.Name + ".Informative", panel.InformativeValue);

            Analytics.CustomEvent(_chapterName + "Stats", dictionary);
        }


        /// <summary>
        /// Reads the first three entries of UserChoices, so a chapter needs at least three, and
        /// they must be distinct because the collection initializer uses Add.
        /// </summary>
        void DispatchUserChoices(Model.Chapter chapter, StatisticsPanel panel)
        {

            // Bail out if running on iOS without credentials
            if (Singleton<Lantaro.MyChild.School.SchoolNetworkService>.Instance.IsRunningIOSWithoutCredentials)
                return;

            // Build a dictionary mapping the user choice text to whether the user affirmed the choice.
            Dictionary<string, bool> choices = new Dictionary<string, bool>
            {
                { chapter.UserChoices[0], GlobalProperties.Get<bool>(chapter.UserChoices[0]) },
                { chapter.UserChoices[1], GlobalProperties.Get<bool>(chapter.UserChoices[1]) },
                { chapter.UserChoices[2], GlobalProperties.Get<bool>(chapter.UserChoices[2]) }
            };

            // Any exception from submission is caught and written to the console, so the
            // statistics coroutine still finishes and resets the rows.
            try
            {
                // Submit the data.
                Singleton<Lantaro.MyChild.School.SchoolNetworkService>.Instance.SubmitStatistics(chapter.Order, choices);
            }
            catch(Exception exception)
            {
                Console.WriteLine("Error with submitting statisticts, excpection follows: " + exception);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// True while the canvas group's alpha is above zero, whatever the panel's enabled state
        /// is.
        /// </summary>
        public bool IsOpen => CanvasGroup.alpha > 0;

        #endregion
    }
}
