/*
 * Row view model for one entry in a customer list. It holds display text for company, contact user
 * and initials, a colour string for the profile picture, a new-content flag and a selection flag.
 * The constructor wires SelectCustomerCommand to OpenCustomer, which navigates the application to
 * the Info page. DVM_CustomerList_Item fills the same properties with fixed sample values for a
 * single row.
 */
using EvraDor.DI;
using EvraDor.E;
using PRITENIX;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using EvraDor.DataModels;

namespace EvraDor.ViewModels
{
    public class VM_CustomeList_Item : PRITENIX.VM_base
    {
        #region CompanyName

        private string CompanyEXTID;
        private string UserEXTID;

        private string _CompanyName;
        public string CompanyName
        {
            get => _CompanyName;
            set => SetProperty(ref _CompanyName, value);
        }
        #endregion

        #region UserName
        private string _UserName;
        public string UserName
        {
            get => _UserName;
            set => SetProperty(ref _UserName, value);
        }

        #endregion

        #region Initials

        private string _Initials;
        public string Initials
        {
            get => _Initials;
            set => SetProperty(ref _Initials, value);
        }

        #endregion

        #region ProfilePictureRGB

        private string _ProfilePictureRGB;
        public string ProfilePictureRGB
        {
            get => _ProfilePictureRGB;
            set => SetProperty(ref _ProfilePictureRGB, value);
        }

        #endregion

        #region NewContentAvailable

        private bool _NewContentAvailable;
        public bool NewContentAvailable
        {
            get => _NewContentAvailable;
            set => SetProperty(ref _NewContentAvailable, value);
        }
        #endregion

        #region IsSelected

        private bool _IsSelected;
        public bool IsSelected
        {
            get => _IsSelected;
            set => SetProperty(ref _IsSelected, value);
        }
        #endregion

        #region command SelectCustomerCommand

        private ICommand _SelectCustomerCommand;
        public ICommand SelectCustomerCommand
        {
            get => _SelectCustomerCommand;
            set => SetProperty(ref _SelectCustomerCommand, value);
        }

        /// <summary>
        /// The command is created once per item. Replacing SelectCustomerCommand through its setter
        /// disconnects OpenCustomer.
        /// </summary>
        public VM_CustomeList_Item()
        {
            this.SelectCustomerCommand = new RelayCommand(this.OpenCustomer);
        }

        /// <summary>
        /// Takes nothing from this item. Every call asks the shared DI.VM_APP to open
        /// ApplicationPage.Info with a newly built VM_Info and the argument 0, so two rows open the
        /// same kind of page.
        /// </summary>
        public void OpenCustomer()
        {
            EvraDor.DI.DI.VM_APP.GoToPage(ApplicationPage.Info, new VM_Info(), 0);


        }


        #endregion

    }

    public class DVM_CustomerList_Item : VM_CustomeList_Item
    {
        #region Instance
        /// <summary>
        /// Returns a new instance on each read, so two reads never share state.
        /// </summary>
        public static DVM_CustomerList_Item Instance => new DVM_CustomerList_Item();
        #endregion

        public DVM_CustomerList_Item()
        {
            this.Initials = "A";
            this.CompanyName = "Greenfield Trade a.s.";
            this.UserName = "Ing. Pavel Sample";
            this.ProfilePictureRGB = "3099c5";
            this.IsSelected = true;
        }
    }
}
