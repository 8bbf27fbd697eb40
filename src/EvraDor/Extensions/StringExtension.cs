/*
 * String search helpers. ComplexContains and ComplexContains2 match with the invariant culture
 * while ignoring case, symbols and diacritics; only the first is an extension method.
 * CaseInsensitiveContains uses the caller's StringComparison instead.
 */
using System;
using System.Globalization;

namespace EvraDor
{
    public static class StringExtension
    {
        public static bool ComplexContains(this string text, string value, StringComparison stringComparison = StringComparison.CurrentCultureIgnoreCase)
        {
            // For example, "Café-Bar" contains "cafe bar", because IgnoreSymbols drops the hyphen
            // and space and IgnoreNonSpace drops the accent.
            var i = CultureInfo.InvariantCulture.CompareInfo.IndexOf(text, value, CompareOptions.IgnoreSymbols | CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace);
            return i != -1;
        }

        public static bool CaseInsensitiveContains(this string text, string value, StringComparison stringComparison = StringComparison.CurrentCultureIgnoreCase)
        {
            // Returns true for an empty value, since IndexOf finds an empty string at index 0.
            return text.IndexOf(value, stringComparison) >= 0;
        }

        public static bool ComplexContains2(string source, string value, StringComparison stringComparison = StringComparison.CurrentCultureIgnoreCase)
        {
            var i = CultureInfo.InvariantCulture.CompareInfo.IndexOf(source, value, CompareOptions.IgnoreSymbols | CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace);
            return i != -1;
        }
    }
}
