/*
 * Builds a settings object from the first row that DB.getNastaveni returns for a database type,
 * then loads GUI icons through DB.getGuiIconImageFromDb. Each of the seven base colour columns is
 * stored three ways: as hex text trimmed by filterAlphaChannel, as raw text, and as a Color parsed
 * from the raw text with "#" prepended. The a and b colour columns and the link columns are copied
 * as raw text. Icons load after the row is read, whether or not a row was found.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using EvraDor.L;
using SE = EvraDor.Synchronizator.Classes.SE;

namespace OS_LandaTor_Dalteto.Synchronizator.Classes
{
    /// <summary>
    /// All members are public fields that the constructor fills, except the point thresholds, which
    /// only have initializers.
    /// </summary>
    public class Nastaveni
    {
        /// <summary>
        /// Left at default(Color), which is Color.Empty, when the settings query returns no rows.
        /// </summary>
        public Color darkyBarva1;
        public Color darkyBarva2;
        public Color darkyBarva3;
        public Color darkyBarva4;
        public Color darkyBarva5;
        public Color darkyBarva6;
        public Color darkyBarva7;

        // Barva pouzivana v GUI APPl
        public string darkyBarvaHtml1;
        public string darkyBarvaHtml2;
        public string darkyBarvaHtml3;
        public string darkyBarvaHtml4;
        public string darkyBarvaHtml5;
        public string darkyBarvaHtml6;
        public string darkyBarvaHtml7;

        /// <summary>
        /// Raw cell text, without the trimming applied to the darkyBarvaHtml fields, so a value
        /// longer than six characters keeps its first two.
        /// </summary>
        public string darkyBarvaDestnikHtml1;
        public string darkyBarvaDestnikHtml2;
        public string darkyBarvaDestnikHtml3;
        public string darkyBarvaDestnikHtml4;
        public string darkyBarvaDestnikHtml5;
        public string darkyBarvaDestnikHtml6;
        public string darkyBarvaDestnikHtml7;

        /// <summary>
        /// The a and b series read their own columns and are never trimmed or parsed into Color.
        /// </summary>
        public string darkyBarvaDestnikHtml1a;
        public string darkyBarvaDestnikHtml2a;
        public string darkyBarvaDestnikHtml3a;
        public string darkyBarvaDestnikHtml4a;
        public string darkyBarvaDestnikHtml5a;
        public string darkyBarvaDestnikHtml6a;
        public string darkyBarvaDestnikHtml7a;

        public string darkyBarvaDestnikHtml1b;
        public string darkyBarvaDestnikHtml2b;
        public string darkyBarvaDestnikHtml3b;
        public string darkyBarvaDestnikHtml4b;
        public string darkyBarvaDestnikHtml5b;
        public string darkyBarvaDestnikHtml6b;
        public string darkyBarvaDestnikHtml7b;



        /// <summary>
        /// Copied as text and null when no settings row exists.
        /// </summary>
        public string linkBanner;
        public string linkTop;
        public string linkBottomLeft;
        public string linkBottomMiddle;
        public string linkBottomRight;

        /// <summary>
        /// When the input is longer than six characters, keeps the six characters starting at index
        /// 2; for example "FF336699" becomes "336699". Shorter inputs pass unchanged, including the
        /// empty text that a DBNull cell yields through ToString.
        /// </summary>
        private string filterAlphaChannel(string str)
        {
            if (str.Length > 6)
            {
                return str.Substring(2, 6);
            }

            return str;
        }

        public Image emptyImage;
        public Image iconOCenovaAkce;
        public Image iconOBodovaAkce;
        public Image iconODoprodej;
        public Image iconONovinka;

        public Image iconODocNedostupne;

        public Image iconPTV;
        public Image iconPTisk;

        public Image iconTEko;
        public Image iconTChemicky;
        public Image iconTPrirodni;

        public Image iconPBezProdavace;


        /// <summary>
        /// Six ascending thresholds from 2000 to 26500. They come from initializers only; the
        /// constructor does not read them from the database.
        /// </summary>
        public int bodovePasmoMax1 = 2000;
        public int bodovePasmoMax2 = 6000;
        public int bodovePasmoMax3 = 10000;
        public int bodovePasmoMax4 = 14000;
        public int bodovePasmoMax5 = 20500;
        public int bodovePasmoMax6 = 26500;

        /// <summary>
        /// The constructor does not set this list, so it is null right after construction.
        /// </summary>
        public List<DodaciAdresa> dodaciAdresy;




        /// <summary>
        /// dbType selects the source that DB.getNastaveni reads. The returned DataTable must be
        /// non-null because Rows is read without a check.
        /// </summary>
        public Nastaveni(SE.DBType dbType)
        {
            DataTable dtNastaveni = DB.getNastaveni(dbType);
            // Only row 0 is used and any further rows are ignored. With zero rows, every colour
            // and link field keeps its default.
            if (dtNastaveni.Rows.Count >= 1)
            {
                // filterAlphaChannel drops the first two characters of values longer than six
                // before storing them here.
                this.darkyBarvaHtml1 = filterAlphaChannel(dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva1].ToString());
                this.darkyBarvaHtml2 = filterAlphaChannel(dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva2].ToString());
                this.darkyBarvaHtml3 = filterAlphaChannel(dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva3].ToString());
                this.darkyBarvaHtml4 = filterAlphaChannel(dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva4].ToString());
                this.darkyBarvaHtml5 = filterAlphaChannel(dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva5].ToString());
                this.darkyBarvaHtml6 = filterAlphaChannel(dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva6].ToString());
                this.darkyBarvaHtml7 = filterAlphaChannel(dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva7].ToString());

                // Same columns read again, but kept untrimmed.
                this.darkyBarvaDestnikHtml1 = dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva1].ToString();
                this.darkyBarvaDestnikHtml2 = dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva2].ToString();
                this.darkyBarvaDestnikHtml3 = dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva3].ToString();
                this.darkyBarvaDestnikHtml4 = dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva4].ToString();
                this.darkyBarvaDestnikHtml5 = dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva5].ToString();
                this.darkyBarvaDestnikHtml6 = dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva6].ToString();
                this.darkyBarvaDestnikHtml7 = dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva7].ToString();

                // Reads the DarkyBarva1a to DarkyBarva7a columns named in LC.
                this.darkyBarvaDestnikHtml1a = dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva1a].ToString();
                this.darkyBarvaDestnikHtml2a = dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva2a].ToString();
                this.darkyBarvaDestnikHtml3a = dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva3a].ToString();
                this.darkyBarvaDestnikHtml4a = dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva4a].ToString();
                this.darkyBarvaDestnikHtml5a = dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva5a].ToString();
                this.darkyBarvaDestnikHtml6a = dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva6a].ToString();
                this.darkyBarvaDestnikHtml7a = dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva7a].ToString();

                this.darkyBarvaDestnikHtml1b = dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva1b].ToString();
                this.darkyBarvaDestnikHtml2b = dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva2b].ToString();
                this.darkyBarvaDestnikHtml3b = dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva3b].ToString();
                this.darkyBarvaDestnikHtml4b = dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva4b].ToString();
                this.darkyBarvaDestnikHtml5b = dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva5b].ToString();
                this.darkyBarvaDestnikHtml6b = dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva6b].ToString();
                this.darkyBarvaDestnikHtml7b = dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva7b].ToString();

                // Parses the untrimmed text, so for a cell longer than six characters the Color
                // and the matching darkyBarvaHtml string come from different characters.
                this.darkyBarva1 = System.Drawing.ColorTranslator.FromHtml(
                    "#" + dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva1].ToString());
                this.darkyBarva2 = System.Drawing.ColorTranslator.FromHtml(
                    "#" + dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva2].ToString());
                this.darkyBarva3 = System.Drawing.ColorTranslator.FromHtml(
                    "#" + dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva3].ToString());
                this.darkyBarva4 = System.Drawing.ColorTranslator.FromHtml(
                    "#" + dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva4].ToString());
                this.darkyBarva5 = System.Drawing.ColorTranslator.FromHtml(
                    "#" + dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva5].ToString());
                this.darkyBarva6 = System.Drawing.ColorTranslator.FromHtml(
                    "#" + dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva6].ToString());
                this.darkyBarva7 = System.Drawing.ColorTranslator.FromHtml(
                    "#" + dtNastaveni.Rows[0][LC.dbcnNastaveni_DarkyBarva7].ToString());


                // Link columns are copied as plain text.
                this.linkBanner = dtNastaveni.Rows[0][LC.dbcnNastaveni_LinkBanner].ToString();
                this.linkTop = dtNastaveni.Rows[0][LC.dbcnNastaveni_LinkTop].ToString();
                this.linkBottomLeft = dtNastaveni.Rows[0][LC.dbcnNastaveni_LinkBottomLeft].ToString();
                this.linkBottomMiddle = dtNastaveni.Rows[0][LC.dbcnNastaveni_LinkBottomMiddle].ToString();
                this.linkBottomRight = dtNastaveni.Rows[0][LC.dbcnNastaveni_LinkBottomRight].ToString();
            }

            // Money ikony (Ptáček, bodovka, ...)
            this.iconOCenovaAkce = DB.getGuiIconImageFromDb("2");
            // Each icon is fetched by its own string key. The keys run from "1" to "11", each used
            // once, in an order that does not follow the fields.
            this.iconOBodovaAkce = DB.getGuiIconImageFromDb("1");
            this.iconODoprodej = DB.getGuiIconImageFromDb("3");
            this.iconONovinka = DB.getGuiIconImageFromDb("5");
            this.iconODocNedostupne = DB.getGuiIconImageFromDb("4");

            // Ptacky pro SIS EIS
            this.iconPTV = DB.getGuiIconImageFromDb("7");
            this.iconPTisk = DB.getGuiIconImageFromDb("6");

            // TAGY pro produkty
            this.iconTChemicky = DB.getGuiIconImageFromDb("8");
            this.iconTPrirodni = DB.getGuiIconImageFromDb("9");
            this.iconTEko = DB.getGuiIconImageFromDb("10");

            // Loaded even when the settings query returned no rows.
            this.iconPBezProdavace = DB.getGuiIconImageFromDb("11");
        }

        /// <summary>
        /// A value type, so adding one to dodaciAdresy stores a copy. Assigning a field through the
        /// list indexer does not compile; the element must be read, changed and written back.
        /// </summary>
        public struct DodaciAdresa
        {
            /// <summary>
            /// Holds two separate customer identifiers: adrIdCust and adrExtIdCust.
            /// </summary>
            public string adrIdCust;
            public string adrExtIdCust;

            public string nazev;
            public string ulice;
            public string mesto;
            public string psc;
            public string tel;
            public string fax;
            public string email;
        }
    }
}
