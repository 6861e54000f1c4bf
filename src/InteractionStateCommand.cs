/*
 * When run, writes the InteractionState chosen in the Inspector into the global
 * ChildInteractionState property.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using Lantaro.MyChild.Model;

public class InteractionStateCommand : AbstractCommandHandler
{
    [UnityEngine.SerializeField]
    private InteractionState _state;

    protected override void RunInternal()
    {
        GlobalProperties.Set<InteractionState>("ChildInteractionState", _state);
    }
}
