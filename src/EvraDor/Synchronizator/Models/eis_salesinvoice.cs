/*
 * Holds one sales invoice as a bindable view-model. Each setter stores a value only when it
 * differs, then raises change notifications for itself and for the computed properties that read
 * it. Status and DaysToPay are worked out on every read from Paid, DateDue and the current date.
 * QRPlatbaFText rebuilds a payment string on every read from the amount, dates, symbols, bank
 * fields and tax breakdown. The constructor wires OpenWebPageCommand to open the invoice's local
 * PDF, while the Edit, Delete and Send commands are only stored and announced here.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using EvraDor.E;
using EvraDor.Models.HelperClasses;

namespace EvraDor.Synchronizator.Models
{
    public class eis_salesinvoice : PRITENIX.VM_base
    {
        #region RelayCommands
        /// <summary>
        /// Nothing in this class assigns Edit, Delete or Send. They exist so that whoever holds the
        /// invoice can attach handlers, and the equality guard means re-assigning the same command
        /// instance raises no notification.
        /// </summary>
        public ICommand Edit
        {
            get => _Edit;
            set
            {
                if (object.Equals(_Edit, value)) return;
                _Edit = value;
                OnPropertyChanged();
            }
        }

        ICommand _Edit;


        public ICommand Delete
        {
            get => _Delete;
            set
            {
                if (object.Equals(_Delete, value)) return;
                _Delete = value;
                OnPropertyChanged();
            }
        }

        ICommand _Delete;

        public ICommand Send
        {
            get => _Send;
            set
            {
                if (object.Equals(_Send, value)) return;
                _Send = value;
                OnPropertyChanged();
            }
        }

        ICommand _Send;
        #endregion

        public eis_salesinvoice()
        {
            // The command calls _OpenWebPageCommand, which reads PDF_File_PathAndName when the
            // command runs, not when it is created, so a path set after construction is still
            // used.
            OpenWebPageCommand = new PRITENIX.RelayCommand(async () => await _OpenWebPageCommand());
        }

        public ICommand OpenWebPageCommand
        {
            get => _OpenWebPage;
            set
            {
                if (object.Equals(_OpenWebPage, value)) return;
                _OpenWebPage = value;
                OnPropertyChanged();
            }
        }

        ICommand _OpenWebPage;

        private async Task _OpenWebPageCommand()
        {
            // A null or empty path makes the command do nothing. A path made only of spaces passes
            // this check and is handed on unchanged.
            if (PDF_File_PathAndName != null && PDF_File_PathAndName.Length > 0)
            {
                ExecuteFile.OpenFileDataIdPAthInWebBrowserAsFORMAT(PDF_File_PathAndName, FileType.PDF);
            }
        }

        /// <summary>
        /// Numeric identity of the invoice, with the same change guard as the other setters.
        /// </summary>
        public long eis_salesinvoiceid { get => _eis_salesinvoiceid; set { if (_eis_salesinvoiceid == value) return; _eis_salesinvoiceid = value; OnPropertyChanged(); } }
        long _eis_salesinvoiceid;

        #region Invoice data
        public SalesInvoiceStatus Status
        {
            get => getStatus();
        }
        private SalesInvoiceStatus getStatus()
        {
            // Paid wins over the dates, so a paid invoice past its due date still reports Paid.
            if (Paid == true)
            {
                return SalesInvoiceStatus.Paid;
            }
            else if (DateDue < System.DateTime.Today)
            {
                // The comparison is strict, so an invoice due today is still Unpaid and becomes
                // UnpaidLate only the next day. Nothing raises a Status change when the date rolls
                // over; only the Paid and DateDue setters announce it.
                return SalesInvoiceStatus.UnpaidLate;
            }
            else
            {
                return SalesInvoiceStatus.Unpaid;
            }
        }

        /// <summary>
        /// creates QR text for payment
        /// </summary>
        private string getQRText()
        {
            // The outer fields are separated by '*'. The embedded invoice fields after X-INV use
            // "%2A", the percent-encoded '*', so they stay inside one outer value.
            // ToString("0.00") follows the current culture, so a total of 1234.5 may format as
            // "1234,50" and is turned into "1234.50" by the Replace. VoucherNr is trimmed without
            // a null check and must be set before this property is read. A null
            // QR_VaribilniSymbol, IBAN or Swift is concatenated as an empty string.
            string Text = "SPD*1.0*AM:" +
                    TotalAmountVat.ToString("0.00").Replace(',', '.') +
                    "*X-VS:" + QR_VaribilniSymbol +
                    "*DT:" + DateDue.ToString("yyyyMMdd") +
                    "*CC:CZK*ACC:" + QR_IBAN + "+" + QR_Swift +
                    "*X-INV:" +
                    "SID%2A1.0" +
                    "%2AID:" + VoucherNr.Trim() +
                    "%2ADD:" + DateCreated.ToString("yyyyMMdd") +
                    "%2AVII:CZ12345678" + "%2AINI:12345678";

            // The customer identifiers are added only when they are non-blank after trimming, so
            // an empty value leaves out the whole key rather than writing an empty field.
            if (QR_Cust_ICO is not null && QR_Cust_ICO.Trim().Length > 0)
            {
                Text += "%2AINR:" + QR_Cust_ICO.Trim();
            }

            if (QR_Cust_DIC is not null && QR_Cust_DIC.Trim().Length > 0)
            {
                Text += "%2AVIR:" + QR_Cust_DIC.Trim();
            }

            // The tax slots map crosswise: TB0/T0 take the QR_DPH_2 base and tax, TB1/T1 take the
            // QR_DPH_1 pair, and NTB takes QR_DPH_0. All amounts go through the same "0.00"
            // formatting and comma-to-dot replacement as the total.
            Text += "%2ADUZP:" + DateDUZP.ToString("yyyyMMdd") +
                        "%2A%2ATB0:" + QR_DPH_2_Zaklad.ToString("0.00").Replace(',', '.') +
                        "%2AT0:" + QR_DPH_2.ToString("0.00").Replace(',', '.') +
                        "%2ATB1:" + QR_DPH_1_Zaklad.ToString("0.00").Replace(',', '.') +
                        "%2AT1:" + QR_DPH_1.ToString("0.00").Replace(',', '.') +
                        "%2ANTB:" + QR_DPH_0.ToString("0.00").Replace(',', '.') +
                        "%2ATD:9" +
                        "%2ASA:0" +
                        "%2AX-SW:LandaTor OS" +
                        "%2AMSG:LandaTor faktura " + VoucherNr.Trim() +
                        "*";
            return Text;
        }
        /// <summary>
        /// QR text for payment
        /// </summary>
        public string QRPlatbaFText
        {
            // Nothing is cached. Every binding read calls getQRText, which is why each input
            // setter raises a "QRPlatbaFText" notification.
            get => getQRText();
        }

        public bool Paid
        {
            get => _Paid;
            set
            {

                // Status and DaysToPay have no setters of their own, so the Paid setter raises
                // their changes for them. QRPlatbaFText does not read Paid and is not notified.
                if (_Paid == value) return;
                _Paid = value;
                OnPropertyChanged("Status");
                OnPropertyChanged("DaysToPay");


                OnPropertyChanged();

            }
        }
        bool _Paid;


        public string QR_VaribilniSymbol
        {
            get => _QR_VaribilniSymbol;
            set
            {
                // Ordinal comparison treats null and null as equal, but null and "" as different,
                // so switching between those two still notifies.
                if (string.Equals(_QR_VaribilniSymbol, value, StringComparison.Ordinal))
                {
                    return;
                }
                _QR_VaribilniSymbol = value;
                OnPropertyChanged("QRPlatbaFText");
                OnPropertyChanged();
            }
        }
        string _QR_VaribilniSymbol;

        public string VoucherNr
        {
            get => _VoucherNr;
            set
            {
                if (string.Equals(_VoucherNr, value, StringComparison.Ordinal))
                {
                    return;
                }
                _VoucherNr = value;
                OnPropertyChanged("QRPlatbaFText");
                OnPropertyChanged();
            }
        }
        string _VoucherNr;


        #region Are not in SERVER Database Model
        /// <summary>
        /// local filepath to the file invoice PDF
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string PDF_File_PathAndName
        {
            // NotMapped keeps the local file path out of the database mapping. Its setter notifies
            // only itself, because the open command reads the path when it runs.
            get => _PDF_File_PathAndName;
            set
            {
                if (string.Equals(_PDF_File_PathAndName, value, StringComparison.Ordinal))
                {
                    return;
                }
                _PDF_File_PathAndName = value;
                OnPropertyChanged();
            }
        }
        string _PDF_File_PathAndName;
        #endregion               

        public DateTime DateCreated
        {
            get => _DateCreated;
            set
            {
                // DateTime.Equals compares ticks only, so a value differing only in Kind counts as
                // unchanged and is not stored.
                if (DateTime.Equals(_DateCreated, value))
                {
                    return;
                }
                _DateCreated = value;
                OnPropertyChanged("QRPlatbaFText");
                OnPropertyChanged();
            }
        }
        DateTime _DateCreated;

        public DateTime DateDue
        {
            get => _DateDue;
            set
            {
                if (DateTime.Equals(_DateDue, value))
                {
                    return;
                }

                _DateDue = value;
                // DateDue feeds Status, DaysToPay and the QR due date, so all three dependent
                // properties are notified before the property itself.
                OnPropertyChanged("Status");
                OnPropertyChanged("DaysToPay");
                OnPropertyChanged("QRPlatbaFText");
                OnPropertyChanged();
            }
        }
        DateTime _DateDue;

        public DateTime DateDUZP
        {
            get => _DateDUZP;
            set
            {
                // Only the QR string reads this date.
                if (DateTime.Equals(_DateDUZP, value))
                {
                    return;
                }

                _DateDUZP = value;
                OnPropertyChanged("QRPlatbaFText");
                OnPropertyChanged();

            }
        }
        DateTime _DateDUZP;



        public string QR_Cust_ICO
        {
            get => _QR_Cust_ICO;
            set
            {
                if (string.Equals(_QR_Cust_ICO, value, StringComparison.Ordinal))
                {
                    return;
                }
                _QR_Cust_ICO = value;
                OnPropertyChanged("QRPlatbaFText");
                OnPropertyChanged();

            }
        }
        string _QR_Cust_ICO;


        public string QR_Cust_DIC
        {
            get => _QR_Cust_DIC;
            set
            {
                if (string.Equals(_QR_Cust_DIC, value, StringComparison.Ordinal))
                {
                    return;
                }
                _QR_Cust_DIC = value;
                OnPropertyChanged("QRPlatbaFText");
                OnPropertyChanged();

            }
        }
        string _QR_Cust_DIC;

        public string QR_Swift
        {
            get => _QR_Swift;
            set
            {
                if (string.Equals(_QR_Swift, value, StringComparison.Ordinal))
                {
                    return;
                }
                _QR_Swift = value;
                OnPropertyChanged("QRPlatbaFText");
                OnPropertyChanged();

            }
        }
        string _QR_Swift;


        public string QR_IBAN
        {
            get => _QR_IBAN;
            set
            {
                if (string.Equals(_QR_IBAN, value, StringComparison.Ordinal))
                {
                    return;
                }
                _QR_IBAN = value;
                OnPropertyChanged("QRPlatbaFText");
                OnPropertyChanged();

            }
        }
        string _QR_IBAN;


        public decimal QR_DPH_0
        {
            get => _QR_DPH_0;
            set
            {
                // decimal.Equals ignores scale, so setting 1.00m over 1.0m returns early. The QR
                // output formats both as "1.00" anyway.
                if (decimal.Equals(_QR_DPH_0, value))
                {
                    return;
                }

                _QR_DPH_0 = value;
                OnPropertyChanged("QRPlatbaFText");
                OnPropertyChanged();
            }
        }
        decimal _QR_DPH_0;

        public decimal QR_DPH_1
        {
            get => _QR_DPH_1;
            set
            {
                if (decimal.Equals(_QR_DPH_1, value))
                {
                    return;
                }

                _QR_DPH_1 = value;
                OnPropertyChanged("QRPlatbaFText");
                OnPropertyChanged();

            }
        }
        decimal _QR_DPH_1;

        public decimal QR_DPH_2
        {
            get => _QR_DPH_2;
            set
            {

                if (decimal.Equals(_QR_DPH_2, value))
                {
                    return;
                }
                _QR_DPH_2 = value;
                OnPropertyChanged("QRPlatbaFText");
                OnPropertyChanged();
            }
        }
        decimal _QR_DPH_2;

        public decimal QR_DPH_1_Zaklad
        {
            get => _QR_DPH_1_Zaklad;
            set
            {
                if (decimal.Equals(_QR_DPH_1_Zaklad, value))
                {
                    return;
                }
                _QR_DPH_1_Zaklad = value;
                OnPropertyChanged("QRPlatbaFText");
                OnPropertyChanged();
            }
        }
        decimal _QR_DPH_1_Zaklad;

        public decimal QR_DPH_2_Zaklad
        {
            get => _QR_DPH_2_Zaklad;
            set
            {

                if (decimal.Equals(_QR_DPH_2_Zaklad, value))
                {
                    return;
                }
                _QR_DPH_2_Zaklad = value;
                OnPropertyChanged("QRPlatbaFText");
                OnPropertyChanged();
            }
        }
        decimal _QR_DPH_2_Zaklad;

        public decimal TotalAmountVat
        {
            get => _TotalAmountVat;
            set
            {
                if (decimal.Equals(_TotalAmountVat, value))
                {
                    return;
                }
                _TotalAmountVat = value;
                OnPropertyChanged("QRPlatbaFText");
                OnPropertyChanged();
            }
        }
        decimal _TotalAmountVat;

        public int DaysToPay
        {
            get => getDaysToPay();
        }
        private int getDaysToPay()
        {
            // Reads Status twice, which works it out again each time from Paid and DateDue.
            if (Status == SalesInvoiceStatus.Unpaid || Status == SalesInvoiceStatus.UnpaidLate)
            {
                // Days is the whole-day part of the span. A due date of yesterday gives -1, today
                // gives 0, and tomorrow gives 1. A due date carrying a time of day is truncated,
                // not rounded.
                return (DateDue - DateTime.Today).Days;
            } else {
                // For a paid invoice the result is not a date difference. It is the value read
                // from this static member.
                return OS_LandaTor_Dalteto.G.C.iSolvedDaysToPAy;
            }
        }
        #endregion
    }
}
