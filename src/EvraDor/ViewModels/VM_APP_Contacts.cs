/*
 * Holds the data and navigation for a contacts screen as a set of bindable string properties,
 * grouped into the MY, DOD, DOD3, DOD 1, DOD 2, STREDISKO, ZASTUPCI and MY_DOD blocks. Each string
 * property starts from a literal field initializer. Every string setter follows one pattern: an
 * ordinal comparison skips unchanged assignments, otherwise the backing field is replaced and
 * OnPropertyChanged is raised. MAPA is the only computed property, and it runs a file-path lookup
 * on every read. The constructor builds GoToContacts2Command, whose handler performs the page
 * switch inside RunCommandAsync with GoToIsRunning as its flag.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;


using PRITENIX;

using OS_LandaTor_Dalteto.G;

using static EvraDor.DI.DI;

namespace EvraDor.ViewModels;

/// <summary>
/// All state lives in instance fields with literal initializers, so every new instance starts from
/// the same values. Nothing in this class loads or saves them. Beyond the property setters, the
/// only behaviour is the navigation command and the MAPA lookup.
/// </summary>
public class VM_APP_Contacts : VM_APP_base
{
    #region Constructor, Destructor

    /// <summary>
    /// Chains to the base constructor first, then assigns the command through its public setter.
    /// The backing field is still null at that point, so the equality check fails and
    /// OnPropertyChanged runs once for GoToContacts2Command here.
    /// </summary>
    public VM_APP_Contacts() : base()
    {
        // The lambda awaits the handler, so the handler's whole run happens inside the command's
        // callback. The command is built once per instance; replacing it later through the setter
        // raises a notification so bindings can pick up the new object.
        GoToContacts2Command = new RelayCommand(async () =>
        {
            await _GoToContacts2Command();
        });
    }

    #endregion

    #region Properties

    /// <summary>
    /// Backing field for the command; it is null until the constructor assigns it.
    /// </summary>
    ICommand _gotoContacts2Command;
    public ICommand GoToContacts2Command
    {
        get => _gotoContacts2Command;
        set
        {
            // Uses object.Equals rather than an ordinal string comparison because the value is a
            // command object, so assigning the same instance again returns without notifying.
            if (Equals(_gotoContacts2Command, value)) return;

            _gotoContacts2Command = value;
            OnPropertyChanged();
        }
    }

    #region MY

    /// <summary>
    /// Backing fields in the MY block start from literal text, which bound controls show until a
    /// setter replaces it.
    /// </summary>
    string _myName = "sdf";
    public string MY_Name
    {
        get => _myName;
        set
        {
            // The comparison is ordinal, so case matters. If the field holds "sdf", assigning
            // "SDF" stores it and notifies, while assigning "sdf" returns early. Assigning null
            // stores null and notifies once; a second null returns early, since two nulls compare
            // equal.
            if (string.Equals(_myName, value, StringComparison.Ordinal)) return;

            _myName = value;
            // Notification is raised only after the field is updated, so a handler that reads
            // MY_Name during the event sees the new value.
            OnPropertyChanged();
        }
    }

    string _myIC = "IC";
    public string MY_IC
    {
        get => _myIC;
        set
        {
            if (string.Equals(_myIC, value, StringComparison.Ordinal)) return;

            _myIC = value;
            OnPropertyChanged();
        }
    }

    string _myDIC = "DIC";
    public string MY_DIC
    {
        get => _myDIC;
        set
        {
            if (string.Equals(_myDIC, value, StringComparison.Ordinal)) return;

            _myDIC = value;
            OnPropertyChanged();
        }
    }

    string _myUlice = "Ulice";
    public string MY_Ulice
    {
        get => _myUlice;
        set
        {
            if (string.Equals(_myUlice, value, StringComparison.Ordinal)) return;

            _myUlice = value;
            OnPropertyChanged();
        }
    }

    string _myPSC = "PSC";
    public string MY_PSC
    {
        get => _myPSC;
        set
        {
            if (string.Equals(_myPSC, value, StringComparison.Ordinal)) return;

            _myPSC = value;
            OnPropertyChanged();
        }
    }

    string _myMesto = "Mesto";
    public string MY_Mesto
    {
        get => _myMesto;
        set
        {
            if (string.Equals(_myMesto, value, StringComparison.Ordinal)) return;

            _myMesto = value;
            OnPropertyChanged();
        }
    }

    string _myKontOs = "KontOs";
    public string MY_KontOs
    {
        get => _myKontOs;
        set
        {
            if (string.Equals(_myKontOs, value, StringComparison.Ordinal)) return;

            _myKontOs = value;
            OnPropertyChanged();
        }
    }

    string _myTel = "Tel";
    public string MY_Tel
    {
        get => _myTel;
        set
        {
            if (string.Equals(_myTel, value, StringComparison.Ordinal)) return;

            _myTel = value;
            OnPropertyChanged();
        }
    }

    string _myEmail = "Email";
    public string MY_Email
    {
        get => _myEmail;
        set
        {
            if (string.Equals(_myEmail, value, StringComparison.Ordinal)) return;

            _myEmail = value;
            OnPropertyChanged();
        }
    }

    string _myFax = "Fax";
    public string MY_Fax
    {
        get => _myFax;
        set
        {
            if (string.Equals(_myFax, value, StringComparison.Ordinal)) return;

            _myFax = value;
            OnPropertyChanged();
        }
    }

    string _myWeb = "Web";
    public string MY_Web
    {
        get => _myWeb;
        set
        {
            if (string.Equals(_myWeb, value, StringComparison.Ordinal)) return;

            _myWeb = value;
            OnPropertyChanged();
        }
    }

    string _myEshop = "E-shop";
    public string MY_Eshop
    {
        get => _myEshop;
        set
        {
            if (string.Equals(_myEshop, value, StringComparison.Ordinal)) return;

            _myEshop = value;
            OnPropertyChanged();
        }
    }

    #endregion

    #region DOD

    /// <summary>
    /// The DOD block keeps its values as independent strings; none of its properties derives from
    /// or updates another.
    /// </summary>
    string _dOD_Nazev = "Dodavatel, s.r.o.";
    public string DOD_Nazev
    {
        get => _dOD_Nazev;
        set
        {
            if (string.Equals(_dOD_Nazev, value, StringComparison.Ordinal)) return;

            _dOD_Nazev = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// No format check is made on IC or DIC values here, so any string, including null or an empty
    /// one, is stored and announced.
    /// </summary>
    string _dOD_IC = "12345678";
    public string DOD_IC
    {
        get => _dOD_IC;
        set
        {
            if (string.Equals(_dOD_IC, value, StringComparison.Ordinal)) return;

            _dOD_IC = value;
            OnPropertyChanged();
        }
    }

    string _dOD_DIC = "CZ12345678";
    public string DOD_DIC
    {
        get => _dOD_DIC;
        set
        {
            if (string.Equals(_dOD_DIC, value, StringComparison.Ordinal)) return;

            _dOD_DIC = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Unlike the MY block, which splits street, PSC and city into separate properties, DOD keeps
    /// the whole address in one string. Nothing here composes or parses it.
    /// </summary>
    string _dOD_Adresa = "Ukázková 1/1, Vzorov, 100 00 Ukázkov";
    public string DOD_Adresa
    {
        get => _dOD_Adresa;
        set
        {
            if (string.Equals(_dOD_Adresa, value, StringComparison.Ordinal)) return;

            _dOD_Adresa = value;
            OnPropertyChanged();
        }
    }

    string _dOD_Tel = "+420 000 000 100";
    public string DOD_Tel
    {
        get => _dOD_Tel;
        set
        {
            if (string.Equals(_dOD_Tel, value, StringComparison.Ordinal)) return;

            _dOD_Tel = value;
            OnPropertyChanged();
        }
    }

    string _dOD_Fax = "+420 000 000 101";
    public string DOD_Fax
    {
        get => _dOD_Fax;
        set
        {
            if (string.Equals(_dOD_Fax, value, StringComparison.Ordinal)) return;

            _dOD_Fax = value;
            OnPropertyChanged();
        }
    }

    string _dOD_Web = "www.dodavatel.example";
    public string DOD_Web
    {
        get => _dOD_Web;
        set
        {
            if (string.Equals(_dOD_Web, value, StringComparison.Ordinal)) return;

            _dOD_Web = value;
            OnPropertyChanged();
        }
    }

    #endregion

    #region DOD3

    /// <summary>
    /// The DOD3, DOD 1 and DOD 2 blocks share one shape of three properties: misto, jmeno and
    /// kontakt. The number exists only in the property names, so a view binds each block's names
    /// explicitly, and another entry would need three more properties.
    /// </summary>
    string _dOD_DOD_3_misto = "ČR";
    public string DOD_DOD_3_misto
    {
        get => _dOD_DOD_3_misto;
        set
        {
            if (string.Equals(_dOD_DOD_3_misto, value, StringComparison.Ordinal)) return;

            _dOD_DOD_3_misto = value;
            OnPropertyChanged();
        }
    }

    string _dOD_DOD_3_jmeno = "Jana Nováková";
    public string DOD_DOD_3_jmeno
    {
        get => _dOD_DOD_3_jmeno;
        set
        {
            if (string.Equals(_dOD_DOD_3_jmeno, value, StringComparison.Ordinal)) return;

            _dOD_DOD_3_jmeno = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// kontakt holds several comma-separated items in a single string. This class never splits or
    /// validates it, so the view receives it as one value.
    /// </summary>
    string _dOD_DOD_3_kontakt = "+420 000 000 100, +420 000 000 111, objednavky@dodavatel.example";
    public string DOD_DOD_3_kontakt
    {
        get => _dOD_DOD_3_kontakt;
        set
        {
            if (string.Equals(_dOD_DOD_3_kontakt, value, StringComparison.Ordinal)) return;

            _dOD_DOD_3_kontakt = value;
            OnPropertyChanged();
        }
    }

    #endregion

    #region DOD 1

    string _dOD_DOD_1_misto = "ČR";
    public string DOD_DOD_1_misto
    {
        get => _dOD_DOD_1_misto;
        set
        {
            if (string.Equals(_dOD_DOD_1_misto, value, StringComparison.Ordinal)) return;

            _dOD_DOD_1_misto = value;
            OnPropertyChanged();
        }
    }

    string _dOD_DOD_1_jmeno = "Petra Svobodová";
    public string DOD_DOD_1_jmeno
    {
        get => _dOD_DOD_1_jmeno;
        set
        {
            if (string.Equals(_dOD_DOD_1_jmeno, value, StringComparison.Ordinal)) return;

            _dOD_DOD_1_jmeno = value;
            OnPropertyChanged();
        }
    }

    string _dOD_DOD_1_kontakt = "+420 000 000 100, +420 000 000 112, psvobodova@dodavatel.example";
    public string DOD_DOD_1_kontakt
    {
        get => _dOD_DOD_1_kontakt;
        set
        {
            if (string.Equals(_dOD_DOD_1_kontakt, value, StringComparison.Ordinal)) return;

            _dOD_DOD_1_kontakt = value;
            OnPropertyChanged();
        }
    }

    #endregion

    #region DOD 2

    string _dOD_DOD_2_misto = "ČR";
    public string DOD_DOD_2_misto
    {
        get => _dOD_DOD_2_misto;
        set
        {
            if (string.Equals(_dOD_DOD_2_misto, value, StringComparison.Ordinal)) return;

            _dOD_DOD_2_misto = value;
            OnPropertyChanged();
        }
    }

    string _dOD_DOD_2_jmeno = "Eva Dvořáková";
    public string DOD_DOD_2_jmeno
    {
        get => _dOD_DOD_2_jmeno;
        set
        {
            if (string.Equals(_dOD_DOD_2_jmeno, value, StringComparison.Ordinal)) return;

            _dOD_DOD_2_jmeno = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// This entry's kontakt has fewer comma-separated items than the other two. That makes no
    /// difference here, because the string is never parsed.
    /// </summary>
    string _dOD_DOD_2_kontakt = "+420 000 000 100, edvorakova@dodavatel.example";
    public string DOD_DOD_2_kontakt
    {
        get => _dOD_DOD_2_kontakt;
        set
        {
            if (string.Equals(_dOD_DOD_2_kontakt, value, StringComparison.Ordinal)) return;

            _dOD_DOD_2_kontakt = value;
            OnPropertyChanged();
        }
    }

    #endregion

    #region STREDISKO

    /// <summary>
    /// The STREDISKO block keeps name, address and contact channels as separate strings with no
    /// link between them.
    /// </summary>
    string _sTREDISKO_Nazev = "Dodavatel s.r.o. - středisko Vzorov";
    public string STREDISKO_Nazev
    {
        get => _sTREDISKO_Nazev;
        set
        {
            if (string.Equals(_sTREDISKO_Nazev, value, StringComparison.Ordinal)) return;

            _sTREDISKO_Nazev = value;
            OnPropertyChanged();
        }
    }

    string _sTREDISKO_Adresa = "Vzorová 2, Vzorov 600 00";
    public string STREDISKO_Adresa
    {
        get => _sTREDISKO_Adresa;
        set
        {
            if (string.Equals(_sTREDISKO_Adresa, value, StringComparison.Ordinal)) return;

            _sTREDISKO_Adresa = value;
            OnPropertyChanged();
        }
    }

    string _sTREDISKO_Vedouci = "Marie Černá";
    public string STREDISKO_Vedouci
    {
        get => _sTREDISKO_Vedouci;
        set
        {
            if (string.Equals(_sTREDISKO_Vedouci, value, StringComparison.Ordinal)) return;

            _sTREDISKO_Vedouci = value;
            OnPropertyChanged();
        }
    }

    string _sTREDISKO_Telefon = "+420 000 000 200";
    public string STREDISKO_Telefon
    {
        get => _sTREDISKO_Telefon;
        set
        {
            if (string.Equals(_sTREDISKO_Telefon, value, StringComparison.Ordinal)) return;

            _sTREDISKO_Telefon = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// STREDISKO_Fax starts as an empty string rather than null. Under the ordinal comparison,
    /// assigning null to it later counts as a change and raises a notification.
    /// </summary>
    string _sTREDISKO_Fax = "";
    public string STREDISKO_Fax
    {
        get => _sTREDISKO_Fax;
        set
        {
            if (string.Equals(_sTREDISKO_Fax, value, StringComparison.Ordinal)) return;

            _sTREDISKO_Fax = value;
            OnPropertyChanged();
        }
    }

    string _sTREDISKO_Mobil = "+420 000 000 201";
    public string STREDISKO_Mobil
    {
        get => _sTREDISKO_Mobil;
        set
        {
            if (string.Equals(_sTREDISKO_Mobil, value, StringComparison.Ordinal)) return;

            _sTREDISKO_Mobil = value;
            OnPropertyChanged();
        }
    }

    string _sTREDISKO_Email = "stredisko@dodavatel.example";
    public string STREDISKO_Email
    {
        get => _sTREDISKO_Email;
        set
        {
            if (string.Equals(_sTREDISKO_Email, value, StringComparison.Ordinal)) return;

            _sTREDISKO_Email = value;
            OnPropertyChanged();
        }
    }

    #endregion

    #region ZASTUPCI

    /// <summary>
    /// ZASTUPCI holds six parallel slots for each of Jmeno, Telefon and Email, matched only by
    /// their numeric suffix. The fields are declared in the order 1, 2, 3, 5, 4, 6, which has no
    /// effect on binding or notification because properties are looked up by name.
    /// </summary>
    string _zASTUPCI_Jmeno_1 = "Tomáš Novák";
    public string ZASTUPCI_Jmeno_1
    {
        get => _zASTUPCI_Jmeno_1;
        set
        {
            if (string.Equals(_zASTUPCI_Jmeno_1, value, StringComparison.Ordinal)) return;

            _zASTUPCI_Jmeno_1 = value;
            OnPropertyChanged();
        }
    }

    string _zASTUPCI_Jmeno_2 = "Petr Svoboda";
    public string ZASTUPCI_Jmeno_2
    {
        get => _zASTUPCI_Jmeno_2;
        set
        {
            if (string.Equals(_zASTUPCI_Jmeno_2, value, StringComparison.Ordinal)) return;

            _zASTUPCI_Jmeno_2 = value;
            OnPropertyChanged();
        }
    }

    string _zASTUPCI_Jmeno_3 = "Martin Dvořák";
    public string ZASTUPCI_Jmeno_3
    {
        get => _zASTUPCI_Jmeno_3;
        set
        {
            if (string.Equals(_zASTUPCI_Jmeno_3, value, StringComparison.Ordinal)) return;

            _zASTUPCI_Jmeno_3 = value;
            OnPropertyChanged();
        }
    }

    string _zASTUPCI_Jmeno_5 = "Jan Černý";
    public string ZASTUPCI_Jmeno_5
    {
        get => _zASTUPCI_Jmeno_5;
        set
        {
            if (string.Equals(_zASTUPCI_Jmeno_5, value, StringComparison.Ordinal)) return;

            _zASTUPCI_Jmeno_5 = value;
            OnPropertyChanged();
        }
    }

    string _zASTUPCI_Jmeno_4 = "Pavel Procházka";
    public string ZASTUPCI_Jmeno_4
    {
        get => _zASTUPCI_Jmeno_4;
        set
        {
            if (string.Equals(_zASTUPCI_Jmeno_4, value, StringComparison.Ordinal)) return;

            _zASTUPCI_Jmeno_4 = value;
            OnPropertyChanged();
        }
    }

    string _zASTUPCI_Jmeno_6 = "Josef Kučera";
    public string ZASTUPCI_Jmeno_6
    {
        get => _zASTUPCI_Jmeno_6;
        set
        {
            if (string.Equals(_zASTUPCI_Jmeno_6, value, StringComparison.Ordinal)) return;

            _zASTUPCI_Jmeno_6 = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Telefon_n and Email_n pair with Jmeno_n by suffix alone, and changing one slot never updates
    /// the others.
    /// </summary>
    string _zASTUPCI_Telefon_1 = "+420 000 000 301";
    public string ZASTUPCI_Telefon_1
    {
        get => _zASTUPCI_Telefon_1;
        set
        {
            if (string.Equals(_zASTUPCI_Telefon_1, value, StringComparison.Ordinal)) return;

            _zASTUPCI_Telefon_1 = value;
            OnPropertyChanged();
        }
    }

    string _zASTUPCI_Telefon_2 = "+420 000 000 302";
    public string ZASTUPCI_Telefon_2
    {
        get => _zASTUPCI_Telefon_2;
        set
        {
            if (string.Equals(_zASTUPCI_Telefon_2, value, StringComparison.Ordinal)) return;

            _zASTUPCI_Telefon_2 = value;
            OnPropertyChanged();
        }
    }

    string _zASTUPCI_Telefon_3 = "+420 000 000 303";
    public string ZASTUPCI_Telefon_3
    {
        get => _zASTUPCI_Telefon_3;
        set
        {
            if (string.Equals(_zASTUPCI_Telefon_3, value, StringComparison.Ordinal)) return;

            _zASTUPCI_Telefon_3 = value;
            OnPropertyChanged();
        }
    }

    string _zASTUPCI_Telefon_5 = "+420 000 000 304";
    public string ZASTUPCI_Telefon_5
    {
        get => _zASTUPCI_Telefon_5;
        set
        {
            if (string.Equals(_zASTUPCI_Telefon_5, value, StringComparison.Ordinal)) return;

            _zASTUPCI_Telefon_5 = value;
            OnPropertyChanged();
        }
    }

    string _zASTUPCI_Telefon_4 = "+420 000 000 304";
    public string ZASTUPCI_Telefon_4
    {
        get => _zASTUPCI_Telefon_4;
        set
        {
            if (string.Equals(_zASTUPCI_Telefon_4, value, StringComparison.Ordinal)) return;

            _zASTUPCI_Telefon_4 = value;
            OnPropertyChanged();
        }
    }

    string _zASTUPCI_Telefon_6 = "+420 000 000 306";
    public string ZASTUPCI_Telefon_6
    {
        get => _zASTUPCI_Telefon_6;
        set
        {
            if (string.Equals(_zASTUPCI_Telefon_6, value, StringComparison.Ordinal)) return;

            _zASTUPCI_Telefon_6 = value;
            OnPropertyChanged();
        }
    }

    string _zASTUPCI_Email_1 = "tnovak@dodavatel.example";
    public string ZASTUPCI_Email_1
    {
        get => _zASTUPCI_Email_1;
        set
        {
            if (string.Equals(_zASTUPCI_Email_1, value, StringComparison.Ordinal)) return;

            _zASTUPCI_Email_1 = value;
            OnPropertyChanged();
        }
    }

    string _zASTUPCI_Email_2 = "psvoboda@dodavatel.example";
    public string ZASTUPCI_Email_2
    {
        get => _zASTUPCI_Email_2;
        set
        {
            if (string.Equals(_zASTUPCI_Email_2, value, StringComparison.Ordinal)) return;

            _zASTUPCI_Email_2 = value;
            OnPropertyChanged();
        }
    }

    string _zASTUPCI_Email_3 = "mdvorak@dodavatel.example";
    public string ZASTUPCI_Email_3
    {
        get => _zASTUPCI_Email_3;
        set
        {
            if (string.Equals(_zASTUPCI_Email_3, value, StringComparison.Ordinal)) return;

            _zASTUPCI_Email_3 = value;
            OnPropertyChanged();
        }
    }

    string _zASTUPCI_Email_5 = "jcerny@dodavatel.example";
    public string ZASTUPCI_Email_5
    {
        get => _zASTUPCI_Email_5;
        set
        {
            if (string.Equals(_zASTUPCI_Email_5, value, StringComparison.Ordinal)) return;

            _zASTUPCI_Email_5 = value;
            OnPropertyChanged();
        }
    }

    string _zASTUPCI_Email_4 = "pprochazka@dodavatel.example";
    public string ZASTUPCI_Email_4
    {
        get => _zASTUPCI_Email_4;
        set
        {
            if (string.Equals(_zASTUPCI_Email_4, value, StringComparison.Ordinal)) return;

            _zASTUPCI_Email_4 = value;
            OnPropertyChanged();
        }
    }

    string _zASTUPCI_Email_6 = "jkucera@dodavatel.example";
    public string ZASTUPCI_Email_6
    {
        get => _zASTUPCI_Email_6;
        set
        {
            if (string.Equals(_zASTUPCI_Email_6, value, StringComparison.Ordinal)) return;

            _zASTUPCI_Email_6 = value;
            OnPropertyChanged();
        }
    }

    #endregion

    #region  MY_DOD

    /// <summary>
    /// Computed on every read and never announced through OnPropertyChanged. A view that read it
    /// once keeps that value until something else raises a notification for MAPA.
    /// </summary>
    public string MAPA
    {
        get
        {
            // The lookup fills isPresent and filePath as out parameters. isPresent is received but
            // not read, so the getter returns filePath as the call wrote it, whatever the flag
            // says.
            G.U.DATA_ID_TO_FilePath(E.ObjectType.StaticZDROJ, C.DATAID_MAPA_MALA, out bool isPresent, out string filePath);
            return filePath;
        }
    }

    /// <summary>
    /// The MY_DOD block repeats the MY block's fields except Web and E-shop. It uses its own
    /// backing fields, so editing one block never changes the other.
    /// </summary>
    string _myDODName = "test";
    public string MY_DOD_Name
    {
        get => _myDODName;
        set
        {
            if (string.Equals(_myDODName, value, StringComparison.Ordinal)) return;

            _myDODName = value;
            OnPropertyChanged();
        }
    }

    string _myDODIC = "IC";
    public string MY_DOD_IC
    {
        get => _myDODIC;
        set
        {
            if (string.Equals(_myDODIC, value, StringComparison.Ordinal)) return;

            _myDODIC = value;
            OnPropertyChanged();
        }
    }

    string _myDODDIC = "DIC";
    public string MY_DOD_DIC
    {
        get => _myDODDIC;
        set
        {
            if (string.Equals(_myDODDIC, value, StringComparison.Ordinal)) return;

            _myDODDIC = value;
            OnPropertyChanged();
        }
    }

    string _myDODUlice = "Ulice";
    public string MY_DOD_Ulice
    {
        get => _myDODUlice;
        set
        {
            if (string.Equals(_myDODUlice, value, StringComparison.Ordinal)) return;

            _myDODUlice = value;
            OnPropertyChanged();
        }
    }

    string _myDODPSC = "PSC";
    public string MY_DOD_PSC
    {
        get => _myDODPSC;
        set
        {
            if (string.Equals(_myDODPSC, value, StringComparison.Ordinal)) return;

            _myDODPSC = value;
            OnPropertyChanged();
        }
    }

    string _myDODMesto = "Mesto";
    public string MY_DOD_Mesto
    {
        get => _myDODMesto;
        set
        {
            if (string.Equals(_myDODMesto, value, StringComparison.Ordinal)) return;

            _myDODMesto = value;
            OnPropertyChanged();
        }
    }

    string _myDODKontOs = "KontOs";
    public string MY_DOD_KontOs
    {
        get => _myDODKontOs;
        set
        {
            if (string.Equals(_myDODKontOs, value, StringComparison.Ordinal)) return;

            _myDODKontOs = value;
            OnPropertyChanged();
        }
    }

    string _myDODTel = "Tel";
    public string MY_DOD_Tel
    {
        get => _myDODTel;
        set
        {
            if (string.Equals(_myDODTel, value, StringComparison.Ordinal)) return;

            _myDODTel = value;
            OnPropertyChanged();
        }
    }

    string _myDODEmail = "Email";
    public string MY_DOD_Email
    {
        get => _myDODEmail;
        set
        {
            if (string.Equals(_myDODEmail, value, StringComparison.Ordinal)) return;

            _myDODEmail = value;
            OnPropertyChanged();
        }
    }

    string _myDODFax = "Fax";
    public string MY_DOD_Fax
    {
        get => _myDODFax;
        set
        {
            if (string.Equals(_myDODFax, value, StringComparison.Ordinal)) return;

            _myDODFax = value;
            OnPropertyChanged();
        }
    }

    #endregion

    #endregion

    #region GoToContacts2

    /// <summary>
    /// Flag handed to RunCommandAsync. It is compared as a bool, so setting true twice in a row
    /// raises a single notification.
    /// </summary>
    bool _goToIsRunning;
    public bool GoToIsRunning
    {
        get => _goToIsRunning;
        set
        {
            if (_goToIsRunning == value) return;

            _goToIsRunning = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Public and awaitable, so it can be called directly as well as through GoToContacts2Command.
    /// Its task completes when RunCommandAsync's task does.
    /// </summary>
    public async Task _GoToContacts2Command()
    {
        // The flag is passed as a lambda rather than as its current value, so RunCommandAsync can
        // read GoToIsRunning at the moment it runs rather than when the lambda was built.
        await RunCommandAsync(() => GoToIsRunning, async () =>
        {
            // The inner lambda is marked async but awaits nothing. The page switch to
            // APP_Contacts2 therefore happens synchronously within the runner's call, and the task
            // it returns is already complete.
            VM_APP.GoToPage(DataModels.ApplicationPage.APP_Contacts2);
        });
    }

    #endregion
}
