namespace PRIBEVAN.Diagnostics
{
    /// <summary>
    /// Log category names.
    /// </summary>
    public static class Logs
    {
        public const string Spawn = "Spawn";
    }
}
