/*
 * Handles writing one chat reply. Every frame, Update enables the submit button only while
 * SchoolNetworkService.HasValidMessage accepts the typed text, but skips this while a submission
 * is pending. PostChatReply locks the button, subscribes to the success and no-internet events,
 * and then submits. Either callback clears the pending state and unsubscribes; success also hides
 * this object and shows _scrollChat.
 */
using Lantaro.MyChild.School;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WriteChatReply : MonoBehaviour
    {
        [SerializeField]
        private TMP_InputField _inputField;
        [SerializeField]
        private Button _submitButton;
        [SerializeField]
        private GameObject _scrollChat;

        /// <summary>
        /// While this is true, Update leaves the button disabled.
        /// </summary>
        private bool _waitingForSubmitResponce;
        
        private void Update() {
            if (!_waitingForSubmitResponce) {
                _submitButton.interactable = SchoolNetworkService.HasValidMessage(_inputField.text);
            }
        }
        
        public void ClearChatEntry() {
            _inputField.text = "";
        }

        public void PostChatReply() {
            _waitingForSubmitResponce = true;
            _submitButton.interactable = false;
            // Subscribing before the submit means a callback raised during SubmitChat itself is
            // still received.
            SubscribeToEvents();
            Singleton<SchoolNetworkService>.Instance.SubmitChat(_inputField.text);
        }

        private void SubscribeToEvents() {
            Singleton<SchoolNetworkService>.Instance.OnChatMessageSubmitted.AddListener(OnChatMessageSubmitted);
            Singleton<SchoolNetworkService>.Instance.errorHandler.OnNoInternetAccess.AddListener(OnNoInternetAccess);
        }

        private void UnsubscribeToEvents() {
            Singleton<SchoolNetworkService>.Instance.OnChatMessageSubmitted.RemoveListener(OnChatMessageSubmitted);
            Singleton<SchoolNetworkService>.Instance.errorHandler.OnNoInternetAccess.RemoveListener(OnNoInternetAccess);
        }

        /// <summary>
        /// The typed text is left in place, so the user can submit again.
        /// </summary>
        private void OnNoInternetAccess(string arg0) {
            _waitingForSubmitResponce = false;
            _submitButton.interactable = true;
            UnsubscribeToEvents();
        }

        private void OnChatMessageSubmitted(ChatMessage arg0) {
            _waitingForSubmitResponce = false;
            _submitButton.interactable = true;
            // The input text is not cleared here; ClearChatEntry does that separately.
            gameObject.SetActive(false);
            _scrollChat.SetActive(true);

            UnsubscribeToEvents();
        }    
    }
