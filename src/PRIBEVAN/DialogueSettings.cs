namespace PRIBEVAN
{
    /// <summary>
    /// What the game adds to dialogue: node coroutines, macros, game data placeholders and
    /// evaluators.
    /// </summary>
    public class DialogueSettings
    {
        public CoroutineSettings CoroutineSettings { get; } = new CoroutineSettings();

        public DialogueMacroSettings MacroSettings { get; } = new DialogueMacroSettings();

        public GameDataSettings GameDataSettings { get; } = new GameDataSettings();

        public EvaluatorSettings EvaluatorSettings { get; } = new EvaluatorSettings();
    }
}
