/*
 * Starts ten background threads at startup. Each thread hands a line of text to the Dispatcher, so
 * the UI Text is written only on the main thread. Lines appear in the order the threads enqueue,
 * not necessarily 0 to 9.
 */
using System;
using System.Threading;

using UnityEngine;
using UnityEngine.UI;

namespace Battlehub.Dispatcher
{
    public class DispatcherTest : MonoBehaviour
    {
        [SerializeField]
        private Text Output = null;

        private void Start()
        {
            for (int i = 0; i < 10; ++i)
            {
                Thread thread = new Thread(ThreadFunction);
                thread.Start("Dispatched from Thread " + i);
            }
        }

        private void ThreadFunction(object param)
        {
            Dispatcher.Current.BeginInvoke(() =>
            {
                Output.text += param;
                Output.text += Environment.NewLine;
            });
        }
    }
}
