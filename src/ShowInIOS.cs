/*
 * On Awake, destroys the host GameObject along with its children.
 */
using UnityEngine;

public class ShowInIOS : MonoBehaviour {
    void Awake() {
        Destroy(gameObject);
    }
}
