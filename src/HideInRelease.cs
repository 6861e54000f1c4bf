/*
 * Destroys its own GameObject, including children, unconditionally when Awake runs.
 */
using UnityEngine;

public class HideInRelease : MonoBehaviour {
    void Awake() {
        Destroy(gameObject);
    }
}
