using System.Net;
using System.Net.Sockets;
using UnityEngine;

public static class NetworkExtensions
{
    /// <summary>
    /// Every header already on the request is dropped. A runtime without a private "webHeaders"
    /// field makes GetField return null, so this line throws.
    /// </summary>
    public static void changeSysTemHeader(this HttpWebRequest request, string key, string value)
    {
        WebHeaderCollection reHeaderColection = new WebHeaderCollection();
        reHeaderColection[key] = value;
        //调用反射来替换headers掉
        request.GetType().GetField("webHeaders", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.SetField).SetValue(request, reHeaderColection);
    }
}
