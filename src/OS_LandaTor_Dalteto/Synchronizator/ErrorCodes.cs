using System;

namespace OS_LandaTor_Dalteto.Synchronizator
{
    /// <summary>
    /// Every code is negative and equals minus the number in its name. RaiseExeption always throws
    /// ArgumentException, so a caller catching ArgumentException also catches these codes.
    /// </summary>
    public class ErrorCodes
    {
        public const int Error00001 = -1;//Neznama metoda WriteTo v triede PogData 
        public const int Error00002 = -2;//Priliš mnoho hodnot v GetMatchingOK 
        public const int Error00003 = -3;//Sql prjikaz nelze provest - neexistuje tabulka, se kterou se cvicilo
        public const int Error00004 = -4;//Nejde to vyladit - dochazi k opakovane smycce, kdy se nacita 

        public const int Error00005 = -5;//DataSourceID U EVIDIA JE  at_hide = 1  
        public const int Error00006 = -6;//DBTestPrepares - neexistuje nazev 

        public const int Error00007 = -7;//table_publish = 0 u tabulky 

        public const int Error00008 = -8;//Tabulka z Evidia ma jine fields, nez v ISDB 
        public const int Error00009 = -9;//Datatype table_main neni autoincrement 
        public const int Error00010 = -10;//Datatype table_main je v CLASS jinak, nez v IS 
        public const int Error00011 = -11;//Datatype table_main je v CLASS jinak, nez v Evidiu 
        public const int Error00012 = -12;//Odpoved z evidia - HTML error 
        public const int Error00013 = -13;//Nelze pripojit k webovemu serveru 
        public const int Error00014 = -14;//Prirazeni je proti indexum u Evidia 
        public const int Error00015 = -15;//Datatype fieldu je jiny, nez je v CLASS definici nebo v evidiu
        public const int Error00016 = -16;//Existuje duplicita u klice filu 

        public const int Error00017 = -17;//Chyba pri DeleteTable v DBSync databazi

        public const int Error00018 = -18;//Chyba pri ukladani dat do database
        public const int Error00019 = -19;//Prazdna tabulka

        public const int Error00020 = -20;//Chyba pri nacitani dat z brarovel
        public const int Error00021 = -21;//Tabulka nema nastavenou promenno BrarovelDBProperties

        public const int Error00022 = -22;//Chyba pri vytvareni hodnota BrarovelDBType -> opet neco napsat na administraci
        public const int Error00023 = -23;//Chyba pri vytvareni hodnota BrarovelDBType -> opet neco napsat na administraci
        public const int Error00024 = -24;//Duplikula tabelu v BrarovelDBType
        public const int Error00025 = -25;//Nastala by ztrata informace o typu smazanem fieldu

        public const int Error00026 = -26;//Nenastala zadna funkce pri vytvareni dotazu na Brarovel

        public const int Error00027 = -27;//Tabulka nema hlavni klic
        public const int Error00028 = -28;//Kopie je rozdilna
        public const int Error00029 = -29;//Nelze zapsat v pripade tabulky isQtyPositior
        public const int Error00030 = -30;//Nelze zapsat v pripade tabulky isQtyPositior
        public const int Error00031 = -31;//Neznamy field
        public const int Error00032 = -32;//Neznama operace IPnNewIDDataTable
        public const int Error00033 = -33;//Neznamy typ operace s file
        public const int Error00034 = -34;//Odpoved z webserveru neni platne xml
        public const int Error00035 = -35;//Odpoved z webserveru neni platne xml
        public const int Error00036 = -36;//Neni index pri pouziti provide
        /// <summary>
        /// -37 to -39 and -42 have no description here; Filter raises -42 when a condition index is
        /// added twice.
        /// </summary>
        public const int Error00037 = -37;
        public const int Error00038 = -38;
        public const int Error00039 = -39;

        public const int Error00040 = -40;//Exeption v samotne databazi 
        public const int Error00041 = -41;//Vyjimka GenerateDATAColumns (jsna dava typova vyjimka nebo pokus o update a pridani pole descriptions)

        public const int Error00042 = -42;
        /// <summary>
        /// Condition raises -43 as a literal number, so changing this constant does not change that
        /// error.
        /// </summary>
        public const int Error00043 = -43;//Neznama funkce evaluaceparamsToXml
        public const int Error00044 = -44;//nejsou hodnoty, ktere se nastaveji jako evidioc
        public const int Error00045 = -45;//nezadal se jazykovy kod pro nastaveni
        public const int Error00046 = -46;//zadane jazykouv kody se nezhoduji s tim, co priraduje aplikace

        public const int Error00050 = -50;//Progres nema zadna pole

        public const int Error00051 = -51;//File nemaji stejnou hodnotu klice

        public const int Error00052 = -52;//neco zle, asi prirazovaci tabulky

        /// <summary>
        /// The message starts with the code, e.g. -42 with "x" gives "-42 - x", so text matching on
        /// the number keeps working.
        /// </summary>
        public static void RaiseExeption(int Error, string message)
        {
            throw new ArgumentException(Error.ToString() + " - " + message);
        }
        /// <summary>
        /// The message is the bare code, e.g. "-5".
        /// </summary>
        public static void RaiseExeption(int Error)
        {
            throw new ArgumentException(Error.ToString());
        }

    }
}
