/*
 * Reads and writes the local database for the synchronizer through the partial DB class: settings,
 * loyalty point sums, the activation key, the database status flag, products, invoices, users, VAT
 * codes, warehouses and stored files. Most methods pass a query as a sequence of string fragments
 * to dbGetDataTable or dbExecute, then either return the raw DataTable or convert its rows into
 * dictionaries or account objects. The single row with agb_osdatalocalid = 1 in agb_osdatalocal
 * holds the activation key, the status flag and the status date. setActKey and getActKeyx reset
 * that flag to 0 through setDBStatus, which creates the row when it is missing. The file lookups
 * search the shared in-memory sysFilesTable instead of querying the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EvraDor.L;
using EvraDor.E;
using EvraDor.Models;
using EvraDor.Synchronizator.Classes;
using MelriRex.HUB;
using rentanix;
using Microsoft.Data.Sqlite;
using static EvraDor.DI.DI;

namespace OS_LandaTor_Dalteto.Synchronizator.Classes

{
    public static partial class DB
    {

        /// <summary>
        /// Maps each product id to the category ids it belongs to, limited to the current
        /// idCompany. Because the query orders by category ascending, each product's list ends up
        /// in ascending order. For example, rows (5,7),(5,3) arrive as (5,3),(5,7) and give
        /// {5:[3,7]}.
        /// </summary>
        public static Dictionary<int, List<int>> get_eis_product_categories(SE.DBType dbType)
        {
            DataTable dt =
                    dbGetDataTable(dbType,
                        @"SELECT DISTINCT ",
                        dbcnRelProdKat_IdProd, ", ",
                        dbcnRelProdKat_IdCat,
                        " FROM ",
                        T_eis_product_categories,
                        " WHERE ",
                        dbcnRelProdKat_IdComp,
                        " = ", idCompany.ToString(),
                        " order by ",
                        dbcnRelProdKat_IdCat,
                        " ASC;");
            Dictionary<int, List<int>> prod_cat = new Dictionary<int, List<int>>();
            foreach (DataRow r in dt.Rows)
            {
                // Values are converted through their text form, so each id column must hold a
                // whole number or Convert.ToInt32 throws.
                int id_prod = Convert.ToInt32(r[dbcnRelProdKat_IdProd].ToString());
                int id_cat = Convert.ToInt32(r[dbcnRelProdKat_IdCat].ToString());
                if (!prod_cat.ContainsKey(id_prod))
                    prod_cat.Add(id_prod, new List<int>());
                // DISTINCT already removes duplicate pairs; this check also keeps a list free of
                // repeats if the query returns one anyway.
                if (!prod_cat[id_prod].Contains(id_cat))
                    prod_cat[id_prod].Add(id_cat);
            }
            return prod_cat;
        }


        /// <summary>
        /// Parses numbers written with either a decimal comma or a decimal point, using the
        /// invariant culture after the comma is turned into a point. For example, "12,5" becomes
        /// "12.5" and then 12.5. An empty string gives 0 instead of throwing.
        /// </summary>
        public static double stringToDouble(string str_in)
        {
            if (str_in == "") return 0;
            return Convert.ToDouble(convStrDC(str_in), System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Returns a copy of the input with every ',' replaced by '.', so "1,234,5" becomes
        /// "1.234.5", which the later parse rejects.
        /// </summary>
        static string convStrDC(string str_in)
        {
            string sx = "";
            for (int i1 = 0; i1 < str_in.Length; i1++)
            {
                if (str_in[i1] == ',')
                    sx = sx + ".";
                else
                    sx = sx + str_in[i1];
            }
            return sx;
        }
        /// <summary>
        /// Returns every row of the settings table with 21 colour columns (1–7, 1a–7a, 1b–7b)
        /// followed by five link columns. No filter is applied, so callers choose which row to
        /// read.
        /// </summary>
        public static DataTable getNastaveni(SE.DBType dbType)
        {
            return dbGetDataTable(dbType,
                @"SELECT ",
                edbi(LC.dbcnNastaveni_DarkyBarva1), ", ",
                edbi(LC.dbcnNastaveni_DarkyBarva2), ", ",
                edbi(LC.dbcnNastaveni_DarkyBarva3), ", ",
                edbi(LC.dbcnNastaveni_DarkyBarva4), ", ",
                edbi(LC.dbcnNastaveni_DarkyBarva5), ", ",
                edbi(LC.dbcnNastaveni_DarkyBarva6), ", ",
                edbi(LC.dbcnNastaveni_DarkyBarva7), ", ",
                edbi(LC.dbcnNastaveni_DarkyBarva1a), ", ",
                edbi(LC.dbcnNastaveni_DarkyBarva2a), ", ",
                edbi(LC.dbcnNastaveni_DarkyBarva3a), ", ",
                edbi(LC.dbcnNastaveni_DarkyBarva4a), ", ",
                edbi(LC.dbcnNastaveni_DarkyBarva5a), ", ",
                edbi(LC.dbcnNastaveni_DarkyBarva6a), ", ",
                edbi(LC.dbcnNastaveni_DarkyBarva7a), ", ",
                edbi(LC.dbcnNastaveni_DarkyBarva1b), ", ",
                edbi(LC.dbcnNastaveni_DarkyBarva2b), ", ",
                edbi(LC.dbcnNastaveni_DarkyBarva3b), ", ",
                edbi(LC.dbcnNastaveni_DarkyBarva4b), ", ",
                edbi(LC.dbcnNastaveni_DarkyBarva5b), ", ",
                edbi(LC.dbcnNastaveni_DarkyBarva6b), ", ",
                edbi(LC.dbcnNastaveni_DarkyBarva7b), ", ",
                edbi(LC.dbcnNastaveni_LinkBanner), ", ",
                edbi(LC.dbcnNastaveni_LinkTop), ", ",
                edbi(LC.dbcnNastaveni_LinkBottomLeft), ", ",
                edbi(LC.dbcnNastaveni_LinkBottomMiddle), ", ",
                edbi(LC.dbcnNastaveni_LinkBottomRight),
                " FROM ",
                edbi(T_agb_osconfig));
        }

        /// <summary>
        /// Sums the point movements with typbodu = 1 for the current end user,
        /// VM_APP.EXTID_eis_user.
        /// </summary>
        public static int getPriznaneBody(SE.DBType dbType)
        {
            DataTable dt = dbGetDataTable(dbType,
                @"SELECT SUM(pocetbodu) AS soucet FROM agb_vrnpohyb ",
                " WHERE zakaznikosobaid = ",
                edbs(VM_APP.EXTID_eis_user),
                " AND typbodu = 1");

            // SUM over no matching rows still returns one row holding NULL. DBNull.ToString()
            // gives "", which stringToDouble turns into 0. Math.Floor then drops any fraction, so
            // 12.7 becomes 12 and -3.5 becomes -4.
            if (dt.Rows.Count >= 1)
                return (int)Math.Floor(stringToDouble(dt.Rows[0]["soucet"].ToString()));
            return 0;
        }

        /// <summary>
        /// Same as getPriznaneBody, but for movements with typbodu = 0.
        /// </summary>
        public static int getNepriznaneBody(SE.DBType dbType)
        {
            DataTable dt = dbGetDataTable(dbType,
                @"SELECT SUM(pocetbodu) AS soucet FROM agb_vrnpohyb ",
                " WHERE zakaznikosobaid = ",
                edbs(VM_APP.EXTID_eis_user),
                " AND typbodu = 0");

            if (dt.Rows.Count >= 1)
                return (int)Math.Floor(stringToDouble(dt.Rows[0]["soucet"].ToString()));
            return 0;
        }


        /// <summary>
        /// Returns the activation key from the first row of agb_osdatalocal.
        /// </summary>
        public static string getActKeyx(SE.DBType dbType)
        {
            DataTable dt = dbGetDataTable(dbType, "SELECT actkey FROM agb_osdatalocal");
            if (dt.Rows.Count >= 1)
                return dt.Rows[0]["actkey"].ToString();
            // When there is no row, the status flag is set to 0 before returning "". setDBStatus
            // inserts row 1 in that case, so a later call finds a row with an empty key.
            SetDBCorupted(dbType);
            return "";
        }

        /// <summary>
        /// Returns the StringToMD5 hash of the activation key. An empty key returns "" rather than
        /// a hash of the empty string.
        /// </summary>
        public static string getActKeyHASH(SE.DBType dbType)
        {
            string actkey = getActKeyx(dbType);
            if (actkey.Length > 0)
                return rentanix.G.HG.StringToMD5(actkey);
            else return "";
        }

        /// <summary>
        /// nastaví, že DB obsahuje všechny potřebné tabulky
        /// </summary>
        public static void SetDBOk(SE.DBType dbType)
        {
            // Status 1 goes through setDBStatus, which also stamps dbdate with the current time.
            setDBStatus(dbType, 1);
        }
        /// <summary>
        /// potřebuje vygenerovat strukturu - vytvořit tabulky apod.
        /// </summary>
        public static void SetDBCorupted(SE.DBType dbType)
        {
            // Status 0 goes through setDBStatus, which stamps dbdate and creates row 1 if it is
            // missing.
            setDBStatus(dbType, 0);
        }

        public static void setActKey(SE.DBType dbType, string s)
        {
            // Running this first ensures row 1 exists, so the UPDATE below has a row to change
            // even in an empty table.
            SetDBCorupted(dbType); // nastavím, že je potřeba synchronizace dat
            // The UPDATE has no WHERE clause, so every row in agb_osdatalocal receives the new
            // key.
            dbExecute(dbType, "UPDATE agb_osdatalocal SET actkey = ", edbs(s));
        }

        /// <summary>
        /// True only when the row with agb_osdatalocalid = 1 exists; other rows are ignored.
        /// </summary>
        public static bool getStatusExists(SE.DBType dbType)
        {
            return dbGetDataTable
                (dbType, "select dbstatus from agb_osdatalocal where agb_osdatalocalid = 1;").Rows.Count > 0;
        }

        /// <summary>
        /// Writes the status flag into row 1: it updates the flag when the row exists and inserts
        /// it otherwise. Both paths set dbdate to SQLite's datetime('now'), which is UTC.
        /// </summary>
        public static void setDBStatus(SE.DBType dbType, int _newDBStatus)
        {
            string sSql = "";
            try
            {
                if (getStatusExists(dbType))
                {
                    dbExecute(dbType,
                        "UPDATE agb_osdatalocal set dbstatus= " + _newDBStatus.ToString() + ", dbdate=datetime('now') where agb_osdatalocalid = 1;");
                }
                else
                {
                    // monthstamp is written only when the row is first created; later status
                    // updates leave it unchanged.
                    Random rnd = new Random();
                    // Random.Next(8, 11) returns 8, 9 or 10 because the upper bound is exclusive,
                    // so the sum is 9 to 22 before wrapping.
                    int monthstamp = rnd.Next(8, 11) + DateTime.Now.Month;
                    // Wraps the sum back to a month number. For example, November (11) + 9 = 20,
                    // which becomes 8. Every result lies between 1 and 12.
                    if (monthstamp > 12) monthstamp = monthstamp - 12;
                    dbExecute(dbType,
                              "INSERT OR REPLACE INTO agb_osdatalocal (agb_osdatalocalid,dbstatus,dbdate,monthstamp) " +
                                  "VALUES(1," + _newDBStatus.ToString() + ",datetime('now')," +
                                  monthstamp.ToString() + ")");
                }
            }
            catch (Exception ex)
            {
                // Breaks into an attached debugger, then reports error code -51 with the exception
                // message. sSql is never assigned, so it adds only an empty string.
                System.Diagnostics.Debugger.Break();
                ErrorCodes.RaiseExeption(-51, "" + ex.Message + " " + sSql + "");
            }

        }
        /// <summary>
        /// Returns every product row with a fixed set of six columns, in no guaranteed order.
        /// </summary>
        public static DataTable getVyrobky(SE.DBType dbType)
        {
            return dbGetDataTable(dbType,
                @"SELECT ",
                               "pripravek,popis,baleni,typvyrobku,kody,OdberatelHBO",
                                        " FROM ",
                                        " agb_vyrobky; ");

        }

        /// <summary>
        /// Returns every sales invoice with its columns renamed to the item-name constants the
        /// callers read, newest first by invoice date.
        /// </summary>
        public static DataTable getFaktury(SE.DBType dbType)
        {
            return dbGetDataTable(dbType,
                @"SELECT ",
                edbi(T_eis_salesinvoice), ".", edbi(dbcnFaktury_IdFaktury), " AS ", edbs(itcnFaktury_IdFaktury), ", ",
                edbi(T_eis_salesinvoice), ".", edbi(dbcnFaktury_Cislo), " AS ", edbs(itcnFaktury_Cislo), ", ",
                edbi(T_eis_salesinvoice), ".", edbi(dbcnFaktury_Datum), " AS ", edbs(itcnFaktury_Datum), ", ",
                edbi(T_eis_salesinvoice), ".", edbi(dbcnFaktury_HodnotaSDPH), " AS ", edbs(itcnFaktury_HodnotaSDPH), ", ",
                edbi(T_eis_salesinvoice), ".", edbi(dbcnFaktury_Splatnost), " AS ", edbs(itcnFaktury_Splatnost), ", ",
                edbi(T_eis_salesinvoice), ".", edbi(dbcnFaktury_Stav), " AS ", edbs(itcnFaktury_Stav), ", ",
                edbi(T_eis_salesinvoice), ".cus_company AS ", edbs("cus_company"), ", ",
                edbi(T_eis_salesinvoice), ".noteint AS ", edbs(C_as_DATA_ID), ", ",
                edbi(T_eis_salesinvoice), ".description AS ", edbs(C_as_QRCode_DATA), ", ",
                edbi(T_eis_salesinvoice), ".varsymbol AS ", edbs(C_as_QRCode_variabilnisymbol), ", ",
                edbi(T_eis_salesinvoice), ".cus_ico AS ", edbs(C_as_QRCode_ico), ", ",
                edbi(T_eis_salesinvoice), ".cus_dic AS ", edbs(C_as_QRCode_dic), ", ",
                edbi(T_eis_salesinvoice), ".", edbi(dbcnFaktury_IdCust), " AS ", edbs("id_customer"),
                 " FROM ",
                T_eis_salesinvoice, " ORDER BY ", edbi(dbcnFaktury_Datum), " DESC ;");
        }
        /// <summary>
        /// Function code prefix that marks an administrator with full rights; isLimitedAdminUser
        /// compares against it.
        /// </summary>
        const string AdminUserFunctionOZ9 = "OZ9";
        /// <summary>
        /// Returns false (full rights) only when the first three characters are exactly "OZ9", so
        /// "OZ912" counts as full. Any other value counts as limited, including shorter strings
        /// such as "OZ", the empty string and the "NEEXISTUJICI" default.
        /// </summary>
        private static bool isLimitedAdminUser(string funkce)
        {
            // Strings shorter than three characters are compared whole, which avoids an
            // out-of-range Substring.
            string sFunctionFist3 = funkce.Length < 3 ? funkce : funkce.Substring(0, 3);
            if (sFunctionFist3 == AdminUserFunctionOZ9)
                return false;
            else
                return true;
        }
        /// <summary>
        /// Looks up the function code of the user whose C_eis_proudct_ExtId column equals
        /// extIdUser, reading only the first row. When no row matches, the placeholder
        /// "NEEXISTUJICI" is returned, and isLimitedAdminUser treats it as limited.
        /// </summary>
        private static string getAdminUserFunction(SE.DBType dbType, string extIdUser)
        {
            string funkce = "NEEXISTUJICI";
            // otestuju app uživatele
            DataTable dt = dbGetDataTable
                (dbType,
                 "SELECT ",
                 "function",
                 " FROM ",
                 T_eis_user,
                 " WHERE ",
                 C_eis_proudct_ExtId,
                 " = ",
                 edbs(extIdUser));

            if (dt.Rows.Count > 0)
            {

                // A NULL function turns into "" through DBNull.ToString(), which also yields
                // OZ_limited.
                funkce = dt.Rows[0]["function"].ToString();
            }
            return funkce;

        }

        /// <summary>
        /// Classifies the user as OZ_full or OZ_limited. It also hands back the raw function code
        /// through Funkce, which getNonAdminUsers needs to filter the limited case.
        /// </summary>
        public static OSAccountRightType getIsLimitedAdminUser(SE.DBType dbType, string extIdUser, out string Funkce)
        {
            Funkce = getAdminUserFunction(dbType, extIdUser);
            if (!isLimitedAdminUser(Funkce))
            {
                return OSAccountRightType.OZ_full;
            }
            else
            {
                // jedna se o admina který má omezená práva OZ1..OZ8
                return OSAccountRightType.OZ_limited;
            }
        }
        /// <summary>
        /// Loads the user with the given ext id, joined to its customer and contact, and builds the
        /// account from the first row with CreateOSAPP_Account. It returns null when the user is
        /// missing or has no matching customer or contact row, because both joins are inner joins.
        /// </summary>
        public static OSApp_Account LoadEndUser(SE.DBType dbType, OSApp_Account User, string sUserExtID)
        {
            DataTable dt = dbGetDataTable(dbType,
                "SELECT ",
                T_eis_user, ".", dbcnUser_ExtIdUser, " AS ", edbs(itcnUser_ExtIdUser), ", ",
                T_eis_user, ".", C_function, " AS ", edbs(AS_MoneyUserID), ", ",
                T_eis_customer, ".", dbcnOdb_Nazev, " AS ", edbs(itcnOdb_Nazev), ", ",
                T_eis_customer, ".", dbcnOdb_DceraNazev, " AS ", edbs(itcnOdb_DceraNazev), ", ",
                T_eis_contact, ".", dbcnKont_Jmeno, " AS ", edbs(itcnKont_Jmeno), ", ",
                T_eis_customer, ".", C_extid, " AS ", edbs(AS_EXTID_Customer), ", ",
                T_eis_customer, ".", dbcnOdb_IdWarehouse, " AS ", edbs(C_as_eis_warehouseid), ", ",
                T_eis_customer, ".", C_eis_customergroupid, " AS ", edbs(C_eis_customergroupid), ", ",
                T_eis_customer, ".", C_ico, " AS ", edbs(C_ico), ", ",
                T_eis_customer, ".", C_dic, " AS ", edbs(C_dic), ", ",
                T_eis_customer, ".", C_inv_street, " AS ", edbs(C_inv_street), ", ",
                T_eis_customer, ".", C_inv_city, " AS ", edbs(C_inv_city), ", ",
                T_eis_customer, ".", C_inv_zipcode, " AS ", edbs(C_inv_zipcode), ", ",
                T_eis_customer, ".", C_inv_tel, " AS ", edbs(C_inv_tel), ", ",
                T_eis_customer, ".", C_inv_email, " AS ", edbs(C_inv_email), ", ",
                T_eis_customer, ".", C_inc_www, " AS ", edbs(C_inc_www), ", ",
                T_eis_customer, ".", C_company, " AS ", edbs(AS_Extit_Customer_Matka), ", ",
                T_eis_customer, ".", C_eis_companyid, " AS ", edbs(AS_ID_Customer_Matka), ", ",
                T_eis_customer, ".", dbcnOdb_DelCell, " AS ", edbs(C_as_GroupBody__GroupP1__GroupP2), ", ",
                T_eis_customer, ".", dbcnOdb_DelWWW, " AS ", edbs(nodeliveryminimalprice), ", ",
                T_eis_customer, ".", C_del_email, " AS ", edbs(C_AS_IndividualMessage), ", ",
                T_eis_customer, ".", dbcnOdb_DelDepartment, " AS ", edbs(C_as_TerminyDodani),
                " FROM ",
                T_eis_user,
                " INNER JOIN ",
                T_eis_customer,
                " ON ",
                T_eis_user, ".", dbcnUser_IdCust, "=", T_eis_customer, ".", dbcnOdb_IdCust,
                " INNER JOIN ",
                T_eis_contact,
                " ON ",
                T_eis_user, ".", dbcnUser_IdCont, "=", T_eis_contact, ".", dbcnKont_IdCont,
                " WHERE ",
                T_eis_user, ".", C_extid, " = ", edbs(sUserExtID));
            if (dt.Rows.Count > 0)
                return CreateOSAPP_Account(dt.Rows[0]);
            else
                return null;
        }

        /// <summary>
        /// Lists user accounts, excluding the admin customer, with the same column aliases as
        /// LoadEndUser. Only OZ_full and OZ_limited are accepted. Full rights list every other
        /// customer's users, while limited rights list only customers linked to a dealer whose code
        /// equals Funkce.
        /// </summary>
        public static DataTable getNonAdminUsers(SE.DBType dbType, OSAccountRightType RightType, string Funkce)
        {

            // Any other right type throws before a query runs.
            if (RightType != OSAccountRightType.OZ_full && RightType != OSAccountRightType.OZ_limited)
                throw new Exception("metoda getNonAdminUsers očekává pouze práva Limited nebo Full");

            // tab is always assigned by one of the two branches below.
            DataTable tab = null;
            // The two aliases let agb_vrndealer join twice in one query: D1 on the customer's own
            // ext id and D2 on its company column. A match on either lets a subsidiary be found
            // through its parent's dealer record.
            const string myAlias1 = "D1";
            const string myAlias2 = "D2";

            // není to odberatel
            if (RightType == OSAccountRightType.OZ_limited)
            {

                tab = dbGetDataTable
                    (dbType,
                    "SELECT ",
                    T_eis_user, ".", dbcnUser_ExtIdUser, " AS ", edbs(itcnUser_ExtIdUser), ", ",
                    T_eis_user, ".", C_function, " AS ", edbs(AS_MoneyUserID), ", ",
                    T_eis_customer, ".", dbcnOdb_Nazev, " AS ", edbs(itcnOdb_Nazev), ", ",
                    T_eis_customer, ".", dbcnOdb_DceraNazev, " AS ", edbs(itcnOdb_DceraNazev), ", ",
                    T_eis_contact, ".", dbcnKont_Jmeno, " AS ", edbs(itcnKont_Jmeno), ", ",
                    T_eis_customer, ".", C_extid, " AS ", edbs(AS_EXTID_Customer), ", ",
                    T_eis_customer, ".", dbcnOdb_IdWarehouse, " AS ", edbs(C_as_eis_warehouseid), ", ",
                    T_eis_customer, ".", C_eis_customergroupid, " AS ", edbs(C_eis_customergroupid), ", ",
                    T_eis_customer, ".", C_ico, " AS ", edbs(C_ico), ", ",
                    T_eis_customer, ".", C_dic, " AS ", edbs(C_dic), ", ",
                    T_eis_customer, ".", C_inv_street, " AS ", edbs(C_inv_street), ", ",
                    T_eis_customer, ".", C_inv_city, " AS ", edbs(C_inv_city), ", ",
                    T_eis_customer, ".", C_inv_zipcode, " AS ", edbs(C_inv_zipcode), ", ",
                    T_eis_customer, ".", C_inv_tel, " AS ", edbs(C_inv_tel), ", ",
                    T_eis_customer, ".", C_inv_email, " AS ", edbs(C_inv_email), ", ",
                    T_eis_customer, ".", C_inc_www, " AS ", edbs(C_inc_www), ", ",
                    T_eis_customer, ".", C_company, " AS ", edbs(AS_Extit_Customer_Matka), ", ",
                    T_eis_customer, ".", C_eis_companyid, " AS ", edbs(AS_ID_Customer_Matka), ", ",
                    T_eis_customer, ".", dbcnOdb_DelCell, " AS ", edbs(C_as_GroupBody__GroupP1__GroupP2), ", ",
                    T_eis_customer, ".", dbcnOdb_DelWWW, " AS ", edbs(nodeliveryminimalprice), ", ",
                    T_eis_customer, ".", C_del_email, " AS ", edbs(C_AS_IndividualMessage), ", ",
                    T_eis_customer, ".", dbcnOdb_DelDepartment, " AS ", edbs(C_as_TerminyDodani),
                    " FROM ",
                    T_eis_user,
                    " INNER JOIN ",
                    T_eis_customer,
                    " ON ",
                    T_eis_user, ".", dbcnUser_IdCust, "=", T_eis_customer, ".", dbcnOdb_IdCust,
                    " INNER JOIN ",
                    T_eis_contact,
                    " ON ",
                    T_eis_user, ".", dbcnUser_IdCont, "=", T_eis_contact, ".", dbcnKont_IdCont,
                    " LEFT JOIN ",
                    "agb_vrndealer", " " + myAlias1,
                    " ON ",
                    T_eis_customer, ".", C_eis_proudct_ExtId, "=", myAlias1, ".", "customerextid",
                    " LEFT JOIN ",
                    "agb_vrndealer", " " + myAlias2,
                    " ON ",
                    T_eis_customer, ".", "company", "=", myAlias2, ".", "customerextid",
                    " WHERE ",
                    T_eis_customer,
                    ".",
                    C_extid,
                    " != ",
                    edbs(SG.OS_Konfigurace.CUSTOMER_ADMIN_EXTID),
                    " AND (" + myAlias1 + ".kod is not null or " + myAlias2 + ".kod is not null) AND ( ",
                    myAlias1 + ".kod = ", edbs(Funkce),
                    " OR ",
                    myAlias2 + ".kod = ", edbs(Funkce),
                    ")"

                 );
            }
            else
            {
                // je to admin
                tab = dbGetDataTable(dbType,
                    "SELECT ",
                    T_eis_user, ".", dbcnUser_ExtIdUser, " AS ", edbs(itcnUser_ExtIdUser), ", ",
                    T_eis_user, ".", C_function, " AS ", edbs(AS_MoneyUserID), ", ",
                    T_eis_customer, ".", dbcnOdb_Nazev, " AS ", edbs(itcnOdb_Nazev), ", ",
                    T_eis_customer, ".", dbcnOdb_DceraNazev, " AS ", edbs(itcnOdb_DceraNazev), ", ",
                    T_eis_contact, ".", dbcnKont_Jmeno, " AS ", edbs(itcnKont_Jmeno), ", ",
                    T_eis_customer, ".", C_extid, " AS ", edbs(AS_EXTID_Customer), ", ",
                    T_eis_customer, ".", dbcnOdb_IdWarehouse, " AS ", edbs(C_as_eis_warehouseid), ", ",
                    T_eis_customer, ".", C_eis_customergroupid, " AS ", edbs(C_eis_customergroupid), ", ",
                    T_eis_customer, ".", C_ico, " AS ", edbs(C_ico), ", ",
                    T_eis_customer, ".", C_dic, " AS ", edbs(C_dic), ", ",
                    T_eis_customer, ".", C_inv_street, " AS ", edbs(C_inv_street), ", ",
                    T_eis_customer, ".", C_inv_city, " AS ", edbs(C_inv_city), ", ",
                    T_eis_customer, ".", C_inv_zipcode, " AS ", edbs(C_inv_zipcode), ", ",
                    T_eis_customer, ".", C_inv_tel, " AS ", edbs(C_inv_tel), ", ",
                    T_eis_customer, ".", C_inv_email, " AS ", edbs(C_inv_email), ", ",
                    T_eis_customer, ".", C_inc_www, " AS ", edbs(C_inc_www), ", ",
                    T_eis_customer, ".", C_company, " AS ", edbs(AS_Extit_Customer_Matka), ", ",
                    T_eis_customer, ".", C_eis_companyid, " AS ", edbs(AS_ID_Customer_Matka), ", ",
                    T_eis_customer, ".", dbcnOdb_DelCell, " AS ", edbs(C_as_GroupBody__GroupP1__GroupP2), ", ",
                    T_eis_customer, ".", dbcnOdb_DelWWW, " AS ", edbs(nodeliveryminimalprice), ", ",
                    T_eis_customer, ".", C_del_email, " AS ", edbs(C_AS_IndividualMessage), ", ",
                    T_eis_customer, ".", dbcnOdb_DelDepartment, " AS ", edbs(C_as_TerminyDodani),
                    " FROM ",
                    T_eis_user,
                    " INNER JOIN ",
                    T_eis_customer,
                    " ON ",
                    T_eis_user, ".", dbcnUser_IdCust, "=", T_eis_customer, ".", dbcnOdb_IdCust,
                    " INNER JOIN ",
                    T_eis_contact,
                    " ON ",
                    T_eis_user, ".", dbcnUser_IdCont, "=", T_eis_contact, ".", dbcnKont_IdCont,
                    " WHERE ",
                    T_eis_customer, ".", C_extid, " != ", edbs(SG.OS_Konfigurace.CUSTOMER_ADMIN_EXTID)
                );

            }

            // The table is returned as is; callers turn its rows into accounts themselves.
            return tab;
        }

        /// <summary>
        /// Loads VAT codes keyed by their numeric id. The rate is stored as tenths of a percent,
        /// and the kind of rate is taken from the name column.
        /// </summary>
        public static Dictionary<int, myVatCode> GetVatCodes(SE.DBType dbType)
        {
            DataTable rTab = dbGetDataTable
                (dbType,
                 @"SELECT ",
                 edbi(dbcnProd_IdProd), " ,",
                 edbi("percent"), " ,",
                 edbi(dbcnProd_Nazev), " ,",
                 edbi(C_eis_proudct_ExtId),
                 " FROM ",
                 edbi("eis_vatcode"));

            Dictionary<int, myVatCode> dic = new Dictionary<int, myVatCode>();
            foreach (DataRow rx in rTab.Rows)
            {


                // Columns are read by position, in the SELECT order: id, percent, name, ext id.
                int id = System.Convert.ToInt32(rx[0]);


 
                // The percentage is scaled by 10 and truncated toward zero, so 21 becomes 210 and
                // 12.5 becomes 125. A rate with more than one decimal place loses the extra
                // digits, for example 12.55 becomes 125.
                int _DecDPH = (int)(Read_DECIMAL_from_STRING_SQLITE(rx[1]) * 10M);
                string sVatTypeCode = "";
                string EXTID = "";
                // DBNull.ToString() yields "", so a NULL ext id becomes an empty EXTID.
                if (!Object.Equals(rx[3].ToString(), null))
                {
                    EXTID = rx[3].ToString();
                }
                // A NULL name becomes "", which falls through to the default case and throws.
                if (!Object.Equals(rx[2].ToString(), null))
                {
                    sVatTypeCode = rx[2].ToString();
                }
                VatType TVAT = VatType.Base;

                // The name column must hold "0" for Low, "1" for Base or "2" for Zero. Any other
                // value aborts the whole load, and the exception message quotes the offending
                // text.
                switch (sVatTypeCode)
                {
                    case "0":
                        TVAT = VatType.Low; break;
                    case "1":
                        TVAT = VatType.Base; break;
                    case "2":
                        TVAT = VatType.Zero; break;
                    default:
                        throw new System.NotImplementedException("Neznamy typ DPH (T_eis_vatcode->name) ocekavano 0,1,2 skutecny obsah -" + sVatTypeCode + "-");
                }
                myVatCode myVatTypedesDPH = new myVatCode()
                {
                    EXTID = EXTID,
                    desetinyDPH = _DecDPH,
                    VatType = TVAT
                };
                // When an id repeats, the first row read is kept and later ones are skipped.
                if (!dic.ContainsKey(id))
                {
                    dic.Add(id, myVatTypedesDPH);
                }
            }

            return dic;
        }

 



        /// <summary>
        /// Loads warehouses keyed by numeric id. The columns are read by position: id, then the
        /// Nazev column into Kod, the Popis column into Name, and the ext id.
        /// </summary>
        public static Dictionary<int, myWarehouse> GetWarehouses(SE.DBType dbType)
        {
            DataTable rTab = dbGetDataTable
                (dbType,
                 @"SELECT ",
                 edbi(dbcnProd_IdProd), " ,",
                 edbi(dbcnProd_Nazev), " ,",
                 edbi(dbcnProd_Popis), " ,",
                 edbi(C_eis_proudct_ExtId),
                 " FROM ",
                 edbi(
                    "eis_warehouse"
                     ));

            Dictionary<int, myWarehouse> dic = new Dictionary<int, myWarehouse>();
            foreach (DataRow rx in rTab.Rows)
            {
 
                // The id column must hold a value Convert.ToInt32 accepts; a NULL id throws.
                int id = System.Convert.ToInt32(rx[0]);
                string sKod = "";
                string sName = "";
                string EXTID = "";
                // NULL text columns become "" through DBNull.ToString().
                if (!Object.Equals(rx[3].ToString(), null))
                {
                    EXTID = rx[3].ToString();
                }
                if (!Object.Equals(rx[2].ToString(), null))
                {
                    sName = rx[2].ToString();
                }
                if (!Object.Equals(rx[1].ToString(), null))
                {
                    sKod = rx[1].ToString();
                }
               
                // doplníme nacten data z db
                myWarehouse myWhs = new myWarehouse()
                {
                    EXTID = EXTID,
                    Kod = sKod,
                    Name = sName
                };
                // When an id repeats, the first warehouse read is kept.
                if (!dic.ContainsKey(id))
                {
                    dic.Add(id, myWhs);
                }
            }

            return dic;
        }


        /// <summary>
        /// Reads the stored file content for a product straight from sysfiles. A null id is treated
        /// as "", and single quotes are doubled so the id stays inside the SQL string literal.
        /// </summary>
        public static byte[] getProductImageByteArray(SE.DBType dbType, string selectedProdId)
        {
            return dbGetByteArray(dbType, "SELECT content FROM sysfiles WHERE objectname = 'eis_product' AND objectid = '" + (selectedProdId ?? "").Replace("'", "''") + "'");
        }

        /// <summary>
        /// Looks up a status icon by id in the cached file table, accepting any attribute.
        /// </summary>
        public static System.Drawing.Image getGuiIconImageFromDb(string iconId)
        {
            return getImageFromDb("agb_vrnproductstatusimage", iconId, "");
        }

        /// <summary>
        /// Finds an image in the shared sysFilesTable and decodes it. An empty criterion matches
        /// any value, and when several rows match, the last one wins because the loop never stops
        /// early. It returns null when nothing matches or when the content is not a byte array.
        /// </summary>
        public static System.Drawing.Image getImageFromDb(string objectname, string objectid, string objectattribute)
        {
            // odstraním z objectID úvodní nuly
            // ocekavam hodnotu 00420
            for (; objectid.StartsWith("0") && objectid.Length > 1; objectid = objectid.Substring(1)) ;

            // -1 means no match has been found yet.
            int i = -1;
            for (int z = 0; z < sysFilesTable.Rows.Count; z++)
            {
                if (objectname == "" || sysFilesTable.Rows[z]["objectname"].ToString() == objectname)
                {
                    if (objectid == "" || sysFilesTable.Rows[z]["objectid"].ToString() == objectid)
                    {
                        if (objectattribute == "" || sysFilesTable.Rows[z]["objectattribute"].ToString() == objectattribute)
                        {
                            i = z;
                        }
                    }
                }
            }
            // No matching row: the method returns null without touching the content column.
            if (i == -1)
                return null;

            // vetsinou v objectattribute bývá název (je k dispozici ve sloupci objectname)
            byte[] bPHOTO = sysFilesTable.Rows[i][dbcnFiles_Content] as byte[];
            // A NULL or non-binary content cell fails the 'as byte[]' cast and gives null instead
            // of throwing.
            if (bPHOTO == null)
                return null;
            // Image.FromStream throws when the bytes are not an image format GDI+ can decode.
            return System.Drawing.Image.FromStream(new System.IO.MemoryStream(bPHOTO), true);
        }
        /// <summary>
        /// Reports the file type of the last sysFilesTable row that matches. Empty criteria are
        /// wildcards. Unlike getImageFromDb, objectid is compared as given, so "00420" does not
        /// match a row stored as "420". Returns "not_found" when no row matches.
        /// </summary>
        public static string getFileType(string objectname, string objectid, string objectattribute)
        {
            int i = -1;
            for (int z = 0; z < sysFilesTable.Rows.Count; z++)
            {
                if (objectname == "" || sysFilesTable.Rows[z]["objectname"].ToString() == objectname)
                {
                    if (objectid == "" || sysFilesTable.Rows[z]["objectid"].ToString() == objectid)
                    {
                        if (objectattribute == "" || sysFilesTable.Rows[z]["objectattribute"].ToString() == objectattribute)
                        {
                            i = z;
                        }
                    }
                }
            }
            if (i == -1) return "not_found";

            return convFileNameToFileType(sysFilesTable.Rows[i]["filename"].ToString());
        }

        /// <summary>
        /// Returns the stored file name of the last matching sysFilesTable row, using the same
        /// wildcard rules as getFileType, or "not_found" when nothing matches.
        /// </summary>
        public static string getFileName(string objectname, string objectid, string objectattribute)
        {
            int i = -1;
            for (int z = 0; z < sysFilesTable.Rows.Count; z++)
            {
                if (objectname == "" || sysFilesTable.Rows[z]["objectname"].ToString() == objectname)
                {
                    if (objectid == "" || sysFilesTable.Rows[z]["objectid"].ToString() == objectid)
                    {
                        if (objectattribute == "" || sysFilesTable.Rows[z]["objectattribute"].ToString() == objectattribute)
                        {
                            i = z;
                        }
                    }
                }
            }
            if (i == -1) return "not_found";

            return sysFilesTable.Rows[i]["filename"].ToString();
        }
        /// <summary>
        /// Maps a file name to "jpeg", "pdf", "unknown" or, for "", "none", using the text after
        /// the last dot. The comparison is case-sensitive, so "scan.JPG" gives "unknown". A name
        /// without a dot is compared whole, so "readme" gives "unknown", while "a.tar.pdf" gives
        /// "pdf".
        /// </summary>
        public static string convFileNameToFileType(string fileName)
        {
            if (fileName == "") return "none";
            string[] v = fileName.Split('.');
            if (v.Length == 0) return "none";
            string s1 = v[v.Length - 1];

            if (s1 == "jpg" || s1 == "jpeg")
                return "jpeg";
            if (s1 == "pdf")
                return "pdf";

            return "unknown";


        }

    }
}
