/*
 * Chooses which school menu to open at startup and handles the move from the menus into the game.
 * OpenPrimaryMenu starts a coroutine that re-sends a login to the server when a license is cached.
 * It then maps the outcome, together with the cached credentials and user details, onto one of
 * three menus. GoToGame loads the Loading scene additively only once, and later calls only hide
 * the in-game overlay.
 */
using System.Collections;
using System.Collections.Generic;
using PRIBEVAN;
using Lantaro.MyChild.School;
using UnityEngine;

public class SchoolMenuManager : MenuManager
{
    private static SchoolMenuManager _instance;

    [SerializeField]
    private Canvas _canvas;
    private static int _startingCanvasSortOrder;

    public static void ShowSchoolMenuIngame()
    {
        Singleton<OverlaySchoolCanvas>.Instance.ShowOverlay();
    }

    public static void HideSchoolMenuIngame()
    {
        Singleton<OverlaySchoolCanvas>.Instance.HideOverlay();
    }

    protected override void OnAwake()
    {
        base.OnAwake();

        _instance = this;

        // Stored in a static field, so the value from the last instance to wake is kept; _canvas
        // must be assigned or this throws.
        _startingCanvasSortOrder = _canvas.sortingOrder;
    }

    protected override void OnRegister()
    {
        base.OnRegister();
        Game.Register<SchoolMenuManager>(this);
    }


    public Menu _notLoggedInMenu;
    public Menu _loggedInNotInitializedMenu;
    public Menu _loggedInMenu;

    #region LoginCheck

    enum LoginCheck { Valid, NoInternet, Invalid }
    private LoginCheck _loginCheckStatus = LoginCheck.Invalid;

    public override void OpenPrimaryMenu()
    {
        StartCoroutine(OpenCorrespondingMenuBasedOnLoginDetails());
    }

    System.Collections.IEnumerator OpenCorrespondingMenuBasedOnLoginDetails()
    {
        yield return null;
        
        // Without a cached license there is nothing to check, so no request is made.
        if (!Singleton<SchoolNetworkService>.Instance.HasCachedLicense())
        {
            OpenMenu(_notLoggedInMenu.name);
            yield break;
        }

        // Re-validates the cached license for this device, and the reply sets the status read
        // below.
        var loader = new SchoolDataLoader(WebRequestCreator.CreateApiLoginRequest(new ApiLoginRequest() { userLicense = Singleton<SchoolNetworkService>.Instance.GetCachedLicense(), deviceID = Singleton<SchoolNetworkService>.Instance.GetUUID() }));
        yield return loader.DownloadCoroutine((responseText =>
        {
            _loginCheckStatus = LoginCheck.Valid;

            var loginResponse = ApiLoginResponse.ParseData(responseText);
            // Passes "type token" to the service, the same format that SchoolNetworkHandler raises
            // on login.
            Singleton<SchoolNetworkService>.Instance.AuthenticationSuccess(loginResponse.type + " " + loginResponse.token);

        }), (responseCode, error) =>
        {
            // A response code of 0 is taken as no connection; any other error code counts as a
            // rejected license.
            if (responseCode == 0)
            {
                _loginCheckStatus = LoginCheck.NoInternet;
            }
            else
            {
                _loginCheckStatus = LoginCheck.Invalid;

            }

        }, true);

        // Example: a failure with code 0, cached credentials, a login within the time limit and
        // cached user details lead to _loggedInMenu. Without the credentials or within-limit
        // login, the same failure leads to _notLoggedInMenu.
        if (_loginCheckStatus == LoginCheck.Valid)
        {
            if (HasCachedUserDetails())
            {
                OpenMenu(_loggedInMenu.name);
            }
            else
            {
                OpenMenu(_loggedInNotInitializedMenu.name);
            }
        }
        else if (_loginCheckStatus == LoginCheck.NoInternet)
        {
            if (Singleton<SchoolNetworkService>.Instance.HasCachedCredentials() && Singleton<SchoolNetworkService>.Instance.HasLoggedInWithinTimeLimit())
            {
                if (HasCachedUserDetails())
                {
                    OpenMenu(_loggedInMenu.name);
                }
                else
                {
                    OpenMenu(_loggedInNotInitializedMenu.name);
                }
            }
            else
            {
                Singleton<SchoolNetworkService>.Instance.HasLoggedInWithinTimeLimit();
                OpenMenu(_notLoggedInMenu.name);
            }
        }
        else
        {
            OpenMenu(_notLoggedInMenu.name);
        }
    }

    private bool HasCachedUserDetails()
    {
        if (Singleton<SchoolNetworkService>.Instance.HasCachedUserDetails())
        {
            return true;
        }

        return false;
    }

    private bool PlayerHasLoginCredentials()
    {
        if (Singleton<SchoolNetworkService>.Instance.HasCachedCredentials())
        {
            return true;
        }

        return false;
    }
    #endregion


    /// <summary>
    /// Never reset in this class, so only the first GoToGame call loads a scene.
    /// </summary>
    private bool _hasStartedGame = false;

    public void GoToGame_SkipLogin()
    {
        // Sets the service flag before the shared GoToGame path runs.
        Singleton<SchoolNetworkService>.Instance.IsRunningIOSWithoutCredentials = true;
        GoToGame();
    }

    public void GoToGame_WithLogin()
    {
        Singleton<SchoolNetworkService>.Instance.IsRunningIOSWithoutCredentials = false;
        GoToGame();
    }

    public void GoToGame()
    {
        if (!_hasStartedGame)
        {
            _hasStartedGame = true;
            // The coroutine is hosted on the SceneService singleton, so it does not depend on this
            // menu staying active; additive mode keeps the current scene loaded.
            Singleton<SceneService>.Instance.StartCoroutine(SceneService.LoadScene("Loading", OnGameMenuLoaded, UnityEngine.SceneManagement.LoadSceneMode.Additive));
        }
        else
        {
            // The game is already loaded, so going back only removes the school overlay.
            SchoolMenuManager.HideSchoolMenuIngame();
        }
    }

    void OnGameMenuLoaded(string arg0)
    {

    }
}
