/*
 * Runs one of two commands from the handler's CommandList depending on a global property check,
 * then does the base handler's own run. The check is built lazily from the serialized name,
 * operator and comparison value. A true result selects _runCommand and a false one selects
 * _falseRunCommand. The chosen command is skipped when it maps back to this handler, and nested
 * commands get PreRun(this) before they run. When no operator is set, only the base run happens.
 */
namespace Lantaro.MyChild
{
    using PRIBEVAN;
using PRIBEVAN.Commands;
    using UnityEngine;

    public abstract class AbstractToggleableCommandHandler : AbstractCommandHandler
    {
        [Tooltip("Specify a command to run from the list. Commands will become available when you've set the neccessary 'Command Params' below.")]
        [SerializeField, Command]
        protected string _falseRunCommand;

        [SerializeField, MenuMethod("Refresh"), GlobalProperty] 
        private string _name;
       
        [SerializeField] 
        private ConditionalOperator _condition;
       
        [SerializeField] 
        private GamePropertyConditionalValue _is;

        private GamePropertyCondition _conditional;

        /// <summary>
        /// Built on first use and cached, so later changes to _name, _condition or _is are not
        /// picked up; with ConditionalOperator.None it stays null and is re-checked on every
        /// access.
        /// </summary>
        protected GamePropertyCondition Conditional
        {
            get
            {
                if (_conditional != null)
                {
                    return _conditional;
                }

                return _condition == ConditionalOperator.None ? null : (_conditional = GamePropertyConditionalValue.CreateConditional(_name, _condition, _is));
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        public override void Run()
        {
            if (Conditional != null)
            {
                if (AbstractGameProperties<GlobalProperties>.Evaluate(_name, Conditional))
                {
                    // An invalid key returns early, so the base RunInternal() below is skipped as
                    // well as the toggled command.
                    if (!IsCommandValid(_runCommand, true))
                        return;

                    // Comparing with this stops the handler from running itself again when its key
                    // points back to it.
                    if (CommandList[_runCommand] != this)
                        RunInternal(CommandList[_runCommand]);
                }
                else
                {
                    if (!IsCommandValid(_falseRunCommand, true))
                        return;

                    if (CommandList[_falseRunCommand] != this)
                        RunInternal(CommandList[_falseRunCommand]);
                }
            }

            RunInternal();
        }

        public override void Run(GameObject gameObject)
        {
            if (Conditional != null)
            {
                if (AbstractGameProperties<GlobalProperties>.Evaluate(_name, Conditional))
                {
                    if (!IsCommandValid(_runCommand, true))
                        return;

                    // Trigger commands receive the GameObject; any other command is run through
                    // IRun without it.
                    if (CommandList[_runCommand] is ITriggerCommand runCommand)
                    {
                        if (CommandList[_runCommand] != this)
                            RunInternal(runCommand, gameObject);
                    }
                    else
                    {
                        if (CommandList[_runCommand] != this)
                            RunInternal(CommandList[_runCommand]);
                    }
                }
                else
                {
                    if (!IsCommandValid(_falseRunCommand, true))
                        return;

                    if (CommandList[_falseRunCommand] is ITriggerCommand falseCommand)
                    {
                        if (CommandList[_falseRunCommand] != this)
                            RunInternal(falseCommand, gameObject);
                    }
                    else
                    {
                        if (CommandList[_falseRunCommand] != this)
                            RunInternal(CommandList[_falseRunCommand]);
                    }
                }
            }

            RunInternal();
        }
        /// <summary>
        /// Nested commands are told their parent before running; every command here is cast to
        /// IRun, so one that does not implement it throws InvalidCastException.
        /// </summary>
        private void RunInternal(ICommand command)
        {
            switch (command)
            {
                case INestedCommand nested:
                    nested.PreRun(this);
                    break;
            }

            ((IRun)command).Run();
        }

        private void RunInternal(ITriggerCommand command, GameObject gameObject)
        {
            switch (command)
            {
                case INestedCommand nested:
                    nested.PreRun(this);
                    break;
            }

            command.Run(gameObject);
        }
    }
}
