namespace PRIBEVAN.Storage
{
    /// <summary>
    /// The three loading steps of a rule: PreProcess and Process as its type is loaded,
    /// PostProcess once every rule type of the collection is loaded.
    /// </summary>
    public interface IProcess
    {
        void PreProcess();
        void Process();
        void PostProcess();
    }
}
