/*
 * Provides a reference token whose settable Abort flag several holders can share.
 */
using UnityEngine;
using Awaiter = System.Runtime.CompilerServices.TaskAwaiter<object>;

public static class Async
{
    public class ControlToken
    {
        public bool Abort { get; set; }
    }
}
