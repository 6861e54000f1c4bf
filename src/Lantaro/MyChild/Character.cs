/*
 * Runs a state machine over CharacterMode states and drives the Live2D model from the shared
 * "Mood" and "Motion" global properties. Once the service manager has loaded, Update adds frame
 * time to a counter. When the counter passes the period and expressions are allowed, Update grades
 * the current state's CausesMood by the mood matrix's emotional strength and writes the result to
 * "Mood". Handlers registered in OnGameLoaded react to those property changes. A mood change sets
 * a Live2D expression and restarts the counter, and a motion change plays an audio event and then
 * a Live2D motion.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Fabric;
using PRIBEVAN;
using Partner;
using Lantaro.MyChild.Model;
using SRDebugger.Services;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

namespace Lantaro.MyChild
{
    public class Character : SimpleHSM<CharacterMode>, ICharacter, IBodyMessage
    {
        /// <summary>
        /// Only the Mood setter writes this field, so it does not follow moods that Update writes
        /// straight into GlobalProperties.
        /// </summary>
        [SerializeField]
        private Mood _dbMoodState;

        /// <summary>
        /// Seconds between automatic mood recomputations, checked against _counter. With the
        /// default 3 and frames of 0.5 s, the seventh frame brings the counter to 3.5 and triggers
        /// a recompute.
        /// </summary>
        [Range(0f, 5f)]
        [SerializeField]
        private float _live2DAutoUpdatePeriod = 3f;

        [SerializeField]
        private CharacterMoodMatrix _moodMatrix;

        public enum MoodGrading
        {
            Low,
            Mid,
            Extreme
        }

        /// <summary>
        /// Indexed by (int)MoodGrading, so the order must stay Low, Mid, Extreme. A mood whose
        /// whole name equals one of these entries is returned ungraded.
        /// </summary>
        public readonly string[] GradualMoodPrefixes = new[] {"Low", "Mid", "Extreme"};

        private List<CharacterEvaluator> _evaluators;

        public IEnumerable<CharacterEvaluator> Evaluators
        {
            get { return _evaluators; }
        }

        private Live2DController _live2DController;

        /// <summary>
        /// Searches the scene on each access until a Live2DController is found, then reuses the
        /// cached one.
        /// </summary>
        public Live2DController Live2D
        {
            get
            {
                if (_live2DController == null)
                {
                    _live2DController = FindObjectOfType<Live2DController>();
                }

                return _live2DController;
            }
        }

        /// <summary>
        /// Searches children until a matrix is found. GetGradualMood reads its strength through
        /// Game.Find rather than through this property.
        /// </summary>
        public CharacterMoodMatrix MoodMatrix
        {
            get
            {
                if (_moodMatrix == null)
                {
                    _moodMatrix = GetComponentInChildren<CharacterMoodMatrix>();
                }

                return _moodMatrix;
            }
        }

        /// <summary>
        /// Reads fall back to Blank when "Mood" is unset. After OnGameLoaded, every set also runs
        /// OnMoodChanged through the registration.
        /// </summary>
        public Mood Mood
        {
            get { return GlobalProperties.Get<Mood>("Mood", Mood.Blank); }
            set
            {
                _dbMoodState = value;
                GlobalProperties.Set("Mood", value);
            }
        }


        /// <summary>
        /// Reads return Angry when "Motion" has never been set.
        /// </summary>
        public Motion Motion
        {
            get { return GlobalProperties.Get<Motion>("Motion", Motion.Angry); }
            set { GlobalProperties.Set("Motion", value); }
        }


        protected override void OnAwake()
        {
            base.OnAwake();
            // Passing true also collects evaluators on inactive children.
            _evaluators = new List<CharacterEvaluator>(GetComponentsInChildren<CharacterEvaluator>(true));
        }

        /// <summary>
        /// Static, so every Character instance shares the last value written by any instance's
        /// Update.
        /// </summary>
        public static bool CanChangeExpressionToGradualBuff { get; private set; }

        private float _counter = 0f;

        /// <summary>
        /// The counter resets only when a mood is computed. While expressions are unavailable it
        /// keeps growing, so a recompute happens on the first due frame after they return.
        /// </summary>
        private void Update()
        {
            // try not updating from if esm still loading
            if (!ServiceManager.Instance.IsLoaded)
            {
                return;
            }

            _counter += Time.deltaTime;

            if (_counter > _live2DAutoUpdatePeriod)
            {
                if (!AreCharacterExpressionsAvailable())
                {
                    CanChangeExpressionToGradualBuff = false;

                    return;
                }

                CanChangeExpressionToGradualBuff = true;

                var newGradualMood = GetGradualMoodOfCurrentState();

                _counter = 0f;
                // Writing the property directly skips _dbMoodState. Once handlers are registered,
                // OnMoodChanged also resets the counter again through TriggerExpression.
                GlobalProperties.Set("Mood", newGradualMood);
            }
        }

        public Mood GetGradualMoodOfCurrentState()
        {
            var currentState = GetCurrentState();

            return GetGradualMoodOfState(currentState);
        }

        public Mood GetGradualMoodOfState(CharacterMode stateId)
        {
            var state = GetState<CharacterState>(stateId);

            return GetGradualMoodOfState(state);
        }

        /// <summary>
        /// Evaluator strength is scaled by a tenth, so a strength of 7 gives an amount of 0.7.
        /// </summary>
        public Mood GetGradualMoodOfState(CharacterState state)
        {
            var strength = state.Evaluator.GetStrength();
            var amplification = (strength * 0.1f);

            return GetGradualMood(state.CausesMood, amplification);
        }

        public CharacterState GetCurrentState()
        {
            return GetState<CharacterState>(base.CurrentStateID);
        }

        /// <summary>
        /// All three must hold: the child is not sleeping, the mood is not Drowsy, and
        /// "Live2D/IsExpressionLocked" is false.
        /// </summary>
        public bool AreCharacterExpressionsAvailable()
        {
            return GlobalProperties.Get("ChildInteractionState", InteractionState.Normal) != InteractionState.Sleeping
                   && GlobalProperties.Get("Mood", Mood.Blank) != Mood.Drowsy
                   && !GlobalProperties.Get("Live2D/IsExpressionLocked", false);
        }

        private string[] _moodNames;

        /// <summary>
        /// Enum names are fetched once and rebuilt only if the cache is null or empty.
        /// </summary>
        public string[] MoodNames
        {
            get
            {
                if (_moodNames.IsNullOrEmpty())
                {
                    _moodNames = System.Enum.GetNames(typeof(Mood));
                }

                return _moodNames;
            }
        }

        /// <summary>
        /// Builds prefix plus mood name from the matrix's EmotionalStrength. For example, Happy at
        /// Moderate gives "MidHappy", and Neutral short-circuits to Blank.
        /// </summary>
        public Mood GetGradualMood(Mood mood, float amount)
        {
            string moodName = System.Enum.GetName(typeof(Mood), mood);

            if (moodName.EqualsAny(GradualMoodPrefixes, System.StringComparison.CurrentCulture))
            {
                return mood;
            }

            var newMoodTextBuilder = new StringBuilder();
            var strength = Game.Find<CharacterMoodMatrix>().EmotionalStrength;

            switch (strength)
            {
                case CharacterMoodMatrix.CharacterEmotionStrength.Neutral:
                    return Mood.Blank;
                case CharacterMoodMatrix.CharacterEmotionStrength.Mild:
                    newMoodTextBuilder.Append(GradualMoodPrefixes[(int) MoodGrading.Low]);
                    newMoodTextBuilder.Append(moodName);
                    break;
                case CharacterMoodMatrix.CharacterEmotionStrength.Moderate:
                    newMoodTextBuilder.Append(GradualMoodPrefixes[(int) MoodGrading.Mid]);
                    newMoodTextBuilder.Append(moodName);
                    break;
                case CharacterMoodMatrix.CharacterEmotionStrength.Strong:
                    newMoodTextBuilder.Append(GradualMoodPrefixes[(int) MoodGrading.Extreme]);
                    newMoodTextBuilder.Append(moodName);
                    break;
            }

            var gradualMood = newMoodTextBuilder.ToString();

            // If Mood has no member with the composed name, the ungraded mood is returned
            // unchanged.
            if (!gradualMood.EqualsAny(MoodNames, System.StringComparison.CurrentCulture))
            {
                return mood;
            }

            return (Mood) System.Enum.Parse(typeof(Mood), gradualMood, true);
        }

        public void ResetAutoExpressionUpdateCounter()
        {
            _counter = 0f;
        }

        /// <summary>
        /// The current state must implement ICharacter, or the cast throws InvalidCastException.
        /// </summary>
        public void OnMessage(CanvasGroupMessage type)
        {
            ((ICharacter) Current).OnMessage(type);
        }

        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this, false);
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        protected override void OnGameLoaded()
        {
            // Registered only once the game has loaded, so property changes made earlier trigger
            // no expression or motion.
            GlobalProperties.Register("Mood", OnMoodChanged);
            GlobalProperties.Register("Motion", OnMotionChanged);

            base.OnGameLoaded();
        }

        protected override void OnReset()
        {
            // Rebinds the serialized matrix reference to the first one found among the children.
            _moodMatrix = GetComponentInChildren<CharacterMoodMatrix>();
        }

        private void OnMotionChanged(GameProperty motionProperty)
        {
            Motion motion = motionProperty.Get<Motion>();
            // The audio event is started before the Live2D motion is set.
            Audio.AudioManager.GetController<FabricAudioController>().PlayMotionEvent(motion.ToString(), false);
            TriggerMotion(motion);
        }

        private void TriggerMotion(Motion motion)
        {
            // The enum name is passed through AddCharacterBeforeCamel('_') and upper-cased
            // invariantly to form the model motion name.
            string motionName = motion.ToString().AddCharacterBeforeCamel('_').ToUpperInvariant();
            Live2D.SetModelMotion(motionName, 3);
        }

        private void OnMoodChanged(GameProperty moodProperty)
        {
            Mood mood = moodProperty.Get<Mood>();
            TriggerExpression(mood);
        }

        private void TriggerExpression(Mood mood)
        {
            string expressionFileName = Live2DUtil.ExpressionEnumToExpressionFile(mood);

            // Any mood change, manual or automatic, postpones the next automatic recompute by a
            // full period.
            ResetAutoExpressionUpdateCounter();

            Live2D.SetModelExpression(expressionFileName, -1);
        }

        /// <summary>
        /// Calls to this method are compiled only when UNITY_EDITOR is defined. Keys 1–9 go through
        /// the Mood setter, so _dbMoodState is updated as well.
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        void DebugUpdateLive2D()
        {
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                Mood = Mood.Angry;
            }

            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                Mood = Mood.Drowsy;
            }

            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                Mood = Mood.Excited;
            }

            if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                Mood = Mood.Happy;
            }

            if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                Mood = Mood.Filthy;
            }

            if (Input.GetKeyDown(KeyCode.Alpha6))
            {
                Mood = Mood.Pouty;
            }

            if (Input.GetKeyDown(KeyCode.Alpha7))
            {
                Mood = Mood.Sad;
            }

            if (Input.GetKeyDown(KeyCode.Alpha8))
            {
                Mood = Mood.Grumpy;
            }

            if (Input.GetKeyDown(KeyCode.Alpha9))
            {
                Mood = Mood.Sleeping;
            }
        }

        /// <summary>
        /// The hash follows the current state ID, so it changes whenever the machine changes state.
        /// </summary>
        public override int GetHashCode()
        {
            return (int) CurrentStateID;
        }

		public void OnBodyTouched(BodyPart bodyLocation, BodyInputType inputEventType)
		{
		}
	}
}
