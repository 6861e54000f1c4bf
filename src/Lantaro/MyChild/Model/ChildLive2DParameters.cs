/*
 * Bit flags for the child's parameters, one bit each, so they combine; for example, MUDLEFT with
 * MUDTOP gives 1 + 4 = 5.
 */
using System;
using Partner;
using Condition = PRIBEVAN.Events.EventCondition;

namespace Lantaro.MyChild.Model
{
    [System.Flags]
    public enum ChildLive2DParameters
    {
        PARAM_MUDLEFT = (1 << 0),
        PARAM_MUDRIGHT = (1 << 1),
        PARAM_MUDTOP = (1 << 2),
        PARAM_MudBODY = (1 << 3),
        PARAM_hideBODY = (1 << 4),
    }
}
