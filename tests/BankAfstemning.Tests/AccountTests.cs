using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using BankAfstemning.Args;
using BankAfstemning.Models;
using KonvBririZaToolbox.Kode;
using Xunit;

namespace BankAfstemning.Tests
{
    /// <summary>
    /// Bank accounts linked to the ledger's cash accounts (CheckKonto) of company 10: Drift on an
    /// open cash account, Lukket on a closed one and Annulleret with the annulled status.
    /// </summary>
    public class AccountTests : StandInDatabase
    {
        /// <summary>
        /// Id of the group returned for "Drift"; a1 is saved with this id, so the group owns it.
        /// </summary>
        private readonly int _groupId;
        /// <summary>
        /// DSBankAccountId of a1, the only bank account linked to the open cash account;
        /// transaction rows in the tests are keyed on it.
        /// </summary>
        private readonly int _drift;

        public AccountTests()
        {
            // Cash account 1 (art 5810) has status code 101 'Åben' and cash account 2 (art 5820)
            // has 102 'Lukket'. Linking a2 to account 2 is what puts it among the closed accounts
            // in the listing test.
            Execute(@"insert into Kode (KodeId, KodeTabel, KodeTabelGruppe, KodeTekst) values (101, 'LikvidStatus', 1, 'Åben'), (102, 'LikvidStatus', 2, 'Lukket')
                      insert into Finselskab (FinSelskabId, FinSelskabNr, FinSelskabNavn) values (1, 10, 'Boligselskabet')
                      insert into FinKtoPlanArter (FinKtoPlanArterId, FinSelskabNr, Art, KontoTekst) values (1, 10, '5810', 'Bank'), (2, 10, '5820', 'Bank 2')
                      insert into CheckKonto (CheckKontoId, FinSelskabNr, CheckKontoNavn, Art, LikvidStatus) values (1, 10, 'Drift', '5810', 101), (2, 10, 'Lukket', '5820', 102)");
            // The code list is built after the Kode rows are inserted, so it holds 101 and 102.
            SystemData.Instance.BoligKodeList = new Koder(Server.ConnectionString);
            _groupId = new GruppeHandler(Db).GetGruppe("Drift").GruppeId;
            var list = new BankAccountList(Db);
            // Only a1 is saved with the group id; a2 and a3 are saved with null. Assert.Empty
            // requires both saves to return no messages.
            var messages = list.SaveAccounts(Db, new List<BankAccount> { Account("a1", "Drift") }, _groupId, false);
            messages.AddRange(list.SaveAccounts(Db, new List<BankAccount> { Account("a2", "Lukket"), Account("a3", "Annulleret") }, null, false));
            Assert.Empty(messages);
            // Links and status are set directly in the table: a1 to cash account 1, a2 to the
            // closed cash account 2. a3 stays unlinked and gets Status 2, which the listing test
            // expects to be treated as annulled.
            Execute("update DSBankAccount set LinkedAccountId = 1 where Id = 'a1' update DSBankAccount set LinkedAccountId = 2 where Id = 'a2' " +
                    "update DSBankAccount set Status = 2 where Id = 'a3'");
            _drift = Scalar<int>("select DSBankAccountId from DSBankAccount where Id = 'a1'");
        }

        /// <summary>
        /// The account number is "000" plus the id, e.g. "000a1", so each account's number is
        /// distinct.
        /// </summary>
        private static BankAccount Account(string id, string name) =>
            new BankAccount { Id = id, Name = name, Type = "Account", BankCode = "1234", AccountNumber = "000" + id, LastBankSync = new DateTime(2024, 3, 1) };

        /// <summary>
        /// Names are sorted so that assertions do not depend on the order the list returns.
        /// </summary>
        private List<string> Names(BankAccountList list) => list.Select(a => a.Name).OrderBy(n => n).ToList();

        [Fact]
        public void BankAccounts_LeaveOutClosedAndAnnulledAccounts_UnlessAllAreShown()
        {
            var list = new BankAccountList(Db);

            // With every filter null and the fifth argument left out, only Drift remains. Lukket
            // and Annulleret are left out. LinkedAccountId 1 and company 10 come from the
            // cash-account link.
            list.GetBankAccounts(null, null, null, null);
            Assert.Equal(new[] { "Drift" }, Names(list));
            Assert.Equal(1, list[0].LinkedAccountId);
            Assert.Equal(10, list[0].FinSelskabNr);

            // Passing true as the fifth argument brings back the closed and annulled accounts too.
            list.GetBankAccounts(null, null, null, null, true);
            Assert.Equal(new[] { "Annulleret", "Drift", "Lukket" }, Names(list));
        }

        [Fact]
        public void AnAccountWithoutBankCode_TakesItFromItsOwnIban_OrElseFromItsBban()
        {
            // "DK50" + "1234" + "0001234567" splits into bank code 1234 and account number
            // 0001234567. The short IBAN "DK50 9999" does not give a full split, so the Bban
            // "9999-555" is split at its dash into 9999 and 555.
            var full = new BankAccount { Iban = "DK5012340001234567" };
            var shortIban = new BankAccount { Iban = "DK50 9999", Bban = "9999-555" };

            full.FixAccount();
            shortIban.FixAccount();

            Assert.Equal("1234 0001234567", full.BankCode + " " + full.AccountNumber);
            Assert.Equal("9999 555", shortIban.BankCode + " " + shortIban.AccountNumber);
        }

        [Fact]
        public void SavingAnAccountForAGroup_GivesItToTheGroup_AndTheGroupSeesOnlyItsAccounts()
        {
            // The group's OwnedAccounts holds only a1's id, even though a2 and a3 exist.
            Assert.Equal(new[] { _drift }, new GruppeHandler(Db).GetGroupById(_groupId).OwnedAccounts);
            var list = new BankAccountList(Db);

            // A user with the group id sees only the group's account, even with closed and
            // annulled accounts shown.
            list.GetBankAccounts(new User { DsGruppeid = _groupId }, null, null, null, true, true);

            Assert.Equal(new[] { "Drift" }, Names(list));
        }

        [Fact]
        public void ExternalAccounts_ForAPeriod_ListTheCashAccountsWithTheirBankAccounts()
        {
            // The March 2024 list has one entry per cash account, ids 1 and 2. Drift's
            // LinkedAccountId and art 5810 come from the constructor's rows.
            var list = new ExternalAccountList(Db, null, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31));

            Assert.Equal(new[] { 1, 2 }, list.Select(a => a.AccountId).OrderBy(i => i));
            var drift = list.Single(a => a.AccountId == 1);
            Assert.Equal(_drift, drift.LinkedAccountId);
            Assert.Equal("5810", drift.Art);
            Assert.Equal(new DateTime(2024, 3, 31), list.ToDate);
        }

        [Fact]
        public void NearAmountSearch_FindsEqualAmounts_Multiples_AndSwappedDigits()
        {
            // Search amount 123.45. t1 is equal. t2 = 2 × 123.45 = 246.90, a multiple. t3 = 132.45
            // differs by 9.00, a multiple of 9, as swapped digits give. t4 at 500.00 matches none,
            // so it must not be found.
            Execute($@"insert into DSBankTransaction (DSBankAccountId, CustomerId, Id, [Date], [Text], Amount) values
                       ({_drift}, 0, 't1', '2024-03-04', 'Husleje', 123.45), ({_drift}, 0, 't2', '2024-03-05', 'Dobbelt', 246.90),
                       ({_drift}, 0, 't3', '2024-03-06', 'Ombyttet', 132.45), ({_drift}, 0, 't4', '2024-03-07', 'Andet', 500.00)");
            // Amount search type 1 with FraBelob 123.45, and a date range over March. Every other
            // search type is -1.
            var args = new FindTransationsArgs
            {
                AmountSearchType = 1, FraBelob = 123.45, AccountSearchType = -1, FinansEnhedsSearchType = -1, AccountId = _drift,
                DateSearchType = 2, From = new DateTime(2024, 3, 1), To = new DateTime(2024, 3, 31), AfstemDateSearchType = -1
            };

            // Sorting by date lines the results up with t1, t2, t3.
            var found = new BankTransactionList(Db, Translator.Instance, false).FindTransaction(args).OrderBy(r => r.Date).ToList();

            Assert.Equal(new[] { "Husleje", "Dobbelt", "Ombyttet" }, found.Select(r => r.Text));
            // The expected labels come from the same SearchMatchTypeStr method, so only the chosen
            // match type is compared, not its wording.
            Assert.Equal(new[] { SearchMatchType.Belob, SearchMatchType.Delelig, SearchMatchType.Modulus9 }
                .Select(t => found[0].SearchMatchTypeStr((int)t)), found.Select(r => r.MatchType));
        }

        [Fact]
        public void BankBalance_AtADate_ComesFromTheConfirmedOpeningBalance_OrFromTheBanksOwnBalance()
        {
            // Opening balance 1000 on 1 March. p1 (+7, 20 Feb) lies before it. p2 is booked +100
            // with bank balance 1100. p3 is reserved −40 with balance 1060. p4 is on the negated
            // account id, and no expected figure includes its 9.
            Execute($@"update DSBankAccount set PrimoSaldo = 1000, PrimoSaldoDate = '2024-03-01' where DSBankAccountId = {_drift}
                       insert into DSBankTransaction (DSBankAccountId, Id, [Date], Amount, State, AccountBalance) values
                       ({_drift}, 'p1', '2024-02-20', 7, 'Booked', null), ({_drift}, 'p2', '2024-03-05', 100, 'Booked', 1100),
                       ({_drift}, 'p3', '2024-03-10', -40, 'Reserved', 1060), (-{_drift}, 'p4', '2024-03-06', 9, 'Booked', null)");
            decimal Primo(int month, int day, bool bankBalance, bool withoutReserved) =>
                new BankAccountList().GePrimoBank(Db, _drift, new DateTime(2024, month, day), bankBalance, withoutReserved);

            // On 1 March: 1000. On 11 March: 1000 + 100 − 40 = 1060, or 1100 when reserved lines
            // are excluded. On 1 February: 1000 − 7 = 993, working back over p1.
            Assert.Equal(1000m, Primo(3, 1, false, false));
            Assert.Equal(1060m, Primo(3, 11, false, false));
            Assert.Equal(1100m, Primo(3, 11, false, true));
            Assert.Equal(993m, Primo(2, 1, false, false));
            // With bankBalance true the figures are the same: 1060 and 1100 match the
            // AccountBalance of p3 and p2, and 993 still works back from the opening balance.
            Assert.Equal(1060m, Primo(3, 11, true, false));
            Assert.Equal(1100m, Primo(3, 11, true, true));
            Assert.Equal(993m, Primo(2, 1, true, false));
        }

        [Fact]
        public void AnAccountIsReconciled_WhenEveryBankLineAndPostingIsHandled_AndTheBalancesAgree()
        {
            // Two bank lines (+100, −40) and two postings with the same amounts and dates, so both
            // sides net to 60.
            Execute($@"insert into DSBankTransaction (DSBankAccountId, Id, [Date], Amount) values ({_drift}, 'b1', '2024-03-05', 100), ({_drift}, 'b2', '2024-03-10', -40)
                       insert into FinPos (FinPosId, FinSelskabNr, Art, BogforingsDato, Tekst, Belob) values (1, 10, '5810', '2024-03-05', 'Ind', 100), (2, 10, '5810', '2024-03-10', 'Ud', -40)");
            var list = new ExternalAccountList(Db, null, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31));
            var drift = list.Single(a => a.AccountId == 1);
            var settings = new UserSettingsClass { ValidateUltimo = true };
            // Reruns CheckAtunement on the same drift object, so each assertion sees the rows as
            // they stand at that moment.
            bool Reconciled()
            {
                list.CheckAtunement(drift, settings, new CalcMethodParams());
                return drift.IsAttuned;
            }

            // Unmapped bank lines fail. Mapped bank lines with unhandled postings still fail. Once
            // both postings are mapped, the account is reconciled.
            Assert.False(Reconciled());
            Execute("update DSBankTransaction set IsMapped = 1");
            Assert.False(Reconciled());
            Execute("insert into DSExternalTransaction (FinPosId, IsMapped) values (1, 1), (2, 1)");
            Assert.True(Reconciled());
            // Posting 3 (+5) is marked ignored, so no line is left unhandled, but the ledger now
            // nets 65 against the bank's 60. That fails only while ValidateUltimo is on.
            Execute("insert into FinPos (FinPosId, FinSelskabNr, Art, BogforingsDato, Tekst, Belob) values (3, 10, '5810', '2024-03-20', 'Gebyr', 5) " +
                    "insert into DSExternalTransaction (FinPosId, [Ignore]) values (3, 1)");
            Assert.False(Reconciled());
            settings.ValidateUltimo = false;
            Assert.True(Reconciled());
            // b0 is dated before the period and was inserted after the IsMapped update. It is
            // ignored until ValidatePrior is turned on.
            Execute($"insert into DSBankTransaction (DSBankAccountId, Id, [Date], Amount) values ({_drift}, 'b0', '2024-02-10', 3)");
            Assert.True(Reconciled());
            settings.ValidatePrior = true;
            Assert.False(Reconciled());
        }

        [Fact]
        public void LockingAnAccount_HoldsItForThatUserUntilReleased()
        {
            // Locking again by the holder succeeds. Another user is refused until the holder
            // releases the lock, after which SidstLaastAf names the new holder.
            Assert.True(Lock("AB", true));
            Assert.True(Lock("AB", true));
            Assert.False(Lock("CD", true));
            Lock("AB", false);
            Assert.True(Lock("CD", true));
            Assert.Equal("CD", Scalar<string>($"select SidstLaastAf from DSBankAccount where DSBankAccountId = {_drift}"));
        }

        /// <summary>
        /// Calls the procedure as the open-banking sync does: a row back means the lock is held.
        /// </summary>
        private bool Lock(string user, bool lockAccount)
        {
            using (var conn = new SqlConnection(Server.ConnectionString))
            using (var cmd = new SqlCommand("dbo.Ds_LaasBankKonto", conn) { CommandType = CommandType.StoredProcedure })
            {
                cmd.Parameters.AddWithValue("@BrugerInit", user);
                cmd.Parameters.AddWithValue("@KontoId", _drift);
                cmd.Parameters.AddWithValue("@JaNej", lockAccount ? 1 : 0);
                conn.Open();
                // The result is true when the procedure returns at least one row.
                using (var reader = cmd.ExecuteReader())
                    return reader.Read();
            }
        }
    }
}
