using PRIBEVAN;
using PRIBEVAN.Notifications;
using Newtonsoft.Json;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Note-panel counterpart of UpperPanelNotification. Once the note is shown, it runs the full
    /// WaitTime unless a cancel is requested.
    /// </summary>
    public abstract class NotePanelNotification : AbstractNotification<NotePanel>
    {
        public const float DefaultUpperPanelWaitTime = 3.0f;

        [JsonProperty]
        public string Icon { get; protected set; }

        [JsonProperty("Text")]
        public string Text { get; protected set; }

        [JsonIgnore]
        protected virtual float WaitTime { get { return DefaultUpperPanelWaitTime; } }

        public override IEnumerator ShowNotification(NotePanel panel, string ruleName, Action<INotificationConfig> onComplete, CancellationToken cancellationToken)
        {
            var rule = GetRule(ruleName);

            if (rule == null)
            {
                Log.Error("Notification", $"Notification rule {ruleName} can't be found. Exiting show notification early");
                cancellationToken.Cancel();
                onComplete(this);
                yield break;
            }

            var locKey = MyChildRules.GetLocalisationRuleKey<NoteNotification>(ruleName, nameof(rule.Text));
            var text = DialogueService.Instance.GetGameData(rule.Text, locKey);
            var iconImage = Resources.Load<Image>(rule.Icon);
            panel.Set(iconImage, text);

            // Scaled time: with Time.timeScale at 0 this wait does not advance, unlike the
            // real-time wait of the upper panel. A cancel requested by the note icon ends it.
            for (var waited = 0f; waited < WaitTime; waited += Time.deltaTime)
            {
                if (cancellationToken.IsRequestingCancellation)
                {
                    cancellationToken.Cancel();
                    yield break;
                }

                yield return null;
            }

            onComplete(this);
            yield break;
        }

        protected abstract NotePanelNotification GetRule(string ruleName);
    }
}
