/*
 * Runs a reply form for a school comment. ReplyToComment stores the target comment and clears the
 * input, and PostCommentAnswer sends the text through SchoolNetworkService. One of two event
 * handlers then ends the request. Listeners are attached only while a submission is pending and
 * are removed in whichever handler fires. A success hides this form and shows the comments scroll
 * view.
 */
using Lantaro.MyChild.School;
using UnityEngine;
using UnityEngine.Serialization;
using TMPro;
using UnityEngine.Events;
using UnityEngine.UI;

public class WriteCommentAnswer : MonoBehaviour {
    private ApiCommentResponse _commentAnswering;
    [SerializeField]
    private TMP_InputField _inputField;
    [SerializeField]
    private Button _submitButton;
    [SerializeField]
    private UISchoolComment _displayComment;
    [FormerlySerializedAs("_scrollChat")]
    [SerializeField]
    private GameObject _scrollComments;
    private bool _waitingForSubmitResponce;

    void Update() {
        // While a submission is pending, Update keeps the button disabled rather than re-enabling
        // it for valid text.
        if (!_waitingForSubmitResponce) {
            _submitButton.interactable = SchoolNetworkService.HasValidMessage(_inputField.text);
        }
    }
    public void ReplyToComment(ApiCommentResponse comment) {
        _commentAnswering = comment;
        _inputField.text = "";
        _displayComment.AssignVaules(comment);
        _inputField.Select();
    }
    public void PostCommentAnswer() {
        _waitingForSubmitResponce = true;
        _submitButton.interactable = false;
        // Listeners are attached before the request is sent, so a response raised during the call
        // is still caught. ReplyToComment must have set the target comment before this runs.
        SubscribeToEvents();
        SchoolNetworkService.Instance.SubmitCommentsMessage(_commentAnswering.id, _inputField.text);
    }

    private void SubscribeToEvents() {
        SchoolNetworkService.Instance.OnCommentSubmitted.AddListener(OnCommentSubmitted);
        SchoolNetworkService.Instance.errorHandler.OnNoInternetAccess.AddListener(OnNoInternetAccess);
    }
    private void UnsubscribeToEvents() {
        SchoolNetworkService.Instance.OnCommentSubmitted.RemoveListener(OnCommentSubmitted);
        SchoolNetworkService.Instance.errorHandler.OnNoInternetAccess.RemoveListener(OnNoInternetAccess);
    }
    private void OnNoInternetAccess(string arg0) {
        _waitingForSubmitResponce = false;
        _submitButton.interactable = true;
        UnsubscribeToEvents();
    }

    private void OnCommentSubmitted(ApiCommentSubmitResponce arg0) {
        _waitingForSubmitResponce = false;
        _submitButton.interactable = true;
        gameObject.SetActive(false);
        _scrollComments.SetActive(true);
        UnsubscribeToEvents();
    }
}
