using Model;
using Newtonsoft.Json;
using PRIBEVAN.Storage;

namespace PRIBEVAN
{
    /// <summary>
    /// A test of the global property Name against Value, e.g. Day GreaterOrEqual 5. Value is
    /// taken as the property's type when tested.
    /// </summary>
    [DataModel]
    public class GamePropertyCondition : AbstractRule
    {
        public GamePropertyCondition()
        {
        }

        public GamePropertyCondition(string propertyName, ConditionalOperator conditionalOperator, object value)
        {
            Name = propertyName;
            Operator = conditionalOperator;
            Value = value;
        }

        [JsonProperty] public ConditionalOperator Operator { get; private set; }
        [JsonProperty] public object Value { get; private set; }

        protected override void OnPreProcess()
        {
            base.OnPreProcess();
            Log.ErrorIf("Property", string.IsNullOrEmpty(Name), "A property condition has no property name");
        }

        public override string ToString()
        {
            return Name + " " + Operator + " " + Value;
        }
    }
}
