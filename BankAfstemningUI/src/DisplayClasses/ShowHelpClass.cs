/*
 * Shows a modal dialog with fixed text that lists the program's command-line parameters and what
 * each one does.
 */
using System.Windows.Forms;
using BankAfstemningUI.Components;

namespace BankAfstemningUI.DisplayClasses
{
    public static class ShowHelpClass
    {
        /// <summary>
        /// The help text is one constant with CRLF line breaks and tab alignment for display in a
        /// text control. It must be edited by hand whenever a parameter is added or changed.
        /// </summary>
        const string CommandsString =
            "programnavn.exe -parameter[=værdi]\r\n\r\nParametre:\r\n" +
                "-DBID=xxxxx   :\tHvilken bolig DBID skal benyttes\r\n\t\tEksempel -DBID=Drift\r\n" +
                "-AutoFetch    :\tHent bankposter (Plus version)\r\n" +
                "-Forced       : Tvungen opdatering af bankkonti, (AutoFetch, ved < 10 timer)\r\n" +
                "-AutoMatch    :\tAutomatch posteringer (Plus version)\r\n" +
                "-AutoKonter   :\tAutoopret kladdelinjer (Plus version)\r\n" +
                "-syncfromdate : Auto... fra dato (Plus version)\r\n" +
                "-synctodate   : Auto... to dato (Plus version)\r\n" +
                "-NoUI         :\tIngen progressbar til auto-funktioner (Plus version)\r\n" +
                "-NoMain       : Start ikke hovedprogram\r\n" +
                "-Username     :\tBrugernavn\r\n" +
                "-UpdateDb     : Kører databse opdateringen\r\n" +
                "-Password     :\tAdgangskode";

        public static void ShowHelp()
        {
            
            var ucDialog = new UcDialog { Text = "Hjælp til commandline" };
            var tc = new TextUc(CommandsString) { Dock = DockStyle.Fill };
            ucDialog.Width = 600;
            ucDialog.Height = 350;
            ucDialog.Controls.Add(tc);
            // Bringing the docked text control to the front keeps it above any controls that
            // UcDialog itself places in the dialog.
            tc.BringToFront();
            // ShowDialog blocks the caller until the user closes the dialog.
            ucDialog.ShowDialog();
        }
    }
}
