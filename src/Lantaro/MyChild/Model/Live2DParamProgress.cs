/*
 * Maps one 0..1 percentage onto a list of Live2D model parameters, each scaled linearly between
 * its own min and max. Every SetProgress overload stores the percentage and then calls
 * UpdateProgress. That pass writes all parameters to the current model and ends with a single
 * model update.
 */
using PRIBEVAN;
using System.Collections.Generic;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    [System.Serializable]
    public class Live2DParamClass
    {
        [Live2DParameter]
        public string ID;
        public float minValue;
        public float maxValue;
    }

    public class Live2DParamProgress : AbstractPanel, IProgressController
    {
        [Range(0, 1), SerializeField]
        private float _currentPercentage;

        [SerializeField]
        private List<Live2DParamClass> _live2DParams;

        protected override void OnReset()
        {
            // Resets only the stored value. The model keeps its parameters until the next
            // UpdateProgress.
            _currentPercentage = 0;
        }

        [ContextMenu("RunCalculation")]
        public void UpdateProgress()
        {
            // Without a manager, controller or model, the stored percentage is kept but nothing is
            // written.
            if (Singleton<Live2DManager>.Instance == null || Singleton<Live2DManager>.Instance.Live2DController == null)
            {
                return;
            }

            var model = Singleton<Live2DManager>.Instance.Live2DController.GetModel();

            if (model == null)
            {
                return;
            }

            for (int i = 0; i < _live2DParams.Count; i++)
            {
                var param = _live2DParams[i];

                // Parameters whose ID is missing from the mapping are skipped without any message.
                if (Live2DDictionaryMapping.Live2DParameterDictionary.ContainsKey(param.ID))
                {
                    // Example: a min of -30 and max of 30 at 0.25 gives -30 + 0.25 * 60 = -15.
                    float value = param.minValue + _currentPercentage * (param.maxValue - param.minValue);

                    model.UpdateParam(Live2DDictionaryMapping.Live2DParameterDictionary[param.ID], value);
                }
            }

            model.Update();
        }

        public float GetProgress()
        {
            return _currentPercentage;
        }

        public void SetProgress(float value)
        {
            _currentPercentage = value;

            UpdateProgress();
        }

        public void SetProgress(GameProperty floatProperty)
        {
            _currentPercentage = floatProperty.Get<float>();

            UpdateProgress();
        }

        public void SetProgress(IProgressController progression)
        {
            _currentPercentage = progression.GetProgress();

            UpdateProgress();
        }
    }
}
