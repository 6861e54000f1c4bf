namespace PRIBEVAN.Managed.Behaviours
{
    /// <summary>
    /// A UI behaviour that fades at a rate.
    /// </summary>
    public interface IFadeable
    {
        float FadeTime { get; }
    }
}
