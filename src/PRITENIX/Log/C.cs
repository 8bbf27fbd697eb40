/*
 * Holds the fallback log directory that L uses when its configured path is empty.
 */
namespace PRITENIX.Log
{
    public class C
    {
        public const string LogPath = @"C:\";
    }
}
