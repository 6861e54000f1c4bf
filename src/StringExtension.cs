using System;
using System.Linq;
using System.Text;

/// <summary>
/// Culture-invariant comparisons and reshaping of strings.
/// </summary>
public static class StringExtension
{
    public static bool EqualsInvariant(this string text, string other)
    {
        return string.Equals(text, other, StringComparison.InvariantCulture);
    }

    /// <summary>
    /// Equal ignoring case.
    /// </summary>
    public static bool EqualsInvariantLower(this string text, string other)
    {
        return string.Equals(text, other, StringComparison.InvariantCultureIgnoreCase);
    }

    public static bool EqualsAny(this string text, string[] others, StringComparison comparison)
    {
        return others.Any(other => string.Equals(text, other, comparison));
    }

    /// <summary>
    /// Puts the character before every capital after the first, e.g. "TickleHead" with '_' gives
    /// "Tickle_Head".
    /// </summary>
    public static string AddCharacterBeforeCamel(this string text, char character)
    {
        var builder = new StringBuilder(text.Length * 2);
        for (int i = 0; i < text.Length; i++)
        {
            if (i > 0 && char.IsUpper(text[i]))
            {
                builder.Append(character);
            }
            builder.Append(text[i]);
        }
        return builder.ToString();
    }
}
