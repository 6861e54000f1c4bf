using System;
using System.Collections.Generic;

namespace PRIBEVAN
{
    /// <summary>
    /// Replaces a game data placeholder: the text getter gives the text for a key, the
    /// localisation key getter gives the key of that text, so it is shown in the current
    /// language. Parameter getters answer "key:Parameter" placeholders.
    /// </summary>
    public class DataReplacer
    {
        private readonly Func<string, string> _textGetter;
        private readonly Func<string, string, string> _localisationKeyGetter;
        private readonly List<Func<string, string, string>> _parameterGetters = new List<Func<string, string, string>>();

        public DataReplacer(Func<string, string> textGetter, Func<string, string, string> localisationKeyGetter = null)
        {
            _textGetter = textGetter;
            _localisationKeyGetter = localisationKeyGetter;
        }

        public void AddParameterGetter(Func<string, string, string> parameterGetter)
        {
            _parameterGetters.Add(parameterGetter);
        }

        public string Replace(string key, string parameter = null)
        {
            if (!string.IsNullOrEmpty(parameter))
            {
                foreach (var getter in _parameterGetters)
                {
                    var value = getter(key, parameter);
                    if (!string.IsNullOrEmpty(value))
                    {
                        return value;
                    }
                }
                return string.Empty;
            }

            var text = _textGetter(key);
            if (_localisationKeyGetter != null)
            {
                var localisationKey = _localisationKeyGetter(key, text);
                if (!string.IsNullOrEmpty(localisationKey) && LocalisationService.HasKey(localisationKey))
                {
                    return LocalisationService.GetText(localisationKey);
                }
            }
            return text;
        }
    }
}
