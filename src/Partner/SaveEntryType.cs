namespace Partner
{
    /// <summary>
    /// The kind of a save: the rolling autosave, a chapter's start, or a completed chapter.
    /// </summary>
    public enum SaveEntryType
    {
        NotSet,
        Autosave,
        Chapter,
        Completion,
        AUTOSAVE = Autosave,
        CHAPTER = Chapter
    }
}
