/*
 * When run, sets a CanvasGroup's alpha, interactable and raycast flags. With _fade set, the alpha
 * is animated over _fadeTime in a GameManager coroutine, while the two flags still apply at once.
 * During a fade it watches ChildAwayState and aborts a fade toward 0 when the child becomes
 * Available.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;

public class CanvasCommand : AbstractCommandHandler
{
    [SerializeField,Range(0f,1f)]
    private float _alpha;

    [SerializeField]
    private bool _interactable;

    [SerializeField] 
    private bool _blocksRaycast;

    [SerializeField]
    private CanvasGroup _group;

    [SerializeField]
    private bool _fade;

    [SerializeField]
    private float _fadeTime;

    private Async.ControlToken _controlToken;

    protected override void RunInternal()
    {
        if (!_fade)
        {
            _group.alpha = _alpha;
        }
        else
        {
            _controlToken = new Async.ControlToken();
            // Listens only for the duration of a fade; onComplete deregisters.
            GlobalProperties.Register("ChildAwayState", OnAwayStateChanged);
            GameManager.Instance.StartCoroutine(_group.FadeTo(_alpha, _fadeTime, onComplete, _controlToken));
        }

        _group.interactable = _interactable;
        _group.blocksRaycasts = _blocksRaycast;
    }

    private void OnAwayStateChanged(GameProperty property)
    {
        // Only fades toward full transparency are broken off, and alpha stays where the fade
        // stopped.
        if (property.Get<AwayState>() == AwayState.Available && _alpha==0f)
        {
            //break fade if necessary
            if (_controlToken != null)
            {
                _controlToken.Abort = true;
            }
        }
    }

    private void onComplete()
    {
        _controlToken = null;
        GlobalProperties.Deregister("ChildAwayState", OnAwayStateChanged);
    }
}
