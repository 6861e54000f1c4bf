namespace PRIBEVAN.Dev.AssetPostProcess
{
    /// <summary>
    /// Reacts to project files whose path contains Criteria and ends with Extension being added
    /// or updated, deleted or moved; processors run in order of Priority.
    /// </summary>
    public abstract class BaseFileTypePostProcessor
    {
        public abstract string Criteria { get; }
        public abstract string Extension { get; }
        public abstract int Priority { get; }

        public abstract bool OnAddOrUpdate(string path);
        public abstract bool OnDelete(string path);
        public abstract bool OnMove(string from, string to);
    }
}
