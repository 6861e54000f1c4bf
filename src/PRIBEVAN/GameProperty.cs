using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using Model;
using Newtonsoft.Json;
using PRIBEVAN.Storage;
using UnityEngine.Events;

namespace PRIBEVAN
{
    /// <summary>
    /// One named game value of a fixed type (int, float, string, bool or an enum marked with
    /// TypeAlias), with the listeners told when it changes. A value of another type is converted
    /// to the property's type on the way in and to the asked type on the way out; a value that
    /// can't be converted throws. In data it is written as its Type alias and its Value.
    /// </summary>
    [DataModel]
    public class GameProperty : INamed
    {
        static readonly Dictionary<string, Type> BuiltInTypes = new Dictionary<string, Type>
        {
            { "int", typeof(int) },
            { "float", typeof(float) },
            { "string", typeof(string) },
            { "bool", typeof(bool) }
        };

        static Dictionary<string, Type> _aliasedTypes;

        readonly List<UnityAction<GameProperty>> _listeners = new List<UnityAction<GameProperty>>();
        object _storedValue;

        [JsonConstructor]
        GameProperty()
        {
        }

        public GameProperty(string name, object value)
        {
            Name = name;
            Type = value == null ? null : value.GetType();
            Value = value;
        }

        [JsonProperty(Order = 0)] public string Name { get; set; }

        /// <summary>
        /// The group the property is listed under, e.g. Crisis/IsWar.
        /// </summary>
        [JsonProperty(Order = 1)] public string Category { get; set; }

        [JsonIgnore] public Type Type { get; private set; }
        [JsonIgnore] public object Value { get; private set; }

        [JsonProperty("Type", Order = 2)]
        string TypeAlias
        {
            get { return Type == null ? null : BuiltInTypes.FirstOrDefault(t => t.Value == Type).Key ?? Type.Name; }
            set { Type = value == null ? null : ResolveType(value); }
        }

        [JsonProperty("Value", Order = 3)]
        object StoredValue
        {
            get { return Value != null && Value.GetType().IsEnum ? Value.ToString() : Value; }
            set { _storedValue = value; }
        }

        public V Get<V>()
        {
            return (V)ConvertValue(Value, typeof(V));
        }

        public bool HasValue<V>(V value)
        {
            return Equals(Get<V>(), value);
        }

        /// <summary>
        /// Stores the value, converted to the property's type, and tells the listeners if it
        /// changed, or always with notify. A property with no type yet takes the value's.
        /// </summary>
        public void Set<V>(V value, bool notify = false)
        {
            if (Type == null && value != null)
            {
                Type = value.GetType();
            }
            object newValue = ConvertValue(value, Type);
            bool changed = !Equals(Value, newValue);
            Value = newValue;
            if (changed || notify)
            {
                PulseListeners();
            }
        }

        public void Add<V>(V amount, bool notify = false)
        {
            double sum = Convert.ToDouble(Value ?? 0, CultureInfo.InvariantCulture) + Convert.ToDouble(amount, CultureInfo.InvariantCulture);
            if (Type == null)
            {
                Type = typeof(V);
            }
            Set(ConvertValue(sum, Type), notify);
        }

        /// <summary>
        /// Whether the value meets the condition; with no condition a true flag alone meets it.
        /// </summary>
        public bool Evaluate(GamePropertyCondition condition)
        {
            if (condition == null)
            {
                return Value is bool flag && flag;
            }
            object other = ConvertValue(condition.Value, Type);
            switch (condition.Operator)
            {
                case ConditionalOperator.Equal:
                    return Equals(Value, other);
                case ConditionalOperator.NotEqual:
                    return !Equals(Value, other);
                case ConditionalOperator.None:
                    return true;
            }

            int comparison = Comparer<object>.Default.Compare(Value, other);
            switch (condition.Operator)
            {
                case ConditionalOperator.Greater:
                    return comparison > 0;
                case ConditionalOperator.GreaterOrEqual:
                    return comparison >= 0;
                case ConditionalOperator.Less:
                    return comparison < 0;
                default:
                    return comparison <= 0;
            }
        }

        public void Register(UnityAction<GameProperty> listener)
        {
            _listeners.Add(listener);
        }

        public void Deregister(UnityAction<GameProperty> listener)
        {
            _listeners.Remove(listener);
        }

        public void DeregisterAll()
        {
            _listeners.Clear();
        }

        public void PulseListeners()
        {
            foreach (UnityAction<GameProperty> listener in _listeners.ToList())
            {
                listener(this);
            }
        }

        /// <summary>
        /// Takes the type, category and value of a property read from data, keeping this one's
        /// listeners.
        /// </summary>
        public void CopyValue(GameProperty other)
        {
            Category = other.Category;
            Type = other.Type;
            Value = other.Value;
        }

        [OnDeserialized]
        void OnDeserialized(StreamingContext context)
        {
            Value = ConvertValue(_storedValue, Type);
            _storedValue = null;
        }

        static Type ResolveType(string alias)
        {
            Type type;
            if (BuiltInTypes.TryGetValue(alias, out type))
            {
                return type;
            }

            if (_aliasedTypes == null)
            {
                _aliasedTypes = typeof(GameProperty).Assembly.GetTypes()
                    .Where(t => t.IsDefined(typeof(TypeAliasAttribute), false))
                    .ToDictionary(t => t.Name);
            }

            if (_aliasedTypes.TryGetValue(alias, out type))
            {
                return type;
            }
            throw new JsonSerializationException("Unknown property type '" + alias + "'");
        }

        static object ConvertValue(object value, Type type)
        {
            if (type == null || (value != null && type.IsInstanceOfType(value)))
            {
                return value;
            }

            if (value == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }

            if (type == typeof(string))
            {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }

            if (type.IsEnum)
            {
                return value is string text ? Enum.Parse(type, text, true) : Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }

            if (value.GetType().IsEnum)
            {
                value = Convert.ToInt64(value, CultureInfo.InvariantCulture);
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
