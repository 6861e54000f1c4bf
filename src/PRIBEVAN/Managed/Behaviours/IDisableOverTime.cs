using System;
using System.Collections;

namespace PRIBEVAN.Managed.Behaviours
{
    /// <summary>
    /// A UI behaviour that hides its element over several frames.
    /// </summary>
    public interface IDisableOverTime
    {
        IEnumerator Disabling(Action onComplete);
    }
}
