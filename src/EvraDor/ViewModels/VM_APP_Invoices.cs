/*
 * Loads sales invoices once, during construction, into a bindable ListCollectionView and
 * preselects the first one. FillInvoices is public, so calling it again replaces the view and
 * selects the new first item when there is one. Both property setters raise PropertyChanged only
 * when the value really differs. A failure while loading is logged instead of thrown, so earlier
 * values stay in place.
 */
using System;
using System.Linq;
using System.ComponentModel;
using PRITENIX;
using System.Net.Http;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using EvraDor.Synchronizator;
using EvraDor.Synchronizator.Models;
using static EvraDor.Synchronizator.Classes.SE;
using EvraDor.DataModels;
using OS_LandaTor_Dalteto.G;
using OS_LandaTor_Dalteto.Synchronizator.Classes;

using EvraDor.E; 

using EvraDor.G;
 
 

namespace EvraDor.ViewModels
{
    public class VM_APP_Invoices : VM_APP_base
    {
        #region"Properties"

        eis_salesinvoice _Invoice_Selected;
        public eis_salesinvoice Invoice_Selected
        { get { return _Invoice_Selected; }
            set
            {
                // Object.Equals also treats two nulls as equal, so assigning null twice raises the
                // notification only once.
                if (Object.Equals(_Invoice_Selected, value)) return; _Invoice_Selected = value;
                OnPropertyChanged("Invoice_Selected");
            }
        }
        ListCollectionView _Invoices;
        public ListCollectionView Invoices
        { get { return _Invoices; }
            set {
                if (Object.Equals(_Invoices, value)) return; _Invoices = value;
                OnPropertyChanged("Invoices");
            }
        }


        #endregion

        #region" CONSTRUCTORS "
        public VM_APP_Invoices()

        {
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {

            }
            FillInvoices();
            
            
        }

        #endregion


        #region "Methods"
        public void FillInvoices()
        {
            try
            {
                ObservableCollection<eis_salesinvoice> salesInvoices = DB.getSalesInvoices(DBType.PRIVATE_DATA);
                Invoices = new ListCollectionView(salesInvoices);
                // For an empty list the view is still replaced, but Invoice_Selected keeps its
                // previous value, which is null on the first load.
                if (salesInvoices.Count > 0)
                {
                    Invoice_Selected = salesInvoices.ElementAt(0);
                }

            }
            catch (Exception ex)
            {
                // Every exception ends here, including a null result from DB.getSalesInvoices,
                // because ListCollectionView rejects a null list; Invoices and Invoice_Selected
                // then keep their earlier values.
                PRITENIX.Log.L.LogMessageToFileIfLogEnabled(new PRITENIX.Log.LogEntry { Function = "FillInvoices", Message = "Nelze načíst faktury: " + ex.Message });
            }
        }

        #endregion
    }
}
