using PRIBEVAN;
using PRIBEVAN.Commands;

public class CleanSinkActivity : CommandBehaviour
{
    // Here we change the value when the activity is actually run
    public override void Run()
    {
        GlobalProperties.Add("CleanlinessFace", GlobalProperties.Get("CleaningInSinkIncrement", 0.03f));
    }

    public override string Name { get; set; }
}
