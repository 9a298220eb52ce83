using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using BankAfstemning.Models;
using KonvBririZaToolbox.Db;
using KonvBririZaToolbox.Kode;

namespace BankAfstemning.Tests
{
    /// <summary>
    /// The stand-in database with company 10's cash account Drift (CheckKonto 1, art 5810) linked to
    /// one bank account, and a user AB: the data that reconciling one account in March 2024 works on.
    /// </summary>
    public abstract class ReconciliationDatabase : StandInDatabase
    {
        protected static readonly DateTime From = new DateTime(2024, 3, 1), To = new DateTime(2024, 3, 31);
        protected readonly int BankAccountId;
        protected readonly User User;

        protected ReconciliationDatabase()
        {
            Execute(@"insert into Kode (KodeId, KodeTabel, KodeTabelGruppe, KodeTekst) values (101, 'LikvidStatus', 1, 'Åben')
                      insert into Finselskab (FinSelskabId, FinSelskabNr, FinSelskabNavn) values (1, 10, 'Boligselskabet')
                      insert into FinKtoPlanArter (FinKtoPlanArterId, FinSelskabNr, Art, KontoTekst) values (1, 10, '5810', 'Bank')
                      insert into CheckKonto (CheckKontoId, FinSelskabNr, CheckKontoNavn, Art, LikvidStatus) values (1, 10, 'Drift', '5810', 101)
                      insert into DSUser (UserInit, UserType) values ('AB', 19)
                      insert into DSBankAccount (DSUserId, Id, Name, Type, BankCode, AccountNumber, LinkedAccountId) values (1, 'a1', 'Drift', 'Account', '1234', '0001', 1)");
            SystemData.Instance.BoligKodeList = new Koder(Server.ConnectionString);
            BankAccountId = Scalar<int>("select DSBankAccountId from DSBankAccount");
            User = new User { UserId = Scalar<int>("select DSUserId from DSUser"), UserInit = "AB" };
        }

        /// <summary>
        /// A bank line of the account; returns its DSBankTransactionId.
        /// </summary>
        protected int Bank(string date, decimal amount, string text, string flags = "")
        {
            Execute($@"insert into DSBankTransaction (DSBankAccountId, Id, [Date], [Text], Amount, State, IsMapped, [Ignore], IsTilbageFoert)
                       values ({BankAccountId}, '{text}', '{date}', '{text}', {amount.ToString(CultureInfo.InvariantCulture)}, 'Booked',
                       {Flag(flags, 'm')}, {Flag(flags, 'i')}, {Flag(flags, 't')})");
            return Scalar<int>("select max(DSBankTransactionId) from DSBankTransaction");
        }

        /// <summary>
        /// A ledger posting on the cash account; flags m/i/t give it a link row as matched, ignored or reversed.
        /// </summary>
        protected void Posting(int id, string date, decimal amount, string text, string flags = "")
        {
            Execute($@"insert into FinPos (FinPosId, FinSelskabNr, Art, BogforingsDato, Tekst, Belob, BilagsNr)
                       values ({id}, 10, '5810', '{date}', '{text}', {amount.ToString(CultureInfo.InvariantCulture)}, '{id}')");
            if (flags != "")
                Execute($"insert into DSExternalTransaction (FinPosId, IsMapped, [Ignore], IsTilbageFoert) values ({id}, {Flag(flags, 'm')}, {Flag(flags, 'i')}, {Flag(flags, 't')})");
        }

        private static int Flag(string flags, char flag) => flags.IndexOf(flag) >= 0 ? 1 : 0;

        /// <summary>
        /// The first column of each row of a query.
        /// </summary>
        protected List<T> Column<T>(string sql) =>
            BririZaDatabase.GetData(new SqlConnection(Server.ConnectionString), sql, r => (T)r.GetValue(0), true);

        protected ExternalAccountList Accounts() => new ExternalAccountList(Db, null, From, To);

        protected static CalcMethodParams Params() => new CalcMethodParams { SystemSetting = new SystemSettings() };
    }
}
