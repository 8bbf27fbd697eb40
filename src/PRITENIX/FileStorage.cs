/*
 * Lists five storage locations; LocalApplicationData is 0 and therefore the default.
 */
namespace PRITENIX
{
    public enum FileStorage
    {
        LocalApplicationData,
        CommonApplicationData,
        ApplicationData,
        RootC_PritenixTech,
        RootC_
    }
}
