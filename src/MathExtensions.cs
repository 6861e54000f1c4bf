using System;

/// <summary>
/// Number helpers.
/// </summary>
public static class MathExtensions
{
    /// <summary>
    /// The number of digits of the value, without its sign: 42 and -42 give 2.
    /// </summary>
    public static int AbsLength(int value)
    {
        return Math.Abs((long)value).ToString().Length;
    }

    /// <summary>
    /// Cuts the value to the number of decimals, towards zero: 12.78 with 1 gives 12.7.
    /// </summary>
    public static float Truncate(this float value, int decimals = 0)
    {
        double scale = Math.Pow(10, decimals);
        return (float)(Math.Truncate(value * scale) / scale);
    }

    public static float IncrementUntil(this float value, float delta, float max)
    {
        return Math.Min(value + delta, max);
    }

    public static float DecrementUntil(this float value, float delta, float min)
    {
        return Math.Max(value - delta, min);
    }
}
