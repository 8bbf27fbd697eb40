using EvraDor.DataModels;
using Xunit;

namespace EvraDor.Tests
{
    public class NavigationTests
    {
        [Fact]
        public void GoToPage_ChangesCurrentPageAndViewModel()
        {
            var app = EvraDor.DI.DI.VM_APP;
            var changed = new List<string>();
            app.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            var vm = new PRITENIX.VM_base();

            foreach (ApplicationPage page in Enum.GetValues<ApplicationPage>())
            {
                app.GoToPage(page);
                Assert.Equal(page, app.CurrentPage);
                Assert.Null(app.CurrentPageViewModel);
            }

            app.GoToPage(ApplicationPage.Info, vm, 0);
            Assert.Equal(ApplicationPage.Info, app.CurrentPage);
            Assert.Same(vm, app.CurrentPageViewModel);
            Assert.Contains(nameof(app.CurrentPage), changed);
        }
    }
}
