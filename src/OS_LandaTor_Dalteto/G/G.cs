/*
 * Declares small enums: client activation status, target environment, two sets of font styles, log
 * severity and ZapisDo with two targets. All are numbered by position from 0.
 */
namespace OS_LandaTor_Dalteto.G
{
    /// <summary>
    /// OK is 0, so an unset status reads as OK.
    /// </summary>
    public enum ClientAppActivationStatus { OK, NonExisting, Disabled, UpdateKey }

    /// <summary>
    /// The 17 environments are numbered 0 to 16 by position, so inserting a member shifts every
    /// later value.
    /// </summary>
    public enum Prostredi
    {
        ABOServer_LIVE,
        ABOServer_TEST,
        ABOServer_DEVEL,
        SYROREN_DEVEL,
        SYROREN_MMU_DEVEL,
        GARRANIA_PRODUKCE,
        GARRANIA_TEST,
        GARRANIA_MMU_DEVEL,
        MIRORA_CZ_DEVEL,
        MIRORA_CZ_MMU_DEVEL,
        MIRORA_SK_DEVEL,
        MIRORA_SK_MMU_DEVEL,
        debug_MMU_LIVE,
        debug_MMU_TEST,
        debug_MMU_DEVEL,
        LIVE_PRITENIX_TECH_POS_SERVER,
        QUAVITRO_DEVEL
    }

    public enum Landator_FontFamilyType
    {
        Bold,
        ExtraBold,
        Heavy,
        Light,
        Regular,
        Semibold,
        Thin
    }

    public enum OSLogType
    {
        info,
        warning,
        error
    }
    public enum enumFontFamilyType
    {
        Solid,
        Regular,
        Light,
        Duotone,
        Brand,
        ABO_regular,
    }
    public enum ZapisDo
    {
        ABO_OSTRYCH_MONEY,
        ABO_JEN_TEMP_ADRESARU
    }

}
