// Stands in for RTLTMPro's RTLSupport: puts right-to-left text into the visual order a left-to-right text box shows.
namespace RTLTMPro
{
    public static class RTLSupport
    {
        /// <summary>
        /// Appends the input reversed, keeping runs of digits and Latin letters (with the dots and
        /// commas inside them) left to right. Letters are not reshaped into joined forms, the options
        /// only concern that shaping: nothing is drawn here.
        /// </summary>
        public static void FixRTL(string input, FastStringBuilder output, bool showTatweel = false, bool farsiSupport = true, bool addNbsp = false)
        {
            int i = input.Length;
            while (i > 0)
            {
                int end = i;
                while (i > 0 && (IsLtr(input[i - 1]) || i < end && i > 1 && (input[i - 1] == '.' || input[i - 1] == ',') && IsLtr(input[i - 2]))) i--;
                if (i < end) output.Append(input.Substring(i, end - i));
                else output.Append(input[--i]);
            }
        }

        static bool IsLtr(char c) => char.IsDigit(c) || c < 0x0590 && char.IsLetter(c);
    }
}
