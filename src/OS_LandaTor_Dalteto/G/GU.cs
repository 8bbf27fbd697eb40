using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace OS_LandaTor_Dalteto.G
{
    /// <summary>
    /// Obecné pomocné funkce: výplňový text, slug, datum ze serveru.
    /// </summary>
    public static class GU
    {
        static readonly string[] LoremWords = { "lorem", "ipsum", "dolor", "sit", "amet", "consectetuer", "adipiscing", "elit", "sed", "diam", "nonummy", "nibh", "euismod", "tincidunt", "ut", "laoreet", "dolore", "magna", "aliquam", "erat" };

        /// <summary>
        /// Výplňový text "lorem ipsum": numParagraphs odstavců, v každém minSentences..maxSentences vět po minWords..maxWords slovech.
        /// </summary>
        public static string LoremIpsum(int minWords, int maxWords, int minSentences, int maxSentences, int numParagraphs)
        {
            StringBuilder result = new StringBuilder();
            for (int p = 0; p < numParagraphs; p++)
            {
                if (p > 0)
                    result.Append(Environment.NewLine);
                // Next excludes its upper bound, hence the +1: with 2 and 4 a paragraph gets 2, 3
                // or 4 sentences.
                int numSentences = Random.Shared.Next(minSentences, maxSentences + 1);
                for (int s = 0; s < numSentences; s++)
                {
                    int numWords = Random.Shared.Next(minWords, maxWords + 1);
                    for (int w = 0; w < numWords; w++)
                    {
                        if (w > 0)
                            result.Append(' ');
                        result.Append(LoremWords[Random.Shared.Next(LoremWords.Length)]);
                    }
                    // Every sentence, including the last, ends with ". ", so non-empty output ends
                    // with a space.
                    result.Append(". ");
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Slug pro adresu v e-shopu a klíč účinné látky či typu aplikace: malá písmena bez diakritiky, vše ostatní mimo písmena a číslice nahrazeno "-".
        /// </summary>
        public static string GenerateSlug(string text)
        {
            StringBuilder sb = new StringBuilder();
            // FormD splits letters such as "č" into "c" plus a combining mark, which the next
            // check drops.
            foreach (char c in text.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    sb.Append(c);
            }
            // Runs of other characters become one dash and edge dashes go: "Účinná látka!" gives
            // "ucinna-latka"; symbols only give an empty string.
            return Regex.Replace(sb.ToString().ToLowerInvariant(), "[^a-z0-9]+", "-").Trim('-');
        }

        /// <summary>
        /// Datum ze serveru Brarovel ("yyyy-MM-dd" nebo "yyyy-MM-dd HH:mm:ss"); prázdné, nulové nebo nečitelné datum je DateTime.MinValue.
        /// </summary>
        public static DateTime string_brarovel__2__DateTime(string sDateTime)
        {
            // Only these exact formats parse, so a "T" separator or a zero date falls back to
            // MinValue.
            if (DateTime.TryParseExact(sDateTime.Trim(), new[] { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dt))
                return dt;
            return DateTime.MinValue;
        }
    }
}
