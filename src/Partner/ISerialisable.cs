namespace Partner
{
    /// <summary>
    /// Writes its state into the save data T and reads it back from data of a given data model
    /// version.
    /// </summary>
    public interface ISerialisable<T> where T : ISaveData
    {
        bool Save(T data);

        bool Load(T data, int version);
    }
}
