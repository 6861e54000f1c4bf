/*
 * Shows school comments in a scroll view and connects them to the reply panel. It asks
 * SchoolNetworkService for comments and listens for its downloaded and submitted events. It caches
 * the returned list and then spawns one prefab row for each unanswered comment that passes a
 * chapter-save filter. A pull-to-refresh gesture starts a coroutine that ends the refresh
 * animation only after a minimum delay and after a network response clears the waiting flag.
 * Replying hides the list and shows the answer panel until FinishedWithComment swaps them back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Lantaro.MyChild.School
{
    public class DisplaySchoolComments : PRIBEVAN.ManagedBehaviour
    {
        #region private SerializeFields
        /// <summary>
        /// Null until the first download arrives; PopulateComments returns early while it is null
        /// or empty.
        /// </summary>
        private List<ApiCommentResponse> _allComments;

        [SerializeField]
        private ScrollViewPopulater _scrollViewPopulater;

        [SerializeField]
        private GameObject _commentPrefabToSpawn;

        [SerializeField]
        private GameObject _scrollableCommentsContainer;

        [SerializeField]
        private WriteCommentAnswer _writeCommentAnswer;

        [SerializeField]
        private PullToRefresh.UIRefreshControl m_UIRefreshControl;

        /// <summary>
        /// Set when a refresh starts and cleared by either network event, which lets the refresh
        /// coroutine finish.
        /// </summary>
        private bool _waitingForCommentsDownload = false;

        private Dictionary<int, string> _chapterIndexNameDictionary;


        void RefreshItems()
        {
            StartCoroutine(RefreshCommentsCoroutine());
        }

        IEnumerator RefreshCommentsCoroutine()
        {
            _waitingForCommentsDownload = true;
            LoadAndPopulateComments();

            // Guarantees the refresh indicator stays visible at least 1.5 seconds, even when the
            // response arrives sooner.
            yield return new WaitForSeconds(1.5f);

            yield return new WaitUntil(() => !_waitingForCommentsDownload);
            m_UIRefreshControl.EndRefreshing();
        }

        #endregion

        #region Methods

        protected override void OnStart()
        {
            base.OnStart();

            // Listeners are attached in OnStart, so pulls and network events before start-up are
            // not seen by this component.
            m_UIRefreshControl.OnPullEvent.AddListener(new UnityEngine.Events.UnityAction(RefreshItems));
            
            Singleton<SchoolNetworkService>.Instance.OnCommentsDownloaded.AddListener(OnCommentsReceived);
            Singleton<SchoolNetworkService>.Instance.OnCommentSubmitted.AddListener(OnCommentSubmitted);
        }

        /// <summary>
        /// Call when you want to the answer and unanswered commenst, added to UI.
        /// </summary>
        public void LoadAndPopulateComments()
        {
            Singleton<SchoolNetworkService>.Instance.RequestComments();
        }

        /// <summary>
        /// Marks every cached comment with the submitted ID as answered, then redraws the
        /// unanswered list. The replied comment drops out without downloading again.
        /// </summary>
        private void OnCommentSubmitted(ApiCommentSubmitResponce commentReply)
        {
            _waitingForCommentsDownload = false;

            for (int i = 0; i < _allComments.Count; i++)
            {
                if (_allComments[i].id == commentReply.commentID)
                {
                    _allComments[i].answered = true;
                }
            }

            PopulateUnansweredComments();
        }

        private void OnCommentsReceived(List<ApiCommentResponse> allComments)
        {
            _waitingForCommentsDownload = false;
            // Replaces the whole cache, and the view always returns to unanswered comments.
            _allComments = allComments;

            PopulateUnansweredComments();
        }

        public void PopulateAnsweredComments()
        {
            PopulateComments(true);
        }

        public void PopulateUnansweredComments()
        {
            PopulateComments(false);
        }

        /// <summary>
        /// When we reply to a comment we need to move to a different panel, this scrolls to the top enabling and disabling relevant objects.
        /// </summary>
        /// <param name="comment"></param>
        public void ReplyToComment(ApiCommentResponse comment)
        {
            _scrollableCommentsContainer.SetActive(false);
            _writeCommentAnswer.gameObject.SetActive(true);

            _writeCommentAnswer.ReplyToComment(comment);
        }


        /// <summary>
        /// Reset UI incase user is going to a another mailbox tab, or user has submitted their answer to a comment
        /// </summary>
        public void FinishedWithComment()
        {
            _scrollableCommentsContainer.SetActive(true);
            _writeCommentAnswer.gameObject.SetActive(false);
        }


        void PopulateComments(bool anwered)
        {
            if (_allComments.IsNullOrEmpty())
            {
                return;
            }

            // Built lazily once, mapping each chapter's Order to its Name. Two chapters with the
            // same Order would make Dictionary.Add throw.
            if (_chapterIndexNameDictionary == null)
            {
                _chapterIndexNameDictionary = new Dictionary<int, string>();

                foreach (var chapter in PRIBEVAN.GameRules<MyChildRules>.Get<Model.Chapter>())
                {
                    _chapterIndexNameDictionary.Add(chapter.Order, chapter.Name);
                }
            }

            List<ApiCommentResponse> commentsList = _allComments
                .Where(t => IsNotChapterOrHasChapterSave(t))
                .Where(t => t.answered == anwered).ToList();

            // The rows returned are matched to the filtered comments by index.
            List<GameObject> comments = _scrollViewPopulater.SpawnItems(_commentPrefabToSpawn, commentsList.Count);

            for (int i = 0; i < comments.Count; i++)
            {
                comments[i].GetComponent<UISchoolComment>().AssignAndDisplayComment(commentsList[i], this);
            }
        }

        /// <summary>
        /// Treats the comment ID as a chapter Order. The comment is shown if its ID or ID+1 is not
        /// a known Order; otherwise it is shown only once the chapter at ID+1 has a completion
        /// save. For example, with Orders 1 to 5, ID 2 checks chapter 3's save, while ID 5 is
        /// always shown because 6 is absent.
        /// </summary>
        bool IsNotChapterOrHasChapterSave(ApiCommentResponse comment)
        {
            if (_chapterIndexNameDictionary.ContainsKey(comment.id) == false || _chapterIndexNameDictionary.ContainsKey(comment.id + 1) == false)
            {
                return true;
            }

            return Partner.SaveManifest.HasSave(_chapterIndexNameDictionary[comment.id + 1], Partner.SaveEntryType.Completion);
        }

        #endregion
    }
}
