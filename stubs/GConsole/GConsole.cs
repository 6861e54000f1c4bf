// Stands in for the GConsole asset's console: named commands, help, suggestions, and evaluation of a typed line.
using System;
using System.Collections.Generic;
using System.Linq;

public static class GConsole
{
    sealed class Command
    {
        public string Description, HelpText;
        public string[] Options;
        public Func<string, string> Method;
    }

    static readonly Dictionary<string, Command> _commands = new Dictionary<string, Command>(StringComparer.OrdinalIgnoreCase);

    /// <summary>Each answer the console prints.</summary>
    public static event Action<string> OnOutput;

    /// <summary>Adds (or replaces) a command; the options are offered as suggestions for its argument.</summary>
    public static void AddCommand(string command, string description, Func<string, string> method, string helpText = null, params string[] options) =>
        _commands[command] = new Command { Description = description, HelpText = helpText, Method = method, Options = options ?? new string[0] };

    public static void RemoveCommand(string command) => _commands.Remove(command);

    /// <summary>
    /// Runs a typed line: the first word names the command (case ignored), the rest is its
    /// argument. "help" lists the commands, "help name" shows one command's help. The answer is
    /// printed (unless empty) and returned.
    /// </summary>
    public static string Eval(string line)
    {
        line = (line ?? "").Trim();
        if (line.Length == 0) return "";
        int space = line.IndexOf(' ');
        string name = space < 0 ? line : line.Substring(0, space);
        string argument = space < 0 ? "" : line.Substring(space + 1).Trim();
        string answer;
        if (_commands.TryGetValue(name, out var command)) answer = command.Method(argument);
        else if (name.Equals("help", StringComparison.OrdinalIgnoreCase)) answer = Help(argument);
        else answer = "Command not found: " + name;
        if (!string.IsNullOrEmpty(answer)) OnOutput?.Invoke(answer);
        return answer;
    }

    static string Help(string name)
    {
        if (name.Length == 0)
            return string.Join("\n", _commands.OrderBy(c => c.Key, StringComparer.OrdinalIgnoreCase).Select(c => c.Key + " \t" + c.Value.Description));
        if (!_commands.TryGetValue(name, out var command)) return "Command not found: " + name;
        return name + " \t" + command.Description + (string.IsNullOrEmpty(command.HelpText) ? "" : "\n" + command.HelpText);
    }

    /// <summary>
    /// Completions of a partly typed line: command names starting with it, or, once a command
    /// and a space are typed, that command's options starting with the rest, as whole lines.
    /// </summary>
    public static List<string> GetSuggestions(string line)
    {
        line = (line ?? "").TrimStart();
        int space = line.IndexOf(' ');
        if (space < 0)
            return line.Length == 0 ? new List<string>()
                : _commands.Keys.Where(k => k.StartsWith(line, StringComparison.OrdinalIgnoreCase)).OrderBy(k => k, StringComparer.OrdinalIgnoreCase).ToList();
        string name = line.Substring(0, space), rest = line.Substring(space + 1);
        return _commands.TryGetValue(name, out var command)
            ? command.Options.Where(o => o != null && o.StartsWith(rest, StringComparison.OrdinalIgnoreCase)).Select(o => name + " " + o).ToList()
            : new List<string>();
    }
}
