namespace PRIBEVAN.Storage
{
    /// <summary>
    /// The text format stored data is written in.
    /// </summary>
    public enum StorageFormat
    {
        Json
    }
}
