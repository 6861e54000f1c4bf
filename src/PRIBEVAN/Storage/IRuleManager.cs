namespace PRIBEVAN.Storage
{
    /// <summary>
    /// A collection that loads its content from a dataset and saves it back.
    /// </summary>
    public interface IRuleManager
    {
        bool LoadAllRules();
        bool LoadAllRules(RuleDatasetDefinition definition);
        bool SaveAllRules();
        bool SaveAllRules(RuleDatasetDefinition definition);
    }
}
