namespace PRIBEVAN.Commands
{
    /// <summary>
    /// Sets a global bool property to a fixed value.
    /// </summary>
    public class SetBoolPropertyCommand : AbstractCommand
    {
        private readonly string _propertyName;
        private readonly bool _value;

        public SetBoolPropertyCommand(string propertyName, bool value) : base(null)
        {
            _propertyName = propertyName;
            _value = value;
        }

        protected override void RunInternal()
        {
            GlobalProperties.Set(_propertyName, _value);
        }
    }
}
