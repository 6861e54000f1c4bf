using PRIBEVAN;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Turns the pages of a book: a page corner is dragged across the spine and released. A release
    /// past the spine completes the turn, moving the book one page on (right to left) or back (left
    /// to right) and firing OnFlip; a release short of it leaves the page where it was.
    /// </summary>
    public class BookPageTurner : ManagedBehaviour
    {
        private enum FlipMode
        {
            None,
            RightToLeft,
            LeftToRight
        }

        [SerializeField] private Book _book;
        [SerializeField] private Image _rightNext;

        public UnityEvent OnFlip = new UnityEvent();

        public bool IsFlipping { get; set; }

        private FlipMode _mode;
        private Vector3 _dragPoint;

        /// <summary>
        /// The page the book shows; pages are spawned under it.
        /// </summary>
        public Image RightNext => _rightNext;

        public int TotalPageCount => _book.TotalPageCount;

        /// <summary>
        /// The bottom corners of the book, in its own space around the spine.
        /// </summary>
        public Vector3 EndBottomLeft => new Vector3(RectTransform.rect.xMin, RectTransform.rect.yMin, 0);

        public Vector3 EndBottomRight => new Vector3(RectTransform.rect.xMax, RectTransform.rect.yMin, 0);

        private float Spine => (EndBottomLeft.x + EndBottomRight.x) / 2f;

        protected override void OnAwake()
        {
            base.OnAwake();
            if (_book == null)
            {
                _book = GetComponentInParent<Book>();
            }
        }

        public void DragRightPageToPoint(Vector3 point)
        {
            StartDrag(FlipMode.RightToLeft, point);
        }

        public void DragLeftPageToPoint(Vector3 point)
        {
            StartDrag(FlipMode.LeftToRight, point);
        }

        public void UpdateBookRTLToPoint(Vector3 point)
        {
            _dragPoint = point;
        }

        public void UpdateBookLTRToPoint(Vector3 point)
        {
            _dragPoint = point;
        }

        public void ReleasePage()
        {
            FlipMode mode = _mode;
            _mode = FlipMode.None;
            IsFlipping = false;

            if (mode == FlipMode.RightToLeft && _dragPoint.x < Spine && _book.CanLoadNextPage())
            {
                _book.LoadNextPage();
                OnFlip.Invoke();
            }
            else if (mode == FlipMode.LeftToRight && _dragPoint.x > Spine && _book.CanLoadPreviousPage())
            {
                _book.LoadPreviousPage();
                OnFlip.Invoke();
            }
        }

        /// <summary>
        /// Destroys the spawned pages under parent, so the next page takes their place.
        /// </summary>
        public void DestroyChildrenPopulaters(GameObject parent)
        {
            foreach (BookPagePopulater populater in parent.GetComponentsInChildren<BookPagePopulater>(true))
            {
                Destroy(populater.gameObject);
            }
        }

        /// <summary>
        /// A page still in the air is released first, so a bookmark's flips that overlap each
        /// turn their page.
        /// </summary>
        private void StartDrag(FlipMode mode, Vector3 point)
        {
            if (_mode != FlipMode.None) ReleasePage();
            IsFlipping = true;
            _mode = mode;
            _dragPoint = point;
        }
    }
}
