/*
 * Drives a license login form. The button is enabled only while the input has text, and
 * TryAuthenticate sends that text to SchoolNetworkService. The service's success and failure
 * events come back here to raise OnLogin or to show the error text. The listeners are added in
 * OnStart, so the service singleton must exist by then. Logout clears the field and the service's
 * stored data before raising OnLogout.
 */
using PRIBEVAN;
using Lantaro.MyChild.School;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SchoolLogin : ManagedBehaviour
{
    [SerializeField]
    private Button _button;

    [SerializeField]
    private TMP_InputField _inputField;

    [SerializeField]
    private GameObject _errorMessageContainer;

    [SerializeField]
    private TMP_Text _errorMessageText;

    public UnityEvent OnLogin;
    public UnityEvent OnLogout;

    protected override void OnAwake()
    {
        base.OnAwake();
        if (this._button == null)
        {
            Log.Error("Missing button on SchoolLogin", this);
        }
        if (this._inputField == null)
        {
            Log.Error("Missing input field on SchoolLogin", this);
        }
    }

    protected override void OnStart()
    {
        base.OnStart();
        Singleton<SchoolNetworkService>.Instance.OnAuthenticationSuccess.AddListener(OnAuthenticationSuccess);
        Singleton<SchoolNetworkService>.Instance.errorHandler.OnAuthorizationFailure.AddListener(OnAuthenticationFailure);
    }

    void Update()
    {
        // Checked every frame, so pasting or clearing the text toggles the button without any
        // input event.
        _button.interactable = !string.IsNullOrEmpty(_inputField.text);
    }

    private void OnAuthenticationFailure(string errorMessage)
    {
        _errorMessageText.text = errorMessage;
        _errorMessageContainer.gameObject.SetActive(true);
    }

    public void TryAuthenticate()
    {
        Singleton<SchoolNetworkService>.Instance.RequestAuthentication(_inputField.text);
        // Hides any earlier error as a new attempt starts; a later failure shows it again through
        // OnAuthenticationFailure.
        _errorMessageContainer.gameObject.SetActive(false);
    }

    public void Autologin()
    {
        Singleton<SchoolNetworkService>.Instance.LoadPresetStoredData();
    }

    public void Logout()
    {
        _inputField.text = "";
        Singleton<SchoolNetworkService>.Instance.ClearStoredDataAndResetCachedValues();
        
        if(this.OnLogout != null)
        {
            OnLogout.Invoke();
        }
    }

    /// <summary>
    /// The token string passed in is not used here.
    /// </summary>
    private void OnAuthenticationSuccess(string arg0)
    {
        if (this.OnLogin != null)
        {
            OnLogin.Invoke();
        }
    }
}
