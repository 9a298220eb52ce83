/*
 * Shows the tags held in DsRecordTags.Instance in an editable grid, with ribbon actions to add a
 * blank tag, delete the selected tags, export the grid to Excel, and edit one tag's formula in a
 * dialog. Every action changes the shared tag collection or its items directly and then calls
 * ShowData to rebind the grid. Deleting checks a reference table first and asks for confirmation
 * when the tags are still referenced. Deleted stored tags keep their place in the collection with
 * a negated id, and ShowData's filter hides them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars;
using System.Linq;
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemning.Formel;
using BankAfstemningUI.UiHelper;
using KonvUiToolbox;
using KonvBririZaToolbox.Db;

namespace BankAfstemningUI.Components
{
    public partial class TagsUc : UserControl
    {
        public TagsUc()
        {
            InitializeComponent();
            // Columns are built before the first bind, so the grid shows only the fields that
            // ShowColumns defines.
            ShowColumns();
            ShowData();
        }

        private void ShowData()
        {
            // The `>= 0` filter keeps stored tags and unsaved tags with id 0, and hides deleted
            // ones: a tag with id 7 becomes -7 when deleted and drops out here.
            var lst = DsRecordTags.Instance.Where(d => d.DsRecordTagId >= 0);
            dictionarygc.DataSource = lst;
            dictionarygc.RefreshDataSource();
        }


        private void acceptrptbtn_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The new tag appears after the rebind as long as its id is not negative; the delete
            // handler treats an id of 0 as a tag not yet stored.
            DsRecordTags.Instance.Add(new DsRecordTag());
            ShowData();
        }

        public void Commit()
        {
            // Pushes a value still being typed in a cell into the bound DsRecordTag, so callers
            // reading the tags afterwards see it.
            dictionarygv.PostEditor();
        }

        private void ShowColumns()
        {
            ColumnsCreator cc = new ColumnsCreator();
            dictionarygv.Columns.Clear();

            #region dictionary
            cc.OpretFelt(dictionarygv, "Title", Properties.Resources.TagsUc_ShowColumns_Value, 100, true, true, false);

            var col = cc.OpretFelt(dictionarygv, "TagType", Properties.Resources.TagsUc_ShowColumns_TypeValue, 50, true, true, false);
            // The cell stores the TagType enum value and shows a localized name, looked up under
            // "EnumDisplayNames_" followed by the enum's string value.
            col.ColumnEdit = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox
            {
                Items =
                {
                    new DevExpress.XtraEditors.Controls.ImageComboBoxItem { Description = Properties.Resources.ResourceManager.GetString("EnumDisplayNames_" + KonvToolbox.StringEnum.GetStringValue(TagType.Account)), Value = TagType.Account },
                    new DevExpress.XtraEditors.Controls.ImageComboBoxItem { Description = Properties.Resources.ResourceManager.GetString("EnumDisplayNames_" + KonvToolbox.StringEnum.GetStringValue(TagType.Amount)), Value = TagType.Amount },
                }
            };

            var itemcol = cc.OpretFelt(dictionarygv, "Formula", Properties.Resources.TagsUc_ShowColumns_FormelValue, 100, true, true, false);
            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit itembtn =
                new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            itembtn.ButtonClick += Itembtn_ButtonClick;
            // The formula text can't be typed into the cell, so the button's dialog is the only
            // way to change it.
            itembtn.ReadOnly = true;
            itemcol.ColumnEdit = itembtn;
            #endregion
        }
        private void Itembtn_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            var r = dictionarygv.GetSelectedRows();
            var tags = new List<DsRecordTag>();
            foreach (var ix in r)
            {
                // Negative row handles do not point to data rows, so they are skipped.
                if (ix >= 0)
                {
                    tags.Add(dictionarygv.GetRow(ix) as DsRecordTag);
                }
            }
            // The dialog edits a single formula, so it opens only when exactly one data row is
            // selected.
            if (tags.Count != 1) return;
            var dlg = new Utility.ComponentDlg(tags[0].Formula, ColInfoHelper.GetColInfo<AccountFormulaFields>(true));
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The dialog's expression is written straight into the bound tag and is discarded
                // on any result other than OK.
                tags[0].Formula = dlg.Expression;
            }
        }



        private void barButtonItem145_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The export goes to a new random .xlsx path, and that file is then opened.
            var rfn = KonvToolbox.PathHelper.GetRandomFileName("xlsx");
            var o = new DevExpress.XtraPrinting.XlsxExportOptionsEx
            {
                ExportType = DevExpress.Export.ExportType.WYSIWYG,
                ExportMode = DevExpress.XtraPrinting.XlsxExportMode.SingleFile,
            };
            dictionarygc.ExportToXlsx(rfn, o);
            ProcessStarter.Start(rfn, false);
        }

        private bool DeleteIfUsed(List<int> id)
        {
            // The id list is never empty here, because the delete handler returns early when no
            // tags are selected.
            string q = "select * from DsRecordTagReference (NOLOCK) where dsRecordTagID in (" + String.Join(",", id) + ")";
            var existingRecords = BririZaDatabase.Exists(SystemData.Instance.ValdafenDb.DbConnection,
                q, true);

            // Returns true with no prompt when no reference rows exist; otherwise the user's Yes
            // or No decides.
            if (!existingRecords)
            {
                return true;
            }

            return Dialogs.QuestionBox(Properties.Resources.MainForm_taguseddelete, Properties.Resources.MainForm_Pagestc_TagUsed,
                                  System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question,
                                  System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.Yes;
        }


        private void opretpdfbtn_ItemClick(object sender, ItemClickEventArgs e)
        {
            var r = dictionarygv.GetSelectedRows();
            var tags = new List<DsRecordTag>();
            foreach (var ix in r)
            {
                if (ix >= 0)
                {
                    tags.Add(dictionarygv.GetRow(ix) as DsRecordTag);
                }
            }

            // With nothing selected there is nothing to confirm, and the method returns before any
            // prompt.
            if (!tags.Any()) return;
            if (Dialogs.QuestionBox(Properties.Resources.MainForm_deleteselected, Properties.Resources.MainForm_Pagestc_TranslateSlet,
                                    System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question,
                                    System.Windows.Forms.MessageBoxDefaultButton.Button1) != System.Windows.Forms.DialogResult.Yes)
            {
                return;
            }

            var id = tags.Select(d => d.DsRecordTagId).ToList();
            // When the user declines the referenced-tag prompt, no tag is changed, but the grid is
            // still rebound.
            if (DeleteIfUsed(id))
            {
                foreach (var record in tags)
                {
                    // Deletion is a sign flip: a negated id falls outside the ShowData filter, so
                    // the tag vanishes from the grid while staying in DsRecordTags.Instance.
                    // A tag not yet stored has id 0, which a sign flip cannot hide, so it is removed.
                    if (record.DsRecordTagId == 0)
                    {
                        DsRecordTags.Instance.Remove(record);
                    }
                    else
                    {
                        record.DsRecordTagId = -record.DsRecordTagId;
                    }
                }
            }
            ShowData();
        }
    }
}
