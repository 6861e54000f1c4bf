/*
 * Fills one chat row with the author, the message text and the creation time. The time uses the
 * "g" pattern, which is short date plus short time, in the culture whose code the localisation
 * service's language rule supplies.
 */
using System.Globalization;
using UnityEngine;

using TMPro;

namespace Lantaro.MyChild.School
{
    public class UIChatMessage : PRIBEVAN.ManagedBehaviour
    {
        #region VariableDeclerations
        private ChatMessage _assignedChat;
        #endregion

        #region SerializeFieldDeclerations
        [SerializeField]
        private TMP_Text _userNameText;

        [SerializeField]
        private TMP_Text _messageText;

        [SerializeField]
        private TMP_Text _timeText;
        #endregion

        #region Methods


        public void AssignAndDisplayChatMessage(ChatMessage chatMessage)
        {
            _assignedChat = chatMessage;
            _userNameText.text = _assignedChat.createdBy;
            _messageText.text = _assignedChat.message;

            var culture = Singleton<PRIBEVAN.LocalisationService>.Instance.LanguageRule.CultureInfoShortCode;

            // The culture is looked up on each call, so a language change shows up the next time a
            // message is assigned.
            _timeText.text = _assignedChat.createdAt.ToString("g", new CultureInfo(culture));
        }
        #endregion
    }
}
