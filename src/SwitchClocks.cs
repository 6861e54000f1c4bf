/*
 * Shows one clock from an inspector array: every clock is hidden, the chosen clock's TempClock is
 * force-updated, and then that clock is shown.
 */
using UnityEngine;
using Lantaro.MyChild.Model;
using Random = System.Random;

public class SwitchClocks : MonoBehaviour
{
    public GameObject[] Clocks;

    public void SwitchClock(int num)
    {
        foreach (var clock in Clocks)
        {
            clock.SetActive(false);
        }

        // The true argument lets the search find a TempClock while its object is inactive. num
        // must be a valid index into Clocks.
        var tempClock = Clocks[num].GetComponentInChildren<TempClock>(true);

        if (tempClock != null)
        {
            tempClock.ForceUpdate();
        }
        
        Clocks[num].SetActive(true);
    }
}
