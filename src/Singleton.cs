using PRIBEVAN;
using UnityEngine;

/// <summary>
/// A managed behaviour with one instance: the first that registers, or else the first found in
/// the loaded scenes. Instance is null when there is none.
/// </summary>
public abstract class Singleton<T> : ManagedBehaviour where T : Singleton<T>
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>(true);
            }
            return _instance;
        }
    }

    protected override void OnRegister()
    {
        base.OnRegister();
        if (_instance == null)
        {
            _instance = (T)this;
        }
    }
}
