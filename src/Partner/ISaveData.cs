namespace Partner
{
    /// <summary>
    /// A part of a save file's data.
    /// </summary>
    public interface ISaveData
    {
    }
}
