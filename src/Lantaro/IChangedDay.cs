/*
 * Message contract that passes listeners the name of a day rule.
 */
using PRIBEVAN;
using UnityEngine.EventSystems;

namespace Lantaro
{
    public interface IChangedDay : ICustomMessage<string>
    {
        void ChangedDay(string dayRuleName);
    }
}
