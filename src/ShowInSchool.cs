/*
 * Destroys its whole GameObject as soon as the component wakes.
 */
using UnityEngine;

public class ShowInSchool : MonoBehaviour
{
    void Awake()
    {
        Destroy(this.gameObject);
    }
}
