/*
 * Abstract base for a room that pages through the items of a GameInventory with left and right
 * buttons. currentIndex stays within 0 to Count-1, and every change to it re-runs CheckButtons,
 * which hides the arrow at each end.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PRIBEVAN;
using Lantaro.MyChild.Model;

public abstract class WorkRoomHandler : MonoBehaviour, IWorkRoom
{
    public GameInventory currentGameInventory;
    public GameObject leftButton;
    public GameObject rightButton;
    public GameObject closeButton;
    public Transform letter;
    public Transform animationTarget;

    [HideInInspector]
    public int currentIndex;

    public virtual void LeftShift()
    {
        if (currentIndex > 0)
        {
            currentIndex--;
            CheckButtons();
        }
    }

    public virtual void RightShift()
    {
        // For example, with 3 items the last index is 2, so a right shift at index 2 does nothing.
        if (currentIndex < currentGameInventory.Items.Count - 1)
        {
            currentIndex++;
            CheckButtons();
        }
    }

    protected virtual void Initialize()
    {
        currentIndex = 0;
        CheckButtons();
    }

    public virtual void CheckButtons()
    {
        // With zero or one item, there is nowhere to page, so both arrows are hidden.
        if(currentGameInventory.Items.Count <= 1)
        {
            leftButton.SetActive(false);
            rightButton.SetActive(false);
            return;
        }

        leftButton.SetActive(currentIndex != 0);
        rightButton.SetActive(currentIndex != currentGameInventory.Items.Count - 1);
    }

    public virtual void UpdateShowing()
    {
        
    }
}
