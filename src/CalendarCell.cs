/*
 * One calendar square. It shows a day number and switches on the completed and active markers;
 * ClearAll blanks the text, zeroes the stored day and hides both markers.
 */
using UnityEngine;
using UnityEngine.UI;

public class CalendarCell : MonoBehaviour
{
    public Text textDay;
    public Image activeImage;
    public Image crossedImage;

    /// <summary>
    /// CalendarHandler reads this stored day to find the entry for a clicked cell.
    /// </summary>
    [HideInInspector]
    public int day;

    public void ClearAll()
    {
        textDay.text = "";
        day = 0;
        activeImage.enabled = false;
        crossedImage.enabled = false;
    }

    public void SetDay(int day)
    {
        textDay.text = day.ToString();
        this.day = day;
    }

    public void SetCrossedDay()
    {
        crossedImage.enabled = true;
    }

    public void SetActiveDay()
    {
        activeImage.enabled = true;
    }
}
