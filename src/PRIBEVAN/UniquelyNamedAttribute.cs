using System;

namespace PRIBEVAN
{
    /// <summary>
    /// Marks a name field whose value must be unique among the objects of OwnerType (with
    /// IncludeChildClasses, among those derived from it too).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class UniquelyNamedAttribute : Attribute
    {
        public UniquelyNamedAttribute(Type ownerType, bool includeChildClasses = false)
        {
            OwnerType = ownerType;
            IncludeChildClasses = includeChildClasses;
        }

        public Type OwnerType { get; }
        public bool IncludeChildClasses { get; }
    }
}
