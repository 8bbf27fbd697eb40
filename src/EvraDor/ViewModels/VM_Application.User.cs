using EvraDor.Models;
using EvraDor.Synchronizator.Classes;
using MelriRex.HUB;
using OS_LandaTor_Dalteto.Synchronizator.Classes;

namespace EvraDor.ViewModels
{
    /// <summary>
    /// Aktivace, přihlášený a vybraný uživatel, údaje zákazníka pro synchronizaci a sklady.
    /// </summary>
    public partial class VM_Application
    {
        bool _isActivated;
        /// <summary>Aplikace má v privátní DB platný aktivační klíč (nastavuje jen setUsers).</summary>
        public bool isActivated { get => _isActivated; private set { if (_isActivated == value) return; _isActivated = value; OnPropertyChanged(); } }

        bool _isLandatorUser;
        /// <summary>Aktivovaný uživatel patří distributorovi (zákazník CUSTOMER_ADMIN_EXTID) a vybírá si zákazníka.</summary>
        public bool isLandatorUser { get => _isLandatorUser; private set { if (_isLandatorUser == value) return; _isLandatorUser = value; OnPropertyChanged(); } }

        OSApp_Account _ActivatedUser;
        /// <summary>Uživatel z aktivačního klíče, načtený z lokální DB (null, dokud v ní není).</summary>
        public OSApp_Account ActivatedUser { get => _ActivatedUser; private set { if (object.Equals(_ActivatedUser, value)) return; _ActivatedUser = value; OnPropertyChanged(); } }

        OSApp_Account _SelectedUser;
        /// <summary>Zákazník vybraný uživatelem distributora na stránce SelectCustomer.</summary>
        public OSApp_Account SelectedUser { get => _SelectedUser; set { if (object.Equals(_SelectedUser, value)) return; _SelectedUser = value; OnPropertyChanged(); } }

        string _App_Error = "";
        /// <summary>Text poslední chyby aplikace (synchronizace).</summary>
        public string App_Error { get => _App_Error; set { if (_App_Error == value) return; _App_Error = value; OnPropertyChanged(); } }

        string _AdminOblast = "";
        /// <summary>Oblast (funkce OZ1..OZ8) uživatele distributora s omezenými právy; prázdná znamená všechny zákazníky.</summary>
        public string AdminOblast { get => _AdminOblast; set { if (_AdminOblast == value) return; _AdminOblast = value; OnPropertyChanged(); } }

        /// <summary>
        /// Přečte aktivační klíč z privátní DB, ověří jej a načte aktivovaného uživatele z DB;
        /// uživateli distributora doplní práva a oblast.
        /// </summary>
        /// <param name="isLandaTorUserInDB">aktivovaný uživatel je v lokální DB</param>
        public void setUsers(out bool isLandaTorUserInDB)
        {
            isActivated = SecurityNew.testActKeyFromHexString(DB.getActKeyx(SE.DBType.PRIVATE_DATA), out string sCustomerID, out string sUserID);
            isLandatorUser = isActivated && string.Equals(sCustomerID, SG.OS_Konfigurace.CUSTOMER_ADMIN_EXTID, StringComparison.OrdinalIgnoreCase);
            ActivatedUser = isActivated ? DB.LoadEndUser(SE.DBType.PRIVATE_DATA, ActivatedUser, sUserID) : null;
            isLandaTorUserInDB = ActivatedUser != null;

            if (isLandatorUser && ActivatedUser != null)
            {
                ActivatedUser.USER_Prava = DB.getIsLimitedAdminUser(SE.DBType.PRIVATE_DATA, sUserID, out string sFunkce);
                AdminOblast = ActivatedUser.USER_Prava == OSAccountRightType.OZ_limited ? sFunkce : "";
            }
        }

        /// <summary>Účet, pro který aplikace pracuje: u uživatele distributora vybraný zákazník, jinak aktivovaný uživatel.</summary>
        OSApp_Account AktualniUzivatel => isLandatorUser ? SelectedUser : ActivatedUser;

        /// <summary>Kód uživatele (Money) pro hub; prázdný, není-li uživatel.</summary>
        public string USERCODE => AktualniUzivatel?.MoneyUserID ?? "";

        public string EXTID_eis_customer => AktualniUzivatel?.EXTID_eis_customer;
        public string EXTID_eis_user => AktualniUzivatel?.EXTID_eis_user;
        public string EXTID_Customer_Matka => AktualniUzivatel?.EXTID_Customer_Matka;

        /// <summary>Zákazník je matka (centrála) – dodací adresy jsou jeho pobočky.</summary>
        public bool isCustomer_Matka => AktualniUzivatel != null && EXTID_eis_customer == EXTID_Customer_Matka;

        /// <summary>Firma (eis_companyid) matky zákazníka – podmínka ceníku.</summary>
        public int ID_eis_customergroup_matka => AktualniUzivatel?.ID_Customer_Matka ?? 0;
        public int ID_CustomerGroupBody => AktualniUzivatel?.ID_eis_customergroupBody ?? 0;
        public int ID_CustomerGroup => AktualniUzivatel?.ID_eis_customergroup ?? 0;
        public int ID_eis_customerP1Group => AktualniUzivatel?.ID_eis_customerP1Group ?? 0;
        public int ID_eis_customerP2Group => AktualniUzivatel?.ID_eis_customerP2Group ?? 0;

        Dictionary<int, myWarehouse> _Warehouses = new Dictionary<int, myWarehouse>();

        /// <summary>Načte sklady (eis_warehouse) z privátní DB.</summary>
        public void PRE_Init_APP_Warehouses()
        {
            _Warehouses = DB.GetWarehouses(SE.DBType.PRIVATE_DATA);
        }

        /// <summary>Sklad zákazníka.</summary>
        public int Warehouse_ID => AktualniUzivatel?.ID_eis_warehouse ?? 0;
        /// <summary>Kód skladu zákazníka (KES, RPS).</summary>
        public string Warehouse_Kod => getWarehouse_KOD(Warehouse_ID);

        public string getWarehouse_KOD(int ID_eis_warehouse) => _Warehouses.TryGetValue(ID_eis_warehouse, out myWarehouse w) ? w.Kod : "";
        public string getWarehouse_EXTID(int ID_eis_warehouse) => _Warehouses.TryGetValue(ID_eis_warehouse, out myWarehouse w) ? w.EXTID : "";
    }
}
