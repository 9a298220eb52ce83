// Stand-in for the DevExpress WinForms suite (not the real library): option objects, enums, event
// arguments and the hit information of the grid view. Options that change what the view shows
// tell the view; the rest are plain settings.
using System;
using System.Collections;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMultiSelectMode { RowSelect, CellSelect, CheckBoxRowSelect }

    public enum GridEditingMode { Default, Inplace, EditForm, EditFormInplace, EditFormInplaceHideCurrentRow }

    public enum GridBestFitMode { Default, Fast, Full }

    public enum RowVisibleState { Hidden, Visible, Partially }

    public abstract class ViewOptionsBase
    {
        internal event Action Changed;

        protected void Set<T>(ref T field, T value)
        {
            if (Equals(field, value)) return;
            field = value;
            Changed?.Invoke();
        }
    }

    public class GridOptionsView : ViewOptionsBase
    {
        private bool _rowAutoHeight;
        private bool _showDetailButtons = true;

        public bool RowAutoHeight { get => _rowAutoHeight; set => Set(ref _rowAutoHeight, value); }
        public bool ShowDetailButtons { get => _showDetailButtons; set => Set(ref _showDetailButtons, value); }
        /// <summary>
        /// These settings raise no Changed and nothing in the host reads them, so no group panel,
        /// footer or filter row ever appears, unlike DevExpress, which shows each part when its
        /// option is on.
        /// </summary>
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowFooter { get; set; }
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowGroupExpandCollapseButtons { get; set; } = true;
        public GridBestFitMode BestFitMode { get; set; }
    }

    public class GridOptionsSelection : ViewOptionsBase
    {
        private bool _multiSelect;
        private GridMultiSelectMode _multiSelectMode;

        public bool MultiSelect { get => _multiSelect; set => Set(ref _multiSelect, value); }
        public GridMultiSelectMode MultiSelectMode { get => _multiSelectMode; set => Set(ref _multiSelectMode, value); }
        public int CheckBoxSelectorColumnWidth { get; set; } = 30;
        public bool ResetSelectionClickOutsideCheckboxSelector { get; set; }
    }

    public class GridOptionsBehavior : ViewOptionsBase
    {
        private bool _editable = true;
        private bool _readOnly;

        public bool Editable { get => _editable; set => Set(ref _editable, value); }
        public bool ReadOnly { get => _readOnly; set => Set(ref _readOnly, value); }
        public DefaultBoolean AllowAddRows { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean AllowDeleteRows { get; set; } = DefaultBoolean.Default;
        public bool AllowIncrementalSearch { get; set; }
        public bool AutoPopulateColumns { get; set; } = true;
        public bool AutoSelectAllInEditor { get; set; } = true;
        public EditorShowMode EditorShowMode { get; set; }
        public GridEditingMode EditingMode { get; set; }
    }

    public class GridOptionsCustomization
    {
        public bool AllowSort { get; set; } = true;
    }

    public class GridOptionsFind : ViewOptionsBase
    {
        private bool _alwaysVisible;

        public bool AlwaysVisible { get => _alwaysVisible; set => Set(ref _alwaysVisible, value); }
    }

    public class GridOptionsPrint
    {
        public bool PrintSelectedRowsOnly { get; set; }
        /// <summary>Text (RTF) above the rows in a print or export.</summary>
        public string RtfPageHeader { get; set; } = string.Empty;
        /// <summary>Text (RTF) below the rows in a print or export.</summary>
        public string RtfPageFooter { get; set; } = string.Empty;
    }

    public class GridOptionsEditForm
    {
        public int PopupEditFormWidth { get; set; } = 500;
    }

    public class GridOptionsNavigation
    {
        public bool UseTabKey { get; set; } = true;
    }

    public class GridOptionsMenu
    {
        public bool ShowConditionalFormattingItem { get; set; }
    }

    public class GridOptionsLayout
    {
        public bool StoreFormatRules { get; set; }
    }

    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, AppearanceObject appearance)
        {
            RowHandle = rowHandle;
            Column = column;
            Appearance = appearance;
        }

        public int RowHandle { get; }
        public GridColumn Column { get; }
        public AppearanceObject Appearance { get; }
    }

    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

    /// <summary>The context menu about to show: handlers add items to Menu.</summary>
    public class PopupMenuShowingEventArgs : EventArgs
    {
        /// <summary>
        /// These arguments have no Allow flag and no menu type, unlike DevExpress, so a handler
        /// cannot stop the menu that way; here a handler stops it by setting Menu to null.
        /// </summary>
        public PopupMenuShowingEventArgs(Menu.GridViewMenu menu, GridHitInfo hitInfo)
        {
            Menu = menu;
            HitInfo = hitInfo;
        }

        public Menu.GridViewMenu Menu { get; set; }
        public GridHitInfo HitInfo { get; }
    }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    /// <summary>Asks for the rows that the detail view shows under a master row.</summary>
    public class MasterRowGetChildListEventArgs : EventArgs
    {
        /// <summary>
        /// Carries no RelationIndex, unlike DevExpress, whose arguments say which relation of the
        /// master row is asked for.
        /// </summary>
        public MasterRowGetChildListEventArgs(int rowHandle) { RowHandle = rowHandle; }

        public int RowHandle { get; }
        public IList ChildList { get; set; }
    }

    public delegate void MasterRowGetChildListEventHandler(object sender, MasterRowGetChildListEventArgs e);

    public class EditFormPreparedEventArgs : EventArgs
    {
        public EditFormPreparedEventArgs(System.Windows.Forms.Control panel) { Panel = panel; }

        public System.Windows.Forms.Control Panel { get; }
    }

    public delegate void EditFormPreparedEventHandler(object sender, EditFormPreparedEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>What lies under a point of the grid: a row, a cell (InRowCell), a column header.</summary>
    public class GridHitInfo
    {
        /// <summary>
        /// Has no HitTest kind and no flags for the group panel, footer or row indicator, unlike
        /// the DevExpress GridHitInfo.
        /// </summary>
        public Point HitPoint { get; internal set; }
        public int RowHandle { get; internal set; } = GridControl.InvalidRowHandle;
        public GridColumn Column { get; internal set; }
        public BaseView View { get; internal set; }
        public bool InRow { get; internal set; }
        public bool InRowCell { get; internal set; }
        public bool InColumn { get; internal set; }
    }
}

namespace DevExpress.XtraGrid.Menu
{
    /// <summary>The context menu of a grid view; PopupMenuShowing handlers fill its Items.</summary>
    public class GridViewMenu : DXPopupMenu
    {
        public GridViewMenu(Views.Grid.GridView view) { View = view; }

        public Views.Grid.GridView View { get; }
    }
}
