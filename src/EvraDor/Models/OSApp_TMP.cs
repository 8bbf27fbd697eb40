/*
 * Plain record pairing user and customer external IDs with creation and update times.
 */
using System;

namespace EvraDor.Models
{
    class OSApp_TMP
    {

        public System.DateTime DateTime_Created { get; set; }
        public System.DateTime DateTime_Updated { get; set; }
        public System.String EXTID_eis_user { get; set; }
        public System.String EXTID_eis_customer { get; set; }
    }
}
