using System.Collections;

namespace PRIBEVAN
{
    /// <summary>
    /// Runs a dialogue node whose tags start with the keyword it is added under; the dialogue waits
    /// for it.
    /// </summary>
    public abstract class AbstractDialogueCoroutine
    {
        public abstract IEnumerator HandleTagExecution(Node tNode);
    }
}
