/*
 * Builds the debug console from bare objects: an InputField with its GConsoleuGUIInput, one
 * suggestion slot with a button and a child Text, the GConsoleuGUI holding the input, output and
 * suggestions, and a GConsoleQuit. EngineLoop.Reset clears what earlier tests left, and Step runs
 * one frame so the components start. The test types a prefix, clicks the suggestion and submits.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The debug console as the game wires it: typed lines, suggestions, the quit command.</summary>
    [Collection("Engine")]
    public class ConsoleTests
    {
        readonly InputField _input;
        readonly GConsoleuGUIInput _inputScript;
        readonly GameObject _slot;
        readonly Text _output;

        public ConsoleTests()
        {
            EngineLoop.Reset();
            var inputObject = new GameObject("Input");
            _input = inputObject.AddComponent<InputField>();
            _inputScript = inputObject.AddComponent<GConsoleuGUIInput>();
            _slot = new GameObject("Suggestion");
            _slot.AddComponent<Button>();
            _slot.AddComponent<GConsoleuGUISuggestion>();
            new GameObject("Label").AddComponent<Text>().transform.SetParent(_slot.transform);
            var console = new GameObject("Console").AddComponent<GConsoleuGUI>();
            console.input = _input;
            console.output = _output = new GameObject("Output").AddComponent<Text>();
            console.suggestions = new[] { _slot };
            new GameObject("Quit").AddComponent<GConsoleQuit>();
            EngineLoop.Step();
        }

        [Fact]
        public void ASuggestionIsTypedAndTheQuitCommandEndsTheGame()
        {
            // Typing "qui" shows the slot. Clicking it writes "quit " with a trailing space, and
            // submitting requests quit and empties the input.
            _input.text = "qui";
            Assert.True(_slot.activeSelf);
            _slot.GetComponent<Button>().OnPointerClick(new PointerEventData(null));
            Assert.Equal("quit ", _input.text);

            _inputScript.ForceSubmit();

            Assert.True(EngineLoop.QuitRequested);
            Assert.Equal("", _input.text);
        }
    }
}
