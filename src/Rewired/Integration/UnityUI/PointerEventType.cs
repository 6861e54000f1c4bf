/*
 * Tells mouse from touch pointer events; Mouse is the zero default.
 */
namespace Rewired.Integration.UnityUI {
    public enum PointerEventType {
        Mouse,
        Touch
    }
}
