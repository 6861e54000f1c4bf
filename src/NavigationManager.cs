/*
 * Scene singleton mapping menu keys to MenuControllers. ActivateController, in controller mode
 * only, activates every entry with the key and deactivates all others, so only the keyed menu
 * takes input; DeactivateController stops the first matching entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class NavigationManager : MonoBehaviour
{
    public static NavigationManager instance;

    [SerializeField] private List<MenuControllerList> _menuControllers = new List<MenuControllerList>();
    
    public void ActivateController(MenuControllerKey id)
    {
        // In mouse mode the call is ignored entirely, leaving every menu as it was.
        if (ControllerSelector.instance.useController)
        {
            for (int i = 0; i < _menuControllers.Count; i++)
            {
                if (_menuControllers[i].key == id)
                {
                    _menuControllers[i].menuController.ActivateController();
                }
                else
                {
                    _menuControllers[i].menuController.DeactivateController();
                }
            }
        }
    }

    public void DeactivateController(MenuControllerKey id)
    {
        for (int i = 0; i < _menuControllers.Count; i++)
        {
            if (_menuControllers[i].key == id)
            {
                _menuControllers[i].menuController.DeactivateController();
                // Only the first entry with the key is deactivated.
                break;
            }
        }
    }
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    [System.Serializable]
    public class MenuControllerList
    {
        public MenuControllerKey key;
        public MenuController menuController;
    }
}
