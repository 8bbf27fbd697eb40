/*
 * Entity record of one app activity, keyed by ID through the data-annotations Key attribute, with
 * time, app ID, code and message.
 */
using System;



namespace EvraDor.Models
{
    class OSApp_Activity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public int ID { get; set; }
        public System.DateTime Time { get; set; }
        public System.String APP_ID { get; set; }
        public System.String APP_CODE { get; set; }
        public System.String APP_Message { get; set; }
    }
}
