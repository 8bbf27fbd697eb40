using EvraDor.Synchronizator.Classes;
using OS_LandaTor_Dalteto.Synchronizator.Classes;
using Xunit;

namespace EvraDor.Tests
{
    public class DatabaseTests
    {
        [Fact]
        public void Start_CreatesEveryTableOfRes()
        {
            TestApp.Start();
            Assert.Equal(39, SG.ExistujiciTabulky.Count);
        }
    }
}
