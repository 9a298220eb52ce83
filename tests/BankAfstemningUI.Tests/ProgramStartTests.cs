/*
 * Runs Program.Main through the fixture with chosen switches and reads the outcome from the
 * dialogs it recorded, from the database or from a log file. Message boxes are answered ahead of
 * time through AnswerMessage or Answer, so Main never waits for a user.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BankAfstemningUI.Components;
using Xunit;

namespace BankAfstemningUI.Tests
{
    /// <summary>
    /// Program.Main as the program starts, on the stand-ins: it ends at the licence check, which the
    /// module-service stand-in refuses, or earlier at -UpdateDb, -? or a database it cannot reach.
    /// </summary>
    [Collection("UI")]
    public class ProgramStartTests
    {
        private readonly UiFixture _ui;

        public ProgramStartTests(UiFixture ui)
        {
            _ui = ui;
            ui.NewDatabase();
        }

        private string ConnectionArgument => "-connectionstring=" + _ui.ConnectionString;

        [Fact]
        public void Start_TheRefusedLicenceIsShownWithTheDebitor_OrLoggedWithNoUI_AndTheProgramEnds()
        {
            // The answer is queued before the run, so the licence message box is closed with OK
            // when it appears.
            _ui.AnswerMessage(DialogResult.OK);
            _ui.RunMain(ConnectionArgument);

            var shown = Assert.Single(_ui.Dialogs);
            Assert.Equal("Du har ikke licens", shown.Message);
            Assert.Equal("Licensvalidering [" + UiFixture.Debitor + "]", shown.Caption);
            Assert.Empty(_ui.Ui(() => Application.OpenForms.OfType<MainForm>().ToList()));

            var log = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            // With -NoUI the refusal is written only to the log file in the folder made above, and
            // Dialogs still holds a single entry.
            _ui.RunMain(ConnectionArgument, "-NoUI", "-NoEventlog", "-LogToFile=" + log);

            Assert.Single(_ui.Dialogs);
            Assert.Contains("(FailureAudit) Du har ikke licens", File.ReadAllText(Directory.GetFiles(log).Single()));
            Directory.Delete(log, true);
        }

        [Fact]
        public void UpdateDb_BuildsTheProgramsTablesAndEndsBeforeTheLicenceCheck()
        {
            // Empties the database first, so a DSBankAccount table found afterwards can only come
            // from -UpdateDb.
            _ui.Server.Reset();

            _ui.RunMain(ConnectionArgument, "-UpdateDb");

            Assert.Empty(_ui.Dialogs);
            Assert.Equal(1, _ui.Scalar<int>("select count(*) from sys.objects where name = 'DSBankAccount'"));
            Assert.Equal(1, _ui.Scalar<int>("select count(*) from DsVersionData where ProgramCode = 42010"));
        }

        [Fact]
        public void Help_ShowsTheSwitches_BeforeAnyConnection()
        {
            string text = null;
            _ui.Answer<UcDialog>(dialog =>
            {
                text = UiFixture.Field<Control>(dialog.Controls.OfType<TextUc>().Single(), "textedt").Text;
                dialog.Close();
            });

            // Nothing listens on port 1, so the help dialog appearing shows that -? is handled
            // without a working connection.
            _ui.RunMain("-connectionstring=Data Source=127.0.0.1,1;User ID=sa;Password=x", "-?");

            Assert.Equal("Hjælp til commandline", Assert.Single(_ui.Dialogs).Caption);
            Assert.Contains("-UpdateDb", text);
            Assert.Contains("-NoUI", text);
        }

        [Fact]
        public void Start_ADatabaseThatCannotBeReached_ShowsTheConnectionError()
        {
            _ui.AnswerMessage(DialogResult.OK);

            // Port 1 with a two-second timeout makes the connection fail quickly.
            _ui.RunMain("-connectionstring=Data Source=127.0.0.1,1;Initial Catalog=BririZa;User ID=sa;Password=standin;Connect Timeout=2");

            var shown = Assert.Single(_ui.Dialogs);
            Assert.Equal("Kunne ikke forbinde til valgt database", shown.Message);
            Assert.Equal("Fejl", shown.Caption);
        }
    }
}
