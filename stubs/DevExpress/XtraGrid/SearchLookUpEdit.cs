// Stand-in for the DevExpress WinForms suite (not the real library): the search lookup editor's
// settings. Its cells show the DisplayMember text of the DataSource row whose ValueMember equals the
// value; the editor is a drop-down list of those rows. View holds the columns of the popup grid.
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemSearchLookUpEdit : RepositoryItemLookUpEditBase
    {
        private GridView _view;

        public override string EditorTypeName => "SearchLookUpEdit";

        /// <summary>The view of the popup's rows.</summary>
        public GridView View => _view ?? (_view = new GridView());

        public override Control CreateEditor() => new LookUpList(this);

        /// <summary>A drop-down list of the lookup rows; EditValue is the chosen row's ValueMember value.</summary>
        private sealed class LookUpList : ComboBox, IEditValue
        {
            private readonly RepositoryItemSearchLookUpEdit _properties;

            public LookUpList(RepositoryItemSearchLookUpEdit properties)
            {
                _properties = properties;
                DropDownStyle = ComboBoxStyle.DropDownList;
                foreach (var row in properties.GetRows()) Items.Add(new Entry(row, properties));
                SelectedIndexChanged += (s, e) => EditValueChanged?.Invoke(this, EventArgs.Empty);
            }

            public event EventHandler EditValueChanged;

            public object EditValue
            {
                get => (SelectedItem as Entry)?.Value;
                set
                {
                    SelectedIndex = -1;
                    for (int i = 0; i < Items.Count; i++)
                        if (DevExpress.XtraGrid.Views.Base.ColumnView.ValuesEqual(((Entry)Items[i]).Value, value)) SelectedIndex = i;
                }
            }

            private sealed class Entry
            {
                private readonly string _text;

                public Entry(object row, RepositoryItemSearchLookUpEdit properties)
                {
                    Value = GetMember(row, properties.ValueMember);
                    _text = Convert.ToString(GetMember(row, properties.DisplayMember), CultureInfo.CurrentCulture);
                }

                public object Value { get; }

                public override string ToString() => _text;
            }
        }
    }
}
