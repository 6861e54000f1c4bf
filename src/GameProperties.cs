using PRIBEVAN;

/// <summary>
/// The global properties as game events and services name them, with the names of the time
/// and place properties.
/// </summary>
public static class GameProperties
{
    public const string PeriodOfDay = "PeriodOfDay";
    public const string Place = "Place";

    public static GlobalProperties Instance
    {
        get { return GlobalProperties.Instance; }
    }

    public static V Get<V>(string name, V defaultValue)
    {
        return GlobalProperties.Get(name, defaultValue);
    }

    /// <summary>
    /// Sets the property; with log the change is written to the log.
    /// </summary>
    public static void Set<V>(string name, V value, bool log = false)
    {
        if (log)
        {
            Log.InfoRelease(Log.LogVerbosity.Default, "Property", "Setting '" + name + "' to " + value);
        }
        GlobalProperties.Set(name, value);
    }
}
