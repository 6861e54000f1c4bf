/*
 * Turns off the Live2D controller or the character mood matrix singleton component, each method
 * acting independently of the other.
 */
using Lantaro.MyChild;
using UnityEngine;
using UnityEngine.UI;
using PRIBEVAN;

public class DisableLive2DComponents : ManagedBehaviour
{
    public void DisableLive2DRenderer()
    {
        Singleton<Live2DManager>.Instance.Live2DController.enabled = false;
    }

    public void DisableCharacterMoodMatrix()
    {
        Singleton<Lantaro.MyChild.CharacterMoodMatrix>.Instance.enabled = false;
    }
}
