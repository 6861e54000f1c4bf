using System.Net;
using System.Net.Sockets;
using UnityEngine;

public static class NetworkExtensions
{
    /// <summary>
    /// Every header already on the request is dropped, by replacing the request's private header
    /// collection (named "_webHeaderCollection" on .NET).
    /// </summary>
    public static void changeSysTemHeader(this HttpWebRequest request, string key, string value)
    {
        WebHeaderCollection reHeaderColection = new WebHeaderCollection();
        reHeaderColection[key] = value;
        //调用反射来替换headers掉
        request.GetType().GetField("_webHeaderCollection", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.SetField).SetValue(request, reHeaderColection);
    }
}
