/*
 * StartActivity runs the ThrowLeaves activity, disables the start button, triggers the shake
 * animation and starts a timed sequence. Particles play at 0.25 s, the happy Live2D command and
 * the ThrowingLeaves prompt run at 0.75 s, and the button is re-enabled at 2.75 s.
 */
using System.Collections;
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;

public class LeavesActivity : MonoBehaviour
{
    [SerializeField] private ParticlesCommand _particlesCommand;
    [SerializeField] private Live2DCommand _happyLive2DCommand;
    [SerializeField] private Button _startActivityButton;

    [SerializeField] private Animator leavesButtonAnim;

    private IEnumerator Run()
    {
        yield return new WaitForSeconds(0.25f);
        _particlesCommand.Run();
        yield return new WaitForSeconds(0.5f);
        _happyLive2DCommand.Run();
        Singleton<GameManager>.Instance.TryRunPrompt("ThrowingLeaves");
        yield return new WaitForSeconds(2.0f);
        // Turning the component back on lets the activity be started again. This happens only once
        // the full sequence has finished.
        _startActivityButton.enabled = true;
    }

    public void StartActivity()
    {
        Singleton<ActivityService>.Instance.RunActivity("ThrowLeaves");
        _startActivityButton.enabled = false;
        leavesButtonAnim.SetTrigger("ShakeLeaves");
        StartCoroutine(Run());
    }
}
