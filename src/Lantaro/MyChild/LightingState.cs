/*
 * Three lighting states; Blinking sits beside plain Active and Inactive.
 */
namespace Lantaro.MyChild
{
    public enum LightingState
    {
        Inactive,
        Active,
        Blinking
    }
}
