/*
 * String helpers: a null-or-whitespace check, parsing wrappers that throw on bad input just as
 * Single.Parse and Int32.Parse do, and first-letter capitalisation.
 */
using System;

namespace Galrevia.StringExtensions
{
    public static class GCStringExtensions
    {
        public static bool IsNullOrWhiteSpace(this string value)
        {
            if (value == null) return true;
            // Trimming before the empty check makes "  " count as whitespace.
            return string.IsNullOrEmpty(value.Trim());
        }

        public static float ToFloat(this string value)
        {
            // Single.Parse follows the current culture, so the accepted decimal separator depends
            // on it.
            return Single.Parse(value);
        }

        public static int ToInt(this string value)
        {
            return Int32.Parse(value);
        }

        public static string UppercaseFirst(this string s)
        {
            // Check for empty string.
            if (string.IsNullOrEmpty(s))
            {
                // "apple" becomes "Apple"; null or "" returns an empty string.
                return string.Empty;
            }
            // Return char and concat substring.
            return char.ToUpper(s[0]) + s.Substring(1);
        }
    }
}
