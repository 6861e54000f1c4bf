using System;

namespace PRIBEVAN
{
    /// <summary>
    /// Marks a string field as naming a rule of RuleType (or, with IncludeChildClasses, of a type
    /// derived from it); AllowNull lets the field stay empty, Default is the name it starts with.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class RuleAttribute : Attribute
    {
        public RuleAttribute()
        {
        }

        public RuleAttribute(Type ruleType, bool includeChildClasses)
        {
            RuleType = ruleType;
            IncludeChildClasses = includeChildClasses;
        }

        public Type RuleType { get; }
        public bool IncludeChildClasses { get; }
        public bool AllowNull { get; set; }
        public string Default { get; set; }
    }
}
