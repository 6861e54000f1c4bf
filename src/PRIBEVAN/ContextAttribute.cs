using System;

namespace PRIBEVAN
{
    /// <summary>
    /// Ties a field to a context: it is shown only in ShowInContext, and must be set in
    /// RequiredInContext.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ContextAttribute : Attribute
    {
        public string ShowInContext { get; set; }
        public string RequiredInContext { get; set; }
    }
}
