/*
 * Four-row settings panel for controller input: rows 0 to 3 are the music slider, effects slider,
 * language option and controller option, with a pointer image parented to the current row. Up/down
 * move the row, left/right nudge a slider or press that row's arrow button, Enter confirms and
 * Escape exits, both returning to the main menu. ActivateControllerMenu opens the panel straight
 * on the controller row.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsController : MenuController
{
    [SerializeField] private Slider _musicSlider;
    [SerializeField] private Slider _vfxSlider;
    [SerializeField] private Button _leftLanguageButton;
    [SerializeField] private Button _rightLanguageButton;

    [SerializeField] private Button _confirmButton;
    [SerializeField] private Button _exitButton;

    [SerializeField] private RectTransform _languageOption;

    [SerializeField] private RectTransform _controllerOption;
    [SerializeField] private Button _leftControllerButton;
    [SerializeField] private Button _rightControllerButton;

    [SerializeField] private Image _pointer;
    /// <summary>
    /// Current row, 0 to 3; not reset on activation, so the pointer returns to the last row used.
    /// </summary>
    private int _itemIndex;

    /// <summary>
    /// Slider step per press; at the default 0.01 a slider spanning 0 to 1 takes 100 presses end to
    /// end.
    /// </summary>
    [Header("Values")]
    [SerializeField] private float _sliderChangeValue = 0.01f;

    private bool _firstTime = true;
    public override void ActivateController()
    {
        base.ActivateController();
        // The pointer is shown even in mouse mode, where the base leaves _active false.
        _pointer.gameObject.SetActive(true);
        MovePointer();
        Debug.Log("SETTINGS ACTIVADAS");
        _firstTime = true;
    }

    public override void DeactivateController()
    {
        base.DeactivateController();

        _pointer.gameObject.SetActive(false);
        _firstTime = true;
    }
    private void Update()
    {
        if (!_active)
        {
            return;
        }

        if (GConsoleSimpleToggle.IsAnyConsoleActive())
        {
            return;
        }

        // chwilowa logika z jakiegos powodu zauwazyl ze wcisnal strzalke i skakal o 2 opcje do przodu teraz jest na pozniejszym etapie sprawdzany input zeby tego uniknac
        if (_firstTime)
        {
            _firstTime = false;
            return;
        }
        // 3 is the last row; this bound and MovePointer's switch must change together if a row is
        // added.
        if (_player.GetButtonDown("DownButton") && _itemIndex < 3)
        {
            _itemIndex++;
            MovePointer();
        }

        if (_player.GetButtonDown("UpButton") && _itemIndex > 0)
        {
            _itemIndex--;
            MovePointer();
        }

        if (_player.GetButtonDown("Enter"))
        {
            _confirmButton.onClick.Invoke();
            DeactivateController();
            NavigationManager.instance.ActivateController(MenuControllerKey.MainMenu);
        }
        if (_player.GetButtonDown("Escape"))
        {
            _exitButton.onClick.Invoke();
            DeactivateController();
            NavigationManager.instance.ActivateController(MenuControllerKey.MainMenu);
        }


        if (_player.GetButtonDown("RightButton"))
        {
            switch (_itemIndex)
            {
                case 0:
                    // The check is against maxValue before adding; Unity's Slider clamps the
                    // result, so 0.995 plus 0.01 lands on 1 rather than 1.005.
                    if (_musicSlider.value < _musicSlider.maxValue)
                    {
                        _musicSlider.value += _sliderChangeValue;
                    }
                    break;
                case 1:
                    if (_vfxSlider.value < _vfxSlider.maxValue)
                    {
                        _vfxSlider.value += _sliderChangeValue;
                    }
                    break;
                case 2:
                    _rightLanguageButton.onClick.Invoke();
                    break;
                case 3:
                    _rightControllerButton.onClick.Invoke();
                    break;
            }
        }

        if (_player.GetButtonDown("LeftButton"))
        {
            switch (_itemIndex)
            {
                case 0:
                    if (_musicSlider.value > _musicSlider.minValue)
                    {
                        _musicSlider.value -= _sliderChangeValue;
                    }
                    break;
                case 1:
                    if (_vfxSlider.value > _vfxSlider.minValue)
                    {
                        _vfxSlider.value -= _sliderChangeValue;
                    }
                    break;
                case 2:
                    _leftLanguageButton.onClick.Invoke();
                    break;
                case 3:
                    _leftControllerButton.onClick.Invoke();
                    break;
            }
        }

    }

    public void MovePointer()
    {
        switch (_itemIndex)
        {
            case 0:
                // Setting parent keeps the world position, which is why the anchored position,
                // size and scale are reset below for the new row.
                _pointer.transform.parent = _musicSlider.transform;
                break;
            case 1:
                _pointer.transform.parent = _vfxSlider.transform;
                break;
            case 2:
                _pointer.transform.parent = _languageOption.transform;
                break;
            case 3:
                _pointer.transform.parent = _controllerOption.transform;
                break;
        }

        _pointer.rectTransform.anchoredPosition = Vector2.zero;
        // The same 1 by 1 size and scale of 10 are applied on every row, so the pointer does not
        // carry over a size from its previous parent.
        _pointer.rectTransform.SetWidth(1);
        _pointer.rectTransform.SetHeight(1);

        _pointer.rectTransform.localScale = new Vector3(10, 10, 10);
    }

    public void ActivateControllerMenu()
    {
        // Row 3 is set before activation so MovePointer inside ActivateController already lands on
        // the controller row.
        _itemIndex = 3;
        // The main menu is stopped by key and this panel activated directly, bypassing
        // NavigationManager.ActivateController, which would deactivate every other registered
        // menu.
        NavigationManager.instance.DeactivateController(MenuControllerKey.MainMenu);
        ActivateController();
        _pointer.gameObject.SetActive(true);
        MovePointer();
    }
}
