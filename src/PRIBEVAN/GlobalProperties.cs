namespace PRIBEVAN
{
    /// <summary>
    /// The game's global properties: time, place, the child's state and every story flag.
    /// </summary>
    public class GlobalProperties : AbstractGameProperties<GlobalProperties>
    {
    }
}
