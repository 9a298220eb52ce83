/*
 * A picker control with two grids: the left one lists available items and the right one lists
 * chosen items, each bound to its own List<T>. Buttons and double-clicks move rows between the two
 * lists by removing them from one list, appending them to the other, and refreshing both grids.
 * Callers set ItemsList to give the full pool, fill Columns and call InitColumns, then set
 * SelectedList, which splits the pool between the two grids. The SelectedList getter returns the
 * current right-hand items. Grid layouts are saved and loaded per grid, keyed by a title and the
 * active user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BankAfstemning;
using BankAfstemningUI.Database;
using BankAfstemningUI.UiHelper;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace BankAfstemningUI.Components
{
    public partial class BaDoubleGridViewGeneric<T> : XtraUserControl
    {
        /// <summary>
        /// Each list is bound once as a grid data source in the constructor. Moves change these
        /// lists in place and refresh the grids, so the same instances must stay bound.
        /// </summary>
        private readonly List<T> _leftItems = new List<T>();
        private readonly List<T> _rightItems = new List<T>();

        /// <summary>
        /// Applied to both grids only when InitColumns runs, so later edits take effect only on the
        /// next InitColumns call.
        /// </summary>
        public List<BaColumn> Columns { get; set; } = new List<BaColumn>();
        /// <summary>
        /// The full pool of items. It stays null until ItemsList is set, and the SelectedList
        /// setter iterates it, so ItemsList must be set first.
        /// </summary>
        private List<T> _inputitems = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public BaDoubleGridViewGeneric()
        {
            // Must run first because it creates the grids and group controls used below.
            InitializeComponent();
            groupControl1.Text = Properties.Resources.available;
            groupControl2.Text = Properties.Resources.choosen;
            SetupGridView(leftgv);
            SetupGridView(rightgv);
            leftgc.DataSource = _leftItems;
            rightgc.DataSource = _rightItems;
            leftgv.DoubleClick += LeftGv_DoubleClick;
            // A double-click on the left view adds its selected rows to the chosen list, and a
            // double-click on the right control moves the right grid's selected rows back.
            rightgc.DoubleClick += RightGc_DoubleClick;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="items">Tilgængelige items</param>
        public BaDoubleGridViewGeneric(List<T> items) : this()
        {
            // Only stores the pool; both grids stay empty until SelectedList is set.
            ItemsList = items;
        }

        private void RightGc_DoubleClick(object sender, EventArgs e)
        {
            RemoveOne();
        }

        private void LeftGv_DoubleClick(object sender, EventArgs e)
        {
            AddOne();
        }

        private void SetupGridView(GridView view)
        {
            view.OptionsBehavior.Editable = false;
            view.OptionsBehavior.AllowIncrementalSearch = true;
            view.OptionsView.ShowGroupPanel = false;
            view.OptionsView.ShowAutoFilterRow = false;
            view.OptionsView.ShowFooter = false;
            // Multi-select lets one button press or double-click move several rows at once.
            view.OptionsSelection.MultiSelect = true;
            view.OptionsView.ShowDetailButtons = false;
        }

        private void HandleColumns(GridView view)
        {
            // Clearing first makes a repeated InitColumns call replace the columns instead of
            // duplicating them.
            view.Columns.Clear();
            ColumnsCreator colC = new ColumnsCreator();
            foreach (BaColumn column in Columns)
            {
                // Each BaColumn becomes one grid column with its field name, caption, width and
                // visibility.
                colC.OpretFelt(view, column.FieldName, column.Caption, column.Width, column.Visible, false, false, FormatType.None, "");
            }
        }

        /// <summary>
        /// Opret kolonnerne i begge grids
        /// </summary>
        public void InitColumns()
        {
            HandleColumns(leftgv);
            HandleColumns(rightgv);
        }

        /// <summary>
        /// Sæt 50-50 instillingen
        /// </summary>
        public void Set5050()
        {
            // Space left for the two groups after the button panel and splitter, e.g. Width 600,
            // panel 80, splitter 4 gives 516, so the left group gets 258; integer division drops
            // an odd pixel.
            int width = (Width - panelControl1.Width - splitter1.Width);
            groupControl1.Width = width / 2;
        }

        /// <summary>
        /// Gør det muligt at sætte tilgængelige items
        /// </summary>
        public List<T> ItemsList
        {
            set
            {
                _inputitems = value;
            }
        }

        /// <summary>
        /// Gør det muligt at få og sætte de valgte items
        /// </summary>
        public List<T> SelectedList
        {
            get
            {
                // A new list is built, so a caller can change the result without affecting the
                // list bound to the right grid.
                List<T> returnlist = new List<T>();
                foreach (T row in _rightItems)
                {
                    returnlist.Add((T)Convert.ChangeType(row, typeof(T)));
                }
                return returnlist;
            }

            set
            {
                _leftItems.Clear();
                _rightItems.Clear();

                // Pool items found in value go right and all others go left, in pool order, e.g.
                // pool [A,B,C] with value [B] gives right [B], left [A,C]; items in value that are
                // not in the pool are ignored. Contains uses T's equality.
                foreach (T r in _inputitems)
                {
                    if (value.Contains(r))
                    {
                        _rightItems.Add(r);
                    }
                    else
                    {
                        _leftItems.Add(r);
                    }
                }
                // The grids were not told about the list changes, so they must reread their
                // sources.
                leftgv.RefreshData();
                rightgv.RefreshData();
            }
        }

        private void AddOne()
        {
            List<T> rows = new List<T>();
            // Rows are collected first, because removing items while walking row handles would
            // shift the handles; negative handles do not point to data rows and are skipped.
            foreach (int index in leftgv.GetSelectedRows())
            {
                if (index >= 0)
                {
                    rows.Add((T)Convert.ChangeType(leftgv.GetRow(index), typeof(T)));
                }
            }

            // With nothing selected, neither list changes.
            if (rows.Count <= 0) { return; }

            //Fjern fra tabel og sæt til valgte
            leftgv.BeginUpdate();
            // Remove drops the first item equal to each row, and the moved rows are appended to
            // the end of the right list.
            foreach (T row in rows)
            {
                _leftItems.Remove(row);
            }
            leftgv.EndUpdate();
            leftgc.RefreshDataSource();
            rightgv.BeginUpdate();
            foreach (T row in rows)
            {
                _rightItems.Add(row);
            }
            rightgv.EndUpdate();
            rightgc.RefreshDataSource();
        }

        /// <summary>
        /// Håndter clicket på tilføj en knap
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void AddButton_Click(object sender, EventArgs e)
        {
            AddOne();
        }

        /// <summary>
        /// Håndter clikket på alle addere knap
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void AddAllButton_Click(object sender, EventArgs e)
        {
            // The right list is filled before the left one is cleared, so every left item is
            // copied across before it is lost.
            rightgv.BeginUpdate();
            try
            {
                foreach (T row in _leftItems)
                {
                    _rightItems.Add(row);
                }
            }
            finally
            {
                // finally ensures EndUpdate and the refresh run even if adding throws, so the grid
                // does not stay in update mode.
                rightgv.EndUpdate();
                rightgc.RefreshDataSource();
            }

            leftgv.BeginUpdate();
            try
            {
                _leftItems.Clear();
            }
            finally
            {
                leftgv.EndUpdate();
                leftgc.RefreshDataSource();
            }
        }

        /// <summary>
        /// Fjern valgte items fra listen over de valgte
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void RemoveButton_Click(object sender, EventArgs e)
        {
            RemoveOne();
        }

        private void RemoveOne()
        {
            List<T> rows = new List<T>();
            foreach (int index in rightgv.GetSelectedRows())
            {
                if (index >= 0)
                {
                    rows.Add((T)Convert.ChangeType(rightgv.GetRow(index), typeof(T)));
                }
            }

            // Mirrors AddOne: selected right rows are removed and appended to the end of the left
            // list.
            if (rows.Count > 0)
            {
                rightgv.BeginUpdate();
                foreach (T row in rows)
                {
                    _rightItems.Remove(row);
                }
                rightgv.EndUpdate();
                rightgc.RefreshDataSource();

                leftgv.BeginUpdate();
                foreach (T row in rows)
                {
                    _leftItems.Add(row);
                }
                leftgv.EndUpdate();
                leftgc.RefreshDataSource();
            }
        }

        /// <summary>
        /// Håndter klik på knap der fjerner alle items fra valgte listen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void RemoveAllButton_Click(object sender, EventArgs e)
        {
            // Mirrors AddAllButton_Click: every right item is appended to the left list before the
            // right list is cleared.
            leftgv.BeginUpdate();
            try
            {
                foreach (T row in _rightItems)
                {
                    _leftItems.Add(row);
                }
            }
            finally
            {
                leftgv.EndUpdate();
                leftgc.RefreshDataSource();
            }

            rightgv.BeginUpdate();
            try
            {
                _rightItems.Clear();
            }
            finally
            {
                rightgv.EndUpdate();
                rightgc.RefreshDataSource();
            }
        }

        public void SaveLayout(string title)
        {
            Layouts layouts = new Layouts(SystemData.Instance.ValdafenDb);
            // nameof gives the same class name for every T, so all instances share the stored
            // layouts for a given title and user, with one entry per grid.
            layouts.SaveLayout(leftgv, "Bankafstemning", nameof(BaDoubleGridViewGeneric), nameof(leftgv), title, SystemData.Instance.ActiveUser.UserInit, false);
            layouts.SaveLayout(rightgv, "Bankafstemning", nameof(BaDoubleGridViewGeneric), nameof(rightgv), title, SystemData.Instance.ActiveUser.UserInit, false);
        }

        public void LoadLayout(string title)
        {
            Layouts layouts = new Layouts(SystemData.Instance.ValdafenDb);
            // Reads the same keys that SaveLayout writes, so a title saved there restores both
            // grids here.
            layouts.LoadLayout(leftgv, "Bankafstemning", nameof(BaDoubleGridViewGeneric), nameof(leftgv), title, SystemData.Instance.ActiveUser.UserInit);
            layouts.LoadLayout(rightgv, "Bankafstemning", nameof(BaDoubleGridViewGeneric), nameof(rightgv), title, SystemData.Instance.ActiveUser.UserInit);
        }
    }
}
