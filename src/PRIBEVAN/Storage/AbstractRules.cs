namespace PRIBEVAN.Storage
{
    /// <summary>
    /// Base of the rule and property collections. The shipped dataset of a collection lives in
    /// Resources under Rules/&lt;collection name&gt;/&lt;rule type&gt;; without directories the
    /// definition points at the persistent data folder, where the caller sets the subdirectory
    /// to save in.
    /// </summary>
    public abstract class AbstractRules : IRuleManager, IInitialise
    {
        public const string RulesFolder = "Rules";

        /// <summary>
        /// True once the collection has loaded; cleared again by Clear.
        /// </summary>
        public bool Initialised { get; protected set; }

        public abstract bool LoadAllRules();
        public abstract bool LoadAllRules(RuleDatasetDefinition definition);
        public abstract bool SaveAllRules();
        public abstract bool SaveAllRules(RuleDatasetDefinition definition);

        public bool TryLoadRuleCollectionDatasetDefinition<TRules>(out RuleDatasetDefinition definition, bool includeDirectories)
        {
            definition = new RuleDatasetDefinition
            {
                Name = typeof(TRules).Name,
                Location = includeDirectories ? StorageLocationType.Resources : StorageLocationType.PersistentData,
                Subdirectory = includeDirectories ? RulesFolder : null
            };
            return true;
        }
    }
}
