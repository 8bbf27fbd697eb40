/*
 * Defines eProstredi with explicit values LIVE 0, TEST 1 and DEVEL 2.
 */
namespace PRITENIX
{
    public enum eProstredi
    {
        LIVE = 0,
        TEST = 1,
        DEVEL = 2,
    }
}
