/*
 * Command that stores a mood name in the global "Mood" property; it does not touch the Live2D
 * model itself.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    //Command
    public class Live2DSetMoodCommand : AbstractCommand
    {
        private string _moodToPlay;

        public Live2DSetMoodCommand(GameObject target, string moodToPlay) : base(target)
        {
            _moodToPlay = moodToPlay;
        }

        protected override void RunInternal()
        {
            // An unknown mood is logged, yet it is still stored.
            Log.ErrorIf("Live2D", !Live2DDictionaryMapping.Live2DMoodDictionary.ContainsKey(_moodToPlay),
                "Mood did not exist in the expression list: '" + _moodToPlay + "'");

            AbstractGameProperties<GlobalProperties>.Set("Mood", _moodToPlay);
        }
    }
}
