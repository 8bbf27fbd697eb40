/*
 * Defines IconPosition and MSIX_UpdateState, both numbered from 0 by position.
 */
namespace PRITENIX
{
    public enum IconPosition
    {
        Left,
        Right,
        Both,
        Center,
        None
    };


    public enum MSIX_UpdateState { NotChecked, ProblemChecking, UpdateAvailable, OK };



}
