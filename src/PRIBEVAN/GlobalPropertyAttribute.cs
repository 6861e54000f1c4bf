using System;

namespace PRIBEVAN
{
    /// <summary>
    /// Marks a string field as naming a global property, optionally one of the given value type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class GlobalPropertyAttribute : Attribute
    {
        public GlobalPropertyAttribute()
        {
        }

        public GlobalPropertyAttribute(Type valueType)
        {
            ValueType = valueType;
        }

        public Type ValueType { get; }
    }
}
