// Stands in for the GConsole asset's uGUI front: an input field, an output text and suggestion slots, wired to the game's GConsoleuGUIInput and GConsoleuGUISuggestion scripts.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class GConsoleuGUI : MonoBehaviour
{
    public InputField input;
    public Text output;
    /// <summary>The suggestion slots: objects holding a GConsoleuGUISuggestion and a Text label.</summary>
    public GameObject[] suggestions = new GameObject[0];
    const int MaxLines = 100;

    /// <summary>
    /// Hands itself to the input's and the slots' scripts (their uGUI fields), gives each slot
    /// its label, and prints what the console answers.
    /// </summary>
    void Start()
    {
        Wire(input.gameObject, null);
        foreach (var slot in suggestions) Wire(slot, slot.GetComponentInChildren<Text>());
        GConsole.OnOutput += Print;
        OnChange();
    }

    void OnDestroy() => GConsole.OnOutput -= Print;

    void Wire(GameObject go, Text label)
    {
        foreach (var script in go.GetComponents<MonoBehaviour>())
        {
            script.GetType().GetField("uGUI")?.SetValue(script, this);
            if (label != null) script.GetType().GetField("label")?.SetValue(script, label);
        }
    }

    /// <summary>Runs the typed line and empties the input.</summary>
    public void OnInput()
    {
        string line = input.text;
        input.text = "";
        GConsole.Eval(line);
    }

    /// <summary>Shows the suggestions for the typed text, one per slot; slots left over are hidden.</summary>
    public void OnChange()
    {
        var found = GConsole.GetSuggestions(input.text);
        for (int i = 0; i < suggestions.Length; i++)
        {
            foreach (var script in suggestions[i].GetComponents<MonoBehaviour>())
                script.GetType().GetMethod("ShowSuggestion", BindingFlags.Public | BindingFlags.Instance)?.Invoke(script, new object[] { i < found.Count ? found[i] : null });
        }
    }

    /// <summary>Puts the chosen suggestion into the input, ready for an argument.</summary>
    public void OnSuggestionClicked(string suggestion)
    {
        input.text = suggestion + " ";
        OnChange();
    }

    void Print(string answer)
    {
        if (output == null) return;
        var lines = (output.text + answer + "\n").Split('\n');
        output.text = string.Join("\n", lines, System.Math.Max(0, lines.Length - 1 - MaxLines), System.Math.Min(lines.Length, MaxLines + 1));
    }
}
