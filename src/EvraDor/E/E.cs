/*
 * Declares shared enums. FilterBits numbers are bit positions in a product flags value.
 * ProductsFlagsSort reuses the same positions under other names, so both can address one bit.
 */
namespace EvraDor.E
{
    /// <summary>
    /// Bity příznaků produktu (VM_eis_product.ProductFilterFlags); Bnn = pozice nn.
    /// </summary>
    public enum FilterBits
    {
        /// <summary>
        /// NoN is -1, outside every real position, so it can mark that no bit applies.
        /// </summary>
        NoN = -1,
        B00_cenova_akce = 0,
        B01 = 1,
        B02 = 2,
        B03 = 3,
        B04 = 4,
        B05_podpora_tisk = 5,
        B06_podpora_tv = 6,
        B07_bezprodavace = 7,
        B08_chemicky = 8,
        B09_Prirodni = 9,
        B10 = 10,
        B11_vkosiku = 11,
        B12_skladem = 12,
        /// <summary>
        /// Positions 13 to 49 have no member. Positions 50 and 53 exceed 31, so a mask like 1L
        /// &lt;&lt; 53 needs a 64-bit value.
        /// </summary>
        B50_vyprodej = 50,
        B53_TOP20 = 53,
        /// <summary>
        /// These aliases share the numbers of B03, B11 and B12, so ToString may return either name;
        /// compare numbers instead.
        /// </summary>
        Nedostatkove = B03,
        IsStoreAddedInFavorites = B11_vkosiku,
        Na_sklade = B12_skladem,
    }

    public enum DATA_PRO_MOD { VSECHNY, JEN_STANDART, JEN_KATALOG, JEN_AKCE, KDYZ_STANDART_TAK_VYKRICNIK }

    public enum FileType { PDF, JPG, GIF }

    public enum ApplicationErrors { NONE, ERROR_DisAllowedClient }

    public enum KeyVersion { v00, v01_guid }

    public enum CategoryLevel { L1, L2, L3 }

    public enum CategoryStyle { L1_Top, L1_Top_selected, L1_vyprodej, L1_vyprodej_selected, L1_Reg, L1_Reg_selected, L2, L2_selected, L3, L3_selected }

    public enum DownloadState { New, Requested, Received }

    public enum InstalationType { Public, AllUsers }
}

namespace EvraDor.Models
{
    /// <summary>
    /// Pozice příznaků produktu podle typu stavu produktu (eis_productstatus.type), viz E.FilterBits.
    /// </summary>
    public enum ProductsFlagsSort
    {
        /// <summary>
        /// Each member equals the FilterBits position it copies, so (int)Akce is 53. Positions 11,
        /// 12 and 50 have no member here.
        /// </summary>
        aktCena = E.FilterBits.B00_cenova_akce,
        aktBody = E.FilterBits.B01,
        doProdeje = E.FilterBits.B02,
        docasneNedostupne = E.FilterBits.B03,
        novinky = E.FilterBits.B04,
        PTisk = E.FilterBits.B05_podpora_tisk,
        PTV = E.FilterBits.B06_podpora_tv,
        PBezProdavace = E.FilterBits.B07_bezprodavace,
        TChem = E.FilterBits.B08_chemicky,
        TPriro = E.FilterBits.B09_Prirodni,
        TEkolo = E.FilterBits.B10,
        Akce = E.FilterBits.B53_TOP20,
    }
}
