/*
 * Drives a progress controller from the child's cleanliness, recomputing it whenever any of three
 * cleanliness properties changes. On game load it checks and casts the configured component,
 * registers the update handler and computes the first value. Min/max events fire near the ends of
 * the range before the offset and scaling are applied.
 */
using PRIBEVAN;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild
{
    public class LinkProgressToCleanliness : ManagedBehaviour
    {
        [SerializeField]
        private ManagedBehaviour _progressComponent = null;
        [SerializeField]
        private bool _invertValue = false;
        [SerializeField]
        private float maxValue = 1f;
        [SerializeField]
        private float offset = 0f;

        public UnityEvent OnMaxValue;
        public UnityEvent OnMinValue;

        IProgressController _progress;
        GameProperty _property;

        /// <summary>
        /// Ignores which property changed and recomputes from the combined cleanliness.
        /// </summary>
        void PropertyUpdated(GameProperty property)
        {
            CalculateValue();
        }

        protected override void OnGameLoaded()
        {
            if (_progressComponent == null)
            {
                Log.Error("Utils", "Progress component was not specified", gameObject);
                enabled = false;
                return;
            }

            if (!(_progressComponent is IProgressController))
            {
                Log.Error("Utils", "Specified Progress component did not implement the IProgress interface", gameObject);
                enabled = false;
                return;
            }

            _progress = (IProgressController)_progressComponent;

            AbstractGameProperties<GlobalProperties>.Register("CleanlinessBody", PropertyUpdated);
            AbstractGameProperties<GlobalProperties>.Register("CleanlinessFace", PropertyUpdated);
            AbstractGameProperties<GlobalProperties>.Register("CleanlinessClothes", PropertyUpdated);

            CalculateValue();
        }

        private void CalculateValue()
        {
            float value = MyChildProperty.Cleanliness;
            value = Mathf.Clamp(0f, value, 1f);

            if(_invertValue)
                value = 1f - value;

            // No state records a previous firing, so these events fire again on every update while
            // the value stays near an end.
            if(value >= 0.99f)
                OnMaxValue?.Invoke();
            else if(value <= 0.01f)
                OnMinValue?.Invoke();

            value = Mathf.Clamp(0f, value - offset, 1f);
            // Example: with offset 0.2 and value 0.6, the value becomes 0.4, then 0.4 × 1.25 =
            // 0.5, and is then multiplied by maxValue.
            value *= 1 / (1 - offset); // Scales 0~1 to what was cut off
            value *= maxValue;
            _progress.SetProgress(value);
            _progress.SetProgress(value);
        }
    }
}
