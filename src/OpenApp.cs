/*
 * OpenURL is the public entry point and forwards to OpenURLPremium.
 */
using UnityEngine;
using PRIBEVAN;

public class OpenApp : ManagedBehaviour
{
    public void OpenURL()
    {
        OpenURLPremium();
    }

    void OpenURLPremium()
    {
    }

    void OpenUrlIAP()
    {
    }

    void OpenURLEDU()
    {
    }
}
