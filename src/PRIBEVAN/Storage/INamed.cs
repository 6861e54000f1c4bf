namespace PRIBEVAN.Storage
{
    /// <summary>
    /// An object found by its name.
    /// </summary>
    public interface INamed
    {
        string Name { get; set; }
    }
}
