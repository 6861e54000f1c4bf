using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public static class SublimeSearch
{
    /// <summary>
    /// True only if every pattern character appears in str in order, ignoring case. An empty
    /// pattern or empty str gives false.
    /// </summary>
    private static bool fuzzy_match_simple(string pattern, string str) {
        int pattern_idx = 0;
        int str_idx = 0;
        int pattern_length = pattern.Length;
        int str_length = str.Length;
    
        while (pattern_idx != pattern_length && str_idx != str_length) { 
            char pChar = Char.ToLower(pattern[pattern_idx]); 
            char sChar = Char.ToLower(str[str_idx]); 
            if (pChar == sChar)
                ++pattern_idx; 
            ++str_idx; 
        } 
    
        return pattern_length != 0 && str_length!= 0 && pattern_idx == pattern_length ? true : false;
    }

    /// <summary>
    /// Scores str against pattern and returns true when all pattern letters matched in order, so an
    /// empty pattern returns true. formattedStr wraps each matched character in
    /// &lt;b&gt;&lt;/b&gt;.
    /// </summary>
    public static bool fuzzy_match(string pattern, string str, out int score, out string formattedStr) {
        formattedStr = "";
        
        const int sequential_bonus = 5; // bonus for adjacent matches
        int sequential_multiplier = 1; // doubles with every further adjacent match
        const int separator_bonus = 10; // bonus if match occurs after a separator
        const int camel_bonus = 10; // bonus if match is uppercase and prev is lower
        
        const int leading_letter_penalty = -3; // penalty applied for every letter in str before the first match
        const int max_leading_letter_penalty = -9; // maximum penalty for leading letters
        const int unmatched_letter_penalty = -1; // penalty for every letter that doesn't matter
        // Score for string
        score = 0;
        // Loop variables
        int pattern_idx = 0;
        int pattern_length = pattern.Length;
        int str_idx = 0;
        int str_length = str.Length;
        bool prev_matched = false;
        bool prev_lower = false;
        bool prev_sep = true; // true if something else is before the current letter
        char best_letter = '\0';
        char best_lower = '\0';
        int best_letter_idx = 0;
        int best_letter_score = 0;
        
        List<int> matched_indices = new List<int>();
        // Loop over strings
        while (str_idx != str_length) {
            // '\0' marks "no letter", both for an exhausted pattern and for an empty best letter.
            char pattern_char = pattern_idx != pattern_length ? pattern[pattern_idx] : '\0';
            char str_char = str[str_idx];
            char pattern_lower = pattern_char != '\0' ? Char.ToLower(pattern_char) : '\0';
            char str_lower = Char.ToLower(str_char);
            char str_upper = Char.ToUpper(str_char);
            
            bool next_match = pattern_char != '\0' && pattern_lower == str_lower;
            bool rematch = best_letter != '\0' && best_lower == str_lower;
            
            bool advanced = next_match && best_letter != '\0';
            bool pattern_repeat = best_letter != '\0' && pattern_char != '\0' && best_lower == pattern_lower;
            
            // A pending best letter is committed once the next pattern letter is seen, or once the
            // current pattern letter repeats it.
            if (advanced || pattern_repeat) {
                score += best_letter_score;
                matched_indices.Add(best_letter_idx);
                best_letter = '\0';
                best_lower = '\0';
                best_letter_idx = 0;
                best_letter_score = 0;
            }

            if (next_match || rematch) {
                int new_score = 0;
            
                // Apply penalty for each letter before the first pattern match
                if (pattern_idx == 0) {
                    // Each leading letter costs 3, capped at 9. A first match at index 2 gives -6;
                    // at index 5 it gives -15, capped to -9.
                    int penalty = Math.Max(str_idx * leading_letter_penalty, max_leading_letter_penalty);
                    score += penalty;
                }

                // Apply bonus for consecutive bonuses
                if (prev_matched)
                {
                        // The multiplier doubles on every match and resets on a miss, so a run of
                        // matches earns 0, 10, 20, 40, and so on.
                        new_score += sequential_bonus * sequential_multiplier;
                }

                // Apply bonus for matches after a separator
                if (prev_sep)
                    new_score += separator_bonus;

                // Apply bonus across camel case boundaries. Includes "clever" isLetter check.
                if (prev_lower && str_char == str_upper && str_lower != str_upper)
                    new_score += camel_bonus;

                // Update pattern index IFF the next pattern letter was matched
                if (next_match)
                    ++pattern_idx;

                // Update best letter in str which may be for a "next" letter or a "rematch" 
                if (new_score >= best_letter_score) {

                    // Apply penalty for now skipped letter
                    if (best_letter != '\0')
                        score += unmatched_letter_penalty;

                    // A later candidate with an equal or higher score replaces the pending one.
                    // Ties go to the later position.
                    best_letter = str_char;
                    best_lower = Char.ToLower(best_letter);
                    best_letter_idx = str_idx;
                    best_letter_score = new_score;
                }

                prev_matched = true;
                // The doubling happens here even for the first match of a run, which is why the
                // second match gets 5*2.
                sequential_multiplier *= 2;
            } else {
                formattedStr += str_char.ToString();
                score += unmatched_letter_penalty;
                prev_matched = false;
                sequential_multiplier = 1;
            }

            // Only characters that have case count as lowercase. Digits and punctuation leave this
            // false.
            prev_lower = str_char == str_lower && str_lower != str_upper;
            // Only '_' and ' ' are separators. The initial true gives a match at index 0 the bonus
            // of 10.
            prev_sep = str_char == '_' || str_char == ' ';

            ++str_idx;
        }
        // Apply score for last match
        if (best_letter != '\0') {
            // The last pending letter has no later match to commit it, so it is committed here.
            score += best_letter_score;
            matched_indices.Add(best_letter_idx);
        }
        formattedStr = "";
        int substringStart = 0;
        // Indices are ascending, so each Substring length is non-negative. For "changeday" with
        // matches at 0 and 6 this gives "<b>c</b>hange<b>d</b>ay".
        for(int i = 0; i < matched_indices.Count; i++)
        {
            int index = matched_indices[i];
            formattedStr += str.Substring(substringStart, index - substringStart) + "<b>" + str[index].ToString() + "</b>";
            substringStart = index +1 ;
        }
        formattedStr += str.Substring(substringStart, str.Length - substringStart);
        // Return true if all pattern letters were matched
        return pattern_idx == pattern_length ? true : false;
    }
}
