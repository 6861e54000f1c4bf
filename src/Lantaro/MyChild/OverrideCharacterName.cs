/*
 * Choices for overriding the character name; DontOverride is zero and the default.
 */
using Partner;
using PRIBEVAN.Storage;
using Newtonsoft.Json;
using PRIBEVAN;

namespace Lantaro.MyChild
{
    public enum OverrideCharacterName
    {
        DontOverride,
        Klaus,
        Karin,
    }
}
