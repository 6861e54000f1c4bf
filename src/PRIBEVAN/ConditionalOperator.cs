namespace PRIBEVAN
{
    /// <summary>
    /// How a property's value is compared with a condition's value; None compares nothing.
    /// </summary>
    public enum ConditionalOperator
    {
        None,
        Equal,
        NotEqual,
        Greater,
        GreaterOrEqual,
        Less,
        LessOrEqual
    }
}
