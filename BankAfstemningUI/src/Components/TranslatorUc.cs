/*
 * Edits the shared Translator.Instance list in a grid. Ribbon buttons append an empty Translate
 * row, delete the selected rows after a yes/no question, or export the grid to an xlsx file and
 * open it.
 */
using BankAfstemning.Models;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BankAfstemningUI.Components {
    public partial class TranslatorUc : UserControl {
        public TranslatorUc() {
            InitializeComponent();
            // The grid edits the singleton list directly, so changes are visible to any other user
            // of Translator.Instance.
            dictionarygc.DataSource = Translator.Instance;
        }

        private void acceptrptbtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            Translator.Instance.Add(new Translate());
            // Makes the grid reread the list so the new blank row appears.
            dictionarygc.RefreshDataSource();
        }

        private void barButtonItem145_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            // Exported as shown on screen, including any auto-filter, into a new file that is then
            // opened.
            string filepath = KonvToolbox.PathHelper.GetRandomFileName("xlsx");
            var viewoptions = new DevExpress.XtraPrinting.XlsxExportOptionsEx {
                ExportType = DevExpress.Export.ExportType.WYSIWYG,
                ExportMode = DevExpress.XtraPrinting.XlsxExportMode.SingleFile,
            };
            dictionarygc.ExportToXlsx(filepath, viewoptions);
            UiHelper.ProcessStarter.Start(filepath, false);
        }

        private void opretpdfbtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            int[] indices = dictionarygv.GetSelectedRows();
            List<Translate> trans = new List<Translate> { };
            foreach (int index in indices) {
                // Negative handles, which the grid uses for non-data rows such as group rows, are
                // skipped.
                if (index >= 0) {
                    var translate = dictionarygv.GetRow(index) as Translate;
                    trans.Add(translate);
                }
            }

            // Rows are gathered as objects first, because removing items changes row handles;
            // nothing happens if no data rows are selected.
            if (trans.Any()) {
                if (KonvUiToolbox.Dialogs.QuestionBox(Properties.Resources.MainForm_deleteselected, Properties.Resources.MainForm_Pagestc_TranslateSlet, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1)
                    == DialogResult.Yes) {
                    foreach (Translate t in trans) {
                        Translator.Instance.Remove(t);
                    }
                    dictionarygc.RefreshDataSource();
                }
            }
        }
    }
}
