namespace PRIBEVAN.Storage
{
    /// <summary>
    /// Marks a type whose objects are kept in a rule storage and loaded from and saved to a
    /// dataset.
    /// </summary>
    public interface IStorage
    {
    }
}
