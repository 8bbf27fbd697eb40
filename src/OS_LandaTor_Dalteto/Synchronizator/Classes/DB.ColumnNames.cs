/*
 * Holds the shared static state of DB and its table and column name strings. A few public values
 * can be changed at run time: a connection switch, admin flags and ids, a company id and a
 * warehouse flag. The private fields are plain string constants with no logic. Several fields hold
 * the same string, so renaming a column means updating every field that carries it. Fields that
 * are not readonly can also be reassigned by any member of DB, and the new name is then used from
 * that point on.
 */
using System;

namespace OS_LandaTor_Dalteto.Synchronizator.Classes
{
    public static partial class DB
    {
        /// <summary>
        /// Defaults to false. As a static auto-property it is one value for the whole process until
        /// some caller reassigns it.
        /// </summary>
        public static bool DisableConnection { get; set; } = false;

        // If IDUSER is ADMIN, store global statement boolean to reduce multiple requests to origins DB.
        public static bool isAdmin = false;


        /// <summary>
        /// PUB and IND are fixed private codes, so only members of DB can reach them.
        /// </summary>
        private static readonly string PUB = "PUB";
        private static readonly string IND = "IND";
        /// <summary>
        /// One Random instance is created when DB is first initialised and shared by every static
        /// member. Successive draws continue one sequence instead of reseeding per call.
        /// </summary>
        private static readonly Random random = new Random();


        // static for bodovyKoeficient;
        private static string BodovyKoeficient = "1";

        // adminUser
        public static string extIdUserAdmin = "";
        /// <summary>
        /// Starts empty, like extIdUserAdmin. Both are public writable fields, so their value is
        /// whatever was last assigned.
        /// </summary>
        public static string idUserAdmin = "";

        // PARENT KATEGORY
        private static int parentCategory = 0;
        /// <summary>
        /// Public, writable company identifier with an initial value of 1.
        /// </summary>
        public static int idCompany = 1;

        // OMG Stats
        private static int nedodaneZboziDny = 15;

        /// <summary>
        /// Starts false and is public and writable, so any caller can change it.
        /// </summary>
        public static bool warehouseChosen = false;



        // Indexes and Columns for TABLE with User customers

        private static readonly string T_eis_user = "eis_user";
        /// <summary>
        /// eis_customerid is also the column name in the pricelist and salesinvoice lists below, so
        /// the same text serves several tables.
        /// </summary>
        private static readonly string dbcnUser_IdCust = "eis_customerid";
        private static readonly string dbcnUser_IdCont = "eis_contactid";
        /// <summary>
        /// Holds "extid", the same text as C_extid and C_eis_salesorder_EXTID. They are separate
        /// fields, so changing one leaves the others unchanged.
        /// </summary>
        private static readonly string dbcnUser_ExtIdUser = "extid";
        private static readonly string C_function = "function";
        private static readonly string dbcnUser_Login = "login";
        /// <summary>
        /// Same value as dbcnOdb_DelNazev. It differs only in case from C_Del_Name, which a
        /// case-sensitive name lookup treats as a different column.
        /// </summary>
        private static readonly string dbcnOdb_DceraNazev = "del_name";



        // EIS customer - Columns
        // Indexes and Columns for TABLE with Odberatele (customers)
        private static string C_company = "company";
        /// <summary>
        /// eis_customer is the table that the customer column names below belong to, per the
        /// comment above.
        /// </summary>
        private static readonly string T_eis_customer = "eis_customer";
        private static readonly string C_eis_companyid = "eis_companyid";
        /// <summary>
        /// "evidioid" is the id column name here and also for contact, vatcode, category,
        /// salesinvoice and sysfiles, as well as C_evidioid. A query over two of these tables must
        /// qualify it with the table name to stay unambiguous.
        /// </summary>
        private static readonly string dbcnOdb_IdCust = "evidioid";
        private static readonly string dbcnOdb_Nazev = "name";
        private static readonly string C_ico = "ico";
        private static readonly string C_dic = "dic";
        private static readonly string C_inv_street = "inv_street";
        private static readonly string C_inv_city = "inv_city";
        private static readonly string C_inv_zipcode = "inv_zipcode";
        private static readonly string C_inv_tel = "inv_phone1";
        private static readonly string C_inv_email = "inv_email";
        private static readonly string C_inc_www = "inv_www";
        /// <summary>
        /// These AS_ names do not match any other column string in this list.
        /// </summary>
        private static readonly string AS_Extit_Customer_Matka = "extidmatka";
        private static readonly string AS_ID_Customer_Matka = "ID_Customer_Matka";
        private static readonly string AS_MoneyUserID = "money_user_id";
        private static readonly string dbcnOdb_IdWarehouse = "eis_warehouseid";
        private static readonly string C_extid = "extid";
        private static readonly string dbcnOdb_ExtIdCustPar = "del_company";
        private static readonly string C_eis_customergroupid = "eis_customergroupid";
        /// <summary>
        /// Holds the single column name "settings".
        /// </summary>
        private static readonly string C_as_GroupBody__GroupP1__GroupP2 = "settings";
        private static readonly string C_as_TerminyDodani = "terminydodani";
        /// <summary>
        /// Not readonly, like C_company, so an assignment inside DB would change the column name
        /// used by every later query that reads this field.
        /// </summary>
        private static string dbcnOdb_DelNazev = "del_name";
        private static string dbcnOdb_DelUlice = "del_street";
        private static string dbcnOdb_DelMesto = "del_city";
        private static string dbcnOdb_DelPSC = "del_zipcode";
        private static string dbcnOdb_DelTel = "del_phone1";
        private static string dbcnOdb_DelFax = "del_fax";
        private static string dbcnOdb_DelEmail = "del_email";
        private static string dbcnOdb_DelWWW = "del_www";
        /// <summary>
        /// Holds the same "del_email" as dbcnOdb_DelEmail. The two fields must be kept in step if
        /// the column is renamed.
        /// </summary>
        private static string C_del_email = "del_email";
        private static string C_AS_IndividualMessage = "individualmessage";
        private static string dbcnOdb_DelCell = "del_cell";
        private static string dbcnOdb_DelDepartment = "del_department";

        // Indexes and Columns for TABLE with contact 
        private static string T_eis_contact = "eis_contact";
        /// <summary>
        /// "evidioid" again, this time for eis_contact.
        /// </summary>
        private static string dbcnKont_IdCont = "evidioid";
        private static string dbcnKont_Jmeno = "surname";

        // Indexes and Columns for TABLE eis_vatcode
        private static string T_eis_vatcode = "eis_vatcode";
        private static string dbcnProdDPH_IdDPH = "evidioid";
        private static string dbcnProdDPH_Procenta = "percent";

        // Indexes and Columns for TABLE pricelist
        private static string T_eis_pricelist = "eis_pricelist";
        private static string dbcnCenik_IdComp = "eis_companyid";
        private static string dbcnCenik_IdCust = "eis_customerid";
        private static string dbcnCenik_IdProd = "eis_productid";
        /// <summary>
        /// "pricemst" is also the value of dbcnObjProd_CelkCenaBezDPH for the order line table.
        /// </summary>
        private static string dbcnCenik_CenaBezDPH = "pricemst";


        // Indexes and Columns for TABLE with productstatus
        private static string T_eis_productstatus = "eis_productstatus";
        private static string dbcnProdStat_IdProd = "eis_productid";
        /// <summary>
        /// Holds "type", the same text as C_type.
        /// </summary>
        private static readonly string dbcnProdStat_Type = "type";


        // Indexes and Columns for TABLE with categories
        private static readonly string T_eis_category = "eis_category";
        private static string dbcnKat_Id = "evidioid";
        private static string dbcnKat_Name = "name";
        private static string dbcnKat_Nicename = "nicename";
        private static string dbcnKat_Url = "url";
        /// <summary>
        /// Column holding a category's parent. It is distinct from the static int parentCategory,
        /// which holds a value, not a name.
        /// </summary>
        private static string dbcnKat_ParId = "parentcategory";
        private static string dbcnKat_Description = "description";
        /// <summary>
        /// "order" is an SQL keyword, so it must be quoted when written into SQL text as a column
        /// name. dbcnObjProd_CisloRadku holds the same word.
        /// </summary>
        private static string dbcnKat_Poradi = "order";
        private static string dbcnKat_IdComp = "eis_companyid";
        private static string dbcnKat_IdWarehouse = "eis_warehouseid";

        // Indexes and Columns for TABLE with product to categories
        private static string T_eis_product_categories = "eis_product_categories";
        private static string dbcnRelProdKat_IdProd = "eis_productid";
        private static string dbcnRelProdKat_IdCat = "eis_categoryid";
        private static string dbcnRelProdKat_IdComp = "eis_companyid";

        // Indexes and Columns for TABLE with faktury_hlavicky
        private static string T_eis_salesinvoice = "eis_salesinvoice";
        private static string dbcnFaktury_IdFaktury = "evidioid";
        private static string dbcnFaktury_IdCust = "eis_customerid";
        private static string dbcnFaktury_Cislo = "vouchernr";
        private static string dbcnFaktury_Datum = "datecreated";
        private static string dbcnFaktury_HodnotaSDPH = "totalamountvatmst";
        private static string dbcnFaktury_Splatnost = "datedue";
        /// <summary>
        /// Holds "status", the same text as C_eis_salesorder_Status.
        /// </summary>
        private static string dbcnFaktury_Stav = "status";

        // Indexes and Columns for Keys and Id for Global Configuration
        private static string T_agb_osconfig = "agb_osconfig";


        // Indexes and Columns for TABLE Objednavky_hlavicky aka "eis_salesorderlocal"

        private static string T_eis_salesorderlocal = "eis_salesorderlocal";
        private static string C_eis_salesorder_EXTID = "extid";
        /// <summary>
        /// The same column name appears in the order line table as dbcnObjProd_IdObj.
        /// </summary>
        private static string C_eis_salesorder_ID = "eis_salesorderlocalid";
        private static string C_eis_salesorder_VoucherNr = "vouchernr";
        private static string C_eis_salesorder_DateCreated = "datecreated";
        private static string C_eis_salesorder_totalamountvatmst = "totalamountvatmst";
        private static string C_eis_salesorder_totalamountmst = "totalamountmst";
        private static string C_eis_salesorder_Status = "status";
        private static string C_eis_salesorder_Note = "note";
        private static string C_eis_salesorder_NoteInt = "noteint";
        /// <summary>
        /// Delivery and payment each have an id column here and a separate extid column below. The
        /// two pairs are distinct names.
        /// </summary>
        private static string C_eis_salesorder_ID_Delivery = "eis_termofdeliveryid";
        private static string C_eis_salesorder_ID_Payment = "eis_termofpaymentid";
        private static string C_eis_salesorder_EXTID_Payment = "termofpaymentextid";
        private static string C_eis_salesorder_EXTID_Delivery = "termofdeliveryextid";
        /// <summary>
        /// Warehouse has only an extid column in this header list.
        /// </summary>
        private static string C_eis_salesorder_EXTID_Warehouse = "warehouseextid";

        // Indexes and Columns for TABLE Objednavky_radky aka "eis_salesorderlinelocal"
        private static string T_eis_salesorderlinelocal = "eis_salesorderlinelocal";
        /// <summary>
        /// Columns of the order line table eis_salesorderlinelocal.
        /// </summary>
        private static string dbcnObjProd_IdLine = "eis_salesorderlinelocalid";
        private static string dbcnObjProd_ObjPocet = "quantity";
        private static string dbcnObjProd_IdComp = "eis_companyid";
        private static string dbcnObjProd_IdObj = "eis_salesorderlocalid";
        private static string dbcnObjProd_IdProd = "eis_productid";
        private static string dbcnObjProd_CelkCenaBezDPH = "pricemst";
        private static string dbcnObjProd_CelkCenaSDPH = "pricevatmst";
        /// <summary>
        /// Also the SQL keyword "order", so it needs quoting in SQL text.
        /// </summary>
        private static string dbcnObjProd_CisloRadku = "order";
        private static string dbcnObjProd_CelkBodu = "boducelkem";

        /// <summary>
        /// Each itcn value repeats its own field name. They are mixed-case and prefixed, so they
        /// never equal any lower-case database column name above.
        /// </summary>
        private static string itcnObjProd_IdProd = "itcnObjProd_IdProd";
        private static string itcnObjProd_Kod = "itcnObjProd_Kod";
        private static string itcnObjProd_Nazev = "itcnObjProd_Nazev";
        private static string itcnObjProd_KsVKartonu = "itcnObjProd_KsVKartonu";
        private static string itcnObjProd_MojeCenaBezDPH = "itcnObjProd_MojeCenaBezDPH";
        private static string itcnObjProd_BoduZaKs = "itcnObjProd_BoduZaKs";
        private static string itcnObjProd_ObjPocet = "itcnObjProd_ObjPocet";
        private static string itcnObjProd_CelkCenaBezDPH = "itcnObjProd_CelkCenaBezDPH";
        private static string itcnObjProd_CelkBodu = "itcnObjProd_CelkBodu";
        private static string itcnObjProd_DPC = "itcnObjProd_DPC";
        private static string itcnObjProd_TypOCenAkce = "itcnObjProd_TypOCenAkce";
        private static string itcnObjProd_TypOBodAkce = "itcnObjProd_TypOBodAkce";
        private static string itcnObjProd_TypODoprodej = "itcnObjProd_TypODoprodej";
        private static string itcnObjProd_TypONovinka = "itcnObjProd_TypONovinka";
        private static string itcnObjProd_TypODocNedost = "itcnObjProd_TypODocNedost";
        private static string itcnObjProd_TypPTV = "itcnObjProd_TypPTV";
        private static string itcnObjProd_TypPTisk = "itcnObjProd_TypPTisk";
        private static string itcnObjProd_TypTChem = "itcnObjProd_TypTChem";
        private static string itcnObjProd_TypTPriro = "itcnObjProd_TypTPriro";
        private static string itcnObjProd_TypTEkolo = "itcnObjProd_TypTEkolo";
        private static string itcnObjProd_TypPBezProdavace = "itcnObjProd_TypPBezProdavace";


        /// <summary>
        /// The itcv values are numeric strings and all distinct. Being strings, they compare as
        /// text, so "20" and "020" would not match.
        /// </summary>
        private static string itcvObjProd_TypOCenAkce = "20";
        private static string itcvObjProd_TypOBodAkce = "10";
        private static string itcvObjProd_TypODoprodej = "30";
        private static string itcvObjProd_TypONovinka = "50";
        private static string itcvObjProd_TypODocNedost = "40";
        private static string itcvObjProd_TypPBezProdavace = "130";
        private static string itcvObjProd_TypPTV = "120";
        private static string itcvObjProd_TypPTisk = "110";
        private static string itcvObjProd_TypTChem = "210";
        private static string itcvObjProd_TypTPriro = "220";
        private static string itcvObjProd_TypTEkolo = "230";
        /// <summary>
        /// Follows the itcn pattern of repeating its own field name, although it sits among the
        /// itcv values.
        /// </summary>
        private static string itcnObjProd_DPH = "itcnObjProd_DPH";

        /// <summary>
        /// The three itcnPodpora fields hold the same strings as itcnFaktury_IdFaktury,
        /// itcnFaktury_Cislo and itcnFaktury_Datum. Both sets therefore address identical column
        /// names.
        /// </summary>
        private static string itcnPodpora_IdPodpora = "itcnFaktury_IdFaktury";
        private static string itcnPodpora_Nazev = "itcnFaktury_Cislo";
        private static string itcnPodpora_Datum = "itcnFaktury_Datum";

        // T_sysfiles Columns
        private static string T_sysfiles = "sysfiles";
        /// <summary>
        /// Columns of sysfiles, which again uses "evidioid" as its id name.
        /// </summary>
        private static string dbcnFiles_IdFile = "evidioid";
        private static string dbcnFiles_ObjectName = "objectname";
        private static string dbcnFiles_ObjectId = "objectid";
        private static string dbcnFiles_Content = "content";
        /// <summary>
        /// Shares the itcv prefix with the numeric value strings above rather than the dbcn prefix
        /// of the sysfiles columns.
        /// </summary>
        private static string itcvFiles_ObjectName_Produkt = "eis_product";


        // Seznam faktur of customers
        private static string itcnFaktury_IdFaktury = "itcnFaktury_IdFaktury";
        /// <summary>
        /// Like every itcn field, each value equals its field name.
        /// </summary>
        private static string itcnFaktury_Cislo = "itcnFaktury_Cislo";
        private static string itcnFaktury_Datum = "itcnFaktury_Datum";
        private static string itcnFaktury_HodnotaSDPH = "itcnFaktury_HodnotaSDPH";
        private static string itcnFaktury_Splatnost = "itcnFaktury_Splatnost";
        private static string itcnFaktury_Stav = "itcnFaktury_Stav";



        // Datova mapa pro ovladani Tabu "Uzivatele" v  sekci "Objednavky"


        // SELECT
        private static string itcnUser_ExtIdUser = "itcnUser_ExtIdUser";
        /// <summary>
        /// Also repeats its own field name.
        /// </summary>
        private static string itcnOdb_Nazev = "itcnOdb_Nazev";
        private static string itcnKont_Jmeno = "itcnKont_Jmeno";
        private static string itcnOdb_DceraNazev = "itcnOdb_DceraNazev";



        // Additional Settings for Objednavky_hlavicky
        private static string AS_EXTID_Customer = "extid_customer";

        // DB.Execute COLUMNS UPDATE
        private static string C_eis_salesorderid = "eis_salesorderid";
        /// <summary>
        /// These names are grouped under the update comment above.
        /// </summary>
        private static string C_eis_salesorderlineid = "eis_salesorderlineid";
        private static string C_weight = "weight";
        private static string C_as_Dodano = "dodano";
        private static string C_text01 = "text01";
        private static string C_as_Data = "data";
        /// <summary>
        /// "data" and "data_id" are two separate names.
        /// </summary>
        private static string C_as_DATA_ID = "data_id";


        private static string C_as_QRCode_DATA = "qrcode";
        /// <summary>
        /// "cus_ico" and "cus_dic" differ only in case from C_Cus_ICO and C_Cus_DIC below.
        /// </summary>
        private static string C_as_QRCode_ico = "cus_ico";
        private static string C_as_QRCode_dic = "cus_dic";
        private static string C_as_QRCode_variabilnisymbol = "varsymb";


        private static string C_deliverystate = "deliverystate";
        private static string C_as_Dovykryvat = "dovykryvat";
        /// <summary>
        /// "Quantity" differs only in case from dbcnObjProd_ObjPocet's "quantity".
        /// </summary>
        private static string C_eis_salesorderlineQuantity = "Quantity";
        private static string C_eis_productid = "eis_productid";
        private static string C_ProductName = "ProductName";
        private static string C_ProductDescription = "ProductDescription";
        private static string C_evidioid = "evidioid";
        private static string C_workgroup = "workgroup";
        /// <summary>
        /// "nevykryvat" is a separate name from "dovykryvat" above.
        /// </summary>
        private static string C_as_NEVykryvat = "nevykryvat";

        /// <summary>
        /// These mixed-case names match the lower-case del_ fields only if the consumer compares
        /// names case-insensitively.
        /// </summary>
        private static string C_Del_Name = "Del_Name";
        private static string C_Cus_ICO = "Cus_ICO";
        private static string C_Cus_DIC = "Cus_DIC";
        private static string C_Del_Street = "Del_Street";
        /// <summary>
        /// Same value as C_eis_salesorder_ID_Delivery.
        /// </summary>
        private static string C_ID_TermOfDelivery = "eis_termofdeliveryid";
        private static string C_Del_ZipCode = "Del_ZipCode";
        private static string C_Del_City = "Del_City";
        /// <summary>
        /// "state" is a different column name from the "status" used by salesinvoice and
        /// salesorderlocal.
        /// </summary>
        private static string C_State = "state";
        private static string C_as_slaveStatus = "slaveStatus";
        private static string C_dateapproved = "dateapproved";
        private static string C_as_slavestatedate = "slavestatedate";
        private static string C_datepay = "datepay";
        private static string C_as_masterstatedate = "masterstatedate";
        /// <summary>
        /// Holds "type", the same text as dbcnProdStat_Type.
        /// </summary>
        private static string C_type = "type";

        private static string C_vouchernrext = "vouchernrext";
        private static string C_description = "description";
        /// <summary>
        /// Same value as C_eis_salesorderid.
        /// </summary>
        private static string C_as_eis_salesorderid = "eis_salesorderid";

    }
}
