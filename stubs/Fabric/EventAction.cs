// Stands in for the Fabric audio middleware's event actions.
namespace Fabric
{
    public enum EventAction
    {
        PlaySound,
        StopSound,
        StopAll
    }
}
