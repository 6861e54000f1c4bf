/// <summary>
/// Lists language name keys, each value being its English identifier text. Norwegian and
/// NeoNorwegian are separate keys, and Chinese appears as a single key with no variants beside it.
/// </summary>
public static class LocalisationLanguageKeys
{
    public const string Arabic = "Arabic";
    public const string Chinese = "Chinese";
    public const string English = "English";
    public const string French = "French";
    public const string German = "German";
    public const string Indonesian = "Indonesian";
    public const string Italian = "Italian";
    public const string Japanese = "Japanese";
    public const string Korean = "Korean";
    public const string NeoNorwegian = "NeoNorwegian";
    public const string Norwegian = "Norwegian";
    public const string Polish = "Polish";
    public const string Portuguese = "Portuguese";
    public const string Russian = "Russian";
    public const string Spanish = "Spanish";
    public const string Turkish = "Turkish";
}
