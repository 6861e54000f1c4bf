using System;
using System.Collections;

namespace PRIBEVAN.Managed.Behaviours
{
    /// <summary>
    /// A UI behaviour that shows its element over several frames.
    /// </summary>
    public interface IEnableOverTime
    {
        IEnumerator Enabling(Action onComplete);
    }
}
