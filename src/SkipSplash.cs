/*
 * Holds a splash panel that a private method hides instantly. OnAwake is overridden empty, so it
 * does not call the base OnAwake.
 */
using PRIBEVAN;
using Lantaro.MyChild;
using UnityEngine;

public class SkipSplash : ManagedBehaviour
{
    [SerializeField]
    private BasicPanel _splashPanel;

    protected override void OnAwake() { }

    private void DisableSplashPanel()
    {
        _splashPanel.DisableInstant();
    }
}
