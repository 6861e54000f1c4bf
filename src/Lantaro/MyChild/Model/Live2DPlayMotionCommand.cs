/*
 * Command that starts a random Live2D motion in a named group at a given priority on the Live2D
 * controller, when one exists. A motion name missing from the mapping dictionary is logged but
 * still sent on.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    //Command
    public class Live2DPlayMotionCommand : AbstractCommand
    {
        private string _motionToPlay;
        private int _priority;

        public Live2DPlayMotionCommand(GameObject target, string motionToPlay, int priority) : base(target)
        {
            _motionToPlay = motionToPlay;
            _priority = priority;

            // Any priority below 3 is raised to 3, so 1 becomes 3 while 4 stays 4.
            if (_priority < 3)
            {
                _priority = 3;
            }
        }

        protected override void RunInternal()
        {
            // Only logs; the run continues whether or not the name is known.
            Log.ErrorIf("Live2D", !Live2DDictionaryMapping.Live2DMotionDictionary.ContainsKey(_motionToPlay),
                "Motion did not exist in the Motion list: '" + _motionToPlay + "'");

            LAppModelProxy controller = Singleton<Live2DManager>.Instance == null
                ? null
                : Singleton<Live2DManager>.Instance.Live2DController;

            // The dictionary check uses the raw name, but the controller receives this converted,
            // upper-cased form.
            string motionName = _motionToPlay.AddCharacterBeforeCamel('_').ToUpperInvariant();

            // With no Live2DManager instance or no controller, the run does nothing.
            if (controller != null)
            {
                controller.StartRandomMotion(motionName, _priority);
            }
        }
    }
}
