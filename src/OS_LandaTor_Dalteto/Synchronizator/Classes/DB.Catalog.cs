/*
 * Reads catalog data from SQLite connections: prices per product, status flags as bit arrays,
 * product tables with joins and optional filters, categories and delivery addresses. Each query is
 * built by joining string fragments with concatStr and runs through dbGetDataTable, which picks a
 * shared connection through a DBSelector overload. Identifiers, string literals and value lists
 * are quoted by edbi, edbs and edbList before they are spliced into SQL. Some connection choices
 * depend on the application's activation and user flags, which are read at call time, and the
 * table readers return an empty table while DisableConnection is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Text;
using Microsoft.Data.Sqlite;
using EvraDor;
using EvraDor.Models;
using EvraDor.Synchronizator.Classes;
using DI = EvraDor.DI;
using static EvraDor.Synchronizator.Classes.SE;
using static OS_LandaTor_Dalteto.Synchronizator.Classes.Nastaveni;

namespace OS_LandaTor_Dalteto.Synchronizator.Classes
{
    public static partial class DB
    {
        #region Ceny

        /// <summary>
        /// Builds one ProductPrices per product from every pricelist row, keyed by eis_productid.
        /// The warehouse id on each row decides which price field the row feeds, so a product with
        /// several rows collects its prices from all of them.
        /// </summary>
        public static Dictionary<int, ProductPrices> GetProductPrices(DBType dbType)
        {
            DataTable tblCeny = dbGetDataTable(dbType,
                "SELECT eis_productid, pricemst, eis_warehouseid", " FROM ", T_eis_pricelist, ";");
            var result = new Dictionary<int, ProductPrices>();
            foreach (DataRow row in tblCeny.Rows)
            {
                int productID = Convert.ToInt32(row["eis_productid"]);
                decimal pricemst = Read_DECIMAL_from_STRING_SQLITE(row["pricemst"]);
                // The warehouse id is read through the C_as_eis_warehouseid column name, so that
                // constant must name a column that this SELECT returns.
                int warehouseID = Convert.ToInt32(row[C_as_eis_warehouseid]);
                // The first row seen for a product creates its entry and later rows only update
                // it. A product whose rows all have unhandled warehouse ids still gets an entry
                // with default prices.
                if (!result.ContainsKey(productID))
                    result.Add(productID, new ProductPrices());
                switch (warehouseID)
                {
                    case 1: // cena nakup
                        // Keeps the lowest nonzero purchase price, and a stored zero counts as not
                        // yet set. Example: rows 120 then 95 give 95. Rows 95 then 120 keep 95,
                        // because 95 > 120 is false and 95 is not zero.
                        if (result[productID].MyPrice > pricemst || result[productID].MyPrice == 0)
                            result[productID].MyPrice = pricemst;
                        break;
                    // Warehouse ids 2 and 4 both write ActionPrice under the same lowest-price
                    // rule. Example: a 2-row of 80 and a 4-row of 70 leave ActionPrice at 70,
                    // whichever row comes first.
                    case 2: // akce nakup
                        if (result[productID].ActionPrice > pricemst || result[productID].ActionPrice == 0)
                            result[productID].ActionPrice = pricemst;
                        break;
                    case 3: // body
                        // Points work the other way round: the larger of the stored value and the
                        // row's value is kept. Example: 5 then 8 gives 8.
                        if (result[productID].PointsReward < pricemst)
                            result[productID].PointsReward = pricemst;
                        break;
                    case 4: // akce produkty
                        if (result[productID].ActionPrice > pricemst || result[productID].ActionPrice == 0)
                            result[productID].ActionPrice = pricemst;
                        break;
                    // P1 and P2 each follow the same lowest-nonzero rule on their own field,
                    // independent of each other.
                    case 61: // predzasobeni cena P1
                        if (result[productID].PredzasobeniPriceP1 > pricemst ||
                            result[productID].PredzasobeniPriceP1 == 0)
                            result[productID].PredzasobeniPriceP1 = pricemst;
                        break;
                    case 62: // predzasobeni cena P2
                        if (result[productID].PredzasobeniPriceP2 > pricemst ||
                            result[productID].PredzasobeniPriceP2 == 0)
                            result[productID].PredzasobeniPriceP2 = pricemst;
                        break;
                    default:
                        break;
                }
            }
            return result;
        }

        #endregion

        #region FlagsSort

        /// <summary>
        /// Turns status rows into one BitArray per product. Each known type code maps to a bit
        /// position from ProductsFlagsSort, and that bit is set to true.
        /// </summary>
        public static Dictionary<int, BitArray> GetProductStatuses(DBType dbType)
        {
            DataTable tblStatuses = dbGetDataTable(dbType, "SELECT eis_productid, type", " FROM ", T_eis_productstatus,
                ";");
            var result = new Dictionary<int, BitArray>();
            foreach (DataRow row in tblStatuses.Rows)
            {
                // Both values go through ToString before conversion, so a DBNull becomes an empty
                // string, which Convert.ToInt32 rejects with a FormatException.
                int productID = Convert.ToInt32(row["eis_productid"].ToString());
                int type = Convert.ToInt32(row[dbcnProdStat_Type].ToString());
                int position = 0;
                switch (type)
                {
                    case 20: // akcni cena
                        position = (int)ProductsFlagsSort.aktCena;
                        break;
                    case 10: // akcni bodova cena
                        position = (int)ProductsFlagsSort.aktBody;
                        break;
                    case 30: // Do prodeje
                        position = (int)ProductsFlagsSort.doProdeje;
                        break;
                    case 40: // Novinka
                        position = (int)ProductsFlagsSort.novinky;
                        break;
                    case 50:
                        position = (int)ProductsFlagsSort.docasneNedostupne;
                        break;
                    case 60:
                        position = (int)ProductsFlagsSort.Akce;
                        break;
                    case 110:
                        position = (int)ProductsFlagsSort.PTV;
                        break;
                    case 120:
                        position = (int)ProductsFlagsSort.PTisk;
                        break;
                    case 130:
                        position = (int)ProductsFlagsSort.TChem;
                        break;
                    case 210:
                        position = (int)ProductsFlagsSort.TPriro;
                        break;
                    case 220:
                        position = (int)ProductsFlagsSort.TEkolo;
                        break;
                    case 230:
                        position = (int)ProductsFlagsSort.PBezProdavace;
                        break;
                    // Unknown type codes skip the row through continue before any entry is
                    // created, so a product whose only statuses are unknown does not appear in the
                    // result at all.
                    default:
                        continue;
                }
                // The bit array is created on first use with G.C.FilterBitArraySize bits. Every
                // mapped position must be below that size, or Set throws
                // ArgumentOutOfRangeException.
                if (!result.ContainsKey(productID))
                    result.Add(productID, new BitArray(G.C.FilterBitArraySize));
                // Several statuses on one product add up as separate true bits, and a duplicate
                // status row just sets the same bit again.
                result[productID].Set(position, true);
            }
            return result;
        }

        #endregion

        #region database query methods

        /// <summary>
        /// Appends the fragments in order. StringBuilder.Append(null) adds nothing, so a null
        /// fragment simply disappears; edbs relies on this for a null literal.
        /// </summary>
        private static string concatStr
            (params string[] strings)
        {
            var builder = new StringBuilder();
            for (int i = 0; i < strings.Length; i++)
            {
                builder.Append(strings[i]);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Runs a statement that returns no rows on the connection chosen by DBSelector. Only the
        /// command is disposed here, so the shared connection stays open and owned by its static
        /// field.
        /// </summary>
        private static void dbExecuteStr(DBType dbType, string sqlText)
        {
            SqliteConnection cnn = DBSelector(dbType);
            using var cmd = new SqliteCommand(sqlText, cnn);
            cmd.ExecuteNonQuery();
        }

        private static void dbExecute
            (DBType dbType, params string[] strings)
        {
            dbExecuteStr(dbType, concatStr(strings));
        }

        /// <summary>
        /// Chooses the DATA or the SYNC target of the table info according to the validator mode,
        /// then resolves it through the target overloads. Any other mode throws.
        /// </summary>
        public static SqliteConnection DBSelector(ValidatorMode _mode, PogTableInfo pti)
        {
            switch (_mode)
            {
                case ValidatorMode.DATA:
                    return DBSelector(pti.DATA_Target);
                case ValidatorMode.SYNC:
                    return DBSelector(pti.SYNC_Target);
                default:
                    throw new Exception("Neznámý mód validace");
            }
        }

        /// <summary>
        /// Maps a DBType to one of the shared connection fields and returns that same instance on
        /// every call. There is no per-call connection.
        /// </summary>
        public static SqliteConnection DBSelector(DBType dbType)
        {
            switch (dbType)
            {
                case DBType.MEMORY:
                    return dbMEMORY;

                case DBType.SYNC:
                    return dbConSync_PUBLIC;

                case DBType.PUBLIC_DATA:
                    return dbConPublic;

                case DBType.PRIVATE_DATA:
                    return dbConPrivate;

                default:
                    throw new Exception("Unknow database ");
            }
        }

        /// <summary>
        /// Unlike DBType.MEMORY, the MEMORY sync target throws NotSupportedException.
        /// </summary>
        public static SqliteConnection DBSelector(SYNC_DBTarget SyncDBTarget)
        {
            switch (SyncDBTarget)
            {
                case SYNC_DBTarget.MEMORY:
                    throw new System.NotSupportedException();

                case SYNC_DBTarget.PUBLIC:
                    return dbConSync_PUBLIC;

                case SYNC_DBTarget.ADMIN_INDIVIDUAL__CLIENT_PUBLIC:
                    // The first else pairs with the inner if and the second with the outer one. An
                    // activated Landator user gets the individual sync database, any other
                    // activated user gets the public one, and a non-activated application throws.
                    if (DI.DI.VM_APP.isActivated)
                        if (DI.DI.VM_APP.isLandatorUser)
                            return dbConSyncINDIVIDUAL;
                        else return dbConSync_PUBLIC;
                    else throw new System.Exception("Aplikace není aktivována!!");

                default:
                    throw new Exception("Neznamy typ SYNCTarget");
            }
        }

        public static SqliteConnection DBSelector(DATA_DBTarget DATADBTarget)
        {
            switch (DATADBTarget)
            {
                case DATA_DBTarget.MEMORY:
                    throw new System.NotSupportedException();

                case DATA_DBTarget.PUBLIC:
                    return dbConPublic;

                case DATA_DBTarget.PRIVATE_ACTIVATED:
                    return dbConPrivate;

                case DATA_DBTarget.ADMIN_INDIVIDUAL__CLIENT_PRIVATE:
                    // Same branching as the sync selector: activated Landator users get the
                    // individual data database, other activated users get the private one, and a
                    // non-activated application throws.
                    if (DI.DI.VM_APP.isActivated)
                        if (DI.DI.VM_APP.isLandatorUser)
                            return dbConData_INDIVIDUAL;
                        else return dbConPrivate;
                    else throw new System.Exception("Aplikace není aktivována!!");

                default:
                    throw new Exception("Neznamy typ DATATarget");
            }
        }

        private static DataTable dbGetDataTableStr(DBType dbType, string CommandText)
        {
            // While DisableConnection is set, every table read returns an empty DataTable without
            // touching any connection. Loops then see no rows, but code that indexes Rows[0] will
            // fail. The byte-array and execute helpers do not check this flag.
            if (DisableConnection)
            {
                return new DataTable();
            }
            else
                return dbGetDataTableStr(DBSelector(dbType), CommandText);
        }

        private static DataTable dbGetDataTableStr(SqliteConnection _sqlCon, string CommandText)
        {
            // The command is built on the given connection and handed to GetTable, which produces
            // the filled DataTable.
            SqliteCommand _command = _sqlCon.CreateCommand();
            _command.CommandText = CommandText;
            return GetTable(_command);
        }


        private static DataTable dbGetDataTable(DBType dbType, params string[] strings)
        {
            return dbGetDataTableStr(dbType, concatStr(strings));
        }

        private static DataTable dbGetDataTable(SqliteConnection cn, params string[] strings)
        {
            return dbGetDataTableStr(cn, concatStr(strings));
        }

        private static Byte[] dbGetByteArrayStr(DBType dbType, string CommandText)
        {
            // ExecuteScalar yields the first column of the first row. With no rows the cast gives
            // null, while a NULL column value arrives as DBNull, and casting that to byte[] throws
            // InvalidCastException.
            using var cmd = new SqliteCommand(CommandText, DBSelector(dbType));
            return (byte[])cmd.ExecuteScalar();
        }

        private static Byte[] dbGetByteArray(DBType dbType, params string[] strings)
        {
            return dbGetByteArrayStr(dbType, concatStr(strings));
        }

        // vrátí string s quotes pro identifikátory
        public static string edbi(string identifier)
        {
            // Wraps the name in double quotes without doubling any quote inside it, so identifiers
            // passed here must not contain a double quote.
            return concatStr("\"", identifier, "\"");
        }

        // vrátí string s quotes pro string literály
        public static string edbs(string stringLiteral)
        {
            // Doubles each single quote and wraps the result. Example: O'Neil becomes 'O''Neil'. A
            // null input yields '' because the null fragment is skipped by concatStr.
            return concatStr("'", stringLiteral?.Replace("'", "''"), "'");
        }

        // vrátí seznam hodnot oddělených čárkou jako literály pro IN (...)
        private static string edbList(string list)
        {
            // Splits on commas, trims each part and drops empty ones. Example: "1, 'a''b', x, ,02"
            // becomes "1, 'a''b', 'x', 2". A comma inside a quoted value is still treated as a
            // separator, and a null or empty list returns an empty string.
            var items = new List<string>();
            foreach (string part in (list ?? "").Split(','))
            {
                string item = part.Trim();
                if (item.Length == 0)
                    continue;
                // Integers are reprinted in the invariant culture, so a leading sign is accepted
                // and leading zeros vanish: "+05" becomes 5. The number then goes into the SQL
                // unquoted.
                if (long.TryParse(item, NumberStyles.Integer, CultureInfo.InvariantCulture, out long number))
                {
                    items.Add(number.ToString(CultureInfo.InvariantCulture));
                    continue;
                }
                // A part that already arrives in single quotes is unwrapped and unescaped first,
                // so edbs quotes it exactly once instead of nesting the quotes.
                if (item.Length >= 2 && item[0] == '\'' && item[item.Length - 1] == '\'')
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                items.Add(edbs(item));
            }
            return string.Join(", ", items);
        }

        #endregion

        /// <summary>
        /// Returns the fixed set of columns from every row of agb_hlavni, with no filter or
        /// ordering.
        /// </summary>
        public static DataTable GetHlavni(DBType dbType)
        {
            return dbGetDataTable(dbType,
                "SELECT ", "plodina,indikace,pripravek,typaplikace,mesicaplikace,davkovani,poznamka",
                " FROM ", " agb_hlavni ;");
        }

        public static DataTable GetProducts(DBType dbType)
        {
            // Each product column is returned under an alias, and callers read the alias, not the
            // source column name. Several aliases differ from the column they carry, for example
            // excerpt is read as C_as_ean, so any change must keep both sides of each AS in step.
            string query = concatStr
                ("SELECT ",
                 edbi(T_eis_product), ".", edbi(dbcnProd_IdProd), " AS '", itcnObjProd_IdProd, "', ",
                 edbi(T_eis_product), ".", edbi(dbcnProd_Kod), " AS '", itcnObjProd_Kod, "', ",
                 edbi(T_eis_product), ".", edbi(dbcnProd_Nazev), " AS '", itcnObjProd_Nazev, "', ",
                 edbi(T_eis_product), ".", edbi(dbcnProd_KsVKartonu), " AS '", itcnObjProd_KsVKartonu, "', ",
                 edbi(T_eis_product), ".", edbi(dbcnProd_DPC), " AS '", itcnObjProd_DPC, "', ",
                 edbi(T_eis_product), ".", edbi(dbcnProd_Popis), ",",
                 edbi(dbcnProd_IdDPH), ",",
                 edbi(C_eis_proudct_ExtId), ",",
                 edbi(T_eis_product), ".", edbi(C_eis_prouduct_excerpt), " AS '", C_as_ean, "', ",
                 edbi(T_eis_product), ".", edbi(C_int01), " AS '", C_as_LandatorWebID, "', ",
                 edbi(T_eis_product), ".", edbi(C_eis_prouduct_nicename), " AS '", C_as_KMENOVA_KARTA_AND_PRIPRAVEK,
                 "', ",
                 edbi(T_eis_product), ".", edbi(C_eis_prouduct_pricelistextid), " AS '",
                 C_as_prepoctenebaleni, "', ",
                 edbi(T_eis_product), ".", edbi(C_eis_prouduct_shortdescription), " AS '",
                 C_as_expirace_nadmer_predzasobeni, "', ",
                 edbi(T_eis_product), ".", edbi(C_eis_prouduct_warranty),
                 " AS '", C_as_Pouziti, "', ",
                 edbi(T_eis_product), ".", edbi(C_eis_product_recommend),
                 " AS '", C_as_Vyprodej, "', ",
                 edbi(T_eis_product), ".", edbi(C_eis_productgroupid), " AS '", C_as_eis_warehouseid,
                 "', ",
                 edbi(T_eis_product), ".", edbi(C_eis_product_type), " AS '", C_eis_product_type, "', ",
                 edbi(T_eis_product), ".", edbi(C_eis_product_variants), " AS '", C_as_image, "'",
                 " FROM ", T_eis_product);

            // Only products of the current idCompany are returned.
            query = concatStr(query, " WHERE ", T_eis_product, ".", dbcnProd_IdComp, " = ", idCompany.ToString());

            return dbGetDataTable(dbType, query);
        }

        /// <summary>
        /// Builds the product grid: every product of the company with its lines on the current
        /// order idAktualObj, VAT percent, eleven status columns, the pricelist price for the
        /// mother customer and points per piece. Flags then append AND conditions, and the result
        /// is sorted.
        /// </summary>
        public static DataTable getProducts(DBType dbType, string searchString, bool filtrovatKategorie,
            string seznamKategorii, bool filterAkce, bool filterNovinky, bool filterAktObj, bool filtrovatProdukty,
            string seznamProduktu)
        {
            // The points subquery falls back to 0 through IFNULL when the mother customer has no
            // points entry for the product. The coefficient string from getKoeficient is then
            // spliced in as a numeric multiplier.
            string query = concatStr
                ("SELECT ", edbi(T_eis_product), ".", edbi(dbcnProd_IdProd), " AS '", itcnObjProd_IdProd, "', ",
                 edbi(T_eis_product), ".", edbi(dbcnProd_Kod), " AS '", itcnObjProd_Kod, "', ",
                 edbi(T_eis_product), ".", edbi(dbcnProd_Nazev), " AS '", itcnObjProd_Nazev, "', ",
                 edbi(T_eis_product), ".", edbi(dbcnProd_KsVKartonu), " AS '", itcnObjProd_KsVKartonu, "', ",
                 edbi(T_eis_pricelist), ".", edbi(dbcnCenik_CenaBezDPH), " AS '", itcnObjProd_MojeCenaBezDPH, "', ",
                 "  IFNULL((select bc.pocetbodu "
                 + "  from agb_vrnbodovycenik bc where bc.productextid=",
                 T_eis_product, ".extid",
                 "  and bc.mothercustomerextid = '", extIdCustomerMatka?.Replace("'", "''"), "' ),0)* ", getKoeficient(dbType),
                 " AS '",
                 itcnObjProd_BoduZaKs, "', ",
                 edbi(T_eis_salesorderlinelocal), ".", edbi(dbcnObjProd_ObjPocet), " AS '", itcnObjProd_ObjPocet,
                 "', ",
                 edbi(T_eis_salesorderlinelocal), ".", edbi(dbcnObjProd_CelkCenaBezDPH), " AS '",
                 itcnObjProd_CelkCenaBezDPH, "', ",
                 edbi(T_eis_salesorderlinelocal), ".", edbi(dbcnObjProd_CelkBodu), " AS '", itcnObjProd_CelkBodu,
                 "', ",
                 edbi(T_eis_product), ".", edbi(dbcnProd_DPC), " AS '", itcnObjProd_DPC, "', ",
                 edbi(T_eis_vatcode), ".", edbi(dbcnProdDPH_Procenta), " AS '", itcnObjProd_DPH, "', ",
                 "PS1", ".", edbi(dbcnProdStat_Type), " AS '", itcnObjProd_TypOCenAkce, "', ",
                 "PS2", ".", edbi(dbcnProdStat_Type), " AS '", itcnObjProd_TypOBodAkce, "', ",
                 "PS3", ".", edbi(dbcnProdStat_Type), " AS '", itcnObjProd_TypODoprodej, "', ",
                 "PS4", ".", edbi(dbcnProdStat_Type), " AS '", itcnObjProd_TypONovinka, "', ",
                 "PS5", ".", edbi(dbcnProdStat_Type), " AS '", itcnObjProd_TypODocNedost, "', ",
                 "PS6", ".", edbi(dbcnProdStat_Type), " AS '", itcnObjProd_TypPTV, "', ",
                 "PS7", ".", edbi(dbcnProdStat_Type), " AS '", itcnObjProd_TypPTisk, "',",
                 "PS8", ".", edbi(dbcnProdStat_Type), " AS '", itcnObjProd_TypTChem, "',",
                 "PS9", ".", edbi(dbcnProdStat_Type), " AS '", itcnObjProd_TypTPriro, "',",
                 "PS10", ".", edbi(dbcnProdStat_Type), " AS '", itcnObjProd_TypTEkolo, "',",
                 "PS11", ".", edbi(dbcnProdStat_Type), " AS '", itcnObjProd_TypPBezProdavace, "'",
                 " FROM ", T_eis_product,
                 " LEFT OUTER JOIN ", T_eis_salesorderlinelocal, " ON ", T_eis_product, ".", dbcnProd_IdProd,
                 " = ", T_eis_salesorderlinelocal, ".", dbcnObjProd_IdProd, " AND ",
                 T_eis_salesorderlinelocal + "." + dbcnObjProd_IdObj + " = " +
                 idAktualObj.ToString(),
                 " INNER JOIN ", T_eis_vatcode, " ON ", T_eis_product, ".", dbcnProd_IdDPH, " = ", T_eis_vatcode,
                 ".", dbcnProdDPH_IdDPH,
                 " LEFT OUTER JOIN ", T_eis_productstatus, " PS1", " ON ", "(PS1.", dbcnProdStat_Type, " = ",
                 itcvObjProd_TypOCenAkce, " AND PS1.", dbcnProdStat_IdProd, " = ", T_eis_product, ".",
                 dbcnProd_IdProd, ")",
                 " LEFT OUTER JOIN ", T_eis_productstatus, " PS2", " ON ", "(PS2.", dbcnProdStat_Type, " = ",
                 itcvObjProd_TypOBodAkce, " AND PS2.", dbcnProdStat_IdProd, " = ", T_eis_product, ".",
                 dbcnProd_IdProd, ")",
                 " LEFT OUTER JOIN ", T_eis_productstatus, " PS3", " ON ", "(PS3.", dbcnProdStat_Type, " = ",
                 itcvObjProd_TypODoprodej, " AND PS3.", dbcnProdStat_IdProd, " = ", T_eis_product, ".",
                 dbcnProd_IdProd, ")",
                 " LEFT OUTER JOIN ", T_eis_productstatus, " PS4", " ON ", "(PS4.", dbcnProdStat_Type, " = ",
                 itcvObjProd_TypONovinka, " AND PS4.", dbcnProdStat_IdProd, " = ", T_eis_product, ".",
                 dbcnProd_IdProd, ")",
                 " LEFT OUTER JOIN ", T_eis_productstatus, " PS5", " ON ", "(PS5.", dbcnProdStat_Type, " = ",
                 itcvObjProd_TypODocNedost, " AND PS5.", dbcnProdStat_IdProd, " = ", T_eis_product, ".",
                 dbcnProd_IdProd, ")",
                 " LEFT OUTER JOIN ", T_eis_productstatus, " PS6", " ON ", "(PS6.", dbcnProdStat_Type, " = ",
                 itcvObjProd_TypPTV, " AND PS6.", dbcnProdStat_IdProd, " = ", T_eis_product, ".", dbcnProd_IdProd,
                 ")",
                 " LEFT OUTER JOIN ", T_eis_productstatus, " PS7", " ON ", "(PS7.", dbcnProdStat_Type, " = ",
                 itcvObjProd_TypPTisk, " AND PS7.", dbcnProdStat_IdProd, " = ", T_eis_product, ".", dbcnProd_IdProd,
                 ")",
                 " LEFT OUTER JOIN ", T_eis_productstatus, " PS8", " ON ", "(PS8.", dbcnProdStat_Type, " = ",
                 itcvObjProd_TypTChem, " AND PS8.", dbcnProdStat_IdProd, " = ", T_eis_product, ".",
                 dbcnProd_IdProd, ")",
                 " LEFT OUTER JOIN ", T_eis_productstatus, " PS9", " ON ", "(PS9.", dbcnProdStat_Type, " = ",
                 itcvObjProd_TypTPriro, " AND PS9.", dbcnProdStat_IdProd, " = ", T_eis_product, ".",
                 dbcnProd_IdProd, ")",
                 " LEFT OUTER JOIN ", T_eis_productstatus, " PS10", " ON ", "(PS10.", dbcnProdStat_Type, " = ",
                 itcvObjProd_TypTEkolo, " AND PS10.", dbcnProdStat_IdProd, " = ", T_eis_product, ".",
                 dbcnProd_IdProd, ")",
                 " LEFT OUTER JOIN ", T_eis_productstatus, " PS11", " ON ", "(PS11.", dbcnProdStat_Type, " = ",
                 itcvObjProd_TypPBezProdavace, " AND PS11.", dbcnProdStat_IdProd, " = ", T_eis_product, ".",
                 dbcnProd_IdProd,
                 ")" +
                 " LEFT OUTER JOIN ", T_eis_pricelist, " ON ", T_eis_pricelist, ".", dbcnCenik_IdComp, " = ",
                 idCompany.ToString(), " AND ", T_eis_pricelist, ".", dbcnCenik_IdCust, " = ", idCustomerMatka.ToString(),
                 " AND ",
                 T_eis_pricelist, ".", dbcnCenik_IdProd, " = ", T_eis_product, ".", dbcnProd_IdProd);

            // The company condition always opens the WHERE clause, so every optional filter that
            // follows is joined with AND.
            query = concatStr(query, " WHERE ", T_eis_product, ".", dbcnProd_IdComp, " = ", idCompany.ToString());
            bool hasWhereClause = true;
            if (filterAkce)
            {
                if (!hasWhereClause)
                {
                    query = concatStr(query, " WHERE ");
                    hasWhereClause = true;
                }
                else
                    query = concatStr(query, " AND ");
                // The action filter accepts a product that has either the price-action or the
                // points-action status.
                query = concatStr
                    (query, "(", "PS1", ".", dbcnProdStat_Type, " = ", itcvObjProd_TypOCenAkce, " OR ",
                     "PS2", ".", dbcnProdStat_Type, " = ", itcvObjProd_TypOBodAkce, ")");
            }
            if (filterNovinky)
            {
                if (!hasWhereClause)
                {
                    query = concatStr(query, " WHERE ");
                    hasWhereClause = true;
                }
                else
                    query = concatStr(query, " AND ");
                query = concatStr(query, "PS4", ".", dbcnProdStat_Type, " = ", itcvObjProd_TypONovinka);
            }
            if (filterAktObj)
            {
                if (!hasWhereClause)
                {
                    query = concatStr(query, " WHERE ");
                    hasWhereClause = true;
                }
                else
                    query = concatStr(query, " AND ");
                // Restricts the grid to products that have a quantity on the current order, which
                // is possible because of the LEFT OUTER JOIN to the order lines.
                query = concatStr(query, edbi(T_eis_salesorderlinelocal), ".", edbi(dbcnObjProd_ObjPocet),
                                  "IS NOT NULL");
            }
            if (filtrovatKategorie)
            {
                // Categories are first resolved to a list of product ids by getListOfProducts, and
                // that list is inserted into the IN clause as returned.
                string seznamproduktu = getListOfProducts(dbType, seznamKategorii);
                if (!hasWhereClause)
                {
                    query = concatStr(query, " WHERE ");
                    hasWhereClause = true;
                }
                else
                    query = concatStr(query, " AND ");
                query = concatStr(query, T_eis_product, ".", dbcnProd_IdProd, " IN (", seznamproduktu, ")");
            }
            if (filtrovatProdukty)
            {
                if (!hasWhereClause)
                {
                    query = concatStr(query, " WHERE ");
                    hasWhereClause = true;
                }
                else
                    query = concatStr(query, " AND ");
                // The explicit product list goes through edbList, so numbers stay bare and
                // anything else is quoted.
                query = concatStr(query, T_eis_product, ".", dbcnProd_IdProd, " IN (", edbList(seznamProduktu), ")");
            }

            // searchString must not be null: only an empty string skips the search, and null would
            // fail in ToLower. The % and _ characters in it are not escaped and act as LIKE
            // wildcards.
            if (searchString != "")
            {
                searchString = searchString.ToLower().Replace("'", "''");
                if (!hasWhereClause)
                {
                    query = concatStr(query, " WHERE ");
                    hasWhereClause = true;
                }
                else
                    query = concatStr(query, " AND ");

                // SQLite's LIKE and NOCASE fold only ASCII letters, so the nested replace calls
                // first lower-case the Czech accented capitals in the name. Example: the search
                // "čis" matches a name written "ČISTIČ" once Č becomes č. The code column uses
                // plain LIKE.
                query = concatStr(query,
                                  "(", "(replace(", "replace(", "replace(", "replace(", "replace(", "replace(",
                                  "replace(", "replace(", "replace(", "replace(", "replace(", "replace(",
                                  "replace(", "replace(", "replace(", T_eis_product, ".", dbcnProd_Nazev,
                                  ", 'Ě', 'ě')", ", 'Š', 'š')", ", 'Č', 'č')",
                                  ", 'Ř', 'ř')", ", 'Ý', 'ý')", ", 'Á', 'á')", ", 'Í', 'í')", ", 'É', 'é')",
                                  ", 'Ů', 'ů')", ", 'Ú', 'ú')", ", 'Ť', 'ť')", ", 'Ď', 'ď')", ", 'Ó', 'ó')",
                                  ", 'Ň', 'ň')", ", 'Ž', 'ž') like '%", searchString, "%' COLLATE NOCASE)",
                                  " OR ",
                                  "(", T_eis_product, ".", dbcnProd_Kod, " like '%", searchString, "%')", ")");
            }
            // When showing the current order, rows keep the order's line-number sequence;
            // otherwise they are sorted by product name.
            if (filterAktObj)
                query = concatStr(query, " ORDER BY ", T_eis_salesorderlinelocal, ".",
                                  edbi(dbcnObjProd_CisloRadku), " ASC");
            else
                query = concatStr(query, " ORDER BY ", T_eis_product, ".", edbi(dbcnProd_Nazev), " ASC");

            return dbGetDataTable(dbType, query);
        }

        /// <summary>
        /// Returns the points multiplier as SQL text. Non-admins read it from the first row of
        /// agb_vrnnastaveni and fall back to BodovyKoeficient when that table is empty, while
        /// admins always get BodovyKoeficient.
        /// </summary>
        private static string getKoeficient(DBType dbType)
        {
            if (!isAdmin)
            {
                string commandText = concatStr("SELECT ",
                                               "koeficient", " FROM ", "agb_vrnnastaveni");
                DataTable Koef = dbGetDataTable(dbType, commandText);
                if (Koef.Rows.Count == 0)
                    return BodovyKoeficient;
                // A decimal comma becomes a dot so the value parses as one SQL number: "1,5"
                // becomes "1.5", where "* 1,5" would break the column list.
                return Koef.Rows[0]["koeficient"].ToString().Replace(',', '.');
            }
            else
            {
                return BodovyKoeficient;
            }

        }

        public static DataTable getCategories(DBType dbType)
        {
            // Returns the categories of the current company sorted by URL, then parent, then
            // position.
            return dbGetDataTable(dbType, "SELECT ", edbi(dbcnKat_Id), ", ", edbi(dbcnKat_Name), ", ", edbi(dbcnKat_Url), ", ", edbi(dbcnKat_Nicename), ", ", edbi(dbcnKat_Poradi),
                ", ", edbi(dbcnKat_ParId), ", ", edbi(dbcnKat_Description), ", ", edbi(dbcnKat_IdWarehouse), " FROM ", T_eis_category, " WHERE ", edbi(dbcnKat_IdComp), " = ",
                idCompany.ToString(), " ORDER BY ", edbi(dbcnKat_Url), ",", edbi(dbcnKat_ParId), ",", edbi(dbcnKat_Poradi), " ASC");
        }



        /// <summary>
        /// A mother customer gets every delivery address of its group in the current warehouse. Any
        /// other customer gets only its own address row.
        /// </summary>
        public static ObservableCollection<DodaciAdresa> getDodaciAdresy(DBType dbType)
        {
            ObservableCollection<DodaciAdresa> dodaciAdresy = new ObservableCollection<DodaciAdresa>();
            if (DI.DI.VM_APP.isCustomer_Matka)
            {
                DataTable dt = dbGetDataTable(dbType, "SELECT ",
                                              edbi(dbcnOdb_IdCust), ", ",
                                              edbi(C_extid), ", ",
                                              edbi(dbcnOdb_DelNazev), ", ",
                                              edbi(dbcnOdb_DelUlice), ", ",
                                              edbi(dbcnOdb_DelMesto), ", ",
                                              edbi(dbcnOdb_DelPSC), ", ",
                                              edbi(dbcnOdb_DelTel), ", ",
                                              edbi(dbcnOdb_DelFax), ", ",
                                              edbi(dbcnOdb_DelEmail), ",",
                                              edbi(dbcnOdb_IdWarehouse), " AS ", C_as_eis_warehouseid,
                                              " FROM ", edbi(T_eis_customer), " WHERE ",
                                              edbi(C_company), " = ", edbs(DI.DI.VM_APP.EXTID_Customer_Matka), " and ",
                                              edbi(dbcnOdb_IdWarehouse), " = ", DI.DI.VM_APP.Warehouse_ID.ToString(),
                                              " ORDER BY ", edbi(dbcnOdb_IdCust), " ASC");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DodaciAdresa row = new DodaciAdresa();
                    // adrExtIdCust is filled before the skip checks because the first check
                    // compares it, and it is assigned again with the other fields below.
                    row.adrExtIdCust = dt.Rows[i][C_extid].ToString();

                    // The customer's own address is dropped only when other addresses exist.
                    // Example: three rows including its own give two addresses, while a single own
                    // row is kept.
                    if (dt.Rows.Count > 1 && row.adrExtIdCust == DI.DI.VM_APP.EXTID_eis_customer)
                        continue;

                    // Repeats the warehouse filter of the query on each row. This needs the
                    // aliased warehouse column to hold an integer, or Convert.ToInt32 throws.
                    if (DI.DI.VM_APP.Warehouse_ID != Convert.ToInt32(dt.Rows[i][C_as_eis_warehouseid]))
                        continue;

                    row.adrIdCust = dt.Rows[i][dbcnOdb_IdCust].ToString();
                    row.adrExtIdCust = dt.Rows[i][C_extid].ToString();
                    row.nazev = dt.Rows[i][dbcnOdb_DelNazev].ToString();
                    row.ulice = dt.Rows[i][dbcnOdb_DelUlice].ToString();
                    row.mesto = dt.Rows[i][dbcnOdb_DelMesto].ToString();
                    row.psc = dt.Rows[i][dbcnOdb_DelPSC].ToString();
                    row.tel = dt.Rows[i][dbcnOdb_DelTel].ToString();
                    row.fax = dt.Rows[i][dbcnOdb_DelFax].ToString();

                    dodaciAdresy.Add(row);
                }
            }
            else
            {
                DataTable dt2 = dbGetDataTable(dbType, "SELECT ",
                                               edbi(dbcnOdb_IdCust), ", ",
                                               edbi(C_extid), ", ",
                                               edbi(dbcnOdb_DelNazev), ", ",
                                               edbi(dbcnOdb_DelUlice), ", ",
                                               edbi(dbcnOdb_DelMesto), ", ",
                                               edbi(dbcnOdb_DelPSC), ", ",
                                               edbi(dbcnOdb_DelTel), ", ",
                                               edbi(dbcnOdb_DelFax), ", ",
                                               edbi(dbcnOdb_DelEmail),
                                               " FROM ", edbi(T_eis_customer), " WHERE ",
                                               edbi(C_extid), " = ", edbs(DI.DI.VM_APP.EXTID_eis_customer));
                DodaciAdresa row = new DodaciAdresa();
                // Assumes the customer row exists: with no row, including while DisableConnection
                // is set, Rows[0] throws IndexOutOfRangeException.
                row.adrIdCust = dt2.Rows[0][dbcnOdb_IdCust].ToString();
                row.adrExtIdCust = dt2.Rows[0][C_extid].ToString();
                row.nazev = dt2.Rows[0][dbcnOdb_DelNazev].ToString();
                row.ulice = dt2.Rows[0][dbcnOdb_DelUlice].ToString();
                row.mesto = dt2.Rows[0][dbcnOdb_DelMesto].ToString();
                row.psc = dt2.Rows[0][dbcnOdb_DelPSC].ToString();
                row.tel = dt2.Rows[0][dbcnOdb_DelTel].ToString();
                row.fax = dt2.Rows[0][dbcnOdb_DelFax].ToString();
                dodaciAdresy.Add(row);
            }
            return dodaciAdresy;
        }

        /// <summary>
        /// Returns the distinct product ids of the current company that belong to the given
        /// categories, joined with ", ". Example: categories "3,7" might give "12, 15, 40". When
        /// nothing matches it returns an empty string, which leaves the caller's IN list empty.
        /// </summary>
        public static string getListOfProducts(DBType dbType, string seznamKategorii)
        {
            DataTable produktKategorie = dbGetDataTable(dbType,
                                                        "SELECT DISTINCT ", dbcnRelProdKat_IdProd, " FROM ",
                                                        T_eis_product_categories, " WHERE ", dbcnRelProdKat_IdComp, " = ",
                                                        idCompany.ToString(),
                                                        " AND ", dbcnRelProdKat_IdCat, " IN (", edbList(seznamKategorii), ")");
            StringBuilder seznamProduktu = new StringBuilder();
            for (int i = 0; i < produktKategorie.Rows.Count; i++)
            {
                if (i > 0)
                    seznamProduktu.Append(", ");
                seznamProduktu.Append(produktKategorie.Rows[i][dbcnRelProdKat_IdProd].ToString());
            }
            return seznamProduktu.ToString();
        }
    }
}
