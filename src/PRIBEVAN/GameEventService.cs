namespace PRIBEVAN
{
    /// <summary>
    /// The game's event service.
    /// </summary>
    public class GameEventService : AbstractGameEventService<GameEventService>
    {
    }
}
