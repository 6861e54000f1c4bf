/*
 * Caches Rewired player 0 when the component awakes; the class does nothing further with it.
 */
using PRIBEVAN;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class BubbleDialogController : MonoBehaviour
{
    Player _player;
    
    void Awake()
    {
        _player = ReInput.players.GetPlayer(0);
    }
}
