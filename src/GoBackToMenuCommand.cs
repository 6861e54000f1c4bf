/*
 * When run, returns to the menu; if _endSession is ticked in the Inspector, it also closes the
 * session.
 */
using PRIBEVAN;
using UnityEngine;
using PRIBEVAN.Commands;
using Lantaro.MyChild;

public class GoBackToMenuCommand : CommandBehaviour
{
    [SerializeField] private bool _endSession;

    public override void Run()
    {
        if (_endSession)
        {
            Singleton<PRIBEVAN.Game>.Instance.GoBackToMenuAndCloseSession();
        }
        else
        {
            Singleton<PRIBEVAN.Game>.Instance.GoBackToMenu();
        }
    }
    public override string Name { get; set; }
}
