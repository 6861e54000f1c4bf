/*
 * Event data with a settable Cancel flag that handlers can use to signal the operation should not
 * go ahead.
 */
using System;

namespace ControlToolkit
{
    public class CancelEventArgs : EventArgs
    {
        public bool Cancel {get;set;}
    }
}
