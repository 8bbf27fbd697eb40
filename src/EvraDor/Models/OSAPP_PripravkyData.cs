/*
 * Caches description texts by ID and image lists by master card, and picks an image path for a
 * card by position. When the card has no usable images, it falls back to a fixed static resource
 * path. The description adders overwrite any existing entry, and the getters return an empty
 * string for unknown IDs.
 */
using EvraDor.Synchronizator.Models;
using PRITENIX;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvraDor.Models
{
    class OSAPP_PripravkyData
    {
        public Dictionary<int, string> UcinneLatkyDescription { get; set; } = new Dictionary<int, string>();
        public Dictionary<int, string> PopisPouzitiDescription { get; set; } = new Dictionary<int, string>();

        /// <summary>
        /// Maps a master card ID to its images, ordered by the sorted list's int key; the gallery
        /// getters index into that order.
        /// </summary>
        public Dictionary<int, SortedList<int, VM_image>> ObrazkyChorob { get; set; } = new Dictionary<int, SortedList<int, VM_image>>();
        public void ADD_GalleryImagePath(int ABO_KmenovaKartaID, SortedList<int, VM_image> sortedlist)
        {
            // Indexer assignment replaces any list already stored for the card rather than
            // throwing on a repeated ID.
            this.ObrazkyChorob[ABO_KmenovaKartaID] = sortedlist;
        }
        public String GET_GalleryImagePath(int ABO_KmenovaKartaID, int index)
        {
            if (ABO_KmenovaKartaID == 401) { System.Diagnostics.Debugger.Break(); }
            if (this.ObrazkyChorob.ContainsKey(ABO_KmenovaKartaID))
            {
                // An index past the end wraps to the first image, e.g. index 5 with 3 images
                // returns position 0; an empty list then falls through to the fallback below.
                if (index >= ObrazkyChorob[ABO_KmenovaKartaID].Values.Count) index = 0;
                if (this.ObrazkyChorob[ABO_KmenovaKartaID].Values.Count > index) return this.ObrazkyChorob[ABO_KmenovaKartaID].Values[index].ImagePath;
            }
            bool exists;
            string path;
            // Reached when the card is unknown or has no images; the path comes from a fixed data
            // ID resolved by G.U.DATA_ID_TO_FilePath.
            G.U.DATA_ID_TO_FilePath(E.ObjectType.StaticZDROJ, OS_LandaTor_Dalteto.G.C.DATAID_LANDATOR_OS_SORTIMENT_DARKY_ZELENA_KULATEROHY, out exists, out path);
            return path;
        }
        /// <summary>
        /// Returns the image two positions after index, wrapping around; with 3 images, index 0
        /// gives position 2, index 1 gives 0 and index 2 gives 1.
        /// </summary>
        public String GET_GalleryImagePath2(int ABO_KmenovaKartaID, int index)
        {
            if (ABO_KmenovaKartaID == 401) { System.Diagnostics.Debugger.Break(); }
            index++;
            if (this.ObrazkyChorob.ContainsKey(ABO_KmenovaKartaID))
            {
                // Cards with fewer than two images go straight to the fallback, which uses a
                // different data ID than GET_GalleryImagePath.
                if (this.ObrazkyChorob[ABO_KmenovaKartaID].Values.Count > 1)
                {
                    if (index >= ObrazkyChorob[ABO_KmenovaKartaID].Values.Count) index = 0;

                    index++;
                    if (index >= ObrazkyChorob[ABO_KmenovaKartaID].Values.Count) index = 0;

                    if (this.ObrazkyChorob[ABO_KmenovaKartaID].Values.Count > index) return this.ObrazkyChorob[ABO_KmenovaKartaID].Values[index].ImagePath;
                }
            }
            bool exists;
            string path;
            G.U.DATA_ID_TO_FilePath(E.ObjectType.StaticZDROJ, OS_LandaTor_Dalteto.G.C.DATAID_LANDATOR_OS_SORTIMENT_PORADNA_ZELENA_KULATE_ROHY, out exists, out path);
            return path;
        }

        public void ADD_PopisPouzitiDescription(int ID, string Text)
        {
            this.PopisPouzitiDescription[ID] = Text;
        }
        public void ADD_UcinneLatkyDescription(int ID, string Text)
        {
            this.UcinneLatkyDescription[ID] = Text;
        }

        public String GET_UcinneLatkyDescription(int ID)
        {
            if (UcinneLatkyDescription.ContainsKey(ID))
            {
                return this.UcinneLatkyDescription[ID];
            }
            // Unknown IDs yield an empty string rather than an exception;
            // GET_PopisPouzitiDescription behaves the same way.
            return "";
        }
        public String GET_PopisPouzitiDescription(int ID)
        {
            if (this.PopisPouzitiDescription.ContainsKey(ID))
            {
                return this.PopisPouzitiDescription[ID];
            }
            return "";
        }
    }
}
