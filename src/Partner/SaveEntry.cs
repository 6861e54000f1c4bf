namespace Partner
{
    /// <summary>
    /// Names the entries of the save manifest.
    /// </summary>
    public static class SaveEntry
    {
        /// <summary>
        /// The id of a save, e.g. "Autosave_AutoSave"; its file and data folder are named by it.
        /// </summary>
        public static string CreateID(string name, SaveEntryType type)
        {
            return type + "_" + name;
        }
    }
}
