/*
 * A named panel that adds no behaviour beyond AbstractNamedPanel.
 */
using PRIBEVAN;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class BasicPanel : AbstractNamedPanel
    {

    }
}
