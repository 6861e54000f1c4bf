using System;

namespace PRIBEVAN
{
    /// <summary>
    /// Leaves a member out of the generated option and rule listings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field)]
    public class IgnoreAttribute : Attribute
    {
    }
}
