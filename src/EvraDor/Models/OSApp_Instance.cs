/*
 * Entity record of a discovered app instance, keyed by APP_ID through the Key attribute, with
 * discovery and activation times.
 */
using System;

namespace EvraDor.Models
{
    class OSApp_Instance
    {
        [System.ComponentModel.DataAnnotations.Key]
        public System.String APP_ID { get; set; }

        public System.DateTime Discovered { get; set; }
        public System.DateTime Activated { get; set; }
        public System.String APP_Code { get; set; }
        public System.String APP_Message { get; set; }
    }
}
