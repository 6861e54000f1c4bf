/*
 * In portrait orientation, splits a room into left and right canvas halves and cross-fades between
 * them, toggling the navigation buttons and optionally moving the shared Live2D character into the
 * visible half. Load setup runs from OnStart as well as the game-loaded callback: it registers for
 * "Place" changes and shows the configured reset side. When Place matches _navigationReset, it
 * waits briefly and shows that side again. Orientation is sampled only during load setup, so in
 * landscape both Show methods do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;

public class DividedRoomCanvasHandler : ManagedBehaviour
{
    /// <summary>
    /// Local X positions of the outside art when each side is shown in the "Outside" scene.
    /// </summary>
    [SerializeField]
    private float _leftCanvasXPosition;
    [SerializeField]
    private float _rightCanvasXPosition;

    [SerializeField]
    private CanvasGroup _leftCanvas;
    [SerializeField]
    private CanvasGroup _rightCanvas;
    [SerializeField]
    private GameObject _goLeftButton;
    [SerializeField]
    private GameObject _goRightButton;
    [SerializeField]
    private RectTransform _leftLive2DPanel;
    [SerializeField]
    private RectTransform _rightLive2DPanel;
    /// <summary>
    /// Compared case-insensitively with the "Place" property value.
    /// </summary>
    [SerializeField, Navigation]
    private string _navigationReset;
    /// <summary>
    /// Only the exact value "Outside" moves OutsideArtObject.
    /// </summary>
    [SerializeField, Navigation]
    private string _sceneNavigation;
    public bool IsLive2DScene;
    [SerializeField]
    private RoomSide _resetToRoomSide;
    [System.Serializable]
    public enum RoomSide
    {
        Left,
        Right
    }
    /// <summary>
    /// Finds the Live2DRepositioner's RectTransform on first use and caches it; the lookup repeats
    /// while the cache is null.
    /// </summary>
    private RectTransform ClausRectTransform
    {
        get
        {
            if (_clausRectTransform == null)
            {
                _clausRectTransform = Game.Find<Live2DRepositioner>().GetComponent<RectTransform>();
            }
            return _clausRectTransform;
        }
    }
    public GameObject OutsideArtObject;
    private RectTransform _clausRectTransform;
    private CanvasGroup _activeCanvas;
    private bool _isPortraitOrientation;

    protected override void OnStart()
    {
        base.OnStart();
        // Runs load setup when the object starts, so setup does not depend only on receiving the
        // game-loaded callback.
        OnGameLoaded();
    }

    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();

        Game.Properties.Register("Place", OnPlaceUpdated);
        // Portrait means width strictly less than height; a square screen counts as landscape.
        _isPortraitOrientation = UnityEngine.Screen.width < UnityEngine.Screen.height;
        switch (_resetToRoomSide)
        {
            case RoomSide.Left:
                ShowLeftCanvas();
                break;
            case RoomSide.Right:
                ShowRightCanvas();
                break;
        }
    }

    private IEnumerator OnPlaceDelayedUpdate()
    {
        const float placeDelay = 0.1f;
        yield return WaitForSeconds(placeDelay, null);
        switch (_resetToRoomSide)
        {
            case RoomSide.Right:
                ShowRightCanvas();
                break;
            case RoomSide.Left:
                ShowLeftCanvas();
                break;
        }
    }

    private void OnPlaceUpdated(GameProperty property)
    {
        // Example: Place "Kitchen" with _navigationReset "kitchen" matches after lowercasing; any
        // other place is ignored.
        if (!property.Get<string>().ToLower().Equals(_navigationReset.ToLower())) return;

        StartCoroutine(OnPlaceDelayedUpdate());
    }

    private void ReparentLive2DPanel(RectTransform live2DPanelTransform)
    {
        // The character is moved only while the child is Available, which is also the default when
        // the property is unset.
        var awayState = Game.Properties.Get<AwayState>("ChildAwayState", AwayState.Available);
        if (awayState != AwayState.Available) return;
        if (ClausRectTransform == null) return;


        live2DPanelTransform.GetComponent<Live2DPanel>().enabled = true;
        // Moves the character under the chosen panel, then clears its local rotation so it sits
        // upright in the new parent.
        RectTransformExtension.SetRectTransformParent(ClausRectTransform, live2DPanelTransform);
        ClausRectTransform.localRotation = Quaternion.identity;

    }

    public void ShowLeftCanvas()
    {
        // Landscape leaves both canvases as they are.
        if (!_isPortraitOrientation)
            return;

        if (_isPortraitOrientation && _sceneNavigation == "Outside")
        {
            OutsideArtObject.transform.localPosition = new Vector3(_leftCanvasXPosition, 0, 0);
        }


        // Input on the outgoing canvas is blocked at once, while its 0.5 s fade-out is still
        // running.
        _rightCanvas.blocksRaycasts = false;
        _rightCanvas.DOFade(0, 0.5f);
        _leftCanvas.DOFade(1, 0.5f);
        _leftCanvas.blocksRaycasts = true;
        _activeCanvas = _leftCanvas;


        // Showing the left side offers the go-right button and hides go-left; unassigned buttons
        // are skipped.
        if (_goRightButton != null)
            _goRightButton.SetActive(true);
        if (_goLeftButton != null)
            _goLeftButton.SetActive(false);
        if (IsLive2DScene)
            ReparentLive2DPanel(_leftLive2DPanel);
    }
    /// <summary>
    /// Mirror of ShowLeftCanvas for the right half.
    /// </summary>
    public void ShowRightCanvas()
    {
        if (!_isPortraitOrientation)
            return;

        if (_isPortraitOrientation && _sceneNavigation == "Outside")
        {
            OutsideArtObject.transform.localPosition = new Vector3(_rightCanvasXPosition, 0, 0);
        }


        _leftCanvas.blocksRaycasts = false;
        _leftCanvas.DOFade(0, 0.5f);
        _rightCanvas.DOFade(1, 0.5f);
        _rightCanvas.blocksRaycasts = true;
        _activeCanvas = _rightCanvas;



        if (_goRightButton != null)
            _goRightButton.SetActive(false);
        if (_goLeftButton != null)
            _goLeftButton.SetActive(true);
        if (IsLive2DScene)
            ReparentLive2DPanel(_rightLive2DPanel);
    }
}
