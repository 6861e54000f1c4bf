/*
 * Hides its own GameObject whenever either handler runs; the property handler ignores its
 * argument.
 */
using UnityEngine;
using DG.Tweening;
using DialogueModel;
using UnityEngine.UI;


public class ForcedCakeHider : PRIBEVAN.ManagedBehaviour {
    protected override void OnAwake() {
        base.OnAwake();
    }

    void OnHideCakeProperty(PRIBEVAN.GameProperty arg0) {
        gameObject.SetActive(false);
    }

    void OnHideCake() {
        gameObject.SetActive(false);
    }
}
