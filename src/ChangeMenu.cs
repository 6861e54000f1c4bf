using PRIBEVAN;
using UnityEngine;

/// <summary>
/// Opens the named menu in the nearest parent MenuManager, either at once or with its transition.
/// </summary>
public class ChangeMenu : MonoBehaviour, PRIBEVAN.Commands.IRun
{
    [SerializeField]
    private Menu _menu;

    [SerializeField]
    private bool _changeInstantly;

    private MenuManager _menuManager;
    
    /// <summary>
    /// Found again on first use in case Awake could not find it.
    /// </summary>
    public MenuManager MenuManager
    {
        get
        {
            if (_menuManager == null)
            {
                _menuManager = GetComponentInParent<MenuManager>();
            }

            return _menuManager;
        }
    }
    private void Awake()
    {
        _menuManager = GetComponentInParent<MenuManager>();
    }
    
    
    // Called when the component is loaded or reset or loaded from prefab in Unity.
    private void Reset()
    {
        _menu = GetComponent<Menu>();
    }

    
    // Called when the command is run, so with a button, or from the trigger. 
    public void Run()
    {
        // The menu is identified by the name of its GameObject.
        string menuName = _menu.name;

        if (MenuManager == null)
        {
            Log.Error("Unable to run ChangeMenu @ " + gameObject.name + ", unable to find MenuManager");
            return;
        }

        if (_changeInstantly)
        {
            MenuManager.OpenMenuInstant(menuName);
        }
        else
        {
            MenuManager.OpenMenu(menuName);
        }
    }
}
