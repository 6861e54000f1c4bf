namespace PRIBEVAN.Storage
{
    /// <summary>
    /// Where a dataset is kept: None is not stored anywhere, Resources is the data shipped with
    /// the game (read only) and PersistentData the player's data folder, where saves go.
    /// </summary>
    public enum StorageLocationType
    {
        None,
        Resources,
        PersistentData
    }
}
