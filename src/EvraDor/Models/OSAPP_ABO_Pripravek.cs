/*
 * Holds one preparation's text fields, its active substances and its use entries keyed by string,
 * and builds a readable multi-line description from those use entries.
 */
using EvraDor.Synchronizator.Models;
using PRITENIX;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace EvraDor.Models
{
    class OSAPP_ABO_Pripravek
    {
        /// <summary>
        /// These four text fields start as empty strings, unlike the string and sequence properties
        /// below, which stay null until assigned.
        /// </summary>
        public string agb_vyrobky__Baleni = "";
        public string agb_vyrobky__Kody = "";
        public string agb_vyrobky__Popis = "";

        public string agb_vyrobky__TypVyrobku = "";

        public string agb_vyrobky__Pripravek { get; set; }
        public int ID { get; set; }
        public IEnumerable<int> Mesice { get; set; }
        public IEnumerable<string> Plodiny { get; set; }
        public IEnumerable<string> Indikace { get; set; }
        public IEnumerable<string> TypAplikace { get; set; }
        public Dictionary<string, string> UcinneLatky { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, PouzitiPripravku> Pouziti { get; set; } = new Dictionary<string, PouzitiPripravku>();

        /// <summary>
        /// Sorts use entries by key, then writes one line per entry that joins its non-empty crop,
        /// indication and dosage with " - "; an entry with only the first and third filled reads "X
        /// - Y".
        /// </summary>
        public String getDesription()
        {
            var ordered = from x in Pouziti orderby x.Key ascending select x;

            StringBuilder sb = new StringBuilder();
            bool bFrist = true;
            foreach (var item in ordered)
            {
                // A newline is written only once text exists, so the result never starts with one;
                // bFrist is reset because nothing is on the new line yet.
                if (sb.Length > 0) sb.Append('\n');
                bFrist = false;
                if(item.Value.Plodina.Length>0)
                {sb.Append(item.Value.Plodina); bFrist=true;}
                if(item.Value.Indikace.Length>0)
                {
                    // The separator is written only after an earlier part on the same line, so a
                    // missing crop leaves no leading " - ".
                    if(bFrist)sb.Append(" - ");
                    sb.Append(item.Value.Indikace);bFrist=true;
                }
                if (item.Value.Davkovani.Length>0)
                {
                    if (bFrist) sb.Append(" - ");
                    sb.Append(item.Value.Davkovani);bFrist=true;
                }
            }

            return sb.ToString();
        }
    }
}
