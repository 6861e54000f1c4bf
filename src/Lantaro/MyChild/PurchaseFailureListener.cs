/*
 * Only holds a serialized TextMeshPro label reference and defines no behaviour.
 */
using PRIBEVAN;
using TMPro;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class PurchaseFailureListener : ManagedBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _textMeshProUgui;
    }
}
