namespace PRIBEVAN
{
    /// <summary>
    /// Languages the code treats specially, named as the language rules are.
    /// </summary>
    public enum Language
    {
        Arabic
    }
}
