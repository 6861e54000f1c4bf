/*
 * Extension methods that tell whether a labelled rule carries one label, all of a set, or any of a
 * set; the set tests reuse the single-label test with the caller's string comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIBEVAN
{
    /// <summary>
    /// Label tests on labelled rules; a rule with no labels has none of them.
    /// </summary>
    public static class LabelledExtensions
    {
        public static bool HasLabel(this ILabelled labelled, string label, StringComparison comparison)
        {
            return labelled.Labels != null && labelled.Labels.Any(t => string.Equals(t, label, comparison));
        }

        public static bool HasAllLabels(this ILabelled labelled, IEnumerable<string> labels, StringComparison comparison)
        {
            // An empty set of labels gives true here, and false in HasAnyLabels.
            return labels.All(t => labelled.HasLabel(t, comparison));
        }

        public static bool HasAnyLabels(this ILabelled labelled, IEnumerable<string> labels, StringComparison comparison)
        {
            return labels.Any(t => labelled.HasLabel(t, comparison));
        }
    }
}
