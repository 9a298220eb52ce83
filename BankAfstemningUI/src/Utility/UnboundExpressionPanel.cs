/*
 * Embeds a DevExpress expression editor in a borderless panel so that the expression can be edited
 * inside a host form. StartEdit stores the host form and a copy of the columns, discards any
 * earlier editor and builds a new one, which shows each column under its display name with its
 * type. OK copies the edited expression into the panel's Text and closes the host with
 * DialogResult.OK, while Cancel closes it with DialogResult.Cancel. The OK and Cancel handlers use
 * _parent and _view, so a successful StartEdit must come before them.
 */
using BankAfstemning.Formel;
using DevExpress.Data.Controls.ExpressionEditor;
using DevExpress.DataAccess.UI.ExpressionEditor;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BankAfstemningUI.Utility
{
    [ToolboxItem(true)]
    [DesignerCategory("")]
    public class UnboundExpressionPanel : PanelControl
    {
        private ExpressionEditorView _view;
        private List<ColInfoClass> _columns;
        private Form _parent;

        public UnboundExpressionPanel()
        {
            BorderStyle = BorderStyles.NoBorder;
        }

        /// <summary>
        /// Removes the old editor from the panel and disposes it; _view still points at it until
        /// StartEdit assigns the new editor.
        /// </summary>
        private void DestroyExpressionControls()
        {
            if (_view != null)
            {
                Controls.Remove(_view);
                _view.Dispose();
            }
        }

        private ExpressionEditorView CreateExpressionControl()
        {
            var exView = new ExpressionEditorControl();
            var context = ExpressionEditorContextHelperUI.CreateContext(exView.LookAndFeel);

            List<ColumnInfo> alleColumns = new List<ColumnInfo>();
            // Each column is listed with an empty category and no parent, so the editor shows a
            // flat list of display names.
            foreach(ColInfoClass c in _columns)
            {
                ColumnInfo column = new ColumnInfo()
                {
                    Category = "",
                    Name = c.DisplayName,
                    Parent = null,
                    Type = c.ColInfo.Type,
                };
                alleColumns.Add(column);
            }

            context.Columns.AddRange(alleColumns);
            exView.Context = context;
            // TopLevel is false and the border is removed so the editor form can live as a docked
            // child control inside this panel.
            var exEditor = new ExpressionEditorView(exView.LookAndFeel, exView)
            {
                Dock = DockStyle.Fill,
                TopLevel = false,
                FormBorderStyle = FormBorderStyle.None
            };
            exEditor.Ok += ExpressionView_Ok;
            exEditor.Cancel += ExpressionView_Cancel;
            exEditor.Visible = true;
            return exEditor;
        }

        public void StartEdit(string expression, IEnumerable<ColInfoClass> columns, Form parent)
        {
            // If either argument is null, the call does nothing and any earlier editor and host
            // stay in place.
            if (columns != null && parent != null)
            {
                _parent = parent;
                _columns = columns.ToList();
                // Layout is suspended while the old editor is swapped for the new one, so the
                // panel lays out only once, at ResumeLayout.
                SuspendLayout();
                DestroyExpressionControls();
                _view = CreateExpressionControl();
                Controls.Add(_view);
                _view.ExpressionString = expression;

                ResumeLayout();
            }
        }

        public void ExpressionView_Ok(object sender, EventArgs e)
        {

            // The edited expression is exposed through the panel's Text property before the host
            // form closes.
            this.Text = _view.ExpressionString;
            _parent.DialogResult = System.Windows.Forms.DialogResult.OK;
            _parent.Close();
        }

        public void ExpressionView_Cancel(object sender, EventArgs e)
        {
            _parent.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            _parent.Close();
        }

    }
}
