/*
 * Holds an active substance's numeric ID and its content text.
 */
using System;

namespace EvraDor.Models
{
    class OSAPP_UcinnaLatka
    {
        public int ID { get; set; }
        public String Obsah { get; set; }
    }
}
