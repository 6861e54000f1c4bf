// Stands in for RTLTMPro's FastStringBuilder: a reusable character buffer.
using System.Text;

namespace RTLTMPro
{
    public class FastStringBuilder
    {
        readonly StringBuilder _builder;

        public FastStringBuilder(int capacity) => _builder = new StringBuilder(capacity);

        internal void Append(char c) => _builder.Append(c);

        internal void Append(string s) => _builder.Append(s);

        public void Reverse()
        {
            var chars = _builder.ToString().ToCharArray();
            System.Array.Reverse(chars);
            _builder.Clear().Append(chars);
        }

        public void Clear() => _builder.Clear();

        public override string ToString() => _builder.ToString();
    }
}
