using System;

namespace PRIBEVAN
{
    /// <summary>
    /// Ties a plain field to a context (ShowInContext, RequiredInContext) with no other choice to
    /// make.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ContextAttribute : BaseAttribute
    {
    }
}
