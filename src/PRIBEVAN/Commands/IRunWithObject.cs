using UnityEngine;

namespace PRIBEVAN.Commands
{
    /// <summary>
    /// Something that can be run on a given object.
    /// </summary>
    public interface IRunWithObject
    {
        void Run(GameObject target);
    }
}
