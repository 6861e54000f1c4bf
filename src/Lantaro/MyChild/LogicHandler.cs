/*
 * Runs the handler's commands when a global property passes a comparison and its false commands
 * when it fails. The comparison is built once in OnStart from the property name, operator and
 * value.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;


namespace Lantaro.MyChild
{
    /// <summary>
    /// This handler will perform the operations listed in the Commands if a check against another value is true. 
    /// Likewise, it will perform the FalseCommands if a check against another value is false.
    /// </summary>
    public class LogicHandler : AbstractHandler
    {
        [SerializeField]
        protected List<CommandBehaviour> FalseCommand;

        [Space, SerializeField, MenuMethod("Refresh"), GlobalProperty]
        private string _propertyName;

        [SerializeField]
        private ConditionalOperator _condition;

        [SerializeField]
        private GamePropertyConditionalValue _is;

        private GamePropertyCondition _conditional;
        public IEnumerable<CommandBehaviour> FalseCommands => FalseCommand;


        protected override void OnStart()
        {
            base.OnStart();

            // With ConditionalOperator.None, _conditional stays null and Run does nothing at all.
            if (_condition != ConditionalOperator.None)
            {
                _conditional = GamePropertyConditionalValue.CreateConditional(_propertyName, _condition, _is);
            }
        }


        public override void Run()
        {
            // Before OnStart, or without an operator, neither command set runs.
            if (_conditional != null)
            {
                if (AbstractGameProperties<GlobalProperties>.Evaluate(_propertyName, _conditional))
                {
                    base.Run();
                }
                else
                {
                    RunFailed();
                }
            }
        }

        /// <summary>
        /// The GameObject is not used.
        /// </summary>
        public override void Run(GameObject gameObject)
        {
            Run();
        }


        /// <summary>
        /// When CanRun is false, no false command is invoked; otherwise each runs in list order.
        /// </summary>
        protected virtual void RunFailed()
        {
            if (!CanRun())
                return;

            foreach (var command in FalseCommands)
            {
                InvokeCommand(command);
            }
        }
    }
}
