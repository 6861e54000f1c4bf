// Stands in for the Live2D sample's FileManager path helpers.
public static class FileManager
{
    /// <summary>The part after the last '/'.</summary>
    public static string getFilename(string path) => path.Substring(path.LastIndexOf('/') + 1);

    /// <summary>The part up to and with the last '/'.</summary>
    public static string getDirName(string path) => path.Substring(0, path.LastIndexOf('/') + 1);
}
