using System;

namespace PRIBEVAN
{
    /// <summary>
    /// The value side of a property condition as set on a component; written as text and read as
    /// the type of the property it is tested against.
    /// </summary>
    [Serializable]
    public class GamePropertyConditionalValue
    {
        public string Value;

        public static GamePropertyCondition CreateConditional(string propertyName, ConditionalOperator conditionalOperator, GamePropertyConditionalValue value)
        {
            return new GamePropertyCondition(propertyName, conditionalOperator, value == null ? null : value.Value);
        }
    }
}
