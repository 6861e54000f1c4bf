/*
 * Switches between child Menu objects one at a time, looking them up by name in a dictionary built
 * in OnAwake from the serialized _menus array. Each open or close request is checked and then
 * handed to a coroutine on Game.Instance. The coroutine hides the previous menu, waits out its
 * TransitionSpeed, then shows the next one, and only then records the new _current.
 * _isInTransition is shared by all entry points, so any request made while a transition runs is
 * logged and refused. OpenMenuInstant takes the same path without waiting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PRIBEVAN;
using UnityEngine;

public class MenuManager : ManagedBehaviour
{
    [SerializeField] private Menu _firstMenu;
    /// <summary>
    /// Filled by OnReset with every child Menu, inactive ones included, and turned into _menuLookup
    /// on awake.
    /// </summary>
    [SerializeField] private Menu[] _menus;
    private Dictionary<string, Menu> _menuLookup;
    /// <summary>
    /// Set at the start of TransitionBetweenMenus and cleared at its end. While it is true, every
    /// OpenMenu, OpenMenuInstant and CloseMenu call returns false.
    /// </summary>
    private bool _isInTransition;

    [SerializeField] private Menu _previous;
    [SerializeField] private Menu _current;

    protected override void OnAwake()
    {
        base.OnAwake();

        _menuLookup = new Dictionary<string, Menu>();
        
        // Keyed by Menu.Name. Dictionary.Add throws ArgumentException if two menus share a name,
        // so names must be unique.
        foreach (var menu in _menus)
        {
            _menuLookup.Add(menu.Name, menu);
        }
    }

    public virtual void OpenPrimaryMenu()
    {
        OpenMenu(_firstMenu.name);
    }
    
    /// <inheritdoc />
    protected override void OnRegister()
    {
        base.OnRegister();

        Game.Register(this);
    }
    

    /// <inheritdoc />
    protected override void OnReset()
    {
        // Passing true also finds inactive children, which matters because closed menus are
        // normally disabled.
        _menus = GetComponentsInChildren<Menu>(true);
    }

    /// <summary>
    /// opens the current menu again
    /// </summary>
    public bool OpenMenu()
    {
        if(_current == null)
        {
            Log.Error("There is no current menu", this);
            return false;
        }

        if (_isInTransition)
        {
            Log.Error("UI", "Already changing menu, ignoring click", this);
            return false;
        }

        // The coroutine runs on Game.Instance, so its lifetime depends on that object rather than
        // on this one. With previous set to null it only re-enables _current.
        Game.Instance.StartCoroutine(TransitionBetweenMenus(null, _current));

        return true;
    }
    
    /// <summary>
    /// closes the current menu and opens the menu with the given name.
    /// </summary>
    public bool OpenMenu(string name)
    {
        if (!_menuLookup.ContainsKey(name))
        {
            Log.Error("UI", "No menu called: " + name);
            return false;
        }

        if (_isInTransition)
        {
            Log.Error("UI", "Already changing menu, ignoring click", this);
            return false;
        }
        
        var nextMenu = _menuLookup[name];

        // Asking for the menu that is already open does nothing and reports false.
        if (nextMenu == _current)
        {
            return false;
        }

        // _current itself is not changed here; the coroutine assigns it after both menus have
        // finished their transitions.
        _previous = _current;

        Game.Instance.StartCoroutine(TransitionBetweenMenus(_previous, nextMenu));

        return true;
    }
    
    /// <summary>
    /// closes the current menu and opens the menu with the given name. No transition used
    /// </summary>
    public bool OpenMenuInstant(string name)
    {
        if (!_menuLookup.ContainsKey(name))
        {
            Log.Error("UI", "No menu called: " + name);
            return false;
        }

        if (_isInTransition)
        {
            Log.Error("UI", "Already changing menu, ignoring click", this);
            return false;
        }
        
        var nextMenu = _menuLookup[name];

        if (nextMenu == _current)
        {
            return false;
        }

        _previous = _current;

        // This runs synchronously, so _current already holds the new menu when this method
        // returns.
        TransitionBetweenMenusInstantly(_previous, nextMenu);

        return true;
    }

    [ContextMenu("PrintDetails")]
    public void PrintDetails()
    {
        foreach (var kvp in _menuLookup)
        {
        }
    }
    
    /// <summary>
    /// closes the current menu
    /// </summary>
    public bool CloseMenu()
    {
        if(_current == null)
        {
            Log.Error("There is no current menu", this);
            return false;
        }

        return CloseMenu(_current.name);
    }
    
    /// <summary>
    /// closes the menu with the given name
    /// </summary>
    public bool CloseMenu(string name)
    {
        if (!_menuLookup.ContainsKey(name))
        {
            Log.Error("UI", "No menu called: " + name);
            return false;
        }

        if (_isInTransition)
        {
            Log.Error("UI", "Already changing menu, ignoring click", this);
            return false;
        }
        
        if (_current == null)
        {
            Log.Error("There is no current menu", this);
            return false;
        }

        if (_current.Name != name)
        {
            Log.Error("Menu " + name + " is not currently open. Current menu is: " + _current.name, this);
            return false;
        }
        
        _previous = _current;

        // A null next menu makes the coroutine leave _current null once the close has finished.
        Game.Instance.StartCoroutine(TransitionBetweenMenus(_previous, null));
        
        return true;
    }

    private IEnumerator TransitionBetweenMenus(Menu previous, Menu next)
    {
        // A coroutine body runs synchronously up to its first yield, so this flag is set before
        // StartCoroutine returns to the caller.
        _isInTransition = true;
        
        if (previous != null)
        {
            // The previous menu is fully hidden, including its wait, before the next menu starts
            // to appear.
            yield return MenuTransition(previous, false);
        }

        if (next != null)
        {
            yield return MenuTransition(next, true);
        }

        _isInTransition = false;
        // Assigned last, so _current keeps naming the old menu for as long as the transition
        // lasts.
        _current = next;
    }
    
    private void TransitionBetweenMenusInstantly(Menu previous, Menu next)
    {
        if (previous != null)
        {
            MenuTransitionInstantly(previous, false);
        }

        if (next != null)
        {
            MenuTransitionInstantly(next, true);
        }

        _isInTransition = false;
        _current = next;
    }

    private IEnumerator MenuTransition(Menu menu, bool state)
    {
        if (menu == null)
        {
            Log.Error("UI", "Menu is null", this);
            yield break;
        }
        
        // A TransitionSpeed of zero toggles the menu and finishes in the same frame without
        // yielding.
        if (menu.TransitionSpeed == 0)
        {
            menu.SetEnabled(state);
            
            yield break;
        }

        menu.SetEnabled(state);
        // The menu is toggled first and the wait comes afterwards, which leaves time for whatever
        // animation SetEnabled starts.
        yield return Wait(menu.TransitionSpeed);
    }

    /// <summary>
    /// enables or disables the menu with no transition used
    /// </summary>
    /// <param name="menu"></param>
    /// <param name="state"></param>
    private void MenuTransitionInstantly(Menu menu, bool state)
    {
        if (menu == null)
        {
            Log.Error("UI", "Menu is null", this);
            return;
        }

        if (state)
        {
            menu.EnableInstant();
        }
        else
        {
            menu.DisableInstant();
        }
    }


    /// <summary>
    /// Adds Time.deltaTime once per frame until the total reaches the duration. For example, 0.5
    /// seconds at 60 frames per second takes about 30 frames, and a duration of zero or less ends
    /// at once.
    /// </summary>
    private IEnumerator Wait(float durationExpires, Action callback = null)
    {
        float elapsed = 0;

        while (elapsed < durationExpires)
        {
            elapsed += Time.deltaTime;
            yield return null;
        }

        callback?.Invoke();
    }
}
