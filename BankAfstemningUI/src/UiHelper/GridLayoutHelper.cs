/*
 * Loads, saves and deletes named grid layouts in the database under the "Bankafstemning"
 * application key, and imports or exports layouts as XML files. Database layouts are keyed by
 * class name, grid name, user initials and group id, with 0 used when the user has no group. The
 * two file dialogs are kept for the helper's lifetime, so settings such as the last chosen file
 * carry over between calls.
 */
using System;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemningUI.Database;
using DevExpress.XtraGrid.Views.Grid;
using BankAfstemningUI.Properties;
using BankAfstemningUI.Utility;
using KonvUiToolbox;

namespace BankAfstemningUI.UiHelper
{
    public class GridLayoutHelper
    {
        private LayoutDlg _layoutDlg;
        private readonly OpenFileDialog _openFileDialog = new OpenFileDialog();
        private readonly SaveFileDialog _saveFileDialog = new SaveFileDialog();

        public GridLayoutHelper()
        {
            _openFileDialog.DefaultExt = "lay";
            _openFileDialog.RestoreDirectory = true;

            _saveFileDialog.DefaultExt = "lay";
            _saveFileDialog.RestoreDirectory = true;
        }

        public void ApplyGridLayout(GridView grid, Layout layout)
        {
            if (layout == null) return;
            var layouts = new Layouts(SystemData.Instance.ValdafenDb);
            layouts.LoadLayout(grid, "Bankafstemning", layout);
        }

        /// <summary>
        /// Prefills the layout dialog with the saved layout whose name matches case-insensitively,
        /// or with a new layout carrying the given name (blank when layout is null). Only when the
        /// dialog returns OK is the grid stored under the name chosen there and that layout
        /// returned; cancelling returns null and saves nothing.
        /// </summary>
        public Layout SaveGridLayout(GridView grid, string className, Layout layout)
        {
            var layout1 = new Layouts(SystemData.Instance.ValdafenDb);
            var layoutList = layout1.GetLayoutList("Bankafstemning", className, grid.Name,
                                                   SystemData.Instance.ActiveUser.UserInit, SystemData.Instance.ActiveUser.DsGruppeid ?? 0);
            Layout layout2;
            if (layout == null)
            {
                layout2 = new Layout { Name = "" };
            }
            else
            {
                var layout3 = layoutList.Find(n => n.Name.Equals(layout.Name, StringComparison.InvariantCultureIgnoreCase));
                if (layout3 == null)
                {
                    layout3 = new Layout();
                    layout3.Name = layout.Name;
                }
                layout2 = layout3;
            }
            _layoutDlg = new LayoutDlg(layout2);
            if (_layoutDlg.ShowDialog() == DialogResult.OK)
            {
                layout1.SaveLayout(grid, "Bankafstemning", className, grid.Name, _layoutDlg.SelectedLayout.Name,
                                 SystemData.Instance.ActiveUser.UserInit, SystemData.Instance.ActiveUser.DsGruppeid ?? 0, _layoutDlg.SelectedLayout);
                return _layoutDlg.SelectedLayout;
            }
            return null;
        }

        public void LoadGridLayoutFromFile(GridView grid)
        {
            if (_openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // RefreshData runs after the restore so the data is shown with the newly loaded
                // columns, sorting and filters.
                grid.RestoreLayoutFromXml(_openFileDialog.FileName);
                grid.RefreshData();
            }
        }

        public void SaveGridLayoutToFile(GridView grid)
        {
            if (_saveFileDialog.ShowDialog() == DialogResult.OK) grid.SaveLayoutToXml(_saveFileDialog.FileName);
        }

        /// <summary>
        /// A layout with a blank name is never deleted; otherwise the user must confirm with OK,
        /// and the record is then removed by its LayoutId.
        /// </summary>
        public bool DeleteGridLayout(Layout layout)
        {
            if (!string.IsNullOrWhiteSpace(layout.Name) && Dialogs.QuestionBox(string.Format(Resources.Layout_deletename, layout.Name), Resources.Layout_delete_,
                                             MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) ==
                DialogResult.OK)
            {
                var layout1 = new Layouts(SystemData.Instance.ValdafenDb);
                layout1.DeleteLayout("Bankafstemning", layout.LayoutId);
                return true;
            }
            return false;
        }
    }
}
