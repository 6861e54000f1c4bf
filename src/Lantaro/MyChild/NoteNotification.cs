/*
 * Note-panel notification data with a fixed wait time of five. It exposes its text for
 * localisation and resolves named rule instances from the MyChild rules. Create builds an instance
 * in code from its parts, setting Name in the initializer and the rest afterwards.
 */
using Audio;
using DialogueModel.TextFiles;
using PRIBEVAN;
using PRIBEVAN.Notifications;
using Model;
using System.Collections.Generic;

namespace Lantaro.MyChild
{
    [DataModel]
    public class NoteNotification : NotePanelNotification, ILocaliseable
    {
        public const float TutorialWaitTime = 5;

        protected override float WaitTime => TutorialWaitTime;

        public List<LocaliseableText> GetTextsForLocalising()
        {
            var texts = new List<LocaliseableText>();

            // Registers the Text field under its own field name, keyed by this notification's
            // Name, with 90 as the last argument.
            texts.Add(LocaliseableText.Create(nameof(Text), base.Name, Text, 90));
            return texts;
        }

        /// <summary>
        /// Looks up the rule of this same type by name in MyChildRules.
        /// </summary>
        protected override NotePanelNotification GetRule(string ruleName)
        {
            return GameRules<MyChildRules>.Get<NoteNotification>(ruleName);
        }

        public static NoteNotification Create(string name, string panel, int priority, string text, string icon)
        {
            var notification = new NoteNotification()
            {
                Name = name
            };
            notification.Panel = panel;
            notification.Priority = priority;
            notification.Text = text;
            notification.Icon = icon;
            return notification;
        }
    }
}
