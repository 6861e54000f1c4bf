using PRIBEVAN;

public class CleanTubActivity : PRIBEVAN.Commands.CommandBehaviour
{
    // Here we change the value when the activity is actually run
    public override void Run()
    {
        GlobalProperties.Add("CleanlinessFace", GlobalProperties.Get("CleaningInTubIncrement", 0.06f));
        GlobalProperties.Add("CleanlinessBody", GlobalProperties.Get("CleaningInTubIncrement", 0.06f));
    }

    public override string Name { get; set; }
}
