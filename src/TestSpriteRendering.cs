/*
 * Shows the SpriteRenderer only while the nearest CanvasRenderer's inherited alpha is above zero,
 * so the sprite follows canvas fades.
 */
using UnityEngine;

public class TestSpriteRendering : MonoBehaviour {

    private CanvasRenderer _canvasRenderer;
    private SpriteRenderer _spriteRenderer;
	// Use this for initialization
	void Awake () {
		// GetComponentInParent also checks this object itself before its parents.
		_canvasRenderer = GetComponentInParent<CanvasRenderer>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        // Hidden from the start; if no CanvasRenderer is found it stays hidden, because the check
        // then returns early.
        _spriteRenderer.enabled = false;
    }

    private void OnEnable()
    {
        CheckIfSpriteShouldRender();
    }

    // Update is called once per frame
    void Update () {
		CheckIfSpriteShouldRender();
    }

    private void CheckIfSpriteShouldRender()
    {
        if (_canvasRenderer == null)
        {
            return;
        }

        if (_canvasRenderer.GetInheritedAlpha() > 0)
        {
            _spriteRenderer.enabled = true;
        }
        else
        {
            _spriteRenderer.enabled = false;
        }
    }
}
