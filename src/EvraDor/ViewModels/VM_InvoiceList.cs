/*
 * Exposes a list of sales invoices as a ListCollectionView, together with one selected invoice,
 * and notifies on each replacement. DVM_InvoiceList fills both with five fixed sample invoices and
 * selects the first.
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
    public class DVM_InvoiceList : VM_InvoiceList
    {
        /// <summary>
        /// Builds a new, separately filled instance on every read instead of caching one.
        /// </summary>
        public static DVM_InvoiceList Instance { get { return new DVM_InvoiceList(); } }
        public DVM_InvoiceList()
        {

            // Dates are relative to DateTime.Today, so this invoice was created 20 days ago and
            // fell due 5 days ago. The samples mix paid and unpaid invoices with due dates both
            // past and future.
            eis_salesinvoice m1 = new eis_salesinvoice()
            {
                TotalAmountVat = 1323654.65m,
                Paid = true,
                DateCreated = DateTime.Today.AddDays(-20),
                DateDue = DateTime.Today.AddDays(-5),
                VoucherNr = "111196235",
            };
            ObservableCollection<eis_salesinvoice> lines = new ObservableCollection<eis_salesinvoice>() {
                m1 ,
                new eis_salesinvoice() {
                    TotalAmountVat = 93254.65m ,
                    Paid = false,
                    DateCreated = DateTime.Today.AddDays(-10),
                    DateDue = DateTime.Today.AddDays(5),
                    VoucherNr = "111199865",
                },
                new eis_salesinvoice() {
                    TotalAmountVat = 1654.65m ,
                    Paid = false,
                    DateCreated = DateTime.Today.AddDays(-40),
                    DateDue = DateTime.Today.AddDays(-15),
                    VoucherNr = "111194578",
                },
                new eis_salesinvoice() {
                    TotalAmountVat = 91323654.65m ,
                    Paid = true,
                    DateCreated = DateTime.Today.AddDays(-10),
                    DateDue = DateTime.Today.AddDays(5),
                    VoucherNr = "111196598",
                },
                new eis_salesinvoice() {
                    TotalAmountVat = 4.65m ,
                    Paid = true,
                    DateCreated = DateTime.Today.AddDays(-20),
                    DateDue = DateTime.Today.AddDays(-5),
                    VoucherNr = "111199846",
                },
            };
            // The view wraps the ObservableCollection itself, so items added to or removed from
            // lines would show through the view.
            this.Invoices = new ListCollectionView(lines);
            // m1 is the same object as the first element, so a list bound to Invoice_Selected
            // finds it in the view.
            this.Invoice_Selected = m1;
        }


    }

    public class VM_InvoiceList : VM_base
    {
        #region Properties
        #region Invoices
        public ListCollectionView Invoices
        {
            get { return _Invoices; }
            set
            {
                // ListCollectionView does not override Equals, so only assigning a different view
                // object raises the notification.
                if (object.Equals(_Invoices, value)) return;

                _Invoices = value;
                OnPropertyChanged(nameof(Invoices));
            }
        }
        private ListCollectionView _Invoices;
        #endregion
        #region Invoice_Selected
        public eis_salesinvoice Invoice_Selected
        {
            get { return _Invoice_Selected; }
            set
            {
                // Because object.Equals is used, any Equals override on the invoice type decides
                // whether a new selection counts as a change.
                if (object.Equals(_Invoice_Selected, value)) return;

                _Invoice_Selected = value;
                OnPropertyChanged(nameof(Invoice_Selected));
            }
        }
        private eis_salesinvoice _Invoice_Selected;
        #endregion

        #endregion
    }
}
