/*
 * Manages a selection marker for dialog answer buttons. Awake takes Rewired player 0, resets the
 * answer index to 0 and hides the marker. MoveButton places the marker under a given transform at
 * a fixed offset.
 */
using System.Collections.Generic;
using PRIBEVAN;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class DialogController : MonoBehaviour
{
    [SerializeField]
    private List<Button> _multipleAnswerButtons = new List<Button>();
    [SerializeField]
    private List<GameObject> _buttonPositions = new List<GameObject>();
    [SerializeField]
    private Button _singleAnswer;
    [SerializeField]
    private GameObject _buttonSelected;
    [SerializeField]
    private GameObject _singleAnswerPosition;

    Player _player;
    private bool _single;
    private bool _active;
    private int _currentIndex;
    void Awake()
    {
        _player = ReInput.players.GetPlayer(0);
        _currentIndex = 0;
        _active = false;
        _buttonSelected.SetActive(false);
    }

    void Update()
    {

       
        
    }


    public void EnableDialogController()
    {
        
    }
    
    private void MoveButton(Transform transform)
    {
        // The parent is set first so that the anchored position written next is measured against
        // the new parent.
        _buttonSelected.transform.parent = transform;
        // The offset (15, -20) is in the new parent's anchor space, so the marker keeps the same
        // place relative to whichever answer it is moved under.
        _buttonSelected.GetComponent<RectTransform>().anchoredPosition = new Vector2(15, -20);
    }
}
