using Partner;
using Lantaro.MyChild.Model;

namespace Lantaro.MyChild.Model
{
    // The different types of transitions a child can have.
    [TypeAlias]
    public enum ChildFadeTransition
    {
        /// <summary>
        /// Instant is zero and is the default transition.
        /// </summary>
        Instant,
        Fast,
        Slow,
    }
}
