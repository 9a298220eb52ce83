using System.Collections.Generic;
using BankAfstemning.Formel;
using DevExpress.XtraEditors;

namespace BankAfstemningUI.Utility
{
    /// <summary>
    /// The formula editor: an UnboundExpressionPanel over the given columns, which closes the dialog
    /// with OK or Cancel. Expression is the edited formula, with the columns' display names.
    /// </summary>
    public partial class ComponentDlg : XtraForm
    {
        public ComponentDlg(string formula, List<ColInfoClass> columns)
        {
            InitializeComponent();
            expressionpnl.StartEdit(formula, columns, this);
        }

        public string Expression => expressionpnl.Text;
    }
}
