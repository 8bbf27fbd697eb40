/*
 * Static helpers that turn raw data into values the UI can show. Date strings that use zero dates
 * are mapped to DateTime.MinValue and can be reformatted, with a chosen text for the empty case.
 * Durations become short Czech text. A DataTable becomes an observable collection of GenericObject
 * rows, which WPF can bind without fixed row types.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Runtime.ExceptionServices;


namespace EvraDor.Synchronizator.Classes
{
    public static class SGU
    {
        /// <summary>
        /// Overrided case for new configuration string format.
        /// Converts zero date (if specified in global configuration) to specified string
        /// </summary>
        /// <param name="_datetime"></param>
        /// <param name="_NullDateTime"></param>
        /// <param name="_newNullDateTime"></param>
        /// <param name="_format"></param>
        public static string formatDateTimeFromBrarovel2Custom(string _datetime, string _NullDateTime, string _newNullDateTime, string _format)
        {
            // The caller's null marker becomes "", which formatDateTime maps to MinValue, so the
            // result is _newNullDateTime. Any other date goes through string.Format, so _format
            // must hold a placeholder such as "{0:...}".
            if (_datetime == _NullDateTime)
                _datetime = "";

            DateTime tempDateTime = SGU.formatDateTime(_datetime);

            if (tempDateTime == DateTime.MinValue)
            {
                _datetime = _newNullDateTime;
            }
            else
            {
                _datetime = string.Format(_format, tempDateTime);
            }

            return _datetime;
        }

        /// <summary>
        /// Konverze datetimu
        /// </summary>
        /// <param name="_datetime">textovy string s casem</param>
        /// <returns>Datetime</returns>
        public static DateTime formatDateTime(string _datetime)
        {
            // Only these three exact strings count as empty. null is not among them and reaches
            // DateTime.Parse, which throws, as it does for text the current culture cannot parse.
            if (_datetime == "" || _datetime == "0000-00-00 00:00:00" || _datetime == "0000-00-00")
                return DateTime.MinValue;

            return DateTime.Parse(_datetime);
        }


        public static string TimeSpanToString(TimeSpan ts)
        {
            // Only the largest unit is used, truncated toward zero. For example, 200 s gives
            // TotalMinutes 3.33 and "3+ minut", 45.7 s gives "45 sekund", and exactly 3 minutes
            // fails the strict test and gives "180 sekund".
            if (ts.TotalMinutes > 3)
                return ((int)ts.TotalMinutes).ToString() + "+ minut";

            if (ts.TotalSeconds > 10)
                return ((int)ts.TotalSeconds).ToString() + " sekund";

            return ((int)ts.TotalMilliseconds).ToString() + " ms";
        }


        public static ObservableCollection<GenericObject> Convert(System.Data.DataTable toConvert)
        {
            var generics = new ObservableCollection<GenericObject>();

            // Each row gets a GenericObject with one property per column, in column order. Null
            // cells go in as the DBNull value DataRow returns, and an empty table gives an empty
            // collection.
            foreach (DataRow row in toConvert.Rows)
            {
                //a little trick for adding properties at runtime
                var generic = new GenericObject(new GenericProperty[0]);
                foreach (DataColumn column in toConvert.Columns)
                    generic.Properties.Add(new GenericProperty(column.ColumnName, row[column]));



                generics.Add(generic);
            }
            return generics;
        }
    }
}
