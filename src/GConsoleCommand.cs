/*
 * Holds one console command: its description, its string-to-string handler, and optional help text
 * and valid options.
 */
using System;

public class GConsoleCommand
{
    public string helpText;
    public string[] validOptions;
    public Func<string, string> method;
    public string description;

    public GConsoleCommand(string description, Func<string, string> method,
        string helpText = null,
        string[] validOptions = null)
    {
        this.description = description;
        this.method = method;
        this.helpText = helpText;
        // A null option list becomes an empty array, so readers need no null check.
        this.validOptions = validOptions ?? new string[] { };

    }
}
