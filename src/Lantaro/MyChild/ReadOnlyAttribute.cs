/*
 * Empty Unity PropertyAttribute marker named ReadOnly, with no behaviour of its own.
 */
using UnityEngine;

namespace Lantaro.MyChild
{
    public class ReadOnlyAttribute : PropertyAttribute
    {
			
    }
}
