using PRIBEVAN.Localisation;
using PRIBEVAN.Notifications;

namespace PRIBEVAN
{
    /// <summary>
    /// The framework's own rules: the game events, the languages and the notification types.
    /// Loading clears the rules first and stops at the first type that fails.
    /// </summary>
    public class FrameworkRules : GameRules<FrameworkRules>
    {
        public override bool LoadAllRules()
        {
            RuleDatasetDefinition definition;
            return TryLoadRuleCollectionDatasetDefinition<FrameworkRules>(out definition, true) && LoadAllRules(definition);
        }

        public override bool LoadAllRules(RuleDatasetDefinition definition)
        {
            Clear();
            bool result = LoadFrom<IGameEvent>(definition)
                          && LoadFrom<ILocalisationLanguage>(definition)
                          && LoadFrom<INotificationConfig>(definition);
            if (result)
            {
                PostProcess();
            }
            return result;
        }

        public override bool SaveAllRules()
        {
            RuleDatasetDefinition definition;
            return TryLoadRuleCollectionDatasetDefinition<FrameworkRules>(out definition, false) && SaveAllRules(definition);
        }

        public override bool SaveAllRules(RuleDatasetDefinition definition)
        {
            return SaveTo<IGameEvent>(definition)
                   && SaveTo<ILocalisationLanguage>(definition)
                   && SaveTo<INotificationConfig>(definition);
        }
    }
}
