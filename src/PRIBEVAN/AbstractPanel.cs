using System;
using System.Collections;
using PRIBEVAN.Managed.UI;
using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// A panel shown and hidden through its canvas group: Enable and Disable fade over
    /// TransitionSpeed seconds, the instant versions switch at once. The hooks come in the order
    /// OnEnabling / OnDisabling, then OnEnabled / OnDisabled once the state is applied, then
    /// OnEnabledCompleted / OnDisabledCompleted.
    /// </summary>
    public abstract class AbstractPanel : AbstractUIElement
    {
        [SerializeField]
        protected CanvasGroup _canvasGroup;

        [SerializeField]
        private float _transitionSpeed = 0.3f;

        private Coroutine _transition;

        public CanvasGroup CanvasGroup
        {
            get
            {
                if (_canvasGroup == null)
                {
                    _canvasGroup = GetComponent<CanvasGroup>();
                }
                return _canvasGroup;
            }
        }

        /// <summary>
        /// Seconds a fade takes.
        /// </summary>
        public float TransitionSpeed => _transitionSpeed;

        /// <summary>
        /// The state last asked for, reached or still fading towards.
        /// </summary>
        public bool TargetState { get; private set; }

        /// <summary>
        /// Whether the panel brings its own comparer for matching it by name.
        /// </summary>
        public bool IsComparable => this is IComparable;

        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this);
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            Initialise();
        }

        /// <summary>
        /// Finds the canvas group and takes the current alpha as the state.
        /// </summary>
        protected virtual void Initialise()
        {
            TargetState = CanvasGroup != null && CanvasGroup.alpha > 0;
        }

        public void Enable()
        {
            SetEnabled(true);
        }

        public void Disable()
        {
            SetEnabled(false);
        }

        public void ToggleEnabled()
        {
            SetEnabled(!TargetState);
        }

        /// <summary>
        /// Shows or hides the panel after the delay in seconds.
        /// </summary>
        public void SetEnabled(bool value, float delay)
        {
            if (delay <= 0)
            {
                SetEnabled(value);
                return;
            }
            Invoke(value ? nameof(Enable) : nameof(Disable), delay);
        }

        public virtual void SetEnabled(bool value)
        {
            StopTransition();
            TargetState = value;
            if (value)
            {
                OnEnabling();
            }
            else
            {
                OnDisabling();
            }

            if (_transitionSpeed <= 0 || CanvasGroup == null || !gameObject.activeInHierarchy)
            {
                Apply(value);
                return;
            }
            _transition = StartCoroutine(Transition(value));
        }

        public void EnableInstant()
        {
            StopTransition();
            TargetState = true;
            OnEnabling();
            Apply(true);
        }

        public void DisableInstant()
        {
            DisableInstantInternal();
        }

        protected virtual void DisableInstantInternal(bool invokeChange = true)
        {
            StopTransition();
            TargetState = false;
            if (invokeChange)
            {
                OnDisabling();
                Apply(false);
            }
            else
            {
                SetGroup(false, 0);
            }
        }

        protected virtual void OnEnabling()
        {
        }

        protected virtual void OnDisabling()
        {
        }

        protected virtual void OnEnabled()
        {
        }

        protected virtual void OnDisabled()
        {
        }

        private IEnumerator Transition(bool value)
        {
            float target = value ? 1 : 0;
            while (CanvasGroup.alpha != target)
            {
                CanvasGroup.alpha = Mathf.MoveTowards(CanvasGroup.alpha, target, Time.deltaTime / _transitionSpeed);
                yield return null;
            }
            _transition = null;
            Apply(value);
        }

        private void Apply(bool value)
        {
            SetGroup(value, value ? 1 : 0);
            if (value)
            {
                OnEnabled();
                OnEnabledCompleted();
            }
            else
            {
                OnDisabled();
                OnDisabledCompleted();
            }
        }

        private void SetGroup(bool value, float alpha)
        {
            if (CanvasGroup == null)
            {
                return;
            }
            CanvasGroup.alpha = alpha;
            CanvasGroup.interactable = value;
            CanvasGroup.blocksRaycasts = value;
        }

        private void StopTransition()
        {
            if (_transition != null)
            {
                StopCoroutine(_transition);
                _transition = null;
            }
        }
    }
}
