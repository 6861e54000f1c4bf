/*
 * Fills three dropdowns from Live2DDictionaryMapping at start, then applies the selected motion,
 * mood or parameter to every LAppModelProxy found in the scene. The motion dropdown lists
 * dictionary values. The mood and parameter dropdowns list keys, which PlayMood and SetParam look
 * up again to get the expression file name or the parameter id. Each action searches the scene
 * again on every call.
 */
using UnityEngine;


#pragma warning disable
using UnityEngine.UI;
using System.Linq;

public class TestMotionsBothChildren : MonoBehaviour {
	

	public Dropdown dropdownMotion, dropdownMood, dropdownParam;


    // Use this for initialization
    void Start () {
        // Start skips any dropdown left unassigned.
        if (dropdownMotion != null)
        {
            dropdownMotion.ClearOptions();
            // Values rather than keys, because PlayMotion passes the option text straight to
            // StartRandomMotion.
            dropdownMotion.AddOptions(Live2DDictionaryMapping.Live2DMotionDictionary.Values.ToList());
        }
        if (dropdownMood != null)
        {
            dropdownMood.ClearOptions();
            dropdownMood.AddOptions(Live2DDictionaryMapping.Live2DMoodDictionary.Keys.ToList());
        }
        if (dropdownParam != null)
        {
            dropdownParam.ClearOptions();
            dropdownParam.AddOptions(Live2DDictionaryMapping.Live2DParameterDictionary.Keys.ToList());
        }


    }

	public void PlayMotion()
    {
        string motionName = dropdownMotion.options[dropdownMotion.value].text;

        // Empty option text stops the call before any model is touched.
        if (string.IsNullOrEmpty(motionName))
        {
            return;
        }

        foreach (var item in GameObject.FindObjectsOfType<LAppModelProxy>())
        {
            if (item != null)
            {
                item.StartRandomMotion(motionName, 3);
            }
        }
	}

	public void PlayMood()
    {
        string moodName = dropdownMood.options[dropdownMood.value].text;
        if (string.IsNullOrEmpty(moodName))
        {
            return;
        }

        foreach (var item in GameObject.FindObjectsOfType<LAppModelProxy>())
        {
            // The selected text is a key because Start filled the options from this dictionary's
            // keys; a mapped value "smile" would give "smile.exp.json".
            string moodFileName = Live2DDictionaryMapping.Live2DMoodDictionary[moodName] + ".exp.json";
            if (item != null)
            {
                item.SetExpression(moodFileName);
            }
        }
    }

	public void SetParam(float value)
    {
        string parameterName = dropdownParam.options[dropdownParam.value].text;
        if (string.IsNullOrEmpty(parameterName))
        {
            return;
        }

        foreach (var item in GameObject.FindObjectsOfType<LAppModelProxy>())
        {
            string parameter = Live2DDictionaryMapping.Live2DParameterDictionary[parameterName];
            if (item != null)
            {
                // The slider value goes unchanged to each model's parameter.
                item.GetModel().UpdateParam(parameter, value);
            }
        }
    }
}
