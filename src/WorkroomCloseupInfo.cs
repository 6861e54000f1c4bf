using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

//Placeholder to store all the data and make life easier later.
public class WorkroomCloseupInfo : ManagedBehaviour
{
    /// <summary>
    /// Every field may be null; the spawner skips empty ones.
    /// </summary>
    public TextMeshProUGUI TitleText;
    public TextMeshProUGUI BodyText;
    public Image DisplayImage;
}
