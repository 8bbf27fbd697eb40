/*
 * Holds one application user and the customer data linked to that user, as a model derived from
 * ANY_SERVER__base. Each property follows the same pattern. The setter compares the new value with
 * its backing field and returns early if nothing changed. Otherwise it stores the value and calls
 * the base class's OnPropertyChanged with the property's own name. Listeners are therefore
 * notified only on real changes, and writing the same value twice raises a single notification.
 */
using System;
using PRITENIX;
using MelriRex.HUB;

namespace OS_LandaTor_Dalteto_Server.Models
{
    public class OSApp_User : ANY_SERVER__base
    {
        /// <summary>
        /// Delegates straight to the base class's parameterless constructor; no field here is
        /// initialised, so strings start null, numbers 0, Enabled false and ValidTo
        /// DateTime.MinValue.
        /// </summary>
        public OSApp_User()
            : base()
        {
        }
        /// <summary>
        /// Forwards __NEW unchanged to the base constructor and adds no logic of its own.
        /// </summary>
        public OSApp_User(bool __NEW)
            : base(__NEW)
        {
        }

        /// <summary>
        /// Backing fields for the properties below; each is written only through its property
        /// setter, so changes made here directly would skip the change notification.
        /// </summary>
        private string app_code;
        private string md5hash;
        private int lastOrderNr;
        private string _user_orderprefix;
        private OSAccountRightType user_prava;
        private string customer_nazev;
        private string customer_kod;
        private string customer_email;
        private string id_eis_customerGroup, _user_jmeno, _user_prijmeni;
        private string _user_adresanazev;
        private string user_kod;
        private string _user_comment;
        private DateTime _user_ValidTo;
        private bool _user_enabled;
        private string _EXTID_eis_user;
        private string _EXTID_eis_customer;

        public string APP_Code
        {
            get
            {
                return app_code;
            }
            set
            {
                // Ordinal comparison is exact and case-sensitive: "abc" to "ABC" counts as a
                // change and notifies, null to null does not, and null to "" does.
                if (String.Equals(app_code, value, StringComparison.Ordinal))
                {
                    return;
                }
                app_code = value;
                // The string passed must match the property name exactly; if the property is
                // renamed and this literal is not, bound listeners stop seeing updates.
                OnPropertyChanged("APP_Code");
            }
        }
        public string MD5HASH
        {
            get
            {
                return md5hash;
            }
            set
            {
                if (String.Equals(md5hash, value, StringComparison.Ordinal))
                {
                    return;
                }
                md5hash = value;
                OnPropertyChanged("MD5HASH");
            }
        }
        public int LastOrderNr
        {
            get
            {
                return lastOrderNr;
            }
            set
            {
                // Plain integer equality, so setting 5 when the field already holds 5 raises no
                // notification.
                if (lastOrderNr == value)
                {
                    return;
                }
                lastOrderNr = value;
                OnPropertyChanged("LastOrderNr");
            }
        }
        public string USER_OrderPrefix
        {
            get
            {
                return _user_orderprefix;
            }
            set
            {
                if (String.Equals(_user_orderprefix, value, StringComparison.Ordinal))
                {
                    return;
                }
                _user_orderprefix = value;
                OnPropertyChanged("USER_OrderPrefix");
            }
        }
        public OSAccountRightType USER_Prava
        {
            get
            {
                return user_prava;
            }
            // The setter is private, so code outside this class can read the rights value but
            // cannot assign it.
            private set
            {
                // Enum values compare by underlying value, so only a different rights value stores
                // and notifies.
                if (user_prava == value)
                {
                    return;
                }
                user_prava = value;
                OnPropertyChanged("USER_Prava");
            }
        }
        public string CUSTOMER_Nazev
        {
            get
            {
                return customer_nazev;
            }
            set
            {
                if (String.Equals(customer_nazev, value, StringComparison.Ordinal))
                {
                    return;
                }
                customer_nazev = value;
                OnPropertyChanged("CUSTOMER_Nazev");
            }
        }
        public string CUSTOMER_Kod
        {
            get
            {
                return customer_kod;
            }
            set
            {
                if (String.Equals(customer_kod, value, StringComparison.Ordinal))
                {
                    return;
                }
                customer_kod = value;
                OnPropertyChanged("CUSTOMER_Kod");
            }
        }
        public string CUSTOMER_Email
        {
            get
            {
                return customer_email;
            }
            set
            {
                if (String.Equals(customer_email, value, StringComparison.Ordinal))
                {
                    return;
                }
                customer_email = value;
                OnPropertyChanged("CUSTOMER_Email");
            }
        }
        /// <summary>
        /// This field was declared on one line together with _user_jmeno and _user_prijmeni, but it
        /// follows the same compare-store-notify pattern as the rest.
        /// </summary>
        public string ID_eis_customerGroup
        {
            get
            {
                return id_eis_customerGroup;
            }
            set
            {
                if (String.Equals(id_eis_customerGroup, value, StringComparison.Ordinal))
                {
                    return;
                }
                id_eis_customerGroup = value;
                OnPropertyChanged("ID_eis_customerGroup");
            }
        }
        public string USER_Jmeno
        {
            get
            {
                return _user_jmeno;
            }
            set
            {
                if (String.Equals(_user_jmeno, value, StringComparison.Ordinal))
                {
                    return;
                }
                _user_jmeno = value;
                OnPropertyChanged("USER_Jmeno");
            }
        }
        public string USER_Prijmeni
        {
            get
            {
                return _user_prijmeni;
            }
            set
            {
                if (String.Equals(_user_prijmeni, value, StringComparison.Ordinal))
                {
                    return;
                }
                _user_prijmeni = value;
                OnPropertyChanged("USER_Prijmeni");
            }
        }
        public string USER_AdresaNazev
        {
            get
            {
                return _user_adresanazev;
            }
            set
            {
                if (String.Equals(_user_adresanazev, value, StringComparison.Ordinal))
                {
                    return;
                }
                _user_adresanazev = value;
                OnPropertyChanged("USER_AdresaNazev");
            }
        }
        public string USER_Kod
        {
            get
            {
                return user_kod;
            }
            set
            {
                if (String.Equals(user_kod, value, StringComparison.Ordinal))
                {
                    return;
                }
                user_kod = value;
                OnPropertyChanged("USER_Kod");
            }
        }
        /// <summary>
        /// Exposed as Comment although its backing field is _user_comment; the notification uses
        /// the public name "Comment".
        /// </summary>
        public string Comment
        {
            get
            {
                return _user_comment;
            }
            set
            {
                if (String.Equals(_user_comment, value, StringComparison.Ordinal))
                {
                    return;
                }
                _user_comment = value;
                OnPropertyChanged("Comment");
            }
        }
        public DateTime ValidTo
        {
            get
            {
                return _user_ValidTo;
            }
            set
            {
                // DateTime.Equals compares ticks only and ignores Kind. A new value with the same
                // ticks but a different Kind (Utc vs Local) is therefore treated as unchanged, and
                // the old Kind is kept.
                if (DateTime.Equals(_user_ValidTo, value))
                {
                    return;
                }
                _user_ValidTo = value;
                OnPropertyChanged("ValidTo");
            }
        }
        public bool Enabled
        {
            get
            {
                return _user_enabled;
            }
            set
            {
                // Boolean equality, so only a real flip between true and false stores the value
                // and notifies.
                if (_user_enabled == value)
                {
                    return;
                }
                _user_enabled = value;
                OnPropertyChanged("Enabled");
            }
        }
        /// <summary>
        /// This setter and the one for EXTID_eis_customer use the same ordinal, case-sensitive
        /// change check as the other string properties.
        /// </summary>
        public string EXTID_eis_user
        {
            get
            {
                return _EXTID_eis_user;
            }
            set
            {
                if (String.Equals(_EXTID_eis_user, value, StringComparison.Ordinal))
                {
                    return;
                }
                _EXTID_eis_user = value;
                OnPropertyChanged("EXTID_eis_user");
            }
        }
        public string EXTID_eis_customer
        {
            get
            {
                return _EXTID_eis_customer;
            }
            set
            {
                if (String.Equals(_EXTID_eis_customer, value, StringComparison.Ordinal))
                {
                    return;
                }
                _EXTID_eis_customer = value;
                OnPropertyChanged("EXTID_eis_customer");
            }
        }
    }
}
