/*
 * Holds the global property key for locking Live2D expressions.
 */
using PRIBEVAN;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class Live2DProperty
    {
        public const string IsExpressionLocked = "Live2D/IsExpressionLocked";
    }
}
