/*
 * Checks three account jobs against a seeded reconciliation database. These are linking bank
 * accounts to the ledger's cash accounts by number, creating and closing a cash account, and
 * copying ledger postings into a manual bank account. Each test inserts its own rows with Execute
 * and reads the results back with Column and Scalar from the base class.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using BankAfstemning.Integration;
using BankAfstemning.Models;
using KonvBririZaToolbox.Db;
using KonvToolbox;
using Xunit;

namespace BankAfstemning.Tests
{
    /// <summary>
    /// Bank accounts linked to the ledger's cash accounts by their numbers, cash accounts created
    /// and closed from the accounts page, and a manual account fed from the ledger.
    /// </summary>
    public class AccountJobsTests : ReconciliationDatabase
    {
        /// <summary>
        /// A fresh list on each call, so it includes the rows the test has just inserted.
        /// </summary>
        private BankAccountList BankAccounts()
        {
            var list = new BankAccountList(Db);
            list.GetBankAccounts(null, null, null, null, true);
            return list;
        }

        [Fact]
        public void AutoLinking_PairsBankAccountsWithCashAccounts_ByRegAndAccountNumber_ThenByAccountNumberAlone()
        {
            // b2 matches cash accounts 2 and 4 on reg 3001 and account 1234567 once the leading
            // zeros of 0001234567 are dropped; b3 has a different reg number from cash account 3,
            // but its 00555 matches 555; b4 matches nothing.
            Execute(@"insert into FinKtoPlanArter (FinKtoPlanArterId, FinSelskabNr, Art) values (2, 10, '5820'), (3, 10, '5830'), (4, 10, '5840')
                      insert into CheckKonto (CheckKontoId, FinSelskabNr, CheckKontoNavn, Art, PIRegNr, PIKontoNr, LikvidStatus) values
                      (2, 10, 'Drift 2', '5820', '3001', '1234567', 101), (3, 10, 'Danske', '5830', '3000', '555', 101), (4, 10, 'Anden', '5840', '3001', '1234567', 101)
                      insert into DSBankAccount (DSUserId, Id, Name, Type, BankCode, AccountNumber) values
                      (1, 'b2', 'Nordea', 'Account', '3001', '0001234567'), (1, 'b3', 'Danske', 'Account', '4180', '00555'), (1, 'b4', 'Ingen', 'Account', '9999', '42')");

            new AccountMergeHelper(BankAccounts(), new ExternalAccountList(Db, null, false)).AutoMergeAccounts();

            // a1-1 comes from a row this test does not insert; b2 goes to 2 and not to 4 although
            // both match, and b4 stays unlinked with an empty suffix.
            Assert.Equal(new[] { "a1-1", "b2-2", "b3-3", "b4-" },
                Column<string>("select Id + '-' + coalesce(cast(LinkedAccountId as varchar(10)), '') from DSBankAccount order by Id"));
        }

        [Fact]
        public void ACashAccountCreatedForABankAccount_IsOpenUntilItsStatusIsClosed()
        {
            // Code 102 is the closed LikvidStatus, and IdTabel records 1 as the last CHECKKONTO id
            // given out.
            Execute(@"insert into Kode (KodeId, KodeTabel, KodeTabelGruppe, KodeTekst) values (102, 'LikvidStatus', 2, 'Lukket')
                      insert into FinKtoPlanArter (FinKtoPlanArterId, FinSelskabNr, Art, KontoTekst) values (5, 10, '5850', 'Opsparing')
                      insert into IdTabel (TabelNavn, SidsteId) values ('CHECKKONTO', 1)");
            SystemData.Instance.BoligKodeList = new KonvBririZaToolbox.Kode.Koder(Server.ConnectionString);
            Assert.False(BoligHelper.LikvidKontoExists(10, "5850"));

            BoligHelper.CreateLikvidKontoInDb("Nordea", 10, "5850", "2222", "333", "Opsparingskonto");

            Assert.True(BoligHelper.LikvidKontoExists(10, "5850"));
            var id = Scalar<int>("select CheckKontoId from CheckKonto where Art = '5850'");
            // The new row takes its name from the last argument, FinKtoPlanArterId 5 from art
            // 5850, the reg and account numbers as given, and status 101, which keeps it in
            // ExternalAccountList.
            Assert.Equal("Opsparingskonto|5|2222|333|101", Scalar<string>(
                $"select CheckKontoNavn + '|' + cast(FinKtoPlanArterId as varchar(5)) + '|' + PIRegNr + '|' + PIKontoNr + '|' + cast(LikvidStatus as varchar(5)) from CheckKonto where CheckKontoId = {id}"));
            Assert.Contains(id, new ExternalAccountList(Db, null, false).Select(a => a.AccountId));

            // Setting status 102 removes the account from the list.
            BoligHelper.UpdateLikvidKontoStatus(102, id);
            Assert.DoesNotContain(id, new ExternalAccountList(Db, null, false).Select(a => a.AccountId));
        }

        [Fact]
        public void AManualAccountFedFromTheLedger_GetsThePostingsFromTheDate_WithARunningBalance_OnceEach()
        {
            // Quotes in the XML are doubled so it can sit inside a SQL string literal.
            var setup = new AccountImportSetup { FinselskabNr = 10, Art = "5820", InvertAmount = true }.SaveToXmlString().Replace("'", "''");
            // Posting 11 lies before the start date and posting 14 is on art 5810, so only 12 and
            // 13 are copied as transactions.
            Execute($@"insert into DSBankAccount (DSUserId, Id, Name, Type, ImportType, AccountImportSetup) values (1, '15', 'Kasse', 'Manuel', 15, '{setup}')
                       insert into FinPos (FinPosId, FinSelskabNr, Art, BogforingsDato, Tekst, Belob) values
                       (11, 10, '5820', '2024-02-20', 'Primo', 1000), (12, 10, '5820', '2024-03-02', 'Ind', 200), (13, 10, '5820', '2024-03-05', 'Ud', -50), (14, 10, '5810', '2024-03-05', 'Anden konto', 7)");
            var manual = BankAccounts().Single(a => a.IsManual);

            BoligHelper.UpdateDsBankAccountFromBririZa(manual, new DateTime(2024, 3, 1));
            // A second run with the same date must not add the postings again.
            BoligHelper.UpdateDsBankAccountFromBririZa(manual, new DateTime(2024, 3, 1));

            // InvertAmount flips the signs, so 200 becomes -200 and -50 becomes 50; the balance
            // starts from posting 11 inverted, -1000, so -1000 - 200 = -1200, then -1200 + 50 =
            // -1150.
            Assert.Equal(new[] { "12|-200|-1200", "13|50|-1150" }, BririZaDatabase.GetData(new SqlConnection(Server.ConnectionString),
                $"select Id, Amount, AccountBalance from DSBankTransaction where DSBankAccountId = {manual.AccountId} order by Id",
                r => $"{r.GetString(0)}|{r.GetDecimal(1):0.##}|{r.GetDecimal(2):0.##}", true));
            Assert.Equal(-1150m, Scalar<decimal>($"select BookedBalance from DSBankAccount where DSBankAccountId = {manual.AccountId}"));
        }
    }
}
