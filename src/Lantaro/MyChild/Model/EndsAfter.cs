using Lantaro.MyChild.Model;

namespace Lantaro.MyChild.Model
{
    // Keywords that represent when a major time period ends.
    public enum EndsAfter
    {
        /// <summary>
        /// Duration is zero, so an unset ending is treated as Duration.
        /// </summary>
        Duration,
        Day,
        Chapter
    }
}
