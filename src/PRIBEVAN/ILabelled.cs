using System.Collections.Generic;

namespace PRIBEVAN
{
    /// <summary>
    /// A rule that carries labels, by which evaluators and activities group it.
    /// </summary>
    public interface ILabelled
    {
        IEnumerable<string> Labels { get; }
    }
}
