/*
 * Holds one master card record: a text field, a numeric ID and an int-keyed sorted list of images
 * that starts empty.
 */
using EvraDor.Synchronizator.Models;
using PRITENIX;
using System.Collections.Generic;

namespace EvraDor.Models
{
    class OSAPP_ABO_KmenovaKarta
    {
        public string agb_vyrobky__KmenovaKarta { get; set; }
        public int ID { get; set; }

        public SortedList<int, VM_image> KmenovaKarta_Obrazky { get; set; } = new SortedList<int, VM_image>();
    }
}
