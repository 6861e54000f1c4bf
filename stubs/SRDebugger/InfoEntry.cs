// Stands in for SRDebugger's InfoEntry: one titled value of the system information page, fixed or read when shown.
using System;

namespace SRDebugger
{
    public sealed class InfoEntry
    {
        Func<object> _value;

        public string Title { get; private set; }
        public bool IsPrivate { get; private set; }
        public object Value => _value();

        public static InfoEntry Create(string name, object value, bool isPrivate = false) =>
            new InfoEntry { Title = name, _value = () => value, IsPrivate = isPrivate };

        public static InfoEntry Create(string name, Func<object> getter, bool isPrivate = false) =>
            new InfoEntry { Title = name, _value = getter, IsPrivate = isPrivate };

        public override string ToString() => Title + ": " + Value;
    }
}
