namespace PRIBEVAN.Storage
{
    /// <summary>
    /// A rule with a readable name beside its key.
    /// </summary>
    public interface INicelyNamed
    {
        string NiceName { get; }
    }
}
