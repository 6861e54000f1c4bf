/*
 * Displays one school comment row and sends its reply button back to the DisplaySchoolComments
 * that spawned it. AssignAndDisplayComment must run before the button is pressed, because it
 * stores the comment and the parent that BeginReplyComment uses.
 */
using UnityEngine;

using TMPro;
using UnityEngine.UI;

namespace Lantaro.MyChild.School
{
    public class UISchoolComment : PRIBEVAN.ManagedBehaviour
    {
        #region Variable Declerations
        [SerializeField]
        public Button _respondButton;

        private ApiCommentResponse _assignedComment;
        private DisplaySchoolComments _displaySchoolComments;

        #endregion

        #region Serialize Field Declarations
        [SerializeField]
        private TMP_Text _titleText;

        [SerializeField]
        private TMP_Text _questionText;

        #endregion

        #region Methods
        protected override void OnAwake()
        {
            base.OnAwake();
            // Wired once on awake; pressing the button before AssignAndDisplayComment has run
            // leaves no parent to call.
            _respondButton.onClick.AddListener(BeginReplyComment);
        }

        public void AssignVaules(ApiCommentResponse comment)
        {
            // IDs 1 to 5 take a localized title, for example ID 3 reads key
            // "School_Feedback_Chapter3Title"; any other ID shows the server-supplied title.
            if (comment.id >= 1 && comment.id <= 5)
            {
                _titleText.text = GetLocalizedChapterTitle(comment.id);
            } 
            else 
            {
                _titleText.text = comment.title;
            }

            _questionText.text = comment.question;

            // Answered comments keep their row but cannot be replied to again.
            _respondButton.interactable = !comment.answered;
        }

        public string GetLocalizedChapterTitle(int id)
        {
           return Singleton<PRIBEVAN.LocalisationService>.Instance.GetLocalisedText("School_Feedback_Chapter" + id + "Title");
        }


        public void AssignAndDisplayComment(ApiCommentResponse comment, DisplaySchoolComments displaySchoolComments)
        {
            _assignedComment = comment;
            _displaySchoolComments = displaySchoolComments;

            AssignVaules(comment);
        }

        public void BeginReplyComment()
        {
            _displaySchoolComments.ReplyToComment(_assignedComment);
        }

        #endregion

    }
}
