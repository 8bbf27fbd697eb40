/*
 * Holds one comparison as an expression type code plus a value and a type code for each of its
 * left and right sides.
 */
namespace OS_LandaTor_Dalteto.Synchronizator
{
    internal class SQLExpression
    {
        int SQLExpressionType;
        string sLeftSideValue;
        int iLeftSideType;
        string sRightSideValue;
        int iRightSideType;
        public SQLExpression()
        {

        }

        /// <summary>
        /// Stores all five arguments as given, with no validation or conversion.
        /// </summary>
        public SQLExpression(int _iSQLExpressionType, string _sLeftSide, int _iLeftSideType, string _sRightSide, int _iRightSideType)
        {
            SQLExpressionType = _iSQLExpressionType;
            sLeftSideValue = _sLeftSide;
            iLeftSideType = _iLeftSideType;
            sRightSideValue = _sRightSide;
            iRightSideType = _iRightSideType;
        }
    }
}
