/// <summary>
/// Immutable console entry holding raw text, a colored form and a description; it converts
/// implicitly to a string made of the colored text, a tab, then the description.
/// </summary>
public struct GConsoleItem
{
    public string Raw { get; private set; }
    public string Colored { get; private set; }
    public string Description { get; private set; }

    public GConsoleItem(string raw, string colored, string description) : this()
    {
        Raw = raw;
        Colored = colored;
        Description = description;
    }

    public override string ToString()
    {
        return string.Format("{0} \t{1}", Colored, Description);
    }

    public static implicit operator string(GConsoleItem item)
    {
        return item.ToString();
    }
}
