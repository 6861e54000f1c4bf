/*
 * Shows scene-loading progress as a whole-number percentage, refreshed every frame.
 */
using PRIBEVAN;
using TMPro;
using UnityEngine;

public class LoadingPercentage : MonoBehaviour
{
    private TextMeshProUGUI _textMesh;
    private void Start()
    {
        _textMesh = GetComponent<TextMeshProUGUI>();
    }
    private void Update()
    {
        // Clamping caps the display at 97, so 99.6 shows "97%". The int cast truncates, so 42.9
        // shows "42%".
        _textMesh.text = ((int)Mathf.Clamp(SceneService.CurrentPercentage, 0f, 97f)).ToString() + "%";
    }
}
