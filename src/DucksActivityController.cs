/*
 * Runs the ducks activity as a timed fade sequence over two sets of duck images, stepping from
 * frame 0 to 1 to 2 while the activities panel is disabled. Partway through it sets the "Motion"
 * property, and when the last fade finishes it adds the reward item to the inventory and ends the
 * animal prompt. Each duck list needs at least three images.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;

public class DucksActivityController : AnimalActivityController
{
    [SerializeField]
    private List<CanvasGroup> _duck1Images;
    [SerializeField]
    private List<CanvasGroup> _duck2Images;
    [SerializeField]
    private BasicPanel _allActivitiesPanel;
    public override void RunActivity()
    {
        // Disabled before starting so the button cannot start a second overlapping sequence.
        _activityButton.enabled = false;
        StartCoroutine(DucksActivity());
    }
    private IEnumerator DucksActivity()
    {
        _allActivitiesPanel.Disable();
        RunPromptForAnimal(true);
        // Waits are shorter than the 1.5 s fades, so each fade-out overlaps the next frame's
        // fade-in.
        yield return new WaitForSeconds(0.5f);
        _duck1Images[0].DOFade(0, 1.5f);
        _duck2Images[0].DOFade(0, 1.5f);

        yield return new WaitForSeconds(0.5f);
        _duck1Images[1].DOFade(1, 1.5f);
        _duck2Images[1].DOFade(1, 1.5f);

        yield return new WaitForSeconds(2.5f);
        _duck1Images[1].DOFade(0, 1.5f);
        _duck2Images[1].DOFade(0, 1.5f);

        yield return new WaitForSeconds(0.5f);
        _duck1Images[2].DOFade(1, 1.5f);
        _duck2Images[2].DOFade(1, 1.5f);
        Game.Properties.Set("Motion", motionValue);

        yield return new WaitForSeconds(2f);
        _duck1Images[2].DOFade(0, 1.5f);
        _duck2Images[2].DOFade(0, 1.5f).OnComplete(() =>
        {
            Inventory.AddItem(_itemName, 1, false);
            RunPromptForAnimal(false);
        });
        // Re-enabled right after the last fade starts, about 1.5 s before its OnComplete adds the
        // item.
        _allActivitiesPanel.Enable();
    }
}
