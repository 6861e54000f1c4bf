/*
 * Defines the angry character state: the animator property names, mood and mode it maps to, and
 * how it reacts to being tickled.
 */
using UnityEngine;
using PRIBEVAN;

namespace Lantaro.MyChild
{
    public class AngryState : CharacterState
    {
        public override string PropertyName
        {
            get
            {
                return "IsAngry";
            }
        }

        public override string PercentagePropertyName
        {
            get
            {
                return "Anger";
            }
        }

        public override Mood CausesMood
        {
            get
            {
                return Mood.Angry;
            }
        }

        public override CharacterMode StateID
        {
            get
            {
                return CharacterMode.Angry;
            }
        }

        protected override void Tickle(Partner.BodyPart bodyPart)
        {
            // If the day has an event configured under "AngryTickled", that event is fired first;
            // the prompt with the same key is then tried whether or not an event was found.
            if(Singleton<GameManager>.Instance.TryFindDayEvent("AngryTickled", out string eventToFire))
            {
                GameEventService.Fire(eventToFire, this);
            }
            Singleton<GameManager>.Instance.TryRunPrompt("AngryTickled");
        }
    }
}
