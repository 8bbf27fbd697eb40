/*
 * Gives fixed names to the settings columns and converts a table name into its SE.APP_TABLES
 * member. The columns are seven DarkyBarva groups, each with a plain, an a and a b variant, plus
 * five Link columns.
 */
using EvraDor.Synchronizator.Classes;

namespace EvraDor.L
{
    /// <summary>
    /// Lokální konstanty: jména tabulek a sloupce nastavení (tabulka agb_osconfig).
    /// </summary>
    public static class LC
    {
        /// <summary>
        /// Each value is the lower-case form of the constant's suffix, for example DarkyBarva3b
        /// becomes darkybarva3b.
        /// </summary>
        public const string dbcnNastaveni_DarkyBarva1 = "darkybarva1";
        public const string dbcnNastaveni_DarkyBarva1a = "darkybarva1a";
        public const string dbcnNastaveni_DarkyBarva1b = "darkybarva1b";
        public const string dbcnNastaveni_DarkyBarva2 = "darkybarva2";
        public const string dbcnNastaveni_DarkyBarva2a = "darkybarva2a";
        public const string dbcnNastaveni_DarkyBarva2b = "darkybarva2b";
        public const string dbcnNastaveni_DarkyBarva3 = "darkybarva3";
        public const string dbcnNastaveni_DarkyBarva3a = "darkybarva3a";
        public const string dbcnNastaveni_DarkyBarva3b = "darkybarva3b";
        public const string dbcnNastaveni_DarkyBarva4 = "darkybarva4";
        public const string dbcnNastaveni_DarkyBarva4a = "darkybarva4a";
        public const string dbcnNastaveni_DarkyBarva4b = "darkybarva4b";
        public const string dbcnNastaveni_DarkyBarva5 = "darkybarva5";
        public const string dbcnNastaveni_DarkyBarva5a = "darkybarva5a";
        public const string dbcnNastaveni_DarkyBarva5b = "darkybarva5b";
        public const string dbcnNastaveni_DarkyBarva6 = "darkybarva6";
        public const string dbcnNastaveni_DarkyBarva6a = "darkybarva6a";
        public const string dbcnNastaveni_DarkyBarva6b = "darkybarva6b";
        public const string dbcnNastaveni_DarkyBarva7 = "darkybarva7";
        public const string dbcnNastaveni_DarkyBarva7a = "darkybarva7a";
        public const string dbcnNastaveni_DarkyBarva7b = "darkybarva7b";
        /// <summary>
        /// The Link columns follow the same rule, for example LinkBottomLeft becomes
        /// linkbottomleft.
        /// </summary>
        public const string dbcnNastaveni_LinkBanner = "linkbanner";
        public const string dbcnNastaveni_LinkTop = "linktop";
        public const string dbcnNastaveni_LinkBottomLeft = "linkbottomleft";
        public const string dbcnNastaveni_LinkBottomMiddle = "linkbottommiddle";
        public const string dbcnNastaveni_LinkBottomRight = "linkbottomright";

        /// <summary>
        /// Tabulka podle jména (např. z názvu prostředku class_&lt;tabulka&gt;).
        /// </summary>
        public static SE.APP_TABLES getTable(string sTableName)
        {
            // Enum.Parse is case-sensitive here. It throws ArgumentException when the name is
            // empty or matches no member, and ArgumentNullException on null. A numeric string such
            // as "99" parses to that number even if no member defines it.
            return Enum.Parse<SE.APP_TABLES>(sTableName);
        }
    }
}
