/*
 * On start, the base class subscribes every subclass to the mood matrix's new-trait event. The
 * happy subclass ignores traits with no influence on the Happy mode and, for the rest, raises
 * PreHappyTraitAdded and then OnHappyTraitAdded, in that order. _characterMoodMatrix must be
 * assigned before start.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild
{
    public abstract class TraitListener : PRIBEVAN.ManagedBehaviour
    {
        [SerializeField] protected CharacterMoodMatrix _characterMoodMatrix;

        protected override void OnStart()
        {
            base.OnStart();
            _characterMoodMatrix.OnNewTraitAdded.AddListener(OnTraitAdded);
        }

        protected abstract void OnTraitAdded(Model.Trait newTrait);
    }

    
    public class HappyTraitListener : TraitListener
    {

        public UnityEvent PreHappyTraitAdded = new UnityEvent();
        public UnityEvent OnHappyTraitAdded = new UnityEvent();

        protected override void OnTraitAdded(Model.Trait newTrait)
        {
            if (!newTrait.HasInfluence(CharacterMode.Happy))
                return;

            PreHappyTraitAdded?.Invoke();
            OnHappyTraitAdded?.Invoke();
        }
    }
}
