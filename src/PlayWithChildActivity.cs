/*
 * When GameManager.HasTime(null) returns true, fires the named game event for starting play with
 * the child; otherwise it does nothing.
 */
using PRIBEVAN;
using Lantaro.MyChild;

public class PlayWithChildActivity : ManagedBehaviour
{
    public void Run()
    {
        if (GameManager.HasTime(null))
        {
            GameEventService.Fire("Generic_Day_001@PlayerStartedPlayGeneric", this);
        }
    }
}
