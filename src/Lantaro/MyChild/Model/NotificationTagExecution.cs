/*
 * Dialogue tag handler that hands a node's text to a mail panel and waits for it. The second
 * space-separated word of the tag names the panel, the node text is stripped by the dialogue
 * coroutine settings, and the coroutine yields on the panel's WaitForNewMail and then one more
 * frame.
 */
using System.Collections;
using PRIBEVAN;
using static PRIBEVAN.Dialogue;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class NotificationTagExecution : AbstractDialogueCoroutine
    {
        public override IEnumerator HandleTagExecution(Node tNode)
        {
            // Splits on single spaces: a tag such as "mail Inbox" gives the panel name "Inbox",
            // and a one-word tag is logged and ends the coroutine.
            string[] split = tNode.tag.Split(' ');
            if (split.Length < 2)
            {
                Log.Error("DialogueTags",
                    $"Unable to process TagExecutionerMail due to tags list having less than 2 entries");
                yield break;
            }

            string name = split[1];
            string text = tNode.text;
            
            text = DialogueService.Instance.Settings.CoroutineSettings.ExtractRawContent(text);
            
            MailModalPanel panel = Game.Instance.FindByName<MailModalPanel>(name);

            if (panel == null)
            {
                Log.Error("Unable to find MailModalPanel by name " + name);
                yield break;
            }
            
            // The panel name is also passed as the first argument to WaitForNewMail.
            yield return panel.WaitForNewMail(name, text);
            yield return null;
        }
    }
}
