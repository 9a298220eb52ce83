/*
 * Checks that bank lines and ledger postings become journal lines of journal 1, through
 * TransferKladdelin and BankTransactionList.BogforAutoLinjer. Kladdelin is read back as
 * pipe-joined strings of line number, voucher number, account, amount, text and counter account.
 * The constructor adds journal 1 and resets the user and settings held by the shared SystemData
 * instance. Tests then change those settings before posting.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using BankAfstemning.Integration;
using BankAfstemning.Models;
using KonvBririZaToolbox.Db;
using KonvToolbox;
using Xunit;

namespace BankAfstemning.Tests
{
    /// <summary>
    /// Bank lines posted as journal lines (Kladdelin) of journal 1: by hand, and automatically by the
    /// auto-posting rules, as the reconciliation page and the automatic run post them.
    /// </summary>
    public class PostingTests : ReconciliationDatabase
    {
        /// <summary>
        /// The seeded cash account and its single bank account, read once in the constructor and
        /// handed to each TransferKladdelin built from both.
        /// </summary>
        private readonly ExternalAccount _account;
        private readonly BankAccount _bankAccount;

        public PostingTests()
        {
            Execute("insert into Kladdehoved (KladdeHovedId, KladdeNavn, EjetAf) values (1, 'Bank', 'AB')");
            _account = Accounts().Single();
            var banks = new BankAccountList(Db);
            // Single below holds because the seeded data has exactly one bank account.
            banks.GetBankAccounts(null, null, null, null, true);
            _bankAccount = banks.Single();
            // Each test instance resets the shared user and settings, so a change such as the auto
            // rules or DankladdelinIEn made in one test is replaced before the next.
            SystemData.Instance.ActiveUser = User;
            SystemData.Instance.SystemSetting = new SystemSettings();
            SystemData.Instance.UserSettings = new UserSettingsClass();
        }

        private BankTransactionList BankList() => new BankTransactionList(Db, BankAccountId, From, To, Translator.Instance, false);

        /// <summary>
        /// Amounts use the invariant two-decimal format, so 100 becomes 100.00 and the expected
        /// strings do not depend on culture.
        /// </summary>
        private List<string> Lines() => BririZaDatabase.GetData(new SqlConnection(Server.ConnectionString),
            "select LinieNr, BilagsNr, KontoStreng, Belob, Tekst, ModKontoStreng from Kladdelin order by LinieNr",
            r => string.Join("|", r.GetInt32(0), r.GetString(1), r.GetString(2), r.GetDecimal(3).ToString("0.00", CultureInfo.InvariantCulture), r.GetString(4), r.GetString(5)), true);

        /// <summary>
        /// Serialises the rules to the XML string form that SystemSetting.BogforAutoRegler holds.
        /// </summary>
        private static string Rules(params BogfoerRegel[] rules) => new List<BogfoerRegel>(rules).SaveToXmlString();

        /// <summary>
        /// Names the rule after its priority. Text and alias stay null unless given; the Husleje
        /// rule has neither and yields voucher * with the bank text.
        /// </summary>
        private static BogfoerRegel Rule(int priority, string pattern, string art, string text = null, string alias = null) => new BogfoerRegel
        {
            Navn = new CData("Regel " + priority), Prioritet = priority, Pattern = pattern, Art = new CData(art),
            BogforTekst = text == null ? null : new CData(text), BilagsAlias = alias == null ? null : new CData(alias)
        };

        [Fact]
        public void PostingABankLine_WritesALinePairAgainstTheCashAccount_AndTiesTheLineToIt()
        {
            var id = Bank("2024-03-04", 100, "Indbetaling");
            var list = BankList();
            var transfer = new TransferKladdelin(SystemData.Instance, _account, _bankAccount);

            Assert.True(transfer.CreateKladdelin(list, 1, true, 0, "", true, false, false, false));

            Assert.Equal(new[] { "1|*|10-|-100.00|Indbetaling|", "2|-|10-5810|100.00|Indbetaling|" }, Lines());
            // The bank line is tied to the first of the two journal lines.
            Assert.Equal(Scalar<int>("select min(KladdeLinId) from Kladdelin"), Scalar<int>($"select KladdeLinId from DSBankTransaction where DSBankTransactionId = {id}"));

            // Posting again from a fresh list adds no lines, because the bank line already has a
            // journal line.
            Assert.True(new TransferKladdelin(SystemData.Instance, _account, _bankAccount).CreateKladdelin(BankList(), 1, true, 0, "", true, false, false, false));
            Assert.Equal(2, Lines().Count);
        }

        [Fact]
        public void AutoPosting_PostsTheLinesThatARuleMatches_ByTheFirstRuleInPriority()
        {
            Execute("insert into FinKtoPlanArter (FinKtoPlanArterId, FinSelskabNr, Art, KontoTekst, Alias) values (2, 10, '1100', 'Husleje', 'HUS')");
            // The rules are given out of order, so priority, not list position, decides which rule
            // applies.
            Bank("2024-03-04", -25, "Gebyr marts");
            Bank("2024-03-05", 5000, "Husleje 12");
            Bank("2024-03-06", 10, "Andet");
            SystemData.Instance.SystemSetting.BogforAutoRegler = Rules(
                Rule(2, "[Beløb] > 1000", "{alias:HUS}"),
                Rule(1, "StartsWith([Tekst], 'Gebyr')", "7300", "{t} {b}", "G"),
                Rule(3, "[Beløb] < 0", "9999"));

            // Gebyr marts matches rule 1 and rule 3. Priority 1 wins, giving alias G, art 7300,
            // text Gebyr marts Drift from {t} {b}, and 25.00 with the sign reversed. Husleje 12
            // matches only rule 2, and {alias:HUS} resolves to art 1100 through the
            // FinKtoPlanArter alias row. Andet matches nothing.
            BankList().BogforAutoLinjer(SystemData.Instance.SystemSetting.BogforAutoRegler, 0, _account, _bankAccount, 1, true, false, false);

            Assert.Equal(new[] { "1|G|10-7300|25.00|Gebyr marts Drift|10-5810", "2|*|10-1100|-5000.00|Husleje 12|10-5810" }, Lines());
            // KladdeLinId 0 marks a bank line with no journal line.
            Assert.Equal(new[] { "Andet" }, BankList().Where(t => t.KladdeLinId == 0).Select(t => t.Text));
        }

        [Fact]
        public void ReversingAPostingsTransaction_PostsEachOfItsPostingsNegated_WithTheCommentAsANote()
        {
            // Transaction 55 has postings 1 and 2, plus posting 3, auto-created with amount 0.
            // Posting 4 belongs to transaction 56. The code rows supply note type 140 and
            // dimension 210 for the assertions.
            Execute(@"insert into Kode (KodeId, KodeTabel, KodeTabelGruppe, KodeTekst) values (140, 'NoteType', 14, 'Kommentar'), (210, 'DIMENSION', 21, 'Note')
                      insert into FinPos (FinPosId, FinSelskabNr, Art, BogforingsDato, Tekst, Belob, BilagsNr, TransaktionId, AutoOprettetJN, MellemRegnJN) values
                      (1, 10, '5810', '2024-03-04', 'Husleje', 100, '7', 55, 'N', 'N'), (2, 10, '1100', '2024-03-04', 'Husleje', -100, '7', 55, 'N', 'N'),
                      (3, 10, '9000', '2024-03-04', 'Moms', 0, '7', 55, 'J', 'N'), (4, 10, '5810', '2024-03-05', 'Andet', 10, '8', 56, 'N', 'N')");
            // Reloaded after inserting the codes so the list contains them.
            SystemData.Instance.BoligKodeList = new KonvBririZaToolbox.Kode.Koder(Server.ConnectionString);

            // The expected lines show postings 1 and 2 negated under voucher R. The auto-created
            // zero posting and posting 4 produce no line.
            new TransferKladdelin(SystemData.Instance).DoFinans(2, 1, "R", true, "Forkert konto");

            Assert.Equal(new[] { "1|R|10-5810|-100.00|Husleje|", "2|-|10-1100|100.00|Husleje|" }, Lines());
            // The comment is stored as one note of type 140 for the user, and both journal lines
            // point at it through dimension 210.
            var note = Scalar<int>("select NoteID from Note where NoteType = 140 and BrugerInit = 'AB'");
            Assert.Equal(new[] { note, note }, Column<int>("select Nr from Kladdelindim where Dimension = 210"));
        }

        [Fact]
        public void RepostingLedgerPostings_OnOneLineEach_TakesTheCashAccountAsCounterAccount_AndTheGivenText()
        {
            Posting(1, "2024-03-04", 100, "Husleje");
            Posting(2, "2024-03-05", -40, "Gebyr");
            // With DankladdelinIEn on, each posting is expected to become a single line with the
            // cash account as counter account instead of a pair.
            SystemData.Instance.UserSettings.DankladdelinIEn = true;
            var postings = new ExternalTransactionList(Db, 1, From, To, false, true, "FinPos", "DSExternalTransaction");

            // Ordered by id so the line numbers follow postings 1 then 2. The text Omposteret
            // replaces each posting's own text.
            new TransferKladdelin(SystemData.Instance, _account).CreateKladdelinWithComment(postings.OrderBy(p => p.TransactionId).ToList(), 1, "Omposteret", "Forkert konto");

            Assert.Equal(new[] { "1|*|10-|100.00|Omposteret|10-5810", "2|*|10-|-40.00|Omposteret|10-5810" }, Lines());
        }
    }
}
