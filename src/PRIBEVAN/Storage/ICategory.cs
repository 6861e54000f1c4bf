namespace PRIBEVAN.Storage
{
    /// <summary>
    /// A rule that belongs to a named category.
    /// </summary>
    public interface ICategory
    {
        string Category { get; }
    }
}
