using System;
using System.Globalization;
using System.Linq;
using BankAfstemning.Models;
using BankAfstemningUI.Cache;
using DevExpress.XtraGrid.Views.Grid;

namespace BankAfstemningUI.Tests
{
    /// <summary>
    /// Bank lines and ledger postings of the fixture's account (bank account "Driftskonto", cash
    /// account 1 of company 10) dated today, so inside the program's default period (the first of
    /// the month to today), and MainForm with that account chosen on the reconciliation page.
    /// </summary>
    internal static class ReconciliationTestData
    {
        public static string Today => DateTime.Today.ToString("yyyy-MM-dd");

        /// <summary>A bank line; flags m/i/t make it matched, ignored or reversed. Returns its id.</summary>
        public static int Bank(this UiFixture ui, decimal amount, string text, string flags = "")
        {
            ui.Execute($@"insert into DSBankTransaction (DSBankAccountId, Id, [Date], [Text], Amount, State, IsMapped, [Ignore], IsTilbageFoert)
                          values ({ui.BankAccountId}, '{text}', '{Today}', '{text}', {amount.ToString(CultureInfo.InvariantCulture)}, 'Booked',
                          {Flag(flags, 'm')}, {Flag(flags, 'i')}, {Flag(flags, 't')})");
            return ui.Scalar<int>("select max(DSBankTransactionId) from DSBankTransaction");
        }

        /// <summary>A ledger posting on the cash account (art 5810) of the company, 10 unless given.</summary>
        public static void Posting(this UiFixture ui, int id, decimal amount, string text, int company = 10)
        {
            ui.Execute($@"insert into FinPos (FinPosId, FinSelskabNr, Art, BogforingsDato, Tekst, Belob, BilagsNr)
                          values ({id}, {company}, '5810', '{Today}', '{text}', {amount.ToString(CultureInfo.InvariantCulture)}, '{id}')");
        }

        /// <summary>The bank line and the posting stored as matched, as a match leaves them.</summary>
        public static void Matched(this UiFixture ui, int bankId, int finPosId) => ui.Execute($@"
            insert into DSTransactionMapping (DSBankTransactionId, DSExternTransactionId) values ({bankId}, {finPosId})
            update DSBankTransaction set IsMapped = 1 where DSBankTransactionId = {bankId}
            insert into DSExternalTransaction (FinPosId, IsMapped, [Ignore], IsTilbageFoert) values ({finPosId}, 1, 0, 0)");

        /// <summary>
        /// A second account: company 20 "Andelsforeningen" with cash account 2 "Anlæg" (art 5810),
        /// linked to bank account "Anlægskonto", with a bank line of 50 "Åben".
        /// </summary>
        public static void SecondAccount(this UiFixture ui) => ui.Execute($@"
            insert into Finselskab (FinSelskabId, FinSelskabNr, FinSelskabNavn) values (2, 20, 'Andelsforeningen')
            insert into FinKtoPlanArter (FinKtoPlanArterId, FinSelskabNr, Art, KontoTekst) values (2, 20, '5810', 'Bank')
            insert into CheckKonto (CheckKontoId, FinSelskabNr, CheckKontoNavn, Art, LikvidStatus) values (2, 20, 'Anlæg', '5810', 101)
            insert into DSBankAccount (DSUserId, Id, Name, Type, BankCode, AccountNumber, LinkedAccountId, Currency)
            select DSUserId, 'konto-anlaeg', 'Anlægskonto', 'Current', '1234', '0007654321', 2, 'DKK' from DSBankAccount where Id = 'konto-drift'
            insert into DSBankTransaction (DSBankAccountId, Id, [Date], [Text], Amount, State, IsMapped, [Ignore], IsTilbageFoert)
            select DSBankAccountId, 'b2', '{Today}', 'Åben', 50, 'Booked', 0, 0, 0 from DSBankAccount where Id = 'konto-anlaeg'");

        private static int Flag(string flags, char flag) => flags.IndexOf(flag) >= 0 ? 1 : 0;

        /// <summary>
        /// MainForm started, the reconciliation page shown ("Afstemning") and the account chosen by a
        /// double-click on it, as the user does.
        /// </summary>
        public static MainForm OpenReconciliation(this UiFixture ui)
        {
            var form = ui.ShowMainForm();
            ui.Click(form, "Afstemfane");
            ui.Ui(() => UiFixture.Call(form, "EAgv_DoubleClick", Grid(form, "EAgv"), EventArgs.Empty));
            ui.WaitUntil(() => PersistentData.TransactionMergeHelper != null && !UiFixture.Field<System.Windows.Forms.Timer>(form, "accountselecttimer").Enabled);
            return form;
        }

        public static GridView Grid(object owner, string name) => UiFixture.Field<GridView>(owner, name);

        /// <summary>The texts of a grid's rows, in the grid's order.</summary>
        public static string[] Texts(object owner, string grid)
        {
            var view = Grid(owner, grid);
            return Enumerable.Range(0, view.RowCount).Select(h => RowText(view.GetRow(h))).ToArray();
        }

        private static string RowText(object row) => row is BankTransaction bank ? bank.Text : ((ExternalTransaction)row).Text;

        /// <summary>Selects exactly the rows with these texts (focusing the first), as clicks on them do.</summary>
        public static void Select(object owner, string grid, params string[] texts)
        {
            var view = Grid(owner, grid);
            view.ClearSelection();
            foreach (var handle in Enumerable.Range(0, view.RowCount).Where(h => texts.Contains(RowText(view.GetRow(h)))))
            {
                if (view.GetSelectedRows().Length == 0)
                    view.FocusedRowHandle = handle;
                view.SelectRow(handle);
            }
        }
    }
}
