/*
 * Three ways to pick contextual dialogue; Random is zero and the default.
 */
namespace Lantaro.MyChild
{
    public enum ContextualDialogueMode
    {
        Random,
        RandomRepeated,
        MostComplexQuery
    }
}
