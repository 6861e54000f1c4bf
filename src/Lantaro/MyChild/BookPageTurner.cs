using PRIBEVAN;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Turns the pages of a book by a page corner dragged across it: right to left turns forward,
    /// left to right back. A page released past the spine turns, and the book moves to that page.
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

        /// <summary>
        /// The page under the right-hand page, where the next page's content is placed.
        /// </summary>
        public Image RightNext;

        public UnityEvent OnFlip = new UnityEvent();

        private FlipMode _mode;
        private Vector3 _followPoint;

        public bool IsFlipping { get; set; }

        public int TotalPageCount => Book.TotalPageCount;

        /// <summary>
        /// The bottom corners of the book in the turner's space.
        /// </summary>
        public Vector3 EndBottomRight => new Vector3(RectTransform.rect.xMax, RectTransform.rect.yMin, 0);
        public Vector3 EndBottomLeft => new Vector3(RectTransform.rect.xMin, RectTransform.rect.yMin, 0);

        private Book Book => _book != null ? _book : (_book = GetComponentInParent<Book>());

        public void DragRightPageToPoint(Vector3 point)
        {
            _mode = FlipMode.RightToLeft;
            _followPoint = point;
        }

        public void DragLeftPageToPoint(Vector3 point)
        {
            _mode = FlipMode.LeftToRight;
            _followPoint = point;
        }

        public void UpdateBookRTLToPoint(Vector3 point)
        {
            _followPoint = point;
        }

        public void UpdateBookLTRToPoint(Vector3 point)
        {
            _followPoint = point;
        }

        /// <summary>
        /// Lets go of the dragged page: it turns when its corner is past the spine.
        /// </summary>
        public void ReleasePage()
        {
            float spine = (EndBottomRight.x + EndBottomLeft.x) / 2f;
            if (_mode == FlipMode.RightToLeft && _followPoint.x < spine)
            {
                Book.LoadNextPage();
            }
            else if (_mode == FlipMode.LeftToRight && _followPoint.x > spine)
            {
                Book.LoadPreviousPage();
            }
            _mode = FlipMode.None;
            IsFlipping = false;
            OnFlip.Invoke();
        }

        /// <summary>
        /// Removes the page content placed under the parent.
        /// </summary>
        public void DestroyChildrenPopulaters(GameObject parent)
        {
            foreach (var populater in parent.GetComponentsInChildren<BookPagePopulater>(true))
            {
                Destroy(populater.gameObject);
            }
        }
    }
}
