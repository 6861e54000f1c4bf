/*
 * Panel exposing its button and question grid, and able to hide every feedback question under the
 * grid.
 */
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;

public class FeedbackPanel : AbstractPanel
{	
    [SerializeField]
    private Button _button;

    [SerializeField]
    private Transform _gridObject;

    public Button Button
    {
        get
        {
            return _button;
        }
    }

    public Transform GridObject
    {
        get
        {
            return _gridObject;
        }
    }

    public void DisableChildren()
    {
        // Includes inactive questions; each one is deactivated, from last to first.
        var feedbackQuestions = GridObject.GetComponentsInChildren<FeedbackQuestion>(true);

        for(int i = feedbackQuestions.Length - 1; i >= 0; i--)
        {
            feedbackQuestions[i].gameObject.SetActive(false);
        }
    }
}
