/*
 * Goal activity that lets the player drag an object along the line from a start object to an end
 * object until the left mouse button is released. Each frame, the mouse moves the object, and the
 * object is then snapped back onto that segment. The coroutine then clears _startedActivity.
 */
using System.Collections;
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class SlideAndDropGoalCommand : AbstractGoalActivityCommand
    {
        private GameObject _dragObject;
        private GameObject _endObject;
        private GameObject _startObject;

        public SlideAndDropGoalCommand(ManagedBehaviour behaviour, GameObject gameObject, GameObject endObject,
            GameObject startObject, List<CommandBehaviour> ProcCommands, List<string> ProcEvents,
            List<CommandBehaviour> FailedProcCommand, List<string> SuccessRules, List<string> FailureRules,
            bool stopActivityOnSuccess, bool ignoreSuccessOnStart) : base(behaviour, ProcCommands, ProcEvents,
            FailedProcCommand, SuccessRules, FailureRules, stopActivityOnSuccess, ignoreSuccessOnStart)
        {
            _behaviour = behaviour;
            _dragObject = gameObject;
            _endObject = endObject;
            _startObject = startObject;
        }

        protected override IEnumerator ActivityCoroutine()
        {
            // The offset keeps the grab point under the cursor; its z is zeroed so the depth is
            // not shifted at the start.
            Vector3 slideOffset = Input.mousePosition - _dragObject.transform.position;
            slideOffset.z = 0;
            var objectDistance = Vector3.Distance(_startObject.transform.position, _endObject.transform.position);

            bool wasReleased;
            do
            {
                // The mouse only moves the object when a ControllerSelector exists and controller
                // mode is off; otherwise the object is just re-snapped.
                if (ControllerSelector.instance != null && !ControllerSelector.instance.useController)
                {
                    _dragObject.transform.position =
                        new Vector3(Input.mousePosition.x, Input.mousePosition.y, _dragObject.transform.position.z) -
                        slideOffset;
                }

                // Uses straight-line distance from the start, not a projection: with start (0,0),
                // end (100,0) and the object at (50,30), the distance is about 58.3, so the object
                // lands at (58.3,0).
                var endDistance = Vector3.Distance(_dragObject.transform.position, _startObject.transform.position);
                _dragObject.transform.position = Vector3.Lerp(_startObject.transform.position,
                    _endObject.transform.position, Mathf.Clamp(endDistance / objectDistance, 0, 1));

                // Measured from the snapped position, so on the next frame only the mouse's
                // movement since this frame moves the object.
                slideOffset = Input.mousePosition - _dragObject.transform.position;
                yield return null;

                wasReleased = false;

                // Checked after the frame yield, so a release is seen on the frame it happens and
                // ends the loop.
                if (Input.GetMouseButtonUp(0))
                {
                    wasReleased = true;
                }
            } while (!wasReleased);

            _startedActivity = null;
            yield return null;
        }
    }
}
