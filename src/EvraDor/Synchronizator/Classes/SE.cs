/*
 * Groups the synchronisation enums as nested types of a static class, so code names them as
 * SE.APP_TABLES, SE.DBType and so on. Several of them start with MEMORY, which is therefore their
 * default value.
 */
namespace EvraDor.Synchronizator.Classes
{
    public static class SE
    {
        public enum APP_TABLES
        {
           /// <summary>
           /// Members take 0 upward in listing order, so agb_osdatalocal is 0 and eio_task is 44;
           /// inserting a name mid-list renumbers every later member.
           /// </summary>
           agb_osdatalocal,
eio_activity,
eis_salesorderlocal,
eis_salesorderlinelocal,
agb_osnedodanezbozilocal,
eis_pricelist,
agb_vrnpohyb,
eis_salesorderline,
eis_salesorder,
agb_vrnbodovycenik,
eis_salesinvoice,
agb_vrnbodovesety,
eis_customer,
eis_contact,
eis_user,
agb_vrndealer,
/// <summary>
/// agb_vrnnastaveni and the later agb_vrnnasteveni are separate members, numbered 16 and 24.
/// </summary>
agb_vrnnastaveni,
eis_product_categories,
agb_hlavni,
agb_osconfig,
agb_oskalendar,
agb_oskontakty,
agb_poradenstvi,
agb_vrndarekdata,
agb_vrnnasteveni,
agb_vrnpodpora,
agb_vyrobky,
eis_warehouse,
eis_vatcode,
eis_unit,
eis_termofpayment,
eis_termofdelivery,
agb_vrnproductstatusimage,
sysfiles,
eis_product,
eis_eshop,
eis_category,
eis_productstatus,
eis_company,
eis_currency,
tmp,
sys_params,
sys_tables,
eis_customercontactperson,
eio_task
        }
        public enum AppModeType
        {
            SignleUser = 0, MultiUser = 1
        }
        public enum DATA_DBTarget
        {
            MEMORY,
            PUBLIC,
            PRIVATE_ACTIVATED,
            ADMIN_INDIVIDUAL__CLIENT_PRIVATE
        }
        public enum DBTargetx
        {
            MEMORY,
            SYNC_PUBLIC,
            SYNC_INDIVIDUAL_OR_PUBLIC,
            DATA_PUBLIC,
            DATA_PRIVATE,
            DATA_INDIVIDUAL_OR_PRIVATE,
        }
        public enum DBType
        {
            MEMORY,
            SYNC,
            PUBLIC_DATA,
            PRIVATE_DATA,
            Force_individual_for_write
        }
        public enum Icons
        {
            iconOCenovaAkce,
            iconOBodovaAkce,
            iconODoprodej,
            iconONovinka,
            iconODocNedostupne,
            iconPTV,
            iconPTisk,
            iconTChemicky,
            iconTPrirodni,
            iconTEko,
            iconPBezProdavace
        }
        public enum SYNC_DBTarget
        {
            MEMORY,
            /// <summary>
            /// NONE is 1 here, not 0; the default SYNC_DBTarget is MEMORY.
            /// </summary>
            NONE,
            PUBLIC,
            ADMIN_INDIVIDUAL__CLIENT_PUBLIC
        }
        public enum SyncExecute
        {
            FREE, NON_FREE, USER_SELECT, FREE_AND_USER_SELECT, USER_DATA, FULL
        }
        public enum SyncFor
        {
            /// <summary>
            /// nobody is 0, the default SyncFor.
            /// </summary>
            nobody, LandatorUser, Client
        }
        public enum SyncStatusType
        {
            OK, Corrupt
        }
        public enum SyncType
        {
            Synced, Local,
            /// <summary>
            /// Cloud_2_DB is an alias of Synced; both are 0, so a stored 0 cannot tell which name
            /// was meant.
            /// </summary>
            Cloud_2_DB = Synced
        }
        public enum TableType
        {
            Sync, Data
        }
        public enum ValidateExecute
        {
            STATIC_TABLE_DB__ALL_NOT_ROAMING,
            ROAMING_TABLES_DB__INDIVIDUAL_OR_PRIVATE,
            FULL
        }
        public enum ValidatorMode
        {
            DATA, SYNC
        }
    }
}
