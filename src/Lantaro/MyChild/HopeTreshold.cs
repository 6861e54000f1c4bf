/*
 * Data rule for one hope level. Enter and Exit flip a global boolean property named "Is" plus the
 * rule's Name, and each runs its own macro list. OnPostProcess registers that property as false.
 * HasEntered keeps either transition from running twice in a row.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Model;
using Newtonsoft.Json;
using UnityEngine;

namespace Lantaro.MyChild
{
    [DataModel]
    public class HopeTreshold : AbstractRule
    {
        [JsonProperty("HasEntered")] public bool HasEntered { get; protected set; }

        /// <summary>
        /// Serialized under the key HopeLostTreshold, so data files must use that spelling rather
        /// than the property name.
        /// </summary>
        [JsonProperty("HopeLostTreshold")] public int HopeLostThresholdValue { get; protected set; }

        [JsonProperty("EnterMacros")] public List<string> EnterMacros { get; protected set; }

        [JsonProperty("ExitMacros")] public List<string> ExitMacros { get; protected set; }

        /// <summary>
        /// For a rule named LowHope this yields IsLowHope.
        /// </summary>
        public string IsActiveAndEnabledPropertyName => "Is" + Name;

        
        public static HopeTreshold Create(string name, int hopeValue, List<string> enterMacros, List<string> exitMacros)
        {
            return new HopeTreshold
            {
                Name = name,
                HopeLostThresholdValue = hopeValue,
                EnterMacros = enterMacros,
                ExitMacros = exitMacros,
            };
        }

        protected override void OnProcess()
        {
            base.OnProcess();

            if (EnterMacros == null)
                EnterMacros = new List<string>();
            if (ExitMacros == null)
                ExitMacros = new List<string>();
        }

        protected override void OnPostProcess()
        {
            base.OnPostProcess();
            // Starts the flag at false with notification and passes the extra string "Hope/" plus
            // the property name, for example Hope/IsLowHope.
            GlobalProperties.Set(
                IsActiveAndEnabledPropertyName,
                "Hope/" + IsActiveAndEnabledPropertyName, false, notify: true);
        }

        public void Enter()
        {
            // This guard makes Enter idempotent: a second call before Exit neither notifies again
            // nor reruns EnterMacros.
            if (HasEntered)
                return;

            HasEntered = true;
            GlobalProperties.Set(IsActiveAndEnabledPropertyName, true, notify: true);
            ActivityService.Instance.FoundAndRunMacros(EnterMacros);
        }

        public void Exit()
        {
            if (!HasEntered)
                return;

            HasEntered = false;
            GlobalProperties.Set(IsActiveAndEnabledPropertyName, false, notify: true);
            ActivityService.Instance.FoundAndRunMacros(ExitMacros);
        }
    }
}
