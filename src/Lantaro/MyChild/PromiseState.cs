/*
 * A promise is Inactive, Kept or Broken; Inactive is the zero default.
 */
namespace Lantaro.MyChild
{
    public enum PromiseState
    {
        Inactive,
        Kept,
        Broken
    }
}
