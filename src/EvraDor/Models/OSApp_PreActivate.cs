/*
 * Entity record of a pre-activation code, keyed by APP_Code, with expiry time, an enabled flag and
 * user and customer external IDs.
 */
using System;

namespace EvraDor.Models
{
    class OSApp_PreActivate
    {
        [System.ComponentModel.DataAnnotations.Key]
        public System.String APP_Code { get; set; }
        public System.DateTime ValidTo { get; set; }
        public System.Boolean Enabled { get; set; }


        public System.String EXTID_eis_user { get; set; }
        public System.String EXTID_eis_customer { get; set; }
    }
}
