using System.Linq;
using PRIBEVAN;
using UnityEngine;
using TMPro;

public class VisualDebugger : MonoBehaviour {
    // Fields
    [SerializeField]
    private TextMeshProUGUI _text;

    // Methods
    //
    // Summary:
    //     Awake is called when the script instance is being loaded.
    private void Awake() {
        // Starts hidden; Toggle is what shows it again.
        Hide();
    }
        
    //
    // Summary:
    //     Hides the visual debugger
    public void Hide() {
        gameObject.SetActive(false);
    }

    //
    // Summary:
    //     Toggles the visibility of the Visual Debugger.
    public void Toggle() {
        gameObject.SetActive(!gameObject.activeSelf);
    }
    
    public void Update() {
        // With no logs the previous text stays on screen. Update only runs while the overlay is
        // active.
        if (!Game.IsReady() || CollectionExtension.IsNullOrEmpty(Log.VisualLogs)) {
            return;
        }

        _text.text = string.Empty;

        _text.text = string.Join("\n", Log.VisualLogs.Values.ToArray());
    }
}
