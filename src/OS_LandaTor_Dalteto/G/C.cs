/*
 * Holds the application's shared settings in one static class. These are compile-time switches and
 * the environment choice, version numbers, identifiers, label and marker strings, SQL text for
 * loading staff accounts, and the colors, brushes and icon descriptors the views use. Nothing here
 * computes at run time except ChangeLightness and the static initializers. Those initializers run
 * once, in declaration order, the first time any static member of C is read. Data flows down
 * through that order: RGB values become named colors, colors become brushes and icon items, and
 * icon items fill the menu list and the lookup dictionaries that turn order statuses, filter bits
 * and booleans into glyphs and tooltips.
 */
using PRITENIX;
using EvraDor.DataModels;
using EvraDor.E;
using EvraDor.ViewModels;
using MelriRex.HUB;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;

namespace OS_LandaTor_Dalteto.G {
    /// <summary>
    /// Every member is static, so there is one copy per process. The const members are copied into
    /// every compiled caller, while the static readonly members are read from here at run time.
    /// </summary>
    public static class C {

        /// <summary>
        /// Určuje, jestli se jedná o testovací, vývojovou, nebo produkční verzi
        /// </summary>
        public const Prostredi AppConfig = Prostredi.ABOServer_LIVE;

        /// <summary>
        /// Version and iVersion have to be changed together. The integer is consistent with
        /// major·100000 + minor·1000 + patch, so 2.9.1 gives 2·100000 + 9·1000 + 1 = 209001. An
        /// integer form orders releases numerically, whereas an ordinal string comparison would put
        /// "2.10.0" before "2.9.1".
        /// </summary>
        public const string Version = "2.9.1";
        public const int iVersion = 209001;
        /// <summary>
        /// Because these switches are const, the compiler inlines their values into each assembly
        /// that reads them. Flipping one takes effect only after every such assembly is rebuilt,
        /// not just this one.
        /// </summary>
        public const bool bSTATS_Enabled = false;

        /// <summary>
        /// Both are false here. A block guarded by a false const condition is reported as
        /// unreachable by the compiler and left out of the build, so such guards cost nothing at
        /// run time.
        /// </summary>
        public const bool bTESTING = false;
        public const bool bDESIGN_TIME = false;

        public const bool DisplayAppAlive = false;
        public const KeyVersion DefaultKeyVersion = KeyVersion.v01_guid;

        public const string appidfilename = "appid.data";

        #region ID

        /// <summary>
        /// EXTID v Admin.SQL: Adresar_Firma
        /// </summary>
        public const string csGARRANIA_CUSTOMER_ADMIN_EXTID = "ivkhlavni";
        /// <summary>
        /// The test and live exit names differ only by the TEST_ prefix.
        /// </summary>
        public const string csAPPCENTER_TEST_EXIT = "TEST_APP_Exit";
        public const string csAPPCENTER_EXIT = "APP_Exit";

        public const string csAPPCENTER_USER_DATA = "Data koncových uživatelů";
        public const string csAPPCENTER_LANDATOR_DATA = "Data LandaTor uživatelů";

        /// <summary>
        /// These values contain Czech diacritics and spaces. Any edit to spelling, accents or
        /// spacing produces a different string for every place that matches on the old text.
        /// </summary>
        public const string csAPPCENTER_MODE = "MODE";
        public const string csAPPCENTER_CUSTOMER = "Zákazník";
        public const string csAPPCENTER_USER = "Uživatel";
        public const string csAPPCENTER_HOUR = "Čas spuštění";
        public const string csAPPCENTER_FULLTEXT = "Hledaný výraz";

        /// <summary>
        /// The marker names mix "KATEGORIE" and "Kategorie" and mix Czech and English words. They
        /// are distinct string values and have to be copied exactly wherever they are compared.
        /// </summary>
        public const string csAPPCENTER_MARKER_KLIK_Kategorie_Akce = "MARKER KLIK KATEGORIE Akce";
        public const string csAPPCENTER_MARKER_KLIK_Kategorie_Specialni_slevy = "MARKER KLIK KATEGORIE Speciální slevy";
        public const string csAPPCENTER_MARKER_KLIK_Kategorie_Bannery = "MARKER KLIK Kategorie Bannery";
        public const string csAPPCENTER_MARKER_KLIK_BUTTON_Na_Web = "MARKER KLIK TLAČÍTKO Na web";
        public const string csAPPCENTER_MARKER_KLIK_BUTTON_Bannery = "MARKER KLIK TLAČÍTKO Bannery";
        public const string csAPPCENTER_MARKER_KLIK_Podpora = "MARKER KLIK Podpora";
        public const string csAPPCENTER_MARKER_KLIK_Filtr_Prirodni = "MARKER KLIK Filtr Přírodní";
        public const string csAPPCENTER_MARKER_KLIK_Filtr_Top20 = "MARKER KLIK Filtr Top20";
        /// <summary>
        /// The trailing space is part of the value here and in the FULLTEXT marker below, unlike
        /// the other markers. Trimming it changes every string built from or compared with these
        /// two.
        /// </summary>
        public const string csAPPCENTER_MARKER_KLIK_BANNERY = "MARKER KLIK BANNERY ";
        public const string csAPPCENTER_MARKER_FULLTEXT_ = "MARKER FULLTEXT ";

        public const string csAPPCENTER_SESSIONDURATION = "Aktivita aplikace";

        public const string csAPPCENTER_CODE_TEST_ABO = "<APPCENTER_TEST_APP_SECRET>";

        public const string csAPPCENTER_CODE_LANDATOR_LIVE = "<APPCENTER_LIVE_APP_SECRET>";

        public const string csAPPCENTER__START_HOUR = "APP_Start_Hour";



        /// <summary>
        /// These identifiers are in lowercase, hyphenated GUID text form, 36 characters long, which
        /// matches iValidniDelkaEXTID. The lowercase form matches what lower() produces in the
        /// account SQL further down.
        /// </summary>
        public const string csLADA_evnenor = "cdeb22be-ea34-4a24-91dd-70c0a486e165";
        public const string csLANROTEC_Mitetro = "b1d4f02d-23d1-481e-8cd2-2f52ba7b2575";
        public const string csBrarovel = "d9a7986a-70f1-4813-a83d-e903729934db";
        /// <summary>
        /// The last two constants in this block hold the same identifier, so either one matches the
        /// same record.
        /// </summary>
        public const string csBrarovelOSTRAVA_TEST_OBJEDNAVKY = "d74124db-0ea8-4ae5-9e0b-1b65545fd58f";
        public const string csTEST_USER = "d74124db-0ea8-4ae5-9e0b-1b65545fd58f";



        /// <summary>
        /// Akce in english: CP; Customer partner; Celý sortiment
        /// </summary>
        public const int IDCelysortiment = -1;
        #endregion

        public const int iDPHNaDesetiny = 210;

        /// <summary>
        /// The long interval is exactly twice the short one: 32000 = 2 × 16000.
        /// </summary>
        public const int ciBAR_Interval_ShowOrderSendSHORT = 16000;
        public const int ciBAR_Interval_ShowOrderSendLONG = 32000;
        /// <summary>
        /// Category keys are lowercase text, and "výprodej" carries an accent. A match against data
        /// needs the same case and accents unless the comparison itself ignores them.
        /// </summary>
        public const string csKategorieBannery = "bannery";

        public const string csKategorieVyprodej = "výprodej";
        /// <summary>
        /// The display names are upper-case and separate from the lowercase keys above, so renaming
        /// a label does not change the key a category is found by.
        /// </summary>
        public const string csKategorieVyprodejName = "SPECIÁLNÍ SLEVY";
        public const string csKategorieAKCEName = "AKCE";

        /// <summary>
        /// The same fifteen labels appear again as literals in FilterBitToToolTip, not through
        /// these constants. A wording change has to be made in both places to keep tooltips
        /// consistent.
        /// </summary>
        public const string csB00_cenova_akce_TOOLTIP = "Cenová akce";
        public const string csB01_TOOLTIP = "Bodová akce";
        public const string csB02_TOOLTIP = "Doprodej";
        public const string csB03_TOOLTIP = "Nedostatek";
        public const string csB04_TOOLTIP = "Novinka";
        public const string csB05_TOOLTIP = "Podpora v tisku";
        public const string csB06_TOOLTIP = "Podpora v televizi";
        public const string csB07_TOOLTIP = "Bez prodavače";
        public const string csB08_TOOLTIP = "Chemický";
        public const string csB09_TOOLTIP = "Přírodní";
        public const string csB10_TOOLTIP = "Ekologický";
        public const string csB11_TOOLTIP = "Na aktuální objednávce";
        public const string csB12_TOOLTIP = "Dostupné skladem";
        public const string csB50_vyprodej_TOOLTIP = "Speciální slevy";
        public const string csB53_Top20_TOOLTIP = "Top 20";



        /// <summary>
        /// new line binding jen ve .cs, protoze se bere jako konstanta a muzes ji pouzit v array of const string nebo s converterech
        /// </summary>
        public const char csnewlineBindingIntoXAML = '\n';

        public const int iDefaultNoPrice = 0;

        public const SalesOrderPayment DEFAULT_PAYMENT = SalesOrderPayment.Invoice;
        public const SalesOrderDelivery DEFAULT_DELIVERY = SalesOrderDelivery.Spedice;
        public const int iSolvedDaysToPAy = 99999999;
        public const int constWorkingOrdersCount = 5;

        /// <summary>
        /// All skip switches are const false. Enabling one is a source change followed by a rebuild
        /// of every assembly that reads it.
        /// </summary>
        public const bool bSkipSelectCustomer = false;
        public const bool bSkipInfo = false;
        public const bool bSkipHub = false;
        public const bool bSkipSyncAll = false;
        public const bool bSkipSyncFirst = false;

        /// <summary>
        /// Kategorie - to je Bits, takze zadava se COUNT + 1
        /// celkem 255 kategorii sortimentu delitelnych se da
        /// </summary>
        public const int CategoryBitArraySize = 256;
        public const int HistorieNevykrytehoZbozi_TYP_BEZNA_OBJEDNAVKA_pocetDni = 14;
        public const int HistorieNevykrytehoZbozi_TYP_PREDZASOBENI_pocetDni = 365;
        /// <summary>
        /// Filter - to je Bits, takze zadava se COUNT + 1
        /// celkem 63 kategorii filteru delitelnych se da
        /// </summary>
        public const int FilterBitArraySize = 64;

        /// <summary>
        /// EXTID customer v Admin.SQL: Adresar_Firma
        /// </summary>
        public const string csABO_CUSTOMER_ADMIN_EXTID = "1af50586-8acb-4917-842e-086d9a75bb18";
        /// <summary>
        /// These two firm identifiers follow the same 36-character GUID form as the other firm
        /// identifiers.
        /// </summary>
        public const string csABO_PORADNA_RAT_EXTID = "eed0b4c3-7940-4e11-97c4-b71db7525e67";
        public const string csABO_PORADNA_KES_EXTID = "6683c088-a692-41ba-baa2-cdd1c3b32b85";

        /// <summary>
        /// Unlike the GUID identifiers, these user identifiers and the THORN identifier below are
        /// short codes. They do not have the 36-character length held in iValidniDelkaEXTID.
        /// </summary>
        public const string csABO_PORADNA_KES_USER_EXTID = "PORADNA_KES";
        public const string csABO_PORADNA_RAT_USER_EXTID = "PORADNA_RAT";

        public const string csTHORN_CUSTOMER_ADMIN_EXTID = "1";

        /// <summary>
        /// EXTID customer
        /// </summary>
        public const string csNOTEXISTS = "NEEXISTUJICI";

        public const int iDELKA_ONETIME_KODU = 4;
        /// <summary>
        /// 36 is the length of a GUID in hyphenated text form: 32 hex digits plus 4 hyphens in
        /// 8-4-4-4-12 groups. Every hyphenated GUID constant in this class has this length, while
        /// the DATAID values further down are 32 characters without hyphens.
        /// </summary>
        public const int iValidniDelkaEXTID = 36;
        public const int ciProductMonthsUsedFirstIndex = 20;
        public const int OrderMinimalAmount = 600;
        public const int OrderTransportPrice = 0;
        /// <summary>
        /// These aliases let callers test the in-cart, in-stock and B03 bits by role, so changing
        /// which bit a role uses is done here once. B03 is the bit labelled "Nedostatek" in
        /// FilterBitToToolTip.
        /// </summary>
        public const FilterBits cfbBitJeVKosiku = FilterBits.B11_vkosiku;
        public const FilterBits cfbBitJeSkladem = FilterBits.B12_skladem;
        public const FilterBits cfbBifJeNedostupny = FilterBits.B03;

        /// <summary>
        /// Close and duoClose resolve to the same glyph. List resolves to MailBulk, which is a
        /// different glyph from the one the Objednávky menu item uses further down.
        /// </summary>
        public const I Close = I.WindowClose;
        public const I duoClose = I.WindowClose;
        public const I Search = I.Search;
        public const I BarCode = I.Barcode;
        public const I Warehouse = I.Warehouse;
        public const I CalendarCheck = I.CalendarCheck;
        public const I ShopingCart = I.ShoppingCart;
        public const I PdfFile = I.FilePdf;
        public const I ShopingCartPlus = I.CartPlus;
        public const I FileUpload = I.FileUpload;
        public const I Edit = I.Edit;
        public const I RedoAlt = I.RedoAlt;
        public const I List = I.MailBulk;
        public const I IdCard = I.IdCard;
        public const I Umbrella = I.Umbrella;
        public const I FileInvoiceDolar = I.FileInvoiceDollar;
        public const I Loading = I.TruckLoading;
        public const I Ad = I.Ad;
        public const I Boxes = I.Boxes;
        public const I Home = I.Home;

        /// <summary>
        /// These names must equal the column aliases in the SELECT lists of both SQL strings below.
        /// USER_Kod and USER_Prava hold "Kod" and "Prava" because the queries alias those two
        /// columns without a prefix, so renaming a constant without the alias, or the reverse,
        /// breaks the column lookup.
        /// </summary>
        public const string EXTID_eis_user = "EXTID_eis_user";
        public const string EXTID_eis_customer = "EXTID_eis_customer";

        public const string USER_Jmeno = "USER_Jmeno";
        public const string USER_Prijmeni = "USER_Prijmeni";
        public const string USER_AdresaNazev = "USER_AdresaNazev";
        public const string USER_Kod = "Kod";
        public const string USER_Prava = "Prava";
        public const string CUSTOMER_Kod = "CUSTOMER_Kod";
        public const string CUSTOMER_Nazev = "CUSTOMER_Nazev";


        /// <summary>
        /// Returns one row per person whose Kod starts with OZ and whose parent firm is the fixed
        /// ID, ordered by person ID. That ID is csABO_CUSTOMER_ADMIN_EXTID in upper case, so
        /// changing the constant alone does not change this filter. The ID columns are lowered so
        /// they compare equal to the lowercase constants. Prava is 2 for codes starting OZ9 and 1
        /// otherwise: OZ912 gives 2, OZ105 gives 1, and AB12 is not returned.
        /// </summary>
        public const string csSQL_OSAccount = "select\r\nlower(o.[ID]) as EXTID_eis_user \r\n,lower(o.[Parent_ID]) as EXTID_eis_customer\r\n,o.[Jmeno] as USER_Jmeno \r\n,o.[Prijmeni]as USER_Prijmeni \r\n,o.[AdresaNazev]as USER_AdresaNazev \r\n,o.[Kod] as Kod \r\n, case when o.Kod like 'OZ9%' then 2 else 1 end as Prava \r\n, f.[kod] as CUSTOMER_Kod \r\n, f.[Nazev] as CUSTOMER_Nazev \r\n\r\nfrom [Adresar_Osoba] o\r\n    join [Adresar_Firma] f on o.[Parent_ID] = f.ID\r\nwhere\r\n    o.Kod like 'OZ%' \r\n    and\r\n    o.[Parent_ID] = '1AF50586-8ACB-4917-842E-086D9A75BB18'\r\norder by o.[ID]\r\n;";
        /// <summary>
        /// Same columns, join and ordering as csSQL_OSAccount but with no WHERE clause. It
        /// therefore returns every person joined to any firm, whatever the code prefix, and Prava
        /// still gives 2 only for codes starting OZ9.
        /// </summary>
        public const string DEVELcsSQL_OSAccount = "select\r\nlower(o.[ID]) as EXTID_eis_user \r\n,lower(o.[Parent_ID]) as EXTID_eis_customer\r\n,o.[Jmeno] as USER_Jmeno \r\n,o.[Prijmeni]as USER_Prijmeni \r\n,o.[AdresaNazev]as USER_AdresaNazev \r\n,o.[Kod] as Kod \r\n, case when o.Kod like 'OZ9%' then 2 else 1 end as Prava \r\n, f.[kod] as CUSTOMER_Kod \r\n, f.[Nazev] as CUSTOMER_Nazev \r\n\r\nfrom [Adresar_Osoba] o\r\n    join [Adresar_Firma] f on o.[Parent_ID] = f.ID\r\norder by o.[ID]\r\n;";

        /// <summary>
        /// Multiplies each channel by coef and truncates toward zero: (200, 100, 50) with coef 0.5
        /// gives (100, 50, 25), and a channel of 205 with coef 0.8 gives 164. FromRgb sets alpha to
        /// 255, so any transparency in the input is dropped. Results are defined only while every
        /// product stays within 0 to 255, as it does for coef from 0 to 1.
        /// </summary>
        public static Color ChangeLightness(Color color, float coef) {
            return Color.FromRgb((byte)(color.R * coef), (byte)(color.G * coef), (byte)(color.B * coef));
        }


        /// <summary>
        /// Static readonly fields initialize in declaration order, and aliases such as
        /// ABO_Color_BASE_LIGHTGREEN read fields declared above them. If a source color moved below
        /// a field that copies it, the copy would hold the default Color, transparent black, with
        /// no compiler error.
        /// </summary>
        public static readonly Color COLOR_1_LIGHT = Color.FromRgb(252, 241, 211);
        public static readonly Color COLOR_2_LIGHT = Color.FromRgb(205, 227, 100);
        public static readonly Color COLOR_3_LIGHT = Color.FromRgb(250, 238, 196);

        public static readonly Color COLOR_1_DARK = Color.FromRgb(0, 134, 59);
        public static readonly Color COLOR_2_DARK = Color.FromRgb(92, 184, 92);


        /// <summary>
        /// Unlike the fields around it, this one is neither const nor readonly. Any code can
        /// replace the folder name at run time, and readers see whatever was assigned last.
        /// </summary>
        public static string AppDataFolder = "LandaTor_Dalteto";
        /// <summary>
        /// These are keys of stored data items. Some share a value: DATAID_MAPA_MALA equals
        /// DATAID_ZAHRADA_V_KAPSE_ZELENA, and the two ZAHRADA_V_KAPSE background keys are equal, so
        /// each pair resolves to the same item.
        /// </summary>
        public static readonly string DATAID_LANDATOR_LOGO_GREEN = "asd8s656fasdfl654faf1ys6r5a5ts4d";
        public static readonly string DATAID_MAPA_MALA = "3a5ee118285a4ba9a98f758c19a98e36";
        public static readonly string DATAID_LOGO_ORDER_PDF = "acee5222a8af402baef2fef45af2b3e9";
        public static readonly string DATAID_ZAHRADA_V_KAPSE_ZELENA = "3a5ee118285a4ba9a98f758c19a98e36";
        public static readonly string DATAID_ZAHRADA_V_KAPSE_BILE_POZADI = "e7320b928021416ca36d274f6583ed3f";
        public static readonly string DATAID_ZAHRADA_V_KAPSE_ZELENE_POZADI = "e7320b928021416ca36d274f6583ed3f";

        public static readonly string DATAID_PDF_PRAVIDLA_VERNOSTNIHO_PROGRAMU = "91fff98dbe624856ba1a6ffe918b040b";
        public static readonly string DATAID_IMG_PRO_PDF_OBJEDNAVKY = "7ef87e54ac637825142817e4f8ec1c41";

        public static readonly string DATAID_LANDATOR_OS_SORTIMENT_PORADNA_ZELENA_KULATE_ROHY = "244900d7a90d46b88fb906139516f248";
        public static readonly string DATAID_LANDATOR_OS_SORTIMENT_DARKY_ZELENA_KULATEROHY = "f44b0c8b698b4f9f845b741d4e89b9ab";

        public static readonly string DATAID_LANDATOR_LOGO_WHITE = "390d75b1e11f4d1c9bf201d5555a4f8b";


        /// <summary>
        /// All three levels share RGB 90, 90, 90, so info, warning and error look the same wherever
        /// these colors are used.
        /// </summary>
        public static readonly Color cInfo = Color.FromRgb(90, 90, 90);
        public static readonly Color cWarning = Color.FromRgb(90, 90, 90);
        public static readonly Color cError = Color.FromRgb(90, 90, 90);

        public static readonly Color ABO_Color_BASE_RED = Color.FromRgb(204, 0, 0);
        public static readonly Color ABO_Color_BASE_RED_HIGHLIGHT = Color.FromRgb(252, 120, 117);
        /// <summary>
        /// Color is a struct, so each alias holds its own copy of the source value taken at
        /// initialization. The aliases are readonly, so that copy cannot drift later.
        /// </summary>
        public static readonly Color ABO_Color_BASE_LIGHTGREEN = COLOR_2_LIGHT;
        public static readonly Color ABO_Color_BASE_LIGHTYELLOW = COLOR_1_LIGHT;
        public static readonly Color ABO_Color_BASE_OKROVA_TMAVSI_INFO_PANEL = COLOR_3_LIGHT;
        public static readonly Color ABO_Color_BASE_DARKGREEN = COLOR_1_DARK;
        public static readonly Color ABO_LightGreen = COLOR_2_DARK;
        public static readonly Color ABO_Color_BASE_ORANGE = Color.FromRgb(252, 107, 2);
        /// <summary>
        /// Each brush is created once from the color above it and shared by everything that
        /// references it. A SolidColorBrush is a WPF Freezable, and these are not frozen here, so
        /// they stay tied to the thread on which C was first touched.
        /// </summary>
        public static readonly SolidColorBrush ABO_BRUSH_BASE_RED = new SolidColorBrush(ABO_Color_BASE_RED);
        public static readonly SolidColorBrush ABO_BRUSH_BASE_RED_HIGHLIGHT = new SolidColorBrush(ABO_Color_BASE_RED_HIGHLIGHT);
        public static readonly SolidColorBrush ABO_BRUSH_BASE_LIGHTGREEN = new SolidColorBrush(ABO_Color_BASE_LIGHTGREEN);
        public static readonly SolidColorBrush ABO_BRUSH_BASE_LIGHTYELLOW = new SolidColorBrush(ABO_Color_BASE_LIGHTYELLOW);
        public static readonly SolidColorBrush ABO_BRUSH_BASE_DARKGREEN = new SolidColorBrush(ABO_Color_BASE_DARKGREEN);
        public static readonly SolidColorBrush ABO_BRUSH_BASE_ORANGE = new SolidColorBrush(ABO_Color_BASE_ORANGE);
        public static readonly SolidColorBrush ABO_BRUSH_BASE_OKROVA_TMAVSI_INFO_PANEL = new SolidColorBrush(ABO_Color_BASE_OKROVA_TMAVSI_INFO_PANEL);


        /// <summary>
        /// ABO_IKONA_Red reuses the base red, so recoloring the base red also recolors the B00 and
        /// B08 filter icons. ABO_IKONA_LightBlue is RGB 115, 228, 149 and is the secondary color of
        /// the B03 icon.
        /// </summary>
        public static readonly Color ABO_IKONA_Blue = Color.FromRgb(53, 164, 250);
        public static readonly Color ABO_IKONA_DarkBrown = Color.FromRgb(151, 94, 21);
        public static readonly SolidColorBrush ABO_BRUSH_IKONA_DarkBrown = new SolidColorBrush(ABO_IKONA_DarkBrown);
        public static readonly Color ABO_IKONA_Red = ABO_Color_BASE_RED;
        public static readonly Color ABO_IKONA_Green = Color.FromRgb(70, 205, 4);
        public static readonly Color ABO_IKONA_LightBrown = Color.FromRgb(165, 125, 87);
        public static readonly Color ABO_IKONA_Orange = Color.FromRgb(253, 125, 12);
        public static readonly Color ABO_IKONA_Violet = Color.FromRgb(185, 136, 245);
        public static readonly Color ABO_IKONA_Yellow = Color.FromRgb(250, 217, 61);
        public static readonly Color ABO_IKONA_LightBlue = Color.FromRgb(115, 228, 149);
        public static readonly Color ABO_IKONA_Black = Color.FromRgb(0, 0, 0);

        /// <summary>
        /// Light and dark pairs for spinners. The red pair borrows the base red and the icon dark
        /// brown, so changing either of those also changes the spinner.
        /// </summary>
        public static readonly Color MMU_SPINNER_BlueDark = Color.FromRgb(21, 26, 88);
        public static readonly Color MMU_SPINNER_BlueLight = Color.FromRgb(21, 26, 230);
        public static readonly Color MMU_SPINNER_PurpleDark = Color.FromRgb(127, 51, 202);
        public static readonly Color MMU_SPINNER_PurpleLight = Color.FromRgb(228, 51, 202);
        public static readonly Color MMU_SPINNER_DarkGreen_Dark = Color.FromRgb(18, 25, 6);
        public static readonly Color MMU_SPINNER_DarkGreen_Light = Color.FromRgb(18, 46, 6);
        public static readonly Color MMU_SPINNER_RedLight = ABO_Color_BASE_RED;
        public static readonly Color MMU_SPINNER_RedDark = ABO_IKONA_DarkBrown;

        /// <summary>
        /// ABO_StromLight repeats the RGB values of COLOR_2_LIGHT as a separate literal, so editing
        /// COLOR_2_LIGHT leaves it unchanged. The Special pair, by contrast, aliases the orange
        /// pair and follows any change to it.
        /// </summary>
        public static readonly Color ABO_StromAkceLight = Color.FromRgb(200, 161, 123);
        public static readonly Color ABO_StromAkceDark = Color.FromRgb(174, 123, 73);
        public static readonly Color ABO_StromLight = Color.FromRgb(205, 227, 100);
        public static readonly Color ABO_StromDark = Color.FromRgb(125, 182, 26);
        public static readonly Color ABO_OrangeDark = Color.FromRgb(218, 113, 0);
        public static readonly Color ABO_OrangLight = Color.FromRgb(255, 143, 0);
        public static readonly Color ABO_StromSpecialLight = ABO_OrangLight;
        public static readonly Color ABO_StromSpecialDark = ABO_OrangeDark;


        public static readonly Color ABO_Img_green = Color.FromRgb(32, 126, 30);
        public static readonly Color ABO_Img_green2 = Color.FromRgb(19, 155, 19);
        public static readonly Color ABO_Img_brown = Color.FromRgb(112, 75, 4);
        public static readonly Color ABO_Img_blue = Color.FromRgb(17, 171, 209);
        public static readonly Color ABO_Color_White = Color.FromRgb(255, 255, 255);
        public static readonly Color ABO_Color_Black = Color.FromRgb(0, 0, 0);
        public static readonly Color ABO_LightGrey = Color.FromRgb(215, 215, 213);
        public static readonly Color ABO_LightPink = Color.FromRgb(252, 213, 180);

        /// <summary>
        /// This grey pair is the inactive look used by Icon_Calendar_Inactive and by the false
        /// entries of MonthUseToVMIcon and ToggleBoolToVMIcon, so changing it restyles all of them.
        /// </summary>
        public static readonly Color MMU_Grey_light = Color.FromRgb(145, 165, 145);
        public static readonly Color MMU_Grey_dark = Color.FromRgb(95, 105, 95);

        public static readonly Color MMU_Gold = Color.FromRgb(212, 175, 55);
        public static readonly Color MMU_Gold_Light = Color.FromRgb(212, 187, 51);

        /// <summary>
        /// The active menu background is the lighter green and the inactive one the dark green. The
        /// active text is base red and the inactive text white.
        /// </summary>
        public static readonly Color ABO_HlavniMenuPozadiAktivni = ABO_LightGreen;
        public static readonly Color ABO_HlavniMenuPozadiNeaktivni = ABO_Color_BASE_DARKGREEN;
        public static readonly Color ABO_HlavniMenuPismoAktivni = ABO_Color_BASE_RED;
        public static readonly Color ABO_HlavniMenuPismoNektivni = ABO_Color_White;

        /// <summary>
        /// Some brushes here wrap the same color as separate objects: ABO_Brush_MOUSEOVER_BUTTON
        /// and ABO_Brush_LightPink, and ABO_BRUSH_Grey_light and MMU_Brush_GreyLight. Changing the
        /// Color of one object at run time does not affect its twin.
        /// </summary>
        public static readonly SolidColorBrush ABO_Brush_KsVKart = new SolidColorBrush(ABO_LightGrey);
        public static readonly SolidColorBrush ABO_Brush_White = new SolidColorBrush(ABO_Color_White);
        public static readonly SolidColorBrush ABO_Brush_LightPink = new SolidColorBrush(ABO_LightPink);
        public static readonly SolidColorBrush ABO_Brush_Black = new SolidColorBrush(ABO_Color_Black);

        public static readonly SolidColorBrush ABO_BRUSH_Grey_light = new SolidColorBrush(MMU_Grey_light);
        public static readonly SolidColorBrush ABO_BRUSH_Grey_dark = new SolidColorBrush(MMU_Grey_dark);

        public static readonly SolidColorBrush MMU_Brush_GreyLight = new SolidColorBrush(MMU_Grey_light);
        public static readonly SolidColorBrush ABO_Brush_OrangeDark = new SolidColorBrush(ABO_OrangeDark);
        public static readonly SolidColorBrush ABO_Brush_MOUSEOVER_BUTTON = new SolidColorBrush(ABO_LightPink);

        /// <summary>
        /// Every item in this block uses the Duotone font, with sizes from 10 (Icon_Box,
        /// Icon_Boxes) to 24 (the two calendar items). They are plain static fields, not readonly,
        /// so any code can swap in a different item and later readers get the replacement.
        /// </summary>
        public static VM_IconList_Item Icon_Filter_Box = new VM_IconList_Item { IconColor = ABO_LightGreen, IconColorDuo = ABO_Color_White, IconEnum = I.Box, IconPadding = 2, IconSize = 20, IconFont = enumFontFamilyType.Duotone };
        public static VM_IconList_Item Icon_Box = new VM_IconList_Item { IconColor = ABO_LightGreen, IconColorDuo = ABO_Color_White, IconEnum = I.Box, IconPadding = 1, IconSize = 10, IconFont = enumFontFamilyType.Duotone };
        public static VM_IconList_Item Icon_Boxes = new VM_IconList_Item { IconColor = ABO_LightGreen, IconColorDuo = ABO_Color_White, IconEnum = I.Boxes, IconPadding = 1, IconSize = 10, IconFont = enumFontFamilyType.Duotone };
        public static VM_IconList_Item Icon_Add = new VM_IconList_Item { IconColor = ABO_LightGreen, IconColorDuo = ABO_Color_White, IconEnum = I.Plus, IconPadding = 1, IconSize = 20, IconFont = enumFontFamilyType.Duotone };
        public static VM_IconList_Item Icon_Remove = new VM_IconList_Item { IconColor = ABO_LightGreen, IconColorDuo = ABO_Color_White, IconEnum = I.Minus, IconPadding = 0, IconSize = 20, IconFont = enumFontFamilyType.Duotone };
        public static VM_IconList_Item Icon_Filter_ChevronDoubleDown = new VM_IconList_Item { IconColor = ABO_LightGreen, IconColorDuo = ABO_Color_BASE_DARKGREEN, IconEnum = I.ChevronDoubleDown, IconPadding = 2, IconSize = 20, IconFont = enumFontFamilyType.Duotone };
        /// <summary>
        /// The active and inactive calendar items share glyph, size and padding and differ only in
        /// their green or grey color pair. Swapping one for the other therefore changes color
        /// without changing layout.
        /// </summary>
        public static VM_IconList_Item Icon_Calendar_Active = new VM_IconList_Item { IconColor = ABO_StromDark, IconColorDuo = ABO_StromLight, IconEnum = I.Calendar, IconPadding = 0, IconSize = 24, IconFont = enumFontFamilyType.Duotone };
        public static VM_IconList_Item Icon_Calendar_Inactive = new VM_IconList_Item { IconColor = MMU_Grey_dark, IconColorDuo = MMU_Grey_light, IconEnum = I.Calendar, IconPadding = 0, IconSize = 24, IconFont = enumFontFamilyType.Duotone };
        public static VM_IconList_Item Icon_Filter_Home = new VM_IconList_Item { IconColor = ABO_LightGreen, IconColorDuo = ABO_Color_BASE_DARKGREEN, IconEnum = I.HomeAlt, IconPadding = 2, IconSize = 20, IconFont = enumFontFamilyType.Duotone };
        public static VM_IconList_Item Icon_Filter_Times = new VM_IconList_Item { IconColor = ABO_LightGreen, IconColorDuo = ABO_Color_BASE_DARKGREEN, IconEnum = I.Times, IconPadding = 2, IconSize = 20, IconFont = enumFontFamilyType.Duotone };
        public static VM_IconList_Item Icon_Orders_PDF = new VM_IconList_Item { IconColor = MMU_Grey_dark, IconColorDuo = MMU_Grey_light, IconEnum = I.FilePdf, IconPadding = 0, IconSize = 16, IconFont = enumFontFamilyType.Duotone };
        public static VM_IconList_Item Icon_Orders_Edit = new VM_IconList_Item { IconColor = MMU_Grey_dark, IconColorDuo = MMU_Grey_light, IconEnum = I.Edit, IconPadding = 0, IconSize = 16, IconFont = enumFontFamilyType.Duotone };
        public static VM_IconList_Item Icon_Small_BarCode = new VM_IconList_Item { IconColor = MMU_Grey_dark, IconColorDuo = MMU_Grey_light, IconEnum = I.Barcode, IconPadding = 0, IconSize = 16, IconFont = enumFontFamilyType.Duotone };
        public static VM_IconList_Item Icon_Small_CalendarStar = new VM_IconList_Item { IconColor = MMU_Grey_dark, IconColorDuo = MMU_Grey_light, IconEnum = I.CalendarStar, IconPadding = 0, IconSize = 18, IconFont = enumFontFamilyType.Duotone };
        public static VM_IconList_Item Icon_Small_CalendarCheck = new VM_IconList_Item { IconColor = MMU_Grey_dark, IconColorDuo = MMU_Grey_light, IconEnum = I.CalendarCheck, IconPadding = 0, IconSize = 20, IconFont = enumFontFamilyType.Duotone };
        public static VM_IconList_Item Icon_Small_Cart = new VM_IconList_Item { IconColor = MMU_Grey_dark, IconColorDuo = ABO_LightGreen, IconEnum = I.ShoppingCart, IconPadding = 0, IconSize = 20, IconFont = enumFontFamilyType.Duotone };
        public static VM_IconList_Item Icon_Small_Warehouse = new VM_IconList_Item { IconColor = ABO_LightGreen, IconColorDuo = ABO_IKONA_Blue, IconEnum = I.WarehouseAlt, IconPadding = 0, IconSize = 20, IconFont = enumFontFamilyType.Duotone };
        public static VM_IconList_Item Icon_Invoices_Date = new VM_IconList_Item { IconColor = MMU_Grey_dark, IconColorDuo = MMU_Grey_light, IconEnum = I.Calendar, IconPadding = 0, IconSize = 20, IconFont = enumFontFamilyType.Duotone };



        /// <summary>
        /// Nine-point items in the Regular font with a white primary color. Icon_Mikro_Unknow sets
        /// IsSpinning to true with the Spinner glyph, Icon_Mikro_Equals sets it to false
        /// explicitly, and the other three leave it at its default.
        /// </summary>
        public static VM_IconList_Item Icon_Mikro_Plus = new VM_IconList_Item { IconColor = ABO_Color_White, IconColorDuo = ABO_Color_BASE_LIGHTGREEN, IconEnum = I.Plus, IconPadding = 0, IconSize = 9, IconFont = enumFontFamilyType.Regular };
        public static VM_IconList_Item Icon_Mikro_LessThanOrEqual = new VM_IconList_Item { IconColor = ABO_Color_White, IconColorDuo = ABO_Color_BASE_LIGHTGREEN, IconEnum = I.LessThanEqual, IconPadding = 0, IconSize = 9, IconFont = enumFontFamilyType.Regular };
        public static VM_IconList_Item Icon_Mikro_GreaterThan = new VM_IconList_Item { IconColor = ABO_Color_White, IconColorDuo = ABO_Color_BASE_LIGHTGREEN, IconEnum = I.GreaterThan, IconPadding = 0, IconSize = 9, IconFont = enumFontFamilyType.Regular };
        public static VM_IconList_Item Icon_Mikro_Unknow = new VM_IconList_Item { IconColor = ABO_Color_White, IconColorDuo = ABO_Color_BASE_LIGHTGREEN, IconEnum = I.Spinner, IconPadding = 0, IconSize = 9, IconFont = enumFontFamilyType.Regular, IsSpinning = true };
        public static VM_IconList_Item Icon_Mikro_Equals = new VM_IconList_Item { IconColor = ABO_Color_White, IconColorDuo = ABO_Color_BASE_LIGHTGREEN, IconEnum = I.Equals, IconPadding = 0, IconSize = 9, IconFont = enumFontFamilyType.Regular, IsSpinning = false };


        /// <summary>
        /// Nine statuses map to glyphs. Reading a status not listed here through the indexer throws
        /// KeyNotFoundException, so use TryGetValue where other statuses can occur. A duplicate key
        /// in this initializer would make Add throw during static initialization, and every later
        /// access to C would then fail with TypeInitializationException. The property has no
        /// setter, but the dictionary itself can still be changed by callers.
        /// </summary>
        public static Dictionary<SalesOrderStatus, I> SalesOrderStatusToIcon { get; } = new Dictionary<SalesOrderStatus, I>() {
                    { SalesOrderStatus.Saved,                   I.CartPlus },
                    { SalesOrderStatus.Send,                    I.FileUpload },
                    { SalesOrderStatus.MoneyS5_Invoiced,        I.TruckLoading },
                    { SalesOrderStatus.MoneyS5_OnTheWay,        I.Truck },
                    { SalesOrderStatus.Done,                    I.CheckCircle },
                    { SalesOrderStatus.AwaitingDone,            I.AddressCard },
                    { SalesOrderStatus.AwaitingErrorResolving,  I.CloudQuestion },
                    { SalesOrderStatus.TRANSPORT_HUB_OK,        I.CloudBolt },
                    { SalesOrderStatus.Error_NoRows,            I.Bug },
                };


        /// <summary>
        /// Items are stored in the order written. Objednávka, Objednávky, Faktury and Odměny set
        /// DATA_PRO to JEN_STANDART, while Sortiment, Podpora and Kontakty leave it at its default.
        /// Each item builds its own icon object instead of reusing the shared icon fields above.
        /// </summary>
        public static List<VM_NavigationList_Item> PolozkyMenu { get; } = new() {
            new VM_NavigationList_Item { TargetPage = ApplicationPage.APP_Sortiment, TextName = "Sortiment",     TextTooltip ="Sortiment LandaTor Dalteto, s.r.o.",         VM_Icon = new VM_IconList_Item { IconColor = ABO_LightGreen, IconColorDuo = ABO_Color_White, IconEnum = I.Boxes, IconFont = enumFontFamilyType.Duotone, IconSize = 20, IconPadding = 3 } },
            new VM_NavigationList_Item { TargetPage = ApplicationPage.APP_Order,    TextName = "Objednávka",    TextTooltip ="Aktuální rozpracovaná objednávka",        DATA_PRO = DATA_PRO_MOD.JEN_STANDART,   VM_Icon = new VM_IconList_Item { IconColor = ABO_LightGreen, IconColorDuo = ABO_Color_White, IconEnum = I.ShoppingCart, IconFont = enumFontFamilyType.Duotone, IconSize = 20, IconPadding = 3 } },
            new VM_NavigationList_Item { TargetPage = ApplicationPage.APP_Orders,   TextName = "Objednávky",     TextTooltip ="Seznam všech objednávek a jejich stavů",  DATA_PRO = DATA_PRO_MOD.JEN_STANDART,   VM_Icon = new VM_IconList_Item { IconColor = ABO_LightGreen, IconColorDuo = ABO_Color_White, IconEnum = I.List, IconFont = enumFontFamilyType.Duotone, IconSize = 20, IconPadding = 3 } },
            new VM_NavigationList_Item { TargetPage = ApplicationPage.APP_Invoices, TextName = "Faktury",       TextTooltip ="Přehled faktur, splatností a úhrad",      DATA_PRO = DATA_PRO_MOD.JEN_STANDART,   VM_Icon = new VM_IconList_Item { IconColor = ABO_LightGreen, IconColorDuo = ABO_Color_White, IconEnum = I.FileInvoiceDollar, IconFont = enumFontFamilyType.Duotone, IconSize = 20, IconPadding = 3 } },
            new VM_NavigationList_Item { TargetPage = ApplicationPage.APP_Rewards,  TextName = "Odměny",        TextTooltip ="Přehled dosažených bodů a možnost jejich čerpání", DATA_PRO = DATA_PRO_MOD.JEN_STANDART,   VM_Icon = new VM_IconList_Item { IconColor = ABO_LightGreen, IconColorDuo = ABO_Color_White, IconEnum = I.Gift, IconFont = enumFontFamilyType.Duotone, IconSize = 20, IconPadding = 3 } },
            new VM_NavigationList_Item { TargetPage = ApplicationPage.APP_Support,  TextName = "Podpora",       TextTooltip ="Podpora prodeje produktů LandaTor s.r.o.", VM_Icon = new VM_IconList_Item { IconColor = ABO_LightGreen, IconColorDuo = ABO_Color_White, IconEnum = I.Ad, IconFont = enumFontFamilyType.Duotone, IconSize = 20, IconPadding = 3 } },
            new VM_NavigationList_Item { TargetPage = ApplicationPage.APP_Contacts, TextName = "Kontakty",      TextTooltip ="Přehled kontaktních údajů",               VM_Icon = new VM_IconList_Item { IconColor = ABO_LightGreen, IconColorDuo = ABO_Color_White, IconEnum = I.IdCard, IconFont = enumFontFamilyType.Duotone, IconSize = 20, IconPadding = 3 } }
                };

        /// <summary>
        /// This line must stay below PolozkyMenu, because static property initializers run in
        /// declaration order. Declared above it, Items would receive null, since the list's backing
        /// field would not yet be set.
        /// </summary>
        public static VM_NavigationList VM_Navigation_KonfiguraceMenu { get; } = new VM_NavigationList { Items = PolozkyMenu };


        /// <summary>
        /// Both bool keys are present, so the indexer works for any value. The two items share the
        /// Square glyph, size 12 and padding 1, so a month switching between used and unused
        /// changes only its colors: dark and light green for true, the grey pair for false.
        /// </summary>
        public static Dictionary<bool, VM_IconList_Item> MonthUseToVMIcon { get; } = new Dictionary<bool, VM_IconList_Item>
        {
            { true,                 new VM_IconList_Item
                                    {
                                        IconEnum = I.Square,
                                        IconColor = ABO_Color_BASE_DARKGREEN,
                                        IconFont = enumFontFamilyType.Duotone,
                                        IconColorDuo = ABO_LightGreen,
                                        IconSize = 12,
                                        IconPadding = 1
                                    } },
            { false,                new VM_IconList_Item
                                    {
                                        IconEnum = I.Square,
                                        IconColor = MMU_Grey_dark,
                                        IconFont = enumFontFamilyType.Duotone,
                                        IconColorDuo = MMU_Grey_light,
                                        IconSize = 12,
                                        IconPadding = 1
                                    } }

        };


        /// <summary>
        /// Both bool keys are present here too. Off uses the grey pair, and on uses the greens in
        /// reverse order from MonthUseToVMIcon, with light green as primary and dark green as duo.
        /// The on and off items share size and padding.
        /// </summary>
        public static Dictionary<bool, VM_IconList_Item> ToggleBoolToVMIcon { get; } = new Dictionary<bool, VM_IconList_Item>
        {
            { false,                new VM_IconList_Item
                                    {
                                        IconEnum = I.ToggleOff,
                                        IconColor = MMU_Grey_dark,
                                        IconColorDuo = MMU_Grey_light,
                                        IconFont = enumFontFamilyType.Duotone,
                                        IconSize = 18,
                                        IconPadding = 0
                                    } },
             {true,                 new VM_IconList_Item
                                    {
                                        IconEnum = I.ToggleOn,
                                        IconColorDuo = ABO_Color_BASE_DARKGREEN,
                                        IconColor = ABO_LightGreen,
                                        IconFont = enumFontFamilyType.Duotone,
                                        IconSize = 18,
                                        IconPadding = 0
                                    } },
        };


        /// <summary>
        /// Holds fifteen bits, the same set as FilterBitToVMIcon, and the indexer throws for any
        /// other bit. The texts repeat the csB##_TOOLTIP constants as literals, so the two sources
        /// can diverge if only one is edited.
        /// </summary>
        public static Dictionary<FilterBits, string> FilterBitToToolTip { get; } = new Dictionary<FilterBits, string>
        {
            { FilterBits.B00_cenova_akce,   "Cenová akce" },
            { FilterBits.B50_vyprodej,      "Speciální slevy" },
            { FilterBits.B01,               "Bodová akce" },
            { FilterBits.B02,               "Doprodej" },
            { FilterBits.B03,               "Nedostatek" },
            { FilterBits.B04,               "Novinka" },
            { FilterBits.B07_bezprodavace,  "Bez prodavače" },
            { FilterBits.B06_podpora_tv,    "Podpora v televizi" },
            { FilterBits.B05_podpora_tisk,  "Podpora v tisku" },
            { FilterBits.B08_chemicky,      "Chemický" },
            { FilterBits.B09_Prirodni,      "Přírodní" },
            { FilterBits.B10,               "Ekologický" },
            { FilterBits.B11_vkosiku,       "Na aktuální objednávce" },
            { FilterBits.B12_skladem,       "Dostupné skladem" },
            { FilterBits.B53_TOP20,         "Top 20" },


        };

        /// <summary>
        /// Holds fifteen bits, all at size 16 with padding 3. Only B00 sets DATA_PRO to
        /// JEN_STANDART. B11 and B12 share the blue-and-red pair and differ only by glyph, and B50
        /// and B53 share the orange pair.
        /// </summary>
        public static Dictionary<FilterBits, VM_IconList_Item> FilterBitToVMIcon { get; } = new Dictionary<FilterBits, VM_IconList_Item>
        {
            { FilterBits.B00_cenova_akce,       new VM_IconList_Item
                                                {   IconEnum = I.Exclamation,
                                                    IconColor = ABO_IKONA_Red,
                                                    IconFont = enumFontFamilyType.Duotone,
                                                    IconColorDuo = ABO_IKONA_Red,
                                                    IconSize = 16, IconPadding = 3,
                                                    DATA_PRO = DATA_PRO_MOD.JEN_STANDART,
                                                } },
            { FilterBits.B01,                   new VM_IconList_Item
                                                {   IconEnum = I.Bomb,
                                                    IconColor = ABO_IKONA_Black,
                                                    IconFont = enumFontFamilyType.Duotone,
                                                    IconColorDuo = MMU_Grey_light,
                                                    IconSize = 16, IconPadding = 3 } },
            { FilterBits.B02,                   new VM_IconList_Item
                                                {   IconEnum = I.HourglassHalf,
                                                    IconColor = ABO_IKONA_Orange,
                                                    IconFont = enumFontFamilyType.Duotone,
                                                    IconColorDuo = MMU_Grey_light,
                                                    IconSize = 16, IconPadding = 3 } },
            { FilterBits.B03,                   new VM_IconList_Item
                                                {   IconEnum = I.QuestionCircle,
                                                    IconColor = MMU_Grey_dark,
                                                    IconFont = enumFontFamilyType.Duotone,
                                                    IconColorDuo = ABO_IKONA_LightBlue,
                                                    IconSize = 16, IconPadding = 3 } },
            { FilterBits.B04,                   new VM_IconList_Item
                                                {   IconEnum = I.Star,
                                                    IconColor = ABO_IKONA_Yellow,
                                                    IconFont = enumFontFamilyType.Duotone,
                                                    IconColorDuo = ABO_IKONA_Yellow,
                                                    IconSize = 16, IconPadding = 3 } },
            { FilterBits.B05_podpora_tisk,      new VM_IconList_Item
                                                {   IconEnum = I.Newspaper,
                                                    IconColor = MMU_Grey_light,
                                                    IconFont = enumFontFamilyType.Duotone,
                                                    IconColorDuo = ABO_IKONA_Violet,
                                                    IconSize = 16, IconPadding = 3 } },
            { FilterBits.B06_podpora_tv,        new VM_IconList_Item
                                                {   IconEnum = I.Tv,
                                                    IconColor = MMU_Grey_dark,
                                                    IconFont = enumFontFamilyType.Duotone,
                                                    IconColorDuo = MMU_Grey_dark,
                                                    IconSize = 16, IconPadding = 3 } },
            { FilterBits.B07_bezprodavace,      new VM_IconList_Item
                                                {   IconEnum = I.UserSlash,
                                                    IconColor = MMU_Grey_light,
                                                    IconFont =  enumFontFamilyType.Duotone,
                                                    IconColorDuo = ABO_IKONA_DarkBrown,
                                                    IconSize = 16, IconPadding = 3 } },
            { FilterBits.B08_chemicky,          new VM_IconList_Item
                                                {   IconEnum = I.Vial,
                                                    IconColor = ABO_IKONA_Red,
                                                    IconFont = enumFontFamilyType.Duotone,
                                                    IconColorDuo = ABO_IKONA_Red,
                                                    IconSize = 16, IconPadding = 3 } },
            { FilterBits.B09_Prirodni,          new VM_IconList_Item
                                                {   IconEnum = I.Spa,
                                                    IconColor = ABO_IKONA_Green,
                                                    IconFont = enumFontFamilyType.Duotone,
                                                    IconColorDuo = ABO_IKONA_Orange,
                                                    IconSize = 16, IconPadding = 3 } },
            { FilterBits.B10,                   new VM_IconList_Item
                                                {   IconEnum = I.Leaf,
                                                    IconColor = ABO_IKONA_LightBrown,
                                                    IconFont = enumFontFamilyType.Duotone,
                                                    IconColorDuo = ABO_IKONA_Green,
                                                    IconSize = 16, IconPadding = 3 } },
            { FilterBits.B11_vkosiku,           new VM_IconList_Item
                                                {   IconEnum = I.ShoppingCart,
                                                    IconColor = ABO_IKONA_Blue,
                                                    IconColorDuo = ABO_IKONA_Red,
                                                    IconFont = enumFontFamilyType.Duotone,
                                                    IconSize = 16, IconPadding = 3 } },
            { FilterBits.B12_skladem,           new VM_IconList_Item
                                                {   IconEnum = I.WarehouseAlt,
                                                    IconColor = ABO_IKONA_Blue,
                                                    IconColorDuo = ABO_IKONA_Red,
                                                    IconFont = enumFontFamilyType.Duotone,
                                                    IconSize = 16, IconPadding = 3 } },
            { FilterBits.B50_vyprodej,          new VM_IconList_Item
                                                {   IconEnum = I.PiggyBank,
                                                    IconColor = ABO_OrangLight,
                                                    IconColorDuo = ABO_OrangeDark,
                                                    IconFont = enumFontFamilyType.Duotone,
                                                    IconSize = 16, IconPadding = 3 } },
            { FilterBits.B53_TOP20,          new VM_IconList_Item
                                                {   IconEnum = I.ThumbsUp,
                                                    IconColor = ABO_OrangLight,
                                                    IconColorDuo = ABO_OrangeDark,
                                                    IconFont = enumFontFamilyType.Duotone,
                                                    IconSize = 16, IconPadding = 3 } },
        };

        /// <summary>
        /// The glyphs match the IconEnum of the same bits in FilterBitToVMIcon, so a glyph change
        /// has to be made in both dictionaries. This map has only thirteen keys, with no B50 or
        /// B53, so the indexer throws KeyNotFoundException for those two even though
        /// FilterBitToVMIcon has them.
        /// </summary>
        public static Dictionary<FilterBits, I> FilterBitToIcon { get; } = new Dictionary<FilterBits, I>
        {
            { FilterBits.B00_cenova_akce,       I.Exclamation },
            { FilterBits.B01,                   I.Bomb },
            { FilterBits.B02,                   I.HourglassHalf },
            { FilterBits.B03,                   I.QuestionCircle },
            { FilterBits.B04,                   I.Star },
            { FilterBits.B05_podpora_tisk,      I.Newspaper },
            { FilterBits.B06_podpora_tv,        I.Tv },
            { FilterBits.B07_bezprodavace,      I.UserSlash },
            { FilterBits.B08_chemicky,          I.Vial },
            { FilterBits.B09_Prirodni,          I.Spa },
            { FilterBits.B10,                   I.Leaf },
            { FilterBits.B11_vkosiku,           I.ShoppingCart },
            { FilterBits.B12_skladem,           I.WarehouseAlt },
        };
    }
}
