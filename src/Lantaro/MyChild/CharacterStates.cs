/*
 * Concrete character states, each binding a CharacterMode to its flag property, percentage
 * property and resulting Mood. Happy and Sad also set the state machine's Mood on entry. Sad and
 * Shame silence body tickling, and Trauma swaps tickling and head ruffling for denial events.
 */
namespace Lantaro.MyChild
{
    using Partner;
    using Fabric;
    using PRIBEVAN;
    
    /// <summary>
    /// The main character can be in various states. These reflect the various emotional and physical states they are in.
    /// </summary>
    public class AnxiousState : CharacterState
    {
        public override string PropertyName { get; } = "IsAnxious";

        public override string PercentagePropertyName { get; } = "Anxiety";
        public override Mood CausesMood => Mood.MidAnxious;

        public override CharacterMode StateID => CharacterMode.Anxious;
    }

    public class HappyState : CharacterState
    {
        /// <summary>
        /// Shared constant so the percentage property name can be referenced from outside the
        /// state.
        /// </summary>
        public const string StatePropertyName = "Happiness";
            
        public override string PropertyName { get; } = "IsHappy";
        public override string PercentagePropertyName { get; } = StatePropertyName;
        public override Mood CausesMood => Mood.Happy;

        public override CharacterMode StateID => CharacterMode.Happy;

        public override void Entered()
        {
            base.Entered();
            
            // Set after the base Entered so the state machine reports Happy once this state is
            // active.
            CharacterStateMachine.Mood = Mood.Happy;
        }
    }

    public class SadState : CharacterState
    {

        public const string StatePropertyName = "Sadness";
        public override string PropertyName { get; } = "IsSad";

        public override string PercentagePropertyName { get; } = StatePropertyName;
        public override Mood CausesMood => Mood.Sad;

        public override CharacterMode StateID => CharacterMode.Sad;

        public override void Entered()
        {
            base.Entered();

            CharacterStateMachine.Mood = Mood.Sad;
        }

        /// <summary>
        /// Overriding with an empty body case means a body click in this state adds no Comfort,
        /// plays no motion and runs no Tickled prompt.
        /// </summary>
        protected override void Tickle(BodyPart bodyPart)
        {
            switch (bodyPart)
            {
                case BodyPart.Body:
                   //No tickling in this mood state
                    break;

            }
        }

        

    }

    public class ShameState : CharacterState
    {

        public override string PropertyName { get; } = "IsShameful";
        public override string PercentagePropertyName { get; } = "Shame";
        public override Mood CausesMood => Mood.MidShame;

        public override CharacterMode StateID => CharacterMode.Shame;

        /// <summary>
        /// Same as SadState: body tickling is skipped entirely.
        /// </summary>
        protected override void Tickle(BodyPart bodyPart)
        {
            switch (bodyPart)
            {
                case BodyPart.Body:
                   //No tickling in this mood state
                    break;

            }
        }
    }

    public class TraumaState : CharacterState
    {
        public override string PropertyName { get; } = "IsTraumatized";

        public override string PercentagePropertyName { get; } = "Trauma";
        public override Mood CausesMood => Mood.MidTraumatized;

        public override CharacterMode StateID => CharacterMode.Trauma;

       /// <summary>
       /// Instead of tickling, a body click fires the tickling-denied event, with no Comfort
       /// change.
       /// </summary>
       protected override void Tickle(BodyPart bodyPart)
        {
            switch (bodyPart)
            {
                case BodyPart.Body:
                    GameEventService.Fire(GlobalEventConstants.LIVE2D_TICKLINGDENIED, this);
                 
                    break;

            }
        }

        /// <summary>
        /// A head drag start fires the ruffle-denied event in place of the Ruffle motion and
        /// Comfort gain; it is only reached when the tickle trauma flag is not set.
        /// </summary>
        protected override void OnStartDrag(BodyPart bodyPart)
        {
            switch (bodyPart)
            {
                case BodyPart.Head:
                    GameEventService.Fire(GlobalEventConstants.LIVE2D_RUFFLEHAIRDENIED, this);

                    break;
            }
        }


    }
}
