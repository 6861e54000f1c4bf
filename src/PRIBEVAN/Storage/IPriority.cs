namespace PRIBEVAN.Storage
{
    /// <summary>
    /// A rule ordered by priority, higher first.
    /// </summary>
    public interface IPriority
    {
        int Priority { get; }
    }
}
