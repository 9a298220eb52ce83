// Stand-in for the DevExpress WinForms suite (not the real library): the expression editor. The
// editor is a plain form part: a text box for the expression, the columns (double-click inserts
// [Name]) and the functions (built-in and registered custom ones); OK checks that the text parses.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Controls.ExpressionEditor;
using DevExpress.Data.Filtering;
using DevExpress.LookAndFeel;

namespace DevExpress.Data.Controls.ExpressionEditor
{
    /// <summary>A column offered to an expression: its name, type and category.</summary>
    public class ColumnInfo
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public Type Type { get; set; }
        public string Category { get; set; }
        public ColumnInfo Parent { get; set; }
        public List<ColumnInfo> Columns { get; } = new List<ColumnInfo>();

        public override string ToString() => Caption ?? Name;
    }

    public class ExpressionEditorContext
    {
        public List<ColumnInfo> Columns { get; } = new List<ColumnInfo>();

        /// <summary>The functions offered: the built-in ones and the registered custom functions.</summary>
        public IEnumerable<string> GetFunctionNames()
            => Enum.GetNames(typeof(FunctionOperatorType))
                .Where(n => n != nameof(FunctionOperatorType.None) && !n.StartsWith("Custom", StringComparison.Ordinal))
                .Concat(CriteriaOperator.GetCustomFunctions().Select(f => f.Name))
                .OrderBy(n => n, StringComparer.OrdinalIgnoreCase);
    }
}

namespace DevExpress.DataAccess.UI.ExpressionEditor
{
    public static class ExpressionEditorContextHelperUI
    {
        public static ExpressionEditorContext CreateContext(UserLookAndFeel lookAndFeel) => new ExpressionEditorContext();
    }

    public class ExpressionEditorControl : Control
    {
        public ExpressionEditorContext Context { get; set; } = new ExpressionEditorContext();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel(null);
    }

    /// <summary>Edits ExpressionString; Ok is raised when OK is pressed on a text that parses, Cancel on Cancel.</summary>
    public class ExpressionEditorView : Form
    {
        private readonly TextBox _expression = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, AcceptsReturn = true };
        private readonly ListBox _columns = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly ListBox _functions = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly Label _message = new Label { Dock = DockStyle.Fill, ForeColor = Color.DarkRed, AutoEllipsis = true };

        public ExpressionEditorView(UserLookAndFeel lookAndFeel, ExpressionEditorControl control)
        {
            LookAndFeel = lookAndFeel;
            Text = "Expression";
            Size = new Size(640, 420);
            var context = control?.Context ?? new ExpressionEditorContext();
            foreach (var column in context.Columns) _columns.Items.Add(column);
            foreach (var name in context.GetFunctionNames()) _functions.Items.Add(name);
            _columns.DoubleClick += (s, e) => { if (_columns.SelectedItem is ColumnInfo c) Insert("[" + c.Name + "]"); };
            _functions.DoubleClick += (s, e) => { if (_functions.SelectedItem is string f) Insert(f + "()"); };

            var ok = new Button { Text = "OK", Width = 80 };
            var cancel = new Button { Text = "Cancel", Width = 80 };
            ok.Click += (s, e) => OnOk();
            cancel.Click += (s, e) => Cancel?.Invoke(this, EventArgs.Empty);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);

            var lists = new SplitContainer { Dock = DockStyle.Fill };
            lists.Panel1.Controls.Add(_columns);
            lists.Panel2.Controls.Add(_functions);
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 4 };
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 40));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 60));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 24));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 36));
            layout.Controls.Add(_expression, 0, 0);
            layout.Controls.Add(lists, 0, 1);
            layout.Controls.Add(_message, 0, 2);
            layout.Controls.Add(buttons, 0, 3);
            Controls.Add(layout);
        }

        public UserLookAndFeel LookAndFeel { get; }

        public event EventHandler Ok;
        public event EventHandler Cancel;

        public string ExpressionString
        {
            get => _expression.Text;
            set => _expression.Text = value ?? string.Empty;
        }

        private void Insert(string text)
        {
            int start = _expression.SelectionStart;
            _expression.SelectedText = text;
            _expression.SelectionStart = start + text.Length;
            _expression.Focus();
        }

        private void OnOk()
        {
            try
            {
                CriteriaOperator.Parse(ExpressionString);
            }
            catch (CriteriaParserException ex)
            {
                _message.Text = ex.Message;
                return;
            }
            _message.Text = string.Empty;
            Ok?.Invoke(this, EventArgs.Empty);
        }
    }
}
