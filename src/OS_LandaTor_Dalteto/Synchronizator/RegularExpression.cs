/*
 * Groups three public strings: an expression, a regular expression and a return mask.
 */
namespace OS_LandaTor_Dalteto.Synchronizator
{
    class RegularExpression
    {
        public string expresion;
        public string regularexpression;
        public string returnmask;
    }
}
