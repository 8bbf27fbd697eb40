/*
 * Builds PowerShell text that finds an installed app package whose name contains the given text
 * and starts its App entry through shell:AppsFolder.
 */
namespace PRITENIX.Scripty
{
    public class Scripty
    {
        public const string PLACEHOLDER_ActualPackageName = "%%ActualPackageName%%";
        public const string CreateRunMSIXPackageScripty = @"
 $packageInfo = Get-AppPackage -Name *%%ActualPackageName%%*
 Start-Process ""shell:AppsFolder\$($packageInfo.PackageFamilyName)!App""
";
        public static string GetRunMSIXPackageScripty(string sPAckageName)
        {
            return CreateRunMSIXPackageScripty.Replace(PLACEHOLDER_ActualPackageName, sPAckageName);
        }
    }
}
