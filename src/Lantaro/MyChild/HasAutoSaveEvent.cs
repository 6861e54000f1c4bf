/*
 * Reports whether the autosave exists by raising one of two UnityEvents. With AutoExecute on, it
 * checks once on Start and then every frame, raising an event only when the answer changes. Run
 * checks on demand and always raises an event.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using Partner;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace Lantaro.MyChild
{

    public class HasAutoSaveEvent : MonoBehaviour, PRIBEVAN.Commands.IRun
    {
        [FormerlySerializedAs("OnHasChapter")]
        public UnityEvent OnHasAutosave;
        [FormerlySerializedAs("OnDontHaveChapter")]
        public UnityEvent OnDontHaveAutosave;

        /// <summary>
        /// Holds the last answer seen by Start or Update; Run reads the manifest directly and does
        /// not change it.
        /// </summary>
        private bool _previousResult = false;

        public bool AutoExecute = true;

        private void Start()
        {
            if(!AutoExecute)
                return;

            // Start raises the first event so listeners get a state before any change happens.
            _previousResult = SaveManifest.HasSave("AutoSave", SaveEntryType.AUTOSAVE);
            InvokeEvent(_previousResult);
        }

        void InvokeEvent(bool hasAutosave)
        {
            if (hasAutosave)
            {
                OnHasAutosave.Invoke();
            }
            else
            {
                OnDontHaveAutosave.Invoke();
            }
        }

        private void Update()
        {
            if(!AutoExecute)
                return;

            var result = SaveManifest.HasSave("AutoSave", SaveEntryType.AUTOSAVE);

            if (result == _previousResult)
            {
                return;
            }

            InvokeEvent(result);
            _previousResult = result;
        }

        public void Run()
        {
            // Unlike Update, Run raises the event even when the answer is the same as before.
            var result = SaveManifest.HasSave("AutoSave", SaveEntryType.AUTOSAVE);

            InvokeEvent(result);
            
            // As we've just checked if the autosave exists then close the session if not...
            if (!result && Singleton<ServiceManager>.Instance.FinishedPulse)
            {
                Singleton<Game>.Instance.CloseGameSession();
            }
        }
    }
}
