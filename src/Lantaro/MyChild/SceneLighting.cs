/*
 * Drives a UI Image as a scene light: the image is enabled for the Active and Blinking states,
 * disabled for Inactive, and given the serialized colour. Because of ExecuteInEditMode, Update
 * also runs in the editor, so inspector changes to the state or colour show up without entering
 * play mode.
 */
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    [ExecuteInEditMode]
    public class SceneLighting : ManagedBehaviour
    {
        //Unique ID for this script.
        [SerializeField, UniquelyNamed(typeof(SceneLighting))] private string _id;

        [SerializeField] private Image _light;

        [SerializeField] private LightingState _state;

        [SerializeField] private Color _colour;

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        private void ChangeLighting(LightingState state)
        {
            if (state != _state)
            {
                _state = state;
            }
        }

        public void Update()
        {
            // With no image assigned the component does nothing.
            if (_light == null)
            {
                return;
            }

            switch(_state)
            {
                case LightingState.Inactive:
                    _light.enabled = false;
                    break;
                case LightingState.Active:
                    _light.enabled = true;
                    break;
                // Blinking is handled the same as Active here: the image is simply enabled.
                case LightingState.Blinking:
                    _light.enabled = true;
                    break;
            }

            // The colour is assigned only when it differs, so a steady colour causes no write each
            // frame.
            if(_light.color != _colour)
            {
                _light.color = _colour;
            }
        }
        public void LoadFromSave(string saveData)
        {
        }

        // Use this for initialization
        protected override void OnStart()
        {
            base.OnStart();
        }
    }
}
