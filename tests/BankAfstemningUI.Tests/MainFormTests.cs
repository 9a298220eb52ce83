/*
 * Checks the state MainForm reaches once the fixture has shown it: visible, on the welcome tab
 * with a StartPageUc as that tab's only control, and with Program's splash form hidden. Controls
 * are looked up by their field names, and every check runs on the UI thread.
 */
using DevExpress.XtraTab;
using Xunit;

namespace BankAfstemningUI.Tests
{
    /// <summary>
    /// MainForm as the program starts it after the login: created, shown and its start timer run.
    /// </summary>
    [Collection("UI")]
    public class MainFormTests
    {
        private readonly UiFixture _ui;

        public MainFormTests(UiFixture ui)
        {
            _ui = ui;
            ui.NewDatabase();
        }

        [Fact]
        public void MainForm_StartsOnTheStartPage_AndClosesTheSplashScreen()
        {
            var form = _ui.ShowMainForm();

            _ui.Ui(() =>
            {
                Assert.True(form.Visible);
                var pages = UiFixture.Field<XtraTabControl>(form, "pagestc");
                Assert.Same(UiFixture.Field<XtraTabPage>(form, "velkomsttp"), pages.SelectedTabPage);
                Assert.IsType<Components.StartPageUc>(Assert.Single(UiFixture.Field<XtraTabPage>(form, "velkomsttp").Controls));
                Assert.False(((System.Windows.Forms.Form)UiFixture.Program.GetProperty("SplashForm").GetValue(null)).Visible);
            });
        }
    }
}
