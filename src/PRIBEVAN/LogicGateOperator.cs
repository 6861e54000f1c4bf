namespace PRIBEVAN
{
    /// <summary>
    /// How a condition's result joins the ones before it.
    /// </summary>
    public enum LogicGateOperator
    {
        And,
        Or,
        XOR
    }
}
