/*
 * Extends the base command list with a SetBoolProperty command that writes _boolValue into the
 * chosen global property; with no property name, the list is returned unchanged.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using static PRIBEVAN.Dialogue;
using PRIBEVAN.Events;
using System.Collections.Generic;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class GamePropertyCommand : AbstractCommandHandler
    {
        [Header("Command Params")]
        [GlobalProperty]
        [SerializeField]
        private string _propertyName;
        [SerializeField]
        private bool _boolValue;

        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            Dictionary<string, ICommand> list = base.CreateCommandList();
            if (!string.IsNullOrEmpty(_propertyName))
            {
                // Dictionary.Add throws if the base list already holds this key.
                list.Add("SetBoolProperty", new SetBoolPropertyCommand(_propertyName, _boolValue));
            }
            return list;
        }
    }
}
