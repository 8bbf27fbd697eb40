/*
 * Plain value structs holding catalog data in public fields; a default instance has null strings,
 * zero desetinyDPH and VatType Zero.
 */
namespace EvraDor.Models
{
    public struct PouzitiPripravku
    {
        public string Plodina;
        public string Indikace;
        public string Davkovani;
        public string Poznamka;
    }
    public struct myVatCode
    {
        public E.VatType VatType;
        public string EXTID;
        public int desetinyDPH;
    }
    public struct myWarehouse
    {
        public string EXTID;
        public string Kod;
        public string Name;
    }
}
