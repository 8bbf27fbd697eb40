/*
 * Holds the rows of a customer list as VM_CustomeList_Item objects in a plain List.
 * DVM_CustomerList supplies five fixed sample rows, with only the first one marked selected.
 */
using EvraDor.DataModels;
using EvraDor.DI;
using EvraDor.E;
using OS_LandaTor_Dalteto.G;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace EvraDor.ViewModels
{
    public class VM_CustomerList : PRITENIX.VM_base
    {
        #region Items
        private List<VM_CustomeList_Item> _Items;
        public List<VM_CustomeList_Item> Items
        {
            get => _Items;
            set
            {
                // List<T> does not override Equals, so this is a reference check. Assigning a
                // different list raises PropertyChanged. Adding to or removing from the current
                // list raises nothing, because a plain List sends no collection notices.
                if (!Equals(_Items, value))
                {
                    _Items = value;
                    OnPropertyChanged();
                }
            }
        }


        #endregion
    }

    public class DVM_CustomerList : VM_CustomerList
    {
        #region Instance
        /// <summary>
        /// Each read builds a fresh object with its own sample list.
        /// </summary>
        public static DVM_CustomerList Instance => new DVM_CustomerList();
        #endregion

        public DVM_CustomerList()
        {
            this.Items = new List<VM_CustomeList_Item>() {
                new VM_CustomeList_Item(){ Initials = "A", CompanyName = "Greenfield Trade a.s.", UserName = "Ing. Pavel Sample", ProfilePictureRGB = "3099c5",IsSelected = true},
               new VM_CustomeList_Item(){ Initials = "E", CompanyName = "Brightsoft s.r.o.", UserName = "Ing. Pavel Sample", ProfilePictureRGB = "3099c5",IsSelected = false},
                new VM_CustomeList_Item(){ Initials = "J", CompanyName = "Jenda Wenda Wendelin", UserName = "Dlouhe jmeno a prijmeni kontaktu pro firmu do OS", ProfilePictureRGB = "3099c5",IsSelected = false},
                new VM_CustomeList_Item(){ Initials = "X", CompanyName = "Xendelinova yakladni", UserName = "Jmeno a příjmšní 123234éíáýžřčšě Š", ProfilePictureRGB = "3099c5",IsSelected = false},
                new VM_CustomeList_Item(){ Initials = "I", CompanyName = "Ikonická Wendelin", UserName = "Dlouhe jmeno a prijmeni kontaktu pro firmu do OS", ProfilePictureRGB = "3099c5",IsSelected = false}

            };


        }

    }
}
