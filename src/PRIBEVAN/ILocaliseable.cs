using System.Collections.Generic;
using DialogueModel.TextFiles;

namespace PRIBEVAN
{
    /// <summary>
    /// A rule with texts to be translated.
    /// </summary>
    public interface ILocaliseable
    {
        List<LocaliseableText> GetTextsForLocalising();
    }
}
