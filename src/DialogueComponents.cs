/*
 * Holds references to a dialogue text label and a waiting-text label.
 */
using UnityEngine;
using PRIBEVAN;
using TMPro;

public class DialogueComponents : ManagedBehaviour
{
    public TextMeshProUGUI Text;
    public TextMeshProUGUI WaitingText;
}
