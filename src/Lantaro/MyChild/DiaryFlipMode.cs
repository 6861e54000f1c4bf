/*
 * Direction in which diary pages are flipped: forwards or backwards.
 */
namespace Lantaro.MyChild
{
    public enum DiaryFlipMode
    {
        Forwards,
        Backwards
    }
}
