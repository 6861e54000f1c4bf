/*
 * Command that sets one Live2D model parameter by its mapped name. Names missing from the mapping
 * are ignored, and setting a name that contains "Plaster" to 1 also adds 1 to the global
 * PlasterCount.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    //Command
    public class Live2DSetParamCommand : AbstractCommand
    {
        private string _paramName;
        private float _paramValue;

        public Live2DSetParamCommand(GameObject target, string paramName, float paramValue) : base(target)
        {
            _paramName = paramName;
            _paramValue = paramValue;
        }

        protected override void RunInternal()
        {
            var headModel = Singleton<Live2DManager>.Instance.Live2DController.GetModel();

            // The model is already fetched above, so an unknown name returns only after that
            // lookup.
            if (!Live2DDictionaryMapping.Live2DParameterDictionary.ContainsKey(_paramName))
            {
                return;
            }

            if (_paramName.Contains("Plaster"))
            {
                // The match is case-sensitive and needs exactly 1: a value of 0.5 updates the
                // parameter without counting.
                if (_paramValue == 1)
                {
                    AbstractGameProperties<GlobalProperties>.Add("PlasterCount", 1, true);
                }
            }

            headModel.UpdateParam(Live2DDictionaryMapping.Live2DParameterDictionary[_paramName], _paramValue);
        }
    }
}
