/*
 * Keeps NavigationButton's setup but replaces Run, so a press toggles the panel through
 * ToggleEnabled instead of running an activity or playing sounds.
 */
using PRIBEVAN;
using PRIBEVAN.Dev;
using PRIBEVAN.GameTime;
using Lantaro.MyChild.Model;
using SRDebugger;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild
{
    public class OptionsButton : NavigationButton
    {
        public override void Run()
        {
            if (_panel != null)
            {
                _panel.ToggleEnabled();
            }
        }
    }
}
