/*
 * Picks the candidate with the smallest case-insensitive Levenshtein distance to a name. The
 * distance is computed with two rolling rows rather than the full table.
 */
using System;
using System.Collections.Generic;

namespace PRIBEVAN
{
    /// <summary>
    /// Helpers for rule names.
    /// </summary>
    public static class RuleUtil
    {
        /// <summary>
        /// The candidate nearest to name by edit distance, ignoring case; null when there are no
        /// candidates.
        /// </summary>
        public static string FindClosestMatch(string name, IEnumerable<string> candidates)
        {
            string closest = null;
            int closestDistance = int.MaxValue;
            string source = (name ?? string.Empty).ToLowerInvariant();
            foreach (string candidate in candidates)
            {
                // Strict less-than keeps the first candidate on ties. A null name is compared as
                // empty.
                int distance = Distance(source, candidate.ToLowerInvariant());
                if (distance < closestDistance)
                {
                    closest = candidate;
                    closestDistance = distance;
                }
            }
            return closest;
        }

        static int Distance(string a, string b)
        {
            var previous = new int[b.Length + 1];
            var current = new int[b.Length + 1];
            for (int j = 0; j <= b.Length; j++)
            {
                previous[j] = j;
            }
            for (int i = 1; i <= a.Length; i++)
            {
                current[0] = i;
                for (int j = 1; j <= b.Length; j++)
                {
                    int substitution = previous[j - 1] + (a[i - 1] == b[j - 1] ? 0 : 1);
                    // Takes the minimum of substitution, deletion and insertion; for example,
                    // "cat" to "cut" costs 1.
                    current[j] = Math.Min(substitution, Math.Min(previous[j], current[j - 1]) + 1);
                }
                // The rows are swapped, not copied, so after the loop previous holds the last row.
                // With an empty a the loop never runs, so "" to "ab" gives 2.
                var swap = previous;
                previous = current;
                current = swap;
            }
            return previous[b.Length];
        }
    }
}
