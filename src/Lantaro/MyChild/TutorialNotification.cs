/*
 * Upper-panel tutorial notification data with a fixed wait time of five. It exposes its header and
 * text for localisation and resolves named rule instances from the MyChild rules. Create builds
 * one in code, including an image list copied into an array.
 */
using Audio;
using DialogueModel.TextFiles;
using PRIBEVAN;
using PRIBEVAN.Notifications;
using Model;
using System.Collections.Generic;
using System.Linq;

namespace Lantaro.MyChild
{
    [DataModel]
    public class TutorialNotification : UpperPanelNotification, ILocaliseable
    {
        public const float TutorialWaitTime = 5;

        protected override float WaitTime => TutorialWaitTime;

        public List<LocaliseableText> GetTextsForLocalising()
        {
            var texts = new List<LocaliseableText>();

            // Header and Text are registered separately under this notification's Name, with 15
            // and 120 as their last arguments.
            texts.Add(LocaliseableText.Create(nameof(Header), base.Name, Header, 15));
            texts.Add(LocaliseableText.Create(nameof(Text), base.Name, Text, 120));
            return texts;
        }

        protected override UpperPanelNotification GetRule(string ruleName)
        {
            return GameRules<MyChildRules>.Get<TutorialNotification>(ruleName);
        }

        public static TutorialNotification Create(string name, string panel, int priority, string text, string header, string icon, IEnumerable<string> images)
        {
            var notification = new TutorialNotification()
            {
                Name = name
            };
            notification.Panel = panel;
            notification.Priority = priority;
            notification.Header = header;
            notification.Text = text;
            notification.Icon = icon;
            // ToArray copies the sequence; a null images argument makes LINQ throw
            // ArgumentNullException.
            notification.Images = images.ToArray();
            return notification;
        }
    }
}
