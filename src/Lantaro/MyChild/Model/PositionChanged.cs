namespace Lantaro.MyChild.Model
{
    /// <summary>
    /// A message packet telling that a position changed.
    /// </summary>
    public class PositionChanged
    {
    }
}
