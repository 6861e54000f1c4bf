/*
 * Drives an IProgressController from the distance between sourceObject and comparisonObject. The
 * closer the two objects are, the nearer the progress gets to 1. At awake, the distance from
 * comparisonObject to each of the two marker transforms is measured once to fix the range. Update
 * then maps each frame's distance into that range. While the component is enabled, it holds the
 * global expression-lock property true.
 */
using PRIBEVAN;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class LinkProgressToDistance : ManagedBehaviour
    {
        [SerializeField]
        private ManagedBehaviour _progressComponent;
        private IProgressController _progress;
        [SerializeField]
        private bool _invertValue;
        [SerializeField, Tooltip("What's the minimal distance before being clamped to 1")]
        private RectTransform _minDistance;
        private float _minDistanceFloat;
        [SerializeField, Tooltip("What's the minimal distance before being clamped to 0")]
        private RectTransform _maxDistance;
        private float _maxDistanceFloat;
        [SerializeField]
        private GameObject sourceObject;
        [SerializeField]
        private GameObject comparisonObject;
        public Vector3 savedSourcePos;
        public Vector3 savedComparisonPos;
        public float savedDistance;

        protected override void OnAwake()
        {
            // An explicit cast throws if the component does not implement IProgressController. A
            // null component gives null, and Update then skips every frame.
            _progress = (IProgressController)_progressComponent;
            // Marker distances are taken only here, so moving the markers later does not change
            // the range.
            _minDistanceFloat = Vector3.Distance(comparisonObject.transform.position, _minDistance.transform.position);
            _maxDistanceFloat = Vector3.Distance(comparisonObject.transform.position, _maxDistance.transform.position);

            base.OnAwake();
        }

        private void OnEnable()
        {
            GlobalProperties.Set(Live2DProperty.IsExpressionLocked, true);
        }

        private void OnDisable()
        {
            GlobalProperties.Set(Live2DProperty.IsExpressionLocked, false);
        }

        private void Update()
        {
            if (_progress == null)
            {
                return;
            }

            var dist = Vector3.Distance(sourceObject.transform.position, comparisonObject.transform.position);
            var distance = Mathf.Clamp(dist, _minDistanceFloat, _maxDistanceFloat);

            // Example: with min 2 and max 10, a distance of 4 gives 1 - 2/8 = 0.75, or 0.25 when
            // inverted. Distances past either end clamp to 1 or 0.
            var value = 1 - ((distance - _minDistanceFloat) / (_maxDistanceFloat - _minDistanceFloat));

            if (_invertValue)
            {
                _progress.SetProgress(1 - value);
            }
            else
            {
                _progress.SetProgress(value);
            }
        }
    }
}
