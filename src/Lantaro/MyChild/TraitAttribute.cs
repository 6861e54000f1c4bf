/*
 * Rule attribute that defaults to the Trait type, or takes another type and whether subclasses
 * count.
 */
namespace Lantaro.MyChild
{
    using PRIBEVAN;
    using System;
    using Model;

    public class TraitAttribute : RuleAttribute
    {
        public TraitAttribute()
            : base(typeof(Trait), true)
        {
        }

        public TraitAttribute(Type type, bool includeChildClasses = false)
            : base(type, includeChildClasses)
        {

        }
    }
}
