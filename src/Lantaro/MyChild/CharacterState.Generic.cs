/*
 * Base behaviour for one mood state of the main character: it ties a mode value to global property
 * names, reacts to touch input on the Live2D body, and offers empty state-machine hooks for
 * subclasses. Touch input arrives through OnBodyTouched, which routes drags and clicks to virtual
 * handlers. These handlers start Live2D motions, raise Comfort, fire game events and run prompts,
 * gated by global properties such as TraumatizedForTickle, ChildAwayState and
 * ChildInteractionState. The Live2DRepositioner found after loading only decides whether the body
 * is shown.
 */
using static Live2DDictionaryMapping;

namespace Lantaro.MyChild
{
    using PRIBEVAN;
    using Audio;
    using System;
    using UnityEngine;
    using Partner;
    using Model;

    /// <summary>
    /// Character states represent how the main character of the game behaves under certain conditions.
    /// </summary>
    public abstract class CharacterState<TCharacterMode> : ManagedBehaviour, ISimpleStateTransition<TCharacterMode>,
        IEquatable<TCharacterMode>, ISimpleState<TCharacterMode>, ICharacter, ICanvasMessage, IBodyMessage
        where TCharacterMode : struct, IConvertible, IFormattable
    {
        /// <summary>
        /// Mode this state stands for; Equals compares against it and OnMessage logs it.
        /// </summary>
        public abstract TCharacterMode StateID { get; }

        public abstract Mood CausesMood { get; }
        /// <summary>
        /// Global property name whose absence is logged as an error in OnGameLoaded.
        /// </summary>
        public abstract string PropertyName { get; }
        public abstract string PercentagePropertyName { get; }

        private Live2DRepositioner _live2DRepositioner;

        /// <summary>
        /// Comfort added for each head ruffle started while awake and for each body tickle.
        /// </summary>
        public const float MicroIncrementOfComfortForTouchEvents = 0.05f;
        /// <summary>
        /// Passed as the second argument of StartRandomMotion for the tickle motion.
        /// </summary>
        public const int MaxTickles = 3;

        #region Private members

        private int _tickleCount = 0;
        #endregion

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnGameLoaded()
        {
            Log.ErrorIf("Property", !GlobalProperties.Contains(PropertyName), $"The property for the character state '{GetType()}' could not be found, name was: '" + PropertyName, null);
            base.OnGameLoaded();
            // Looked up after base loading; until then the field is null and BodyIsVisible treats
            // the body as shown.
            _live2DRepositioner = Game.Find<Live2DRepositioner>();
        }

        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this);
        }

        #region CanvasGroup messages

        public virtual void OnMessage(CanvasGroupMessage type)
        {
            // Each canvas group message is logged at error level; OnShow then takes no further
            // action.
            Log.Error("Character", "State '" + StateID + "' heard that canvas group messaged '" + type, null);

            switch (type)
            {
                case CanvasGroupMessage.OnShow:
                    break;
            }
        }

        #endregion

        #region IBodyMesssage handlers

        /// <summary>
        /// Maps each input type to a handler; EndDrag is ignored here, so OnEndDrag is not reached
        /// through this method.
        /// </summary>
        public virtual void OnBodyTouched(BodyPart bodyPart, BodyInputType bodyInputType)
        {
            switch (bodyInputType)
            {
                case BodyInputType.StartDrag:
                    // Once the tickle trauma flag is set, a drag start only fires the day's
                    // WhenTickleNo event, if one exists, instead of OnStartDrag.
                    if (GlobalProperties.Get("TraumatizedForTickle", false))
                    {
                        if (GameManager.Instance.TryFindDayEvent("WhenTickleNo", out var eventName))
                        {
                            GameEventService.Fire(eventName, this);
                        }
                    }
                    else
                    {
                        OnStartDrag(bodyPart);
                    }

                    break;
                case BodyInputType.Drag:
                    OnDrag(bodyPart);
                    break;
                case BodyInputType.Click:
                    OnClicked(bodyPart);
                    break;
                case BodyInputType.EndDrag:
                    break;
            } 

        }

        /// <summary>
        /// Only the head reacts: the Ruffle motion must be in Live2DMotionDictionary and a Live2D
        /// controller must exist, otherwise the method stops before any Comfort is added.
        /// </summary>
        protected virtual void OnStartDrag(BodyPart bodyPart)
        {
            switch (bodyPart)
            {
                case BodyPart.Head:
                    const string motionName = "Ruffle";
                    if (!Live2DMotionDictionary.ContainsKey(motionName))
                    {
                        Log.Error("Live2D", "Motion did not exist in the Motion list: '" + motionName + "'", null);
                        break;
                    }

                    var controller =
                        Singleton<Live2DManager>.Instance == null
                            ? null
                            : Singleton<Live2DManager>.Instance.Live2DController;
                    var motion = Live2DMotionDictionary[motionName];
                    if (controller == null)
                    {
                        break;
                    }

                    controller.StartRandomMotion(motion, 3);

                    // Comfort rises by MicroIncrementOfComfortForTouchEvents only when the child
                    // is not sleeping, e.g. 0.05 per started ruffle.
                    if (GlobalProperties.Get("ChildInteractionState", InteractionState.Normal) != InteractionState.Sleeping)
                    {
                        GlobalProperties.Add("Comfort", MicroIncrementOfComfortForTouchEvents);
                    }

                    break;

            }
        }

        protected virtual void OnDrag(BodyPart bodyPart)
        {
            switch(bodyPart)
            {
                    case BodyPart.Head:

                        break;
            }
        }

        /// <summary>
        /// Fires the hair ruffle event for a released head drag.
        /// </summary>
        protected virtual void OnEndDrag(BodyPart bodyPart)
        {
            switch (bodyPart)
            {
                case BodyPart.Head:
                    GameEventService.Fire(GlobalEventConstants.LIVE2D_RUFFLEHAIR, this);
                    break;
            }
        }

        /// <summary>
        /// Only the body can be tickled. A missing Tickle motion is logged but does not stop the
        /// method, and Comfort is added even when no controller exists.
        /// </summary>
        protected virtual void Tickle(BodyPart bodyPart)
        {
            switch (bodyPart)
            {
                case BodyPart.Body:
                    const string tickle = "Tickle";
                    Log.ErrorIf("Live2D", !Live2DMotionDictionary.ContainsKey(tickle), "Motion did not exist in the Motion list: '" + tickle + "'", null);
                    GlobalProperties.Add("Comfort", MicroIncrementOfComfortForTouchEvents);

                   var controller =
                       Singleton<Live2DManager>.Instance == null
                           ? null
                           : Singleton<Live2DManager>.Instance.Live2DController;

                  // The motion name sent to the controller is built from the same string through
                  // AddCharacterBeforeCamel and upper-casing, not taken from
                  // Live2DMotionDictionary.
                  var motion =  tickle.AddCharacterBeforeCamel('_').ToUpperInvariant();
                  if (controller != null)
                  {
                      controller.StartRandomMotion(motion, MaxTickles);
                      GameEventService.Fire(GlobalEventConstants.LIVE2D_TICKLE, this);
                      AudioManager.GetController<Fabric.FabricAudioController>().PlayMotionEvent(tickle, false);
                  }
                   
                    // The Tickled prompt is tried whether or not a motion was played.
                    Singleton<GameManager>.Instance.TryRunPrompt("Tickled", true);

                    break;

            }
        }

        /// <summary>
        /// Order matters: taps on the bed-study part are dropped unless the child is studying in
        /// bed, and away states each try their own prompt and run the TapBoy activity before
        /// returning. Only an available, awake child with no queued motions can be tickled.
        /// </summary>
        protected virtual void OnClicked(BodyPart bodyPart)
        {
           var awayState = GlobalProperties.Get("ChildAwayState", AwayState.Available);
            if (bodyPart == BodyPart.OnBedStudy && awayState != AwayState.OnBedStudy)
            {
                return;
            }

            if (awayState == AwayState.OnBedStudy)
            {
                Singleton<GameManager>.Instance.TryRunPrompt("StudyingInBedroom", true);
                Singleton<ActivityService>.Instance.RunActivity("TapBoy");
                return;
            }

            if (awayState == AwayState.OnBedDrawing)
            {
                Singleton<GameManager>.Instance.TryRunPrompt("DrawingInBedroom", true);
                Singleton<ActivityService>.Instance.RunActivity("TapBoy");
                return;
            }

            if (awayState == AwayState.TiedToTree)
            {
                Singleton<GameManager>.Instance.TryRunPrompt("TiedToTree", true);
                Singleton<ActivityService>.Instance.RunActivity("TapBoy");
                return;
            }

            if (awayState == AwayState.Ill)
            {
                Singleton<GameManager>.Instance.TryRunPrompt("SickInBed", true);
                Singleton<ActivityService>.Instance.RunActivity("TapBoy");
                return;
            }

            if (awayState == AwayState.InBed)
            {
                Singleton<ActivityService>.Instance.RunActivity("TapBoy");
                return;
            }

            // Queued motions or a sleeping child block every remaining reaction, including the
            // trauma event.
            if (Live2DController.AreMotionsQueued || GlobalProperties.Get("ChildInteractionState", InteractionState.Normal) == InteractionState.Sleeping)
            {
                return;
            }

            // Prevent tickling after trauma handling.
            if (GlobalProperties.Get("TraumatizedForTickle", false))
            {
                if (GameManager.Instance.TryFindDayEvent("WhenTickleNo", out var eventName))
                {
                    GameEventService.Fire(eventName, this);
                }
            }
            else
            {
                // Tickling needs the body to be visible on the current Live2D panel.
                if (BodyIsVisible())
                {
                    Tickle(bodyPart);
                }
            }
           
        }

        /// <summary>
        /// True when the repositioner or its current panel is missing (Unity's null check also
        /// counts destroyed objects), otherwise the panel's ShowBody flag.
        /// </summary>
        protected virtual bool BodyIsVisible()
        {
            return !_live2DRepositioner || !_live2DRepositioner.CurrentLive2DPanel ||
                   _live2DRepositioner.CurrentLive2DPanel.ShowBody;
        }
        #endregion

        #region State functions

        /// <summary>
        /// State-machine hooks with empty defaults; subclasses override only what they need.
        /// </summary>
        public virtual void Enter(ISimpleState<TCharacterMode> last)
        {
        }

        public virtual void Exit(ISimpleState<TCharacterMode> next)
        {
        }

        public virtual void Entered()
        {
        }
        

        public virtual void UpdateState()
        {
        }

        public virtual void Exited()
        {
        }

        #endregion

        #region IEquatable

        /// <summary>
        /// Compares the given mode with StateID through the mode's own Equals.
        /// </summary>
        public virtual bool Equals(TCharacterMode other)
        {
            return other.Equals(StateID);
        }

        #endregion
    }
}
