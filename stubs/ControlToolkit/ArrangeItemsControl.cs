// Stands in for the ControlToolkit's ArrangeItemsControl: the items it lays out; nothing is drawn.
using System.Collections;
using UnityEngine;

namespace ControlToolkit
{
    public class ArrangeItemsControl : MonoBehaviour
    {
        public IList Items { get; set; }
    }
}
