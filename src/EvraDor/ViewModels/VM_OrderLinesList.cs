/*
 * Exposes the lines of a sales order as a ListCollectionView together with one selected line. Each
 * property raises a change notification only when it is replaced by a value that object.Equals
 * considers different. DVM_OrderLinesList fills both with six fixed sample lines and selects the
 * first.
 */
using EvraDor.E;
using EvraDor.Synchronizator.Models;
using EvraDor.ViewModels.DLG;
using PRITENIX;
using System;
using System.Collections.ObjectModel;
using System.Windows.Data;

namespace EvraDor.ViewModels
{
    public class DVM_OrderLinesList : VM_OrderLinesList
    {
        /// <summary>
        /// Returns a new, separately filled instance on every read.
        /// </summary>
        public static DVM_OrderLinesList Instance { get { return new DVM_OrderLinesList(); } }
        public DVM_OrderLinesList()
        {

            // The totals are literal values set directly, not computed from Quantity and
            // UnitPrice. For example, 20 × 65464.25 is 1309285, not the TotalPriceVat given.
            eis_salesorderline m1 = new eis_salesorderline()
            {
                Quantity = 20,
                UnitPrice = 65464.25m,
                TotalPriceVat = 6065410.123m,
                EXTID_Product = "producrEXTID",
                Name = "produkt n8yev nejaky",
                ID_VatCode = 1,
                Kod = "002150"
            };
            // The samples include edge quantities of 0, 1 and 9999, several lines with identical
            // Kod values, and one line whose Kod is left unset.
            ObservableCollection<eis_salesorderline> lines = new ObservableCollection<eis_salesorderline>() {
                m1, 
                new eis_salesorderline() {
                    Quantity = 9999, 
                    UnitPrice = 30.32m, 
                    TotalPriceVat = 600.123m, 
                    EXTID_Product = "producrEXTID",
                    Name = "produkt n8yev nejaky" ,
                    ID_VatCode = 1,
                    Kod = "002150"
                },
                new eis_salesorderline() {
                    Quantity = 521,
                    UnitPrice = 30.32m, 
                    TotalPriceVat = 600.123m, 
                    EXTID_Product = "producrEXTID",
                    Name = "produkt n8yev nejaky" ,
                    ID_VatCode = 1,
                },
                new eis_salesorderline() {
                    Quantity = 1,
                    UnitPrice = 30.32m, 
                    TotalPriceVat = 600.123m, 
                    EXTID_Product = "producrEXTID",
                    Name = "produkt n8yev nejaky" ,
                    ID_VatCode = 1,
                    Kod = "491546"
                },
                new eis_salesorderline() {
                    Quantity = 0,
                    UnitPrice =  30.32m, 
                    TotalPriceVat = 4454600.123m, 
                    EXTID_Product = "producrEXTID",
                    Name = "produkt n8yev nejaky" ,
                    ID_VatCode = 1,
                    Kod = "816492"
                },
                new eis_salesorderline() {
                    Quantity = 20,
                    UnitPrice = 30.32m, 
                    TotalPriceVat = 600.123m, 
                    EXTID_Product = "producrEXTID",
                    Name = "produkt n8yev nejaky" ,
                    ID_VatCode = 1,
                    Kod = "491523"
                }, 
            };
            // The view wraps the collection object itself, so changes to lines would appear
            // through it.
            this.Lines = new ListCollectionView(lines);
            // m1 is the same object as the first element, so the view can match the selection.
            this.Line_Selected = m1;
        }


    }
    /// <summary>
    /// Viewmodel pro řádky objednávky
    /// </summary>
    public class VM_OrderLinesList : VM_base
    {
        #region Properties
        #region Lines
        public ListCollectionView Lines
        {
            get { return _Lines; }
            set
            {
                // ListCollectionView does not override Equals, so only assigning a different view
                // object notifies.
                if (object.Equals(_Lines, value)) return;

                _Lines = value;
                OnPropertyChanged(nameof(Lines));
            }
        }
        private ListCollectionView _Lines;
        #endregion
        #region Line_Selected
        public eis_salesorderline Line_Selected
        {
            get { return _Line_Selected; }
            set
            {
                // Because object.Equals is used, any Equals override on the line type decides
                // whether a new selection counts as a change.
                if (object.Equals(_Line_Selected, value)) return;

                _Line_Selected = value;
                OnPropertyChanged(nameof(Line_Selected));
            }
        }
        private eis_salesorderline _Line_Selected;
        #endregion

        #endregion
    }

}
