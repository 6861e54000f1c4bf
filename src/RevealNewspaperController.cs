/*
 * Runs a two-phase controller interaction. While revealing, the stick moves a magnifying-glass
 * marker, and the paint card is scratched at its position every frame. After StopRevealing, Enter
 * clicks the close-up button until StartWritting is called, and from then on Enter goes to
 * CheckWriteLine. StartMove fires its event and re-arms the one-time letter click. Only
 * StopRevealing and StartWritting change the phase flags, so callers drive the sequence.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RevealNewspaperController : ActivityController
{
    [SerializeField]
    private float _speed = 3f;

    [SerializeField]
    private RectTransform _magnifyingGlass;

    [SerializeField]
    private UnityEvent _onStartMove;

    [SerializeField]
    private PaintCard _scratchCard;

    [SerializeField]
    private Button _closeUpButton;

    [SerializeField]
    private Button _writeLinesButton;

    [SerializeField]
    private Button _clickLetterButton;

    [SerializeField]
    private Button _sendLetterButton;

    private bool _writting;

    private bool _revealing = true;

    private bool _clickLetter = true;


    private void Update()
    {
        if (!_active)
        {
            return;
        }

        if (_revealing)
        {
            if (_player.GetAxis("UIHorizontal") > 0f)
            {
                _magnifyingGlass.anchoredPosition = new Vector2(_magnifyingGlass.anchoredPosition.x + _player.GetAxis("UIHorizontal") * _speed * Time.deltaTime, _magnifyingGlass.anchoredPosition.y);
                Debug.Log("Valor Axis :" + _player.GetAxis("UIHorizontal"));
                Debug.Log("X positiva");
            }

            if (_player.GetAxis("UIHorizontal") < 0f)
            {
                _magnifyingGlass.anchoredPosition = new Vector2(_magnifyingGlass.anchoredPosition.x + _player.GetAxis("UIHorizontal") * _speed * Time.deltaTime, _magnifyingGlass.anchoredPosition.y);
                Debug.Log("Valor Axis :" + _player.GetAxis("UIHorizontal"));
                Debug.Log("X negativa");
            }

            if (_player.GetAxis("UIVertical") > 0f)
            {
                _magnifyingGlass.anchoredPosition = new Vector2(_magnifyingGlass.anchoredPosition.x, _magnifyingGlass.anchoredPosition.y + _player.GetAxis("UIVertical") * _speed * Time.deltaTime);
                Debug.Log("Y positiva");
            }

            if (_player.GetAxis("UIVertical") < 0f)
            {
                _magnifyingGlass.anchoredPosition = new Vector2(_magnifyingGlass.anchoredPosition.x, _magnifyingGlass.anchoredPosition.y + _player.GetAxis("UIVertical") * _speed * Time.deltaTime);
                Debug.Log("Y negativa");
            }

            _scratchCard.DoManualScratch(_magnifyingGlass.anchoredPosition);

        }
        else
        {
            if(!_writting)
            {
                if (_player.GetButtonDown("Enter"))
                {
                    _closeUpButton.onClick.Invoke();
                }
            }
            else
            {
                if (_player.GetButtonDown("Enter"))
                {
                    CheckWriteLine();
                }
            }
        }
    }

    private void CheckWriteLine()
    {
        // A visible send button takes priority: the press only sends, without clicking the letter
        // or writing a line.
        if(_sendLetterButton.gameObject.activeSelf)
        {
            _sendLetterButton.onClick.Invoke();
            return;
        }
        // The letter button is clicked on the first write press, since the flag starts true, and
        // again only after StartMove re-arms it; every press that gets past the send check writes
        // a line.
        if(_clickLetter)
        {
            _clickLetterButton.onClick.Invoke();
            _clickLetter = false;
        }
        _writeLinesButton.onClick.Invoke();
    }

    public void StopRevealing()
    {
        _revealing = false;
        // Clearing _writting sends the next Enter to the close-up button rather than to line
        // writing.
        _writting = false;
    }

    public void StartWritting()
    {
        _writting = true;
    }

    public void StartMove()
    {
        if (_onStartMove != null)
        {
            _onStartMove.Invoke();
        }
        _clickLetter = true;

    }
}
