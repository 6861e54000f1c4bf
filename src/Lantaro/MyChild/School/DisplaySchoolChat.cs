using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace Lantaro.MyChild.School
{
    /// <summary>
    /// This class controls the flow of spawning chat messages for display in the chat view in SchoolChatControl.
    /// New chat messages are added to the "top" of the chat view and the previous  chat messages will be
    /// pushed aside.
    /// If there are more new messages than the view can hold, an elastic scroll to the beginning of the view
    /// will add those messages once the collapsable refresh view has been refreshed.
    /// The current bookmarking is made so the same chat message will not be handled multiple times.
    /// 
    /// The actual instantiation of the content is handled in ScrollViewPopulater, whereas the content of
    /// each spawned chat messages content is handled in UIChatMessage.
    /// </summary>
    public class DisplaySchoolChat : ManagedBehaviour
    {
        private enum RefreshReason
        {
            NONE,
            FULL_REFRESH,
            GET_NEWER_ENTRIES,
            GET_OLDER_ENTRIES
        }

        /// <summary>
        /// -1 means there are no older pages to load. Otherwise this holds the page cursor for the
        /// next older fetch.
        /// </summary>
        private int _pageAfter = -1;
        private RefreshReason _refreshReason;

        [SerializeField]
        private MyScrollView _scrollView = null;

        [SerializeField]
        private ScrollViewPopulater _scrollViewPopulater = null;

        [FormerlySerializedAs("_commentPrefabToSpawn")]
        [SerializeField]
        private GameObject _chatPrefabToSpawn = null;

        private const float MINIMUM_WAIT_TIME = 1.0f;

        private ApiChatResponse _chatResponse;
        /// <summary>
        /// Keyed by message id, so a message fetched again replaces the old copy instead of
        /// appearing twice.
        /// </summary>
        Dictionary<int, ChatMessage> _messagesDict = new Dictionary<int, ChatMessage>();

        [FormerlySerializedAs("m_UIRefreshControl")]
        [SerializeField]
        private PullToRefresh.UIRefreshControl _uiRefreshControl = null;

        private bool _waitingForChatDownload = false;

        public UnityEvent OnPartialRefreshComptleted = new UnityEvent();

        #region PUBLIC_METHODS

        public void InitializeChat()
        {
            // Runs only once; after that, refreshes go through RefreshItems.
            if (_messagesDict.Count > 0)
                return;

            StartCoroutine(RefreshItemsCoroutine(false, MyScrollView.ScrollPosition.ScrollToBottom, LoadLatestEntriesOnly));
        }

        public void RefreshItems()
        {
            if (_messagesDict.Count == 0) // if we have zero results we can't request newer entries and must pull all
            {
                InitializeChat();
                return;
            }

            StartCoroutine(RefreshItemsCoroutine(true, MyScrollView.ScrollPosition.ScrollToBottom, LoadNewerEntries));
        }

        private IEnumerator RefreshItemsCoroutine(bool waitMinimumTime, MyScrollView.ScrollPosition postUpdateScroll, System.Func<bool> loadMethod)
        {
            _waitingForChatDownload = true;
            // Starts the request before the wait; the wait ends when OnChatDownloaded clears the
            // flag.
            bool loadSuccessfull = loadMethod.Invoke();

            if (waitMinimumTime) // a purely aesthetic wait
                yield return new WaitForSeconds(MINIMUM_WAIT_TIME);

            // If neither a download nor a submit event clears the flag, this waits forever and
            // refreshing never ends.
            yield return new WaitUntil(() => !_waitingForChatDownload);

            if (loadSuccessfull) {
                PopulateChat();
                yield return UpdateChatVisuals(postUpdateScroll);
            }

            // Always called, even when nothing was loaded, so the pull indicator closes.
            _uiRefreshControl.EndRefreshing();
        }

        void StartGettingOlderEntries()
        {
            if (_messagesDict.Count == 0) // if we have zero results we can't request newer entries and must pull all
            {
                InitializeChat();
                return;
            }

            StartCoroutine(RefreshItemsCoroutine(true, MyScrollView.ScrollPosition.ScrollToStored, LoadOlderEntries));
        }

        #endregion PUBLIC_METHODS

        #region LIFECYCLE

        protected override void OnStart()
        {
            base.OnStart();
            _uiRefreshControl.OnPushEvent.AddListener(RefreshItems);
            _uiRefreshControl.OnPullEvent.AddListener(StartGettingOlderEntries);

            Singleton<SchoolNetworkService>.Instance.OnChatDownloaded.AddListener(OnChatDownloaded);
            Singleton<SchoolNetworkService>.Instance.OnChatMessageSubmitted.AddListener(OnChatMessageSubmitted);
        }

        void OnChatMessageSubmitted(ChatMessage message)
        {
            // A submit counts as finished waiting, so a refresh already running moves on before
            // its own download arrives.
            _waitingForChatDownload = false;
            StartCoroutine(RefreshItemsCoroutine(false, MyScrollView.ScrollPosition.ScrollToBottom, LoadNewerEntries));
        }

        void OnChatDownloaded(ApiChatResponse chatResponse)
        {
            // Incoming messages are merged in before any cursor is updated.
            if (_refreshReason == RefreshReason.NONE || _refreshReason == RefreshReason.FULL_REFRESH) {
                AddNewEntries(chatResponse);
            } else if (_refreshReason == RefreshReason.GET_NEWER_ENTRIES) {
                AddNewEntries(chatResponse);
                if (chatResponse.page.after != null) {
                    int newPageAfter = (int)chatResponse.page.after;
                    // Follows the next page only while its cursor is unknown, so repeated cursors
                    // cannot cause endless fetching.
                    if (!_messagesDict.ContainsKey(newPageAfter) && _pageAfter != newPageAfter) {// if the next page contains new entries, fetch all
                        // Returns early and keeps the reason and the waiting flag, so the next
                        // response goes through this branch again.
                        Singleton<SchoolNetworkService>.Instance.RequestChat(pageAfter: newPageAfter); // everything will be handled like a newEntry in on success
                        return;
                    }
                }
            } else if (_refreshReason == RefreshReason.GET_OLDER_ENTRIES) {
                // The height is recorded before adding content, so ScrollToStored can keep the
                // view in place.
                _scrollView._previousHeight = _scrollView.content.GetHeight();
                AddNewEntries(chatResponse);
                // A missing cursor means the oldest page has been reached.
                _pageAfter = chatResponse.page.after ?? -1;
            }

            // Sets the cursor only when no cursor is stored yet and that page is not already
            // loaded.
            if (chatResponse.page.after != null && _pageAfter == -1 && !_messagesDict.ContainsKey((int)chatResponse.page.after))
                _pageAfter = (int)chatResponse.page.after;

            _refreshReason = RefreshReason.NONE;
            _waitingForChatDownload = false;
        }

        private void AddNewEntries(ApiChatResponse chatResponse)
        {
            foreach (ChatMessage message in chatResponse.messages)
                _messagesDict[message.id] = message; // overrwrites if it exists, ads if it doesn't
        }

        bool LoadLatestEntriesOnly()
        {
            _refreshReason = RefreshReason.FULL_REFRESH;
            Singleton<SchoolNetworkService>.Instance.RequestChat();
            return true;
        }

        bool LoadNewerEntries()
        {
            _refreshReason = RefreshReason.GET_NEWER_ENTRIES;
            Singleton<SchoolNetworkService>.Instance.RequestChat();
            return true;
        }

        public bool LoadOlderEntries()
        {
            // With no older page, the wait is cleared at once and false skips repopulating.
            if (_pageAfter == -1) {
                _waitingForChatDownload = false;
                return false;
            }
            _refreshReason = RefreshReason.GET_OLDER_ENTRIES;
            Singleton<SchoolNetworkService>.Instance.RequestChat(pageAfter: _pageAfter);

            return true;
        }

        public void PopulateChat()
        {
            // Ordered by id, which assumes ids increase over time, to give a stable display order.
            List<ChatMessage> chatMessages = _messagesDict.Values.OrderBy(t => t.id).ToList();
            // Returns at most as many items as requested; messages are paired with views by index.
            List<GameObject> entries = _scrollViewPopulater.SpawnItems(_chatPrefabToSpawn, chatMessages.Count);

            for (int i = 0; i < entries.Count; i++)
                entries[i].GetComponent<UIChatMessage>().AssignAndDisplayChatMessage(chatMessages[i]);
        }

        IEnumerator UpdateChatVisuals(MyScrollView.ScrollPosition scrollPosition)
        {
            // Layout is only valid after the end of the frame, so the canvases are rebuilt before
            // and after scrolling.
            yield return new WaitForEndOfFrame();
            Canvas.ForceUpdateCanvases();
            _scrollView.ScrollToPosition(scrollPosition);
            Canvas.ForceUpdateCanvases();
            _uiRefreshControl.OnContentUpdated();
        }

        public void ClearChat()
        {
            // After this the message count is 0, so the next refresh loads everything again
            // through InitializeChat.
            _messagesDict = new Dictionary<int, ChatMessage>();
            _pageAfter = -1;
            _scrollViewPopulater.ClearScrollList();
        }

        #endregion

    }
}
