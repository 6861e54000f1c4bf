/*
 * Goal-activity handler that offers six interaction styles as commands: drag-and-hold,
 * drag-and-drop, tap, slide-and-drop, multi-target drag-and-drop and drag-over. CreateCommandList
 * builds each command from this component's serialized objects and events and from the success and
 * failure settings inherited from AbstractGoalActivityHandler. Run calls Toggle instead of running
 * a command directly. OnAwake guarantees ProcCommand is a list before the commands are built.
 */
using System.Collections.Generic;
using PRIBEVAN.Commands;
using UnityEngine;
using UnityEngine.Events;
using PRIBEVAN;

namespace Lantaro.MyChild.Model
{
    public class GoalActivityCommand : AbstractGoalActivityHandler
    {
        [Header("Command Params")]
        [Tooltip("The gameobject that will be dragged around")]
        [SerializeField]
        [Context(RequiredInContext = "Drag")]
        private GameObject _dragObject;

        [Tooltip("The gameobject that will be tested against during coroutine")]
        [SerializeField]
        private GameObject _hitTestAgainstObject;
        [Tooltip("SlideAndDrop only - Where drag object starts")]
        [SerializeField]
        [Context(ShowInContext = "Slide")]
        private GameObject _slideStartObject;


        [SerializeField]
        protected UnityEvent OnActivityStarted;
        [SerializeField]
        protected UnityEvent OnActivityEnded;
        [SerializeField]
        protected UnityEvent OnActivityCanceled;


        /// <summary>
        /// Pairs each drop target with a CommandBehaviour, used only by the MultiDragAndDrop
        /// command.
        /// </summary>
        [SerializeField]
        private List<TargetAndCommand> MultiTargetsAndCommands;

        [System.Serializable]
        public class TargetAndCommand
        {
            public GameObject gameobject;
            public CommandBehaviour commandBehaviour;
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            // The commands receive this list reference, so it must not be null when
            // CreateCommandList runs.
            if (ProcCommand == null)
            {
                ProcCommand = new List<CommandBehaviour>();
            }
            
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        public override void Run()
        {
            Toggle();
        }

        public override void Cancel()
        {
            base.Cancel();
        }

        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            // Each key is added once; Dictionary.Add throws if the base list already holds any of
            // them.
            Dictionary<string, ICommand> commandList = base.CreateCommandList();

            commandList.Add("DragAndHold", new DragAndHoldGoalCommand(OnActivityStarted, OnActivityCanceled, OnActivityEnded, this, _dragObject, _hitTestAgainstObject,
                ProcCommand, ProcEvent, FailedProcCommand, SuccessRestriction, FailureRestriction, StopActivityOnSuccess, IgnoreSuccessOnStart));
            commandList.Add("DragAndDrop", new DragAndDropGoalCommand(OnActivityStarted, OnActivityCanceled, OnActivityEnded, this, _dragObject, _hitTestAgainstObject,
                ProcCommand, ProcEvent, FailedProcCommand, SuccessRestriction, FailureRestriction, StopActivityOnSuccess, IgnoreSuccessOnStart));
            commandList.Add("TapOnObject", new ClickOnObjectGoalCommand(this, _hitTestAgainstObject, ProcCommand, 
                ProcEvent, FailedProcCommand, SuccessRestriction, FailureRestriction, StopActivityOnSuccess, IgnoreSuccessOnStart));
            commandList.Add("SlideAndDrop", new SlideAndDropGoalCommand(this, _dragObject, _hitTestAgainstObject, _slideStartObject,  
                ProcCommand, ProcEvent, FailedProcCommand, SuccessRestriction, FailureRestriction, StopActivityOnSuccess, IgnoreSuccessOnStart));
            commandList.Add("MultiDragAndDrop", new MultiDragAndDropGoalCommand(this, _dragObject, MultiTargetsAndCommands,  
                ProcCommand, ProcEvent, FailedProcCommand, SuccessRestriction, FailureRestriction, StopActivityOnSuccess, IgnoreSuccessOnStart));
            commandList.Add("DragOver", new DragOverGoalCommand(this, _dragObject, _hitTestAgainstObject,  
                ProcCommand, ProcEvent, FailedProcCommand, SuccessRestriction, FailureRestriction, StopActivityOnSuccess, IgnoreSuccessOnStart));
            

            return commandList;
        }
    }
}
