/*
 * Offers two parameterless methods, each adopting one fixed child by name through the Game
 * singleton, ready to be wired to buttons.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild
{
    public class ChoseChild : ManagedBehaviour
    {
        public void AdoptKlaus()
        {
            Singleton<Game>.Instance.AdoptChild("Klaus");
        }

        public void AdoptKarin()
        {
            Singleton<Game>.Instance.AdoptChild("Karin");
        }
    }
}
