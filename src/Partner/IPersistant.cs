namespace Partner
{
    /// <summary>
    /// An object whose saved state is found by a fixed id.
    /// </summary>
    public interface IPersistant
    {
        string PersistantInstanceID { get; }
    }
}
