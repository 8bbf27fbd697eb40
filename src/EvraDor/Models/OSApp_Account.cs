/*
 * Holds the signed-in user's and customer's account data and derives delivery dates from the
 * DeliveryConfig string. The first delivery getter called parses that string into a working-day
 * shift and a set of weekday delivery days, and fills a holiday table for the current and next
 * year. Later calls reuse those results, because shift no longer equals UndefinedDaysShift. Dates
 * are found by stepping forward one working day at a time, skipping weekends and listed holidays,
 * and some getters add an extra day after 13:00. The warehouse code and external ID are looked up
 * through DI.DI.VM_APP by ID_eis_warehouse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;


namespace EvraDor.Models
{
    public class OSApp_Account
    {
        public string EXTID_eis_user { get; set; }
        public string EXTID_eis_customer { get; set; }
        public string EXTID_Customer_Matka { get; set; }
        public string MoneyUserID { get; set; }

        public Int32 ID_eis_warehouse { get; set; }
        public Int32 ID_eis_customergroup { get; set; }
        public Int32 ID_Customer_Matka { get; set; }
        public Int32 ID_eis_customergroupBody { get; set; }

        public int ID_eis_customerP1Group { get; set; }
        public DateTime P1Group_PlatnostDo { get; set; }
        public DateTime P2Group_PlatnostDo { get; set; }

        public Int32 ID_eis_customerP2Group { get; set; }
        public Int32 MinimalPrice { get; set; }
        public string DeliveryConfig { get; set; }


        public string USER_Jmeno { get; set; }
        public string USER_Prijmeni { get; set; }
        public string USER_AdresaNazev { get; set; }
        public string USER_Kod { get; set; }
        public MelriRex.HUB.OSAccountRightType USER_Prava { get; set; }
        public string CUSTOMER_Nazev { get; set; }
        public string CUSTOMER_Kod { get; set; }
        public string CUSTOMER_brarovelId { get; set; }
        /// <summary>
        /// True only for the two exact user external IDs tested, compared case-sensitively; a null
        /// EXTID_eis_user yields false.
        /// </summary>
        public bool IsPORADNA_KES_OR_RAT()
        {
            return (EXTID_eis_user== "PORADNA_KES" || EXTID_eis_user == "PORADNA_RAT");
        }

        public string CUSTOMER_Ico { get; set; }
        public string CUSTOMER_Dic { get; set; }

        public string CUSTOMER_Mesto { get; set; }

        public string CUSTOMER_Ulice { get; set; }

        public string CUSTOMER_Psc { get; set; }

        public string CUSTOMER_Phone { get; set; }
        public string CUSTOMER_Email { get; set; }

        public string CUSTOMER_www { get; set; }
        /// <summary>
        /// Starts as an empty string, unlike the other string properties, which are null until
        /// assigned.
        /// </summary>
        public string CUSTOMER_MessageFromABO { get; set; } = "";

        /// <summary>
        /// Uses the configured weekdays when there are any. Otherwise, including when parsing
        /// failed before the day list was built, it counts shift working days from today with the
        /// 13:00 cutoff.
        /// </summary>
        public System.DateTime getCUSTOMER_DeliveryDate_ABO
        {
            get
            {
                if (this.shift == UndefinedDaysShift)
                {
                    this.parseTransitConfigOneTimeOnly();
                }
                if (DeliveryDays != null && DeliveryDays.Count > 0)
                {
                    return getDateByDeliveryDays();
                }
                return getDdateShift(b13H_Shift, this.shift);
            }
        }

        /// <summary>
        /// Ignores the weekday list and counts shift working days with the 13:00 cutoff; e.g. a
        /// shift of 2 on a Thursday at 14:00, with no holidays, starts from Friday, then steps to
        /// Monday and Tuesday, and returns Tuesday.
        /// </summary>
        public System.DateTime getCUSTOMER_DeliveryDate_SPEDICE
        {
            get
            {
                if (this.shift == UndefinedDaysShift)
                {
                    this.parseTransitConfigOneTimeOnly();
                }
                return getDdateShift(b13H_Shift, this.shift);
            }
        }
        public System.DateTime getCUSTOMER_DeliveryDate_VLASTNI
        {
            get
            {
                // Parsing is called here only to fill the holiday table that
                // getNextFirstAvailableDate reads; without it that table is still null when the
                // date is stepped.
                if (this.shift == UndefinedDaysShift)
                {
                    this.parseTransitConfigOneTimeOnly();
                }
                // No 13:00 cutoff and a fixed one-day step, so the result is the first working,
                // non-holiday day after today.
                return getDdateShift(bNO13H_Shift, 1);
            }
        }
        string deliveryDaysListString;
        /// <summary>
        /// The text is built once and cached; a null field means not yet built, and an empty result
        /// is cached too.
        /// </summary>
        public string getCUSTOMER_DeliveryDaysList
        {
            get
            {
                if (!object.Equals(this.deliveryDaysListString, null))
                {

                    return this.deliveryDaysListString;
                }

                // Parsing must come first, because the list text is built from DeliveryDays, which
                // stays null until parsed.
                if (this.shift == UndefinedDaysShift)
                {
                    this.parseTransitConfigOneTimeOnly();
                }
                this.OneTimeInitString_deliveryDaysListString();
                return this.deliveryDaysListString;
            }
        }

    /// <summary>
    /// Writes Czech weekday names, comma-separated, in Monday-to-Friday order whatever the config
    /// order, e.g. days "5,1" give "pondělí,pátek"; a null or empty list gives an empty string.
    /// </summary>
    private void OneTimeInitString_deliveryDaysListString()
        {
            StringBuilder sb = new StringBuilder();
            if(!object.Equals(DeliveryDays,null))
            {
                if(DeliveryDays.Contains(DayOfWeek.Monday))
                {
                    sb.Append("pondělí");
                }
                if(DeliveryDays.Contains(DayOfWeek.Tuesday))
                {
                    if(sb.Length>0)
                    {
                        sb.Append(",");
                    }
                    sb.Append("úterý");
                }
                if (DeliveryDays.Contains(DayOfWeek.Wednesday))
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(",");
                    }
                    sb.Append("středa");
                }
                if (DeliveryDays.Contains(DayOfWeek.Thursday))
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(",");
                    }
                    sb.Append("čtvrtek");
                }
                if (DeliveryDays.Contains(DayOfWeek.Friday))
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(",");
                    }
                    sb.Append("pátek");
                }
            }
            sb.Append("");
            this.deliveryDaysListString = sb.ToString();
        }

        /// <summary>
        /// Fallback shift in working days, used when the config has no positive day count, cannot
        /// be parsed, or a caller passes zero or less to getDdateShift.
        /// </summary>
        const int DaysIfNotDefined = 3;
        /// <summary>
        /// Sentinel marking the config as unparsed; each delivery getter compares shift with it to
        /// decide whether parsing is still due.
        /// </summary>
        const int UndefinedDaysShift = -1;

        int shift = UndefinedDaysShift;
        const bool b13H_Shift = true;
        const bool bNO13H_Shift = false;

        /// <summary>
        /// Expects "N|d,d,..." where N is a working-day shift and each d is 1 to 5 for Monday to
        /// Friday; e.g. "2|1,3" sets shift 2 with Monday and Wednesday. Numbers outside 1 to 5,
        /// repeats and empty items, such as from a trailing comma, are skipped.
        /// </summary>
        private void parseTransitConfigOneTimeOnly()
        {
            try
            {
                var s = this.DeliveryConfig.Split('|');
                var days = Convert.ToInt32(s[0]);
                // A zero or negative count leaves shift at the sentinel, which is replaced by the
                // default after the try.
                if (days > 0)
                {
                    this.shift = days;
                }
                // If Split or the first conversion throws, e.g. on a null or non-numeric config,
                // this list is never created and stays null; a failure in the day part keeps the
                // days added so far.
                this.DeliveryDays = new List<DayOfWeek>();
                if (s.Length > 1)
                {
                    foreach (var dd in s[1].Split(','))
                    {
                        if (dd.Length > 0)
                        {
                            // Each continue moves on to the next item of the foreach, not merely
                            // out of the switch.
                            switch (Convert.ToInt32(dd))
                            {
                                case 1:
                                    if (DeliveryDays.Contains(DayOfWeek.Monday))
                                    {
                                        continue;
                                    }
                                    DeliveryDays.Add(DayOfWeek.Monday);
                                    continue;
                                case 2:
                                    if (DeliveryDays.Contains(DayOfWeek.Tuesday))
                                    {
                                        continue;
                                    }
                                    DeliveryDays.Add(DayOfWeek.Tuesday);
                                    continue;
                                case 3:
                                    if (DeliveryDays.Contains(DayOfWeek.Wednesday))
                                    {
                                        continue;
                                    }
                                    DeliveryDays.Add(DayOfWeek.Wednesday);
                                    continue;
                                case 4:
                                    if (DeliveryDays.Contains(DayOfWeek.Thursday))
                                    {
                                        continue;
                                    }
                                    DeliveryDays.Add(DayOfWeek.Thursday);
                                    continue;
                                case 5:
                                    if (DeliveryDays.Contains(DayOfWeek.Friday))
                                    {
                                        continue;
                                    }
                                    DeliveryDays.Add(DayOfWeek.Friday);
                                    continue;
                                default:
                                    continue;
                            }

                        }
                    }
                }
            }
            catch
            {
                // Any parse error falls back to the default shift.
                this.shift = DaysIfNotDefined;
            }

            if (this.shift == UndefinedDaysShift)
            {
                this.shift = DaysIfNotDefined;
            }

            // Holidays are filled after the try so they exist even when parsing failed; their
            // years come from the current date at this first call.
            this.fillCZHolidays();
        }
        #region "HOLIDAY CZECH REPUBLIC"
        /// <summary>
        /// Keys are midnight dates, and getNextFirstAvailableDate tests only the keys.
        /// </summary>
        Dictionary<DateTime, string> SeznamSvatku;
        /// <summary>
        /// Adds fixed-date holidays for the current and next year, then Easter Monday and Good
        /// Friday for both years.
        /// </summary>
        private void fillCZHolidays()
        {
            int iCurrentYear = DateTime.Now.Year;

            SeznamSvatku = new Dictionary<DateTime, string>();

            add2YearDays(iCurrentYear, 1, 1, "Den obnovy samostatného českého státu");

            add2YearDays(iCurrentYear, 3, 25, "CorovaVir Svátek práce");
            add2YearDays(iCurrentYear, 5, 1, "Svátek práce");
            add2YearDays(iCurrentYear, 5, 8, "Den vítězství");

            add2YearDays(iCurrentYear, 7, 5, "Den slovanských věrozvěstů Cyrila a Metoděje");
            add2YearDays(iCurrentYear, 7, 6, "Den upálení mistra Jana Husa");
            add2YearDays(iCurrentYear, 9, 28, "Den české státnosti");
            add2YearDays(iCurrentYear, 10, 28, "Den vzniku samostatného československého státu");
            add2YearDays(iCurrentYear, 11, 17, "Den boje za svobodu a demokracii");

            add2YearDays(iCurrentYear, 12, 24, "Štědrý den");
            add2YearDays(iCurrentYear, 12, 25, "1. svátek vánoční");
            add2YearDays(iCurrentYear, 12, 26, "1. svátek vánoční");

            DateTime easterSunday = EasterSunday(iCurrentYear);
            DateTime easterMonday = easterSunday.AddDays(1);
            add1DayOnly(easterMonday, "Velikonoční pondělí");

            easterSunday = EasterSunday(iCurrentYear + 1);
            easterMonday = easterSunday.AddDays(1);
            add1DayOnly(easterMonday, "Velikonoční pondělí");

            easterSunday = EasterSunday(iCurrentYear);
            DateTime easterFriday = easterSunday.AddDays(-2);
            add1DayOnly(easterFriday, "Velký pátek");

            easterSunday = EasterSunday(iCurrentYear + 1);
            easterFriday = easterSunday.AddDays(-2);
            add1DayOnly(easterFriday, "Velký pátek");

        }
        /// <summary>
        /// Dictionary.Add throws on a date already present, so each fixed date may be listed only
        /// once per fill.
        /// </summary>
        private void add2YearDays(int year, int month, int day, String name)
        {
            DateTime dtMain = new DateTime(year, month, day);
            DateTime dtMain2 = new DateTime(year + 1, month, day);

            SeznamSvatku.Add(dtMain, name);
            SeznamSvatku.Add(dtMain2, name);
        }
        /// <summary>
        /// Moving holidays skip a date already present instead of throwing, e.g. if Good Friday
        /// fell on a fixed holiday; their value text puts the formatted date before the name.
        /// </summary>
        private void add1DayOnly(DateTime dt, String name)
        {
            if (!SeznamSvatku.ContainsKey(dt))
            {
                SeznamSvatku.Add(dt, dt.ToString("d.MMMM yyyy") + " " + name);
            }
        }

        /// <summary>
        /// Computes Gregorian Easter Sunday with integer arithmetic; the day is counted from March,
        /// and a value above 31 rolls into April, e.g. day 35 becomes April 4.
        /// </summary>
        public static System.DateTime EasterSunday(Int32 year)
        {
            int day = 0;
            int month = 0;

            // g is the year's place in the 19-year lunar cycle and c the century; h and i derive
            // the days from March 21 to the paschal full moon.
            int g = year % 19;
            int c = year / 100;
            int h = (c - c / 4 - (8 * c + 13) / 25 + 19 * g + 15) % 30;
            int i = h - (h / 28) * (1 - (h / 28) * (29 / (h + 1)) * ((21 - g) / 11));

            // Subtracting the full moon's weekday lands on the following Sunday, and adding 28
            // expresses it as a March day number.
            day = i - ((year + (year / 4) + i + 2 - c + (c / 4)) % 7) + 28;
            month = 3;

            if (day > 31)
            {
                month++;
                day -= 31;
            }

            return new DateTime(year, month, day);
        }
        #endregion

        /// <summary>
        /// Null until parsed; after parsing it holds distinct weekdays from Monday to Friday only.
        /// </summary>
        List<DayOfWeek> DeliveryDays;
        #region "FUNKCE PRO DELIVERY DAY"
        /// <summary>
        /// Before 13:00 the search starts at the first working day after today; from 13:00 one more
        /// working day is skipped first. E.g. with only Tuesday configured and no holidays, Monday
        /// at 10:00 gives Tuesday, but Monday at 14:00 gives the next week's Tuesday.
        /// </summary>
        private DateTime getDateByDeliveryDays()
        {
            var currentDate = DateTime.Now;
            if (currentDate.Hour >= 13)
            {
                //uz pridalo jeden den, nepotrebuje
                currentDate = this.getNextFirstAvailableDate(new DateTime(currentDate.Year, currentDate.Month, currentDate.Day));
            }
            else
            {
                currentDate = new DateTime(currentDate.Year, currentDate.Month, currentDate.Day);
            }
            bool bFound = false;
            // Ends because the caller comes here only with a non-empty list, and each entry is a
            // weekday that the stepping reaches.
            while (!bFound)
            {
                currentDate = this.getNextFirstAvailableDate(currentDate);
                if (DeliveryDays.Contains(currentDate.DayOfWeek))
                {
                    return currentDate;
                }
            }
            return DateTime.Now.AddDays(DaysIfNotDefined);
        }
        /// <summary>
        /// Steps one day and keeps recursing past Saturdays, Sundays and listed holidays; e.g.
        /// Friday gives Monday, or Tuesday when that Monday is listed. Holiday keys match only
        /// midnight values, which both callers pass.
        /// </summary>
        private DateTime getNextFirstAvailableDate(DateTime dt)
        {
            dt = dt.AddDays(1);

            if (dt.DayOfWeek == DayOfWeek.Sunday) //cislo 0 == neděle
            {
                return this.getNextFirstAvailableDate(dt);
            }
            if (dt.DayOfWeek == DayOfWeek.Saturday)
            {
                return this.getNextFirstAvailableDate(dt);
            }
            if (this.SeznamSvatku.ContainsKey(dt))
            {
                return this.getNextFirstAvailableDate(dt);
            }
            return dt;
        }
        #endregion
        private DateTime getDdateShift(Boolean b13hShift, Int32 iDays)
        {
            var currentDate = DateTime.Now;
            if (currentDate.Hour >= 13 && b13hShift)
            {
                //uz pridalo jeden den, nepotrebuje
                currentDate = this.getNextFirstAvailableDate(new DateTime(currentDate.Year, currentDate.Month, currentDate.Day));
            }
            else
            {
                // Truncating to midnight keeps holiday lookups in line with the midnight keys.
                currentDate = new DateTime(currentDate.Year, currentDate.Month, currentDate.Day);
            }

            if (iDays <= 0)
            {
                iDays = DaysIfNotDefined;
            }
            // Each step moves to the next working day, so iDays counts working days; e.g. 3 from a
            // Friday gives Wednesday when no holiday intervenes.
            for (int ii = 1; ii <= iDays; ii++)
            {
                currentDate = this.getNextFirstAvailableDate(currentDate);
            }

            return currentDate;
        }

        /// <summary>
        /// Resolves the warehouse code from ID_eis_warehouse through DI.DI.VM_APP on every read;
        /// nothing is cached here.
        /// </summary>
        public String getCUSTOMER_Warehouse_KOD
        {
            get
            {
                return DI.DI.VM_APP.getWarehouse_KOD(this.ID_eis_warehouse);
            }
        }
        public String getCUSTOMER_Warehouse_EXTID
        {
            get
            {
                return DI.DI.VM_APP.getWarehouse_EXTID(this.ID_eis_warehouse);
            }
        }
    }
}
