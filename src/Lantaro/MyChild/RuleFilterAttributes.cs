/*
 * Rule-filtering attributes, one per rule kind, each passing a type and an include-subclasses flag
 * to RuleAttribute. The parameterless constructor targets the default rule type and includes its
 * subclasses. The second constructor lets a field name any type and excludes subclasses unless
 * asked. ActivityRunHandler puts Activity and Label on its serialized strings.
 */
using PRIBEVAN;
using Lantaro.MyChild.Model;
using System;

namespace Lantaro.MyChild
{
    public class ActivityAttribute : RuleAttribute
    {
        public ActivityAttribute() : base(typeof(Activity), true) { }
        /// <summary>
        /// [Activity(typeof(X))] restricts the filter to X alone, since includeChildClasses
        /// defaults to false.
        /// </summary>
        public ActivityAttribute(Type type, bool includeChildClasses = false)
            : base(type, includeChildClasses) { }
    }
    
    public class ChapterAttribute : RuleAttribute
    {
        public ChapterAttribute() : base(typeof(Chapter), true) { }
        public ChapterAttribute(Type type, bool includeChildClasses = false)
            : base(type, includeChildClasses) { }
    }
    
    public class ChildStateAttribute : RuleAttribute
    {
        public ChildStateAttribute() : base(typeof(ChildState), true) { }
        public ChildStateAttribute(Type type, bool includeChildClasses = false)
            : base(type, includeChildClasses) { }
    }
    
    public class DayConfigAttribute : RuleAttribute
    {
        /// <summary>
        /// The default target is the IDayConfig interface rather than a class.
        /// </summary>
        public DayConfigAttribute() : base(typeof(IDayConfig), true) { }
        public DayConfigAttribute(Type type, bool includeChildClasses = false)
            : base(type, includeChildClasses) { }
    }
    
    public class GameItemAttribute : RuleAttribute
    {
        public GameItemAttribute() : base(typeof(GameItem), true) { }
        public GameItemAttribute(Type type, bool includeChildClasses = false)
            : base(type, includeChildClasses) { }
    }
    
    public class InventoryAttribute : RuleAttribute
    {
        public InventoryAttribute() : base(typeof(GameInventory), true) { }
        public InventoryAttribute(Type type, bool includeChildClasses = false)
            : base(type, includeChildClasses) { }
    }
    
    public class LabelAttribute : RuleAttribute
    {
        /// <summary>
        /// Targets Activity by default, like ActivityAttribute; the two differ only in attribute
        /// type.
        /// </summary>
        public LabelAttribute() : base(typeof(Activity), true) { }
        public LabelAttribute(Type type, bool includeChildClasses = false)
            : base(type, includeChildClasses) { }
    }
    
    public class Live2DCharacterAttribute : RuleAttribute
    {
        public Live2DCharacterAttribute() : base(typeof(Live2DCharacter), true) { }
        public Live2DCharacterAttribute(Type type, bool includeChildClasses = false)
            : base(type, includeChildClasses) { }
    }
    
    public class NavigationAttribute : RuleAttribute
    {
        /// <summary>
        /// The default target is the INavigation interface rather than a class.
        /// </summary>
        public NavigationAttribute() : base(typeof(INavigation), true) { }
        public NavigationAttribute(Type type, bool includeChildClasses = false)
            : base(type, includeChildClasses) { }
    }
}
