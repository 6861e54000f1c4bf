/*
 * Follows whether a save exists for the chapter named in ChapterName. On start it raises
 * OnHasChapter or OnDontHaveChapter, then checks the save manifest every frame and raises the
 * matching event only when the answer flips.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using Partner;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild
{

    public class HasChapterSaveEvent : ManagedBehaviour
    {
        [SerializeField, Chapter] private string ChapterName;

        public UnityEvent OnHasChapter;
        public UnityEvent OnDontHaveChapter;

        private bool _previousResult = false;

        protected override void OnStart()
        {
            _previousResult = SaveManifest.HasSave(ChapterName, SaveEntryType.CHAPTER);
            InvokeEvent(_previousResult);
        }

        void InvokeEvent(bool hasChapter)
        {
            if (hasChapter)
            {
                OnHasChapter.Invoke();
            }
            else
            {
                OnDontHaveChapter.Invoke();
            }
        }

        private void Update()
        {
            // This runs every frame, so each frame costs one manifest lookup.
            var result = SaveManifest.HasSave(ChapterName, SaveEntryType.CHAPTER);

            if (result == _previousResult)
            {
                return;
            }

            InvokeEvent(result);
            _previousResult = result;
        }
    }
}
