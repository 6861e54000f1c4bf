/*
 * Drives animated and instant page turns for a Book through its BookPageTurner. A manual animated
 * flip runs one coroutine that drags a page corner along a parabola, and it is stored in the
 * book's FlippingCoroutine. A bookmark jump moves the index to one page short of the target. It
 * then keeps starting single flips while the index is short of the target, and it is tracked in
 * AutoFlipCoroutine. The animated entry points return early while the turner reports IsFlipping or
 * either coroutine field is set. The instant flips skip the animation and refresh the
 * previous/next buttons.
 */
using PRIBEVAN;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild {
    [RequireComponent(typeof(BookPageTurner))]
    public class BookAutoFlip : ManagedBehaviour {
        /// <summary>
        /// Target page for FlipToPage; BookPageLoader.UpdateBookmarks assigns it from its bookmark
        /// map.
        /// </summary>
        public int PageToFlipTo;

        /// <summary>
        /// Seconds for one animated turn, split evenly across AnimationFramesCount steps: 1s over
        /// 40 frames waits 0.025s per step.
        /// </summary>
        public float PageFlipTime      = 1f;
        /// <summary>
        /// Pause between successive single flips during a FlipToPage jump.
        /// </summary>
        public float TimeBetweenPages  = 1.0f;
        public int   AnimationFramesCount = 40;

        [SerializeField] private Book           _book;
        [SerializeField] private BookPageTurner _bookPageTurner;
        private DiaryFlipMode                   _mode;

        [SerializeField] private Button _previousButton;
        [SerializeField] private Button _nextButtons;

        protected override void OnAwake()
        {
            base.OnAwake();
            if (_bookPageTurner == null)
            {
                _bookPageTurner = GetComponentInChildren<BookPageTurner>();
            }

            if (_book == null)
            {
                _book = GetComponentInChildren<Book>();
            }
        }

        public void FlipToPage() {
            if (_bookPageTurner.IsFlipping) return;
            if (_book.Index == PageToFlipTo) return;
            if (_book.AutoFlipCoroutine != null || _book.FlippingCoroutine != null) return;
            _bookPageTurner.IsFlipping = true;
            // Saves the starting page before Index is overwritten below.
            _book.SkippedFromIndex = _book.Index;
            // Index is set one page short of the target. Jumping from 2 to 7 sets it to 6, so
            // FlipToSpecificPage's loop (while Index < 7) starts with one page left to turn.
            if (_book.Index > PageToFlipTo) {
                _mode = DiaryFlipMode.Backwards;
                _book.Index = PageToFlipTo + 1;
            } else {
                _mode = DiaryFlipMode.Forwards;
                _book.Index = PageToFlipTo - 1;
            }
            _book.AutoFlipCoroutine = StartCoroutine(FlipToSpecificPage());
        }

        public void FlipForward() {
            if (_bookPageTurner.IsFlipping) return;
            if (_book.Index >= _bookPageTurner.TotalPageCount) return;
            if (_book.AutoFlipCoroutine != null || _book.FlippingCoroutine != null) return;
            _bookPageTurner.IsFlipping = true;
            // The drag path is a parabola under the bottom edge. xc is the midpoint between the
            // bottom corners, xl is 90% of the half width, h is 90% of the corner's depth, and dx
            // is 2·xl divided over all frames. Corners at x = -400 and 400 with y = -300 give xc
            // 0, xl 360, h 270 and dx 18 for 40 frames.
            var frameTime        = PageFlipTime / AnimationFramesCount;
            var xc               = (_bookPageTurner.EndBottomRight.x + _bookPageTurner.EndBottomLeft.x) / 2f;
            var xl               = (_bookPageTurner.EndBottomRight.x - _bookPageTurner.EndBottomLeft.x) / 2f * .9f;
            var h                = Mathf.Abs(_bookPageTurner.EndBottomRight.y) * .9f;
            var dx               = xl * 2 / AnimationFramesCount;
            _book.FlippingCoroutine = StartCoroutine(FlipForwards(xc, xl, h, frameTime, dx));
        }
        
        /// <summary>
        /// Checks only the book's page bounds, not IsFlipping or the coroutine fields.
        /// </summary>
        public void FlipForwardInstantly()
        {
            if (!_book.CanLoadNextPage()) return;
            _book.LoadNextPage();
            _bookPageTurner.OnFlip.Invoke();
            SetButtonStatesCorrespondingAvailablePages();
        }

        public void FlipBackward() {
            if (_bookPageTurner.IsFlipping) return;
            if (_book.Index <= 0) return;
            if (_book.AutoFlipCoroutine != null || _book.FlippingCoroutine != null) return;
            _bookPageTurner.IsFlipping = true;
            var frameTime        = PageFlipTime / AnimationFramesCount;
            var xc               = (_bookPageTurner.EndBottomRight.x + _bookPageTurner.EndBottomLeft.x) / 2f;
            var xl               = (_bookPageTurner.EndBottomRight.x - _bookPageTurner.EndBottomLeft.x) / 2f * .9f;
            var h                = Mathf.Abs(_bookPageTurner.EndBottomRight.y) * .9f;
            var dx               = xl * 2 / AnimationFramesCount;
            _book.FlippingCoroutine = StartCoroutine(FlipBackwards(xc, xl, h, frameTime, dx));
        }
        
        public void FlipBackwardInstantly()
        {
            if (!_book.CanLoadPreviousPage()) return;
            _book.LoadPreviousPage();
            _bookPageTurner.OnFlip.Invoke();
            SetButtonStatesCorrespondingAvailablePages();
        }

        private IEnumerator FlipToSpecificPage () {
            var frameTime = PageFlipTime / AnimationFramesCount;
            var xc = (_bookPageTurner.EndBottomRight.x + _bookPageTurner.EndBottomLeft.x) / 2f;
            var xl = (_bookPageTurner.EndBottomRight.x - _bookPageTurner.EndBottomLeft.x) / 2f * 0.9f;
            var h = Mathf.Abs (_bookPageTurner.EndBottomRight.y) * 0.9f;
            var dx = xl * 2 / AnimationFramesCount;
            switch (_mode) {
                case DiaryFlipMode.Forwards:
                    while (_book.Index < PageToFlipTo) {
                        // Index is not changed inside this loop; the loop ends once Index, updated
                        // outside this method, reaches PageToFlipTo.
                        StartCoroutine(FlipForwards (xc, xl, h, frameTime, dx));
                        yield return new WaitForSeconds (TimeBetweenPages);
                    }
                    break;
                case DiaryFlipMode.Backwards:
                    while (_book.Index > PageToFlipTo) {
                        StartCoroutine(FlipBackwards (xc, xl, h, frameTime, dx));
                        yield return new WaitForSeconds (TimeBetweenPages);
                    }
                    break;
            }
            // Clearing this lets the animated entry points start again.
            _book.AutoFlipCoroutine = null;
        }

        private IEnumerator FlipForwards(float xc, float xl, float h, float frameTime, float dx) {
            // Starts at the right corner xc + xl, where y = -h/xl²·(x-xc)² equals -h, and moves
            // left by dx each frame. With the numbers above, x runs 360, 342, … 0 (y = 0 at the
            // midpoint) … down to -342.
            var x = xc + xl;
            var y = -h / (xl * xl) * (x - xc) * (x - xc);
            _bookPageTurner.DragRightPageToPoint (new Vector3 (x, y, 0));
            for (var counter = 0; counter < AnimationFramesCount; counter++) {
                y = -h / (xl * xl) * (x - xc) * (x - xc);
                _bookPageTurner.UpdateBookRTLToPoint (new Vector3 (x, y, 0));
                yield return new WaitForSeconds (frameTime);
                x -= dx;
            }
            _bookPageTurner.ReleasePage ();
            _book.FlippingCoroutine = null;
        }

        private IEnumerator FlipBackwards(float xc, float xl, float h, float frameTime, float dx) {
            // Mirror of FlipForwards: starts at the left corner xc - xl and moves right by dx each
            // frame.
            var x = xc - xl;
            var y = -h / (xl * xl) * (x - xc) * (x - xc);
            _bookPageTurner.DragLeftPageToPoint (new Vector3 (x, y, 0));
            for (var counter = 0; counter < AnimationFramesCount; counter++) {
                y = -h / (xl * xl) * (x - xc) * (x - xc);
                _bookPageTurner.UpdateBookLTRToPoint (new Vector3 (x, y, 0));
                yield return new WaitForSeconds (frameTime);
                x += dx;
            }
            _bookPageTurner.ReleasePage ();
            _book.FlippingCoroutine = null;
        }
        
        /// <summary>
        /// Either button may be unassigned; each one is enabled only when the book can step that
        /// way.
        /// </summary>
        public void SetButtonStatesCorrespondingAvailablePages()
        {
	        if (_previousButton != null)
	        {
		        _previousButton.interactable = _book.CanLoadPreviousPage();
	        }

	        if (_nextButtons != null)
	        {
		        _nextButtons.interactable = _book.CanLoadNextPage();
	        }
        }
    }
}
