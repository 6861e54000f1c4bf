/*
 * Coroutine base for notifications shown on UpperPanel; subclasses supply the rule lookup through
 * GetRule. ShowNotification loads the named rule and fills the panel with its icon, header and
 * text, plus the first listed image for tutorial rules. It then waits before reporting completion
 * through onComplete. A cancel request seen at any check is confirmed with Cancel and ends the
 * coroutine without calling onComplete.
 */
using PRIBEVAN;
using PRIBEVAN.Notifications;
using Newtonsoft.Json;
using System;
using System.Collections;
using UnityEngine;

namespace Lantaro.MyChild
{
    public abstract class UpperPanelNotification : AbstractNotification<UpperPanel>
    {
        public const float DefaultUpperPanelWaitTime = 3.0f;

        [JsonProperty]
        public string Icon { get; protected set; }

        [JsonProperty("Text")]
        public string Text { get; protected set; }

        [JsonProperty]
        public string Header { get; protected set; }

        /// <summary>
        /// Image resource paths; ShowNotification reads them only from TutorialNotification rules
        /// and shows just the first.
        /// </summary>
        [JsonProperty]
        public string[] Images { get; protected set; }

        [JsonIgnore]
        protected virtual float WaitTime { get { return DefaultUpperPanelWaitTime; } }

        public override IEnumerator ShowNotification(UpperPanel panel, string ruleName, Action<INotificationConfig> onComplete, CancellationToken token)
        {
            // Checked before anything loads, so a notification that is already cancelled never
            // touches the panel.
            if (token.IsRequestingCancellation)
            {
                token.Cancel();
                yield break;
            }

            var rule = GetRule(ruleName);

            // For a missing rule the token is cancelled, but onComplete still runs so the caller
            // learns the notification ended.
            if (rule == null)
            {
                Log.Error("Notification", $"Notification rule {ruleName} can't be found. Exiting show notification early");
                token.Cancel();
                onComplete(this);
                yield break;
            }

            var iconSprite = Resources.Load<Sprite>(rule.Icon);
            var headerLocKey = MyChildRules.GetLocalisationRuleKey<TutorialNotification>(ruleName, nameof(rule.Header));
            var textLocKey = MyChildRules.GetLocalisationRuleKey<TutorialNotification>(ruleName, nameof(rule.Text));

            if (rule is TutorialNotification)
            {
                Sprite imageSprite = null;
                var tutorial = ((TutorialNotification)rule);
                if (tutorial.Images != null && tutorial.Images.Length >= 1)
                {
                    imageSprite = Resources.Load<Sprite>(tutorial.Images[0]);
                }

                panel.Set(iconSprite, imageSprite, rule.Header, headerLocKey, rule.Text, textLocKey);
            }
            else
            {
                panel.Set(iconSprite, null, rule.Header, headerLocKey, rule.Text, textLocKey);
            }

            // Real time is used, so the wait keeps advancing while Time.timeScale is 0; with
            // WaitTime 3 and a start of 10.0, the loop yields each frame until
            // realtimeSinceStartup reaches 13.0.
            var startTime = Time.realtimeSinceStartup;
            if (!panel.IgnoringWaitTime)
            {
                while (Time.realtimeSinceStartup < startTime + WaitTime)
                {
                    if (token.IsRequestingCancellation)
                    {
                        token.Cancel();
                        yield break;
                    }

                    yield return null;
                }
            }
            else
            {
                // When the panel ignores the wait time, the notification stays up until a cancel
                // is requested, and this path never reaches onComplete.
                while (true)
                {
                    if (token.IsRequestingCancellation)
                    {
                        token.Cancel();
                        yield break;
                    }

                    yield return null;
                }
            }

            onComplete(this);
            yield break;
        }

        protected abstract UpperPanelNotification GetRule(string ruleName);
    }
}
