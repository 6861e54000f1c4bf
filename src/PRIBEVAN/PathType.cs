namespace PRIBEVAN
{
    /// <summary>
    /// How a path field is written: as an engine asset path, a plain file name or a scene name.
    /// </summary>
    public enum PathType
    {
        Unity,
        File,
        Scene
    }
}
