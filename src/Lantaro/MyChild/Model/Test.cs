/*
 * Empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class Test : MonoBehaviour
    {
    }
}
