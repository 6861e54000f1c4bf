// Stands in for SRDebugger's options panel: the public properties and methods of each registered container, found by reflection, listed and run by name.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace SRDebugger.Internal
{
    public sealed class OptionsService
    {
        readonly List<OptionDefinition> _options = new List<OptionDefinition>();

        /// <summary>Every option, grouped by category and ordered by sort priority, then by name, within it.</summary>
        public IReadOnlyList<OptionDefinition> Options => _options;

        /// <summary>The option of that name (or display name), case ignored; null if there is none.</summary>
        public OptionDefinition Find(string name) =>
            _options.FirstOrDefault(o => string.Equals(o.Name, name, StringComparison.OrdinalIgnoreCase))
            ?? _options.FirstOrDefault(o => string.Equals(o.MemberName, name, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Takes public instance properties and parameterless methods declared by the container's
        /// class. Members marked with an attribute named Ignore are left out, but a property's
        /// Utility method comes right after it as a button.
        /// </summary>
        internal void AddContainer(object container)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            var found = new List<OptionDefinition>();
            var type = container.GetType();
            foreach (var member in type.GetMembers(flags))
            {
                if (member.GetCustomAttributes(true).Any(a => a.GetType().Name == "IgnoreAttribute")) continue;
                if (member is PropertyInfo p && p.GetIndexParameters().Length == 0 && p.CanRead)
                {
                    found.Add(new OptionDefinition(container, p, null));
                    var utility = p.GetCustomAttribute<UtilityAttribute>(true);
                    var button = utility == null ? null : type.GetMethod(utility.MethodName, flags, null, Type.EmptyTypes, null);
                    if (button != null) found.Add(new OptionDefinition(container, null, button, p));
                }
                else if (member is MethodInfo m && !m.IsSpecialName && m.GetParameters().Length == 0 && m.ReturnType == typeof(void))
                    found.Add(new OptionDefinition(container, null, m));
            }
            var categories = _options.Concat(found).Select(o => o.Category).Distinct().ToList();
            var all = _options.Concat(found).OrderBy(o => categories.IndexOf(o.Category)).ThenBy(o => o.SortPriority)
                .ThenBy(o => o.PlacedBy, StringComparer.Ordinal).ThenBy(o => o.IsMethod).ToList();
            _options.Clear();
            _options.AddRange(all);
        }
    }
}

namespace SRDebugger
{
    /// <summary>One entry of the options panel: a property shown with its value, or a method shown as a button.</summary>
    public sealed class OptionDefinition
    {
        readonly object _container;
        readonly PropertyInfo _property;
        readonly MethodInfo _method;

        internal OptionDefinition(object container, PropertyInfo property, MethodInfo method, MemberInfo placedBy = null)
        {
            _container = container;
            _property = property;
            _method = method;
            MemberInfo member = (MemberInfo)property ?? method;
            MemberName = member.Name;
            Name = member.GetCustomAttribute<DisplayNameAttribute>(true)?.DisplayName ?? member.Name;
            MemberInfo placing = placedBy ?? member;
            PlacedBy = placing.Name;
            Category = placing.GetCustomAttribute<CategoryAttribute>(true)?.Category ?? "Default";
            SortPriority = placing.GetCustomAttribute<SortAttribute>(true)?.SortPriority ?? 0;
        }

        public string Name { get; }
        public string MemberName { get; }
        public string Category { get; }
        public int SortPriority { get; }
        internal string PlacedBy { get; }
        public bool IsMethod => _method != null;
        public object Value => _property?.GetValue(_container, BindingFlags.DoNotWrapExceptions, null, null, null);

        /// <summary>
        /// Presses a method's button, or sets a property from text (an enum by name, numbers in
        /// the invariant culture, kept within a NumberRange) when a value is given. Returns the
        /// property's value after it, or why the text was refused. What the game's code throws is
        /// thrown as it is.
        /// </summary>
        public string Run(string value = null)
        {
            const BindingFlags unwrapped = BindingFlags.DoNotWrapExceptions;
            if (_method != null)
            {
                _method.Invoke(_container, unwrapped, null, null, null);
                return "";
            }
            if (value != null)
            {
                if (!_property.CanWrite) return Name + " is read-only";
                var t = _property.PropertyType;
                object v;
                try { v = t.IsEnum ? Enum.Parse(t, value, true) : Convert.ChangeType(value, t, CultureInfo.InvariantCulture); }
                catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException || e is InvalidCastException)
                {
                    return "not a " + t.Name + ": " + value;
                }
                var range = _property.GetCustomAttribute<NumberRangeAttribute>(true);
                if (range != null)
                    v = Convert.ChangeType(Math.Clamp(Convert.ToDouble(v, CultureInfo.InvariantCulture), range.Min, range.Max), t, CultureInfo.InvariantCulture);
                _property.SetValue(_container, v, unwrapped, null, null, null);
            }
            return Convert.ToString(Value, CultureInfo.InvariantCulture);
        }

        /// <summary>"Category/Name()" for a button, "Category/Name = value" for a property; a getter that throws shows its error, as the panel's control would.</summary>
        public override string ToString()
        {
            if (IsMethod) return Category + "/" + Name + "()";
            string shown;
            try { shown = Convert.ToString(Value, CultureInfo.InvariantCulture); }
            catch (Exception e) { shown = "(" + e.Message + ")"; }
            return Category + "/" + Name + " = " + shown;
        }
    }
}
