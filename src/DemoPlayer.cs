/// <summary>
/// Data holder for a player's name and whether it is a computer player.
/// </summary>
public class DemoPlayer
{
    public string Name
    {
        get;
        set;
    }

    public bool IsComputer
    {
        get;
        set;
    }
}
