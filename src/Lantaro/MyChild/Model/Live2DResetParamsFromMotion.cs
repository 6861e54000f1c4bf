/*
 * Command that reads a motion text asset and removes from the current Live2D model every parameter
 * that the motion file assigns. It returns quietly when there is no manager, controller or model.
 */
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class Live2DResetParamsFromMotion : AbstractCommand
    {
        private TextAsset _motionFile;

        public Live2DResetParamsFromMotion(GameObject target, TextAsset motionFile) : base(target)
        {
            _motionFile = motionFile;
        }
        protected override void RunInternal()
        {
            if (Singleton<Live2DManager>.Instance == null ||
                Singleton<Live2DManager>.Instance.Live2DController == null)
            {
                return;
            }

            var headModel = Singleton<Live2DManager>.Instance.Live2DController.GetModel();
            if (headModel == null)
            {
                return;
            }

            // Splits on '\n' only, so a trailing '\r' from Windows line endings stays in the value
            // part after '=' and does not affect the name.
            string[] lines = _motionFile.text.Split('\n');
            foreach (string line in lines)
            {
                if (line.StartsWith("PARAM_"))
                {
                    var paramRow = line.Split('=');
                    // Only lines with exactly one '=' count: "PARAM_EYE=0.5" removes PARAM_EYE,
                    // while "PARAM_A=1=2" is skipped.
                    if (paramRow.Length == 2)
                    {
                        headModel.RemoveParam(paramRow[0]);
                    }
                }
            }
        }
    }
}
