namespace Model
{
    /// <summary>
    /// How a data model type takes part in saving: Auto reads and writes it, WriteOnly only
    /// writes it out.
    /// </summary>
    public enum DataModelMode
    {
        Auto,
        WriteOnly
    }
}
