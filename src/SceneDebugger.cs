/*
 * On each left mouse press, stores the EventSystem's selected object in a serialized field when
 * the pointer is over UI, and clears the field otherwise.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SceneDebugger : MonoBehaviour
{
    [SerializeField]
    private Transform _rayHit;

    [SerializeField]
    private GameObject _lastSelectedObject;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (EventSystem.current.IsPointerOverGameObject())
            {
                _lastSelectedObject = EventSystem.current.currentSelectedGameObject;
            }
            else
            {
                _lastSelectedObject = null;
            }
        }
    }
}
