namespace EvraDor.Synchronizator {
    /// <summary>
    ///   Třída prostředků silného typu pro hledání lokalizovaných řetězců atd.
    /// </summary>
    // Třída byla generována automaticky třídou StronglyTypedResourceBuilder
    // pomocí nástroje jako ResGen nebo Visual Studio.
    // Chcete-li přidat nebo odebrat člena, upravte soubor .ResX a znovu spusťte ResGen
    // s možností /str nebo znovu sestavte projekt VS.
    internal partial class RES {
    }
}
