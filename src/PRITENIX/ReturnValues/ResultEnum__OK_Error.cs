/*
 * OK is 1 and ERROR 2, so the default value 0 matches neither member.
 */
namespace PRITENIX.ReturnValues
{
    public enum ResultEnum__OK_Error
    {
        OK = 1,
        ERROR = 2,
    }
}
