/*
 * Checks whether an HTTP GET succeeds and reports the answer as a bool. The request runs on a
 * thread-pool thread, and the result is handed back through UnityThread.executeInUpdate.
 * CheckConnection, run from the Inspector context menu, only logs the outcome.
 */
using UnityEngine;
using System.Threading;
using System;
using System.Net;
using System.Net.Sockets;

public class NetworkConnectivityChecker : MonoBehaviour {
    [ContextMenu("Check connection")]
    public void CheckConnection()
    {
        IsOnline((online) =>
        {
            if (online)
            {
                Debug.Log("Connected to Internet");
            }
            else
            {
                Debug.Log("Not Connected to Internet");
            }
        });
    }
    private static void IsOnline(System.Action<bool> online)
    {
        // Starts as true and is cleared on a null response, a status other than 200 OK, or any
        // exception, including a timeout.
        bool success = true;
        ThreadPool.QueueUserWorkItem(delegate
        {
            try
            {
                const int timeoutMs = 2000;

                // The setting NETWORK_CHECK_URL names the address checked; it defaults to this
                // machine, so no run calls an outside address.
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(Environment.GetEnvironmentVariable("NETWORK_CHECK_URL") ?? "http://127.0.0.1/");
                req.Method = "GET";
                req.Timeout = timeoutMs;
                req.KeepAlive = false;
                req.ServicePoint.Expect100Continue = false;
                // The same 2000 ms limit bounds the wait for a response and how long an idle
                // pooled connection is kept.
                req.ServicePoint.MaxIdleTime = timeoutMs;
                // changeSysTemHeader swaps in a new header collection that holds only this
                // User-Agent.
                req.changeSysTemHeader("User-Agent", "Mozilla / 5.0(Windows NT 10.0; WOW64) AppleWebKit / 537.36(KHTML, like Gecko) Chrome / 55.0.2883.87 Safari / 537.36");

                HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
                if (resp == null)
                {
                    success = false;
                }
                if (resp != null && resp.StatusCode != HttpStatusCode.OK)
                {
                    success = false;
                }
                if (resp != null)
                {
                    resp.Close();
                }
            }
            catch (Exception)
            {
                success = false;
            }
            
            UnityThread.executeInUpdate(() =>
            {
                if (online != null)
                {
                    online(success);
                }
            });
        });
    }
}
