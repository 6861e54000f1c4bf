namespace PRIBEVAN
{
    /// <summary>
    /// Something that must be initialised before use; a rule collection is once it has loaded.
    /// </summary>
    public interface IInitialise
    {
        bool Initialised { get; }
    }
}
