/*
 * Names Font Awesome 5 glyphs by their code points; the ushort base keeps each value within one
 * UTF-16 char.
 */
namespace PRITENIX
{
    /// <summary> Font Awesome 5 glyphy (kódové body písma) </summary>
    public enum I : ushort
    {
        /// <summary>
        /// Members are kept in alphabetical order. All values lie in Unicode's private-use range,
        /// where what is drawn depends entirely on the loaded font, and members marked FA5 Pro
        /// exist only in the Pro font.
        /// </summary>
        Abacus = 0xf640, // FA5 Pro
        Ad = 0xf641,
        AddressCard = 0xf2bb,
        Barcode = 0xf02a,
        Bomb = 0xf1e2,
        Box = 0xf466,
        Boxes = 0xf468,
        Bug = 0xf188,
        Calendar = 0xf133,
        CalendarCheck = 0xf274,
        CalendarStar = 0xf736, // FA5 Pro
        CartPlus = 0xf217,
        CheckCircle = 0xf058,
        ChevronDoubleDown = 0xf322, // FA5 Pro chevron-double-down (Free: angle-double-down = 0xf103)
        CloudBolt = 0xf76c, // FA5 Pro thunderstorm (FA6: cloud-bolt)
        CloudQuestion = 0xf0c2, // ve FA5 není, nejbližší: cloud
        Edit = 0xf044,
        Equals = 0xf52c,
        Exclamation = 0xf12a,
        FileInvoiceDollar = 0xf571,
        FilePdf = 0xf1c1,
        FileUpload = 0xf574,
        Gift = 0xf06b,
        GreaterThan = 0xf531,
        Home = 0xf015,
        HomeAlt = 0xf80a, // FA5 Pro
        HourglassHalf = 0xf252,
        IdCard = 0xf2c2,
        Leaf = 0xf06c,
        LessThanEqual = 0xf537,
        List = 0xf03a,
        MailBulk = 0xf674,
        Minus = 0xf068,
        Newspaper = 0xf1ea,
        PiggyBank = 0xf4d3,
        Plus = 0xf067,
        Question = 0xf128,
        QuestionCircle = 0xf059,
        RedoAlt = 0xf2f9,
        Search = 0xf002,
        ShoppingCart = 0xf07a,
        Spa = 0xf5bb,
        Spinner = 0xf110,
        Square = 0xf0c8,
        Star = 0xf005,
        ThumbsUp = 0xf164,
        Times = 0xf00d,
        ToggleOff = 0xf204,
        ToggleOn = 0xf205,
        Truck = 0xf0d1,
        TruckLoading = 0xf4de,
        Tv = 0xf26c,
        Umbrella = 0xf0e9,
        UserSlash = 0xf506,
        Vial = 0xf492,
        Warehouse = 0xf494,
        WarehouseAlt = 0xf495, // FA5 Pro
        /// <summary>
        /// C# allows the trailing comma after the last member, so a new member can be appended
        /// without editing this line.
        /// </summary>
        WindowClose = 0xf410,
    }
}
