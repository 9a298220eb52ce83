/*
 * Holds a list of external ledger accounts read from CheckKonto, joined to an optional
 * DSBankAccount link, the company row and the account-kind row, and runs reconciliation checks on
 * them. The three list loaders clear the list, build SQL text, turn each row into an account
 * through ReadAccount and finish with FixAlarms. FixAlarms copies Alarm from BankKonti onto any
 * account whose AccountId equals a bank account's LinkedAccountId. ReadAccount probes for optional
 * columns, so the differing SELECT variants can share it. FromDate and ToDate are used by
 * CheckAtunement and carried over by Clone, while the count, save and history methods take their
 * period as arguments.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using BankAfstemning.Models;
using BankAfstemning.Utility;
using BankFileParser.Extensions;
using KonvBririZaToolbox.Db;

namespace BankAfstemning;

public class ExternalAccountList : List<ExternalAccount>
{


    /// <summary>
    /// Supplies the connection string for every query and the connection used by CheckAtunement. It
    /// stays null after the parameterless constructor, so building a connection on such a list
    /// throws a NullReferenceException.
    /// </summary>
    private readonly BririZaDatabase _valdafenDb;
  
    /// <summary>
    /// Bank accounts whose Alarm values are copied onto matching accounts. While it is null,
    /// FixAlarms and FindAccountAlarm change nothing.
    /// </summary>
    private BankAccountList _bankKonti;


    /// <summary>
    /// ToDate and FromDate bound the period passed to the attunement function in CheckAtunement,
    /// and Clone copies them. The list loaders and the count, save and history methods ignore them
    /// and take their own dates.
    /// </summary>
    public DateTime ToDate { get; set; }

    public DateTime FromDate { get; set; }

    /// <summary>
    /// Sets the period, then loads every external account with showAll true and no tags. BankKonti
    /// is still null at this point, so alarms are applied only once BankKonti is assigned.
    /// </summary>
    public ExternalAccountList(BririZaDatabase valdafenDb, List<int> addressFunctions, DateTime fromDate, DateTime toDate)
    {
        _valdafenDb = valdafenDb;
        FromDate = fromDate;
        ToDate = toDate;
        GetExternalAccounts(addressFunctions, true, new CalcMethodParams());
    }

    /// <summary>
    /// Loads without setting FromDate and ToDate, so they keep the default DateTime value until
    /// SetDates or an initializer sets them.
    /// </summary>
    public ExternalAccountList(BririZaDatabase valdafenDb, List<int> addressFunctions, bool showAll)
    {
        _valdafenDb = valdafenDb;
        GetExternalAccounts(addressFunctions, showAll, new CalcMethodParams());
    }

    /// <summary>
    /// Creates an empty list with no database, so every method that opens a connection through
    /// _valdafenDb fails on it.
    /// </summary>
    public ExternalAccountList()
    {
       
    }

    /// <summary>
    /// Creates an empty list bound to a database without loading it. Clone uses this so the copy
    /// can run the same queries.
    /// </summary>
    public ExternalAccountList(BririZaDatabase valdafenDb)
    {
        _valdafenDb = valdafenDb;
    }


    public BankAccountList BankKonti
    {
        get { return _bankKonti; }
        // Assigning a list re-applies alarms at once to the accounts already loaded. Assigning
        // null leaves their current Alarm values as they are.
        set
        {
            _bankKonti = value;
            FixAlarms();
        }
    }

    /// <summary>
    /// Copies Alarm from the first bank account whose LinkedAccountId equals an account's
    /// AccountId. Accounts with no match keep the Alarm they already had, so a value set from an
    /// earlier BankKonti remains.
    /// </summary>
    public void FixAlarms()
    {
        if (BankKonti != null)
        {
            foreach (var account in this.ToList())
            {
                var bankAccount = BankKonti.Find(b => b.LinkedAccountId == account.AccountId);
                if (bankAccount != null)
                {
                    account.Alarm = bankAccount.Alarm;
                }
            }
        }
    }

    /// <param name="addressFunctions">adrFunktioner</param>
    /// <param name="showAll">Hvis parameteren er true hentes alle eksterne konti ellers hentes kun de aktive konti</param>
    public void GetExternalAccounts(List<int> addressFunctions, bool showAll, CalcMethodParams calcParam)
    {
        // Clears first, so after a failed query the list holds either no accounts or only those
        // read before the error.
        Clear();
        try
        {
            using (var connection = new SqlConnection(_valdafenDb.Connectionstring))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("SELECT C.CheckKontoId, ");
                sb.AppendLine("       C.CheckKontoNavn, ");
                sb.AppendLine("       C.PIRegNr, ");
                sb.AppendLine("       C.PIKontoNr, ");
                sb.AppendLine("       C.FinSelskabNr, ");
                sb.AppendLine("       C.Art, ");
                sb.AppendLine("       A.KontoTekst as ArtNavn, ");
                sb.AppendLine("       A.Alias as ArtAlias, ");
                sb.AppendLine("       A.LeveTidFra, ");
                sb.AppendLine("       A.LeveTidTil, ");
                sb.AppendLine("       D.DSBankAccountId, ");
                sb.AppendLine("       D.Godkendt, ");
                // LastReportDate is selected as a typed NULL so that ReadAccount finds the column;
                // its value is always NULL in this query.
                sb.AppendLine("  Cast( null as DateTime)  as LastReportDate,");
                sb.AppendLine("       D.TilDato, D.AfstemtAf, ");
                sb.AppendLine("       D.GodkendtAf, D.Bban, D.IBan, D.ReconciliationType, D.ReconciliationFileBankType,");

                sb.AppendLine("       D.ProviderId, D.ProviderName, D.Type, D.LastBankSync, D.SidstOpdateretOk, D.SidstePostDato, D.SyncStatus, D.DatoFml, ");
                sb.AppendLine("\t   C.LikvidStatus,");
                sb.AppendLine("\t   Fe.FinSelskabId,");
                sb.AppendLine("\t   Fe.FinSelskabNavn,");
                // Adds one empty-string placeholder column per address function, named Kodeid_
                // plus the number. For functions 3 and 7 this gives Kodeid_3 and Kodeid_7, which
                // CreateAdrFunkColumns later reads into the account. Each line ends in a comma
                // because WeekAvg and MonthAvg always follow.
                if (addressFunctions != null && addressFunctions.Any())
                {
                    foreach (var addressFunction in addressFunctions)
                    {
                        sb.AppendLine($"'' as Kodeid_{addressFunction}, ");
                    }
                }

                // Adds a Tag_ placeholder column for each tag in the same way, with the same
                // trailing comma.
                if (calcParam.TagList != null && calcParam.TagList.Any())
                {
                    foreach (var addressFunction in calcParam.TagList)
                    {
                        sb.AppendLine($"'' as Tag_{addressFunction}, ");
                    }
                }
                
                // MappingInfo joins D.Name and D.ProviderName with a space and exists only in the
                // show-all query. ReadAccount checks for the column, so without it MappingInfo is
                // left unset.
                if (showAll)
                {
                    sb.AppendLine(" concat(D.Name, ' ' , D.ProviderName) as MappingInfo, ");
                }

                // WeekAvg and MonthAvg are constant zero columns here, so every loaded account
                // gets 0 for both.
                sb.AppendLine(" 0.00 as WeekAvg, 0.00 as MonthAvg,");
                // Each of these two subqueries takes top 1 without an ORDER BY, so when several
                // rows match, the query does not fix which value comes back.
                sb.AppendLine("\t   (select top 1 FinSelskabsGrpNavn from FinSelskabsGrp g (NOLOCK) where g.FinSelskabsGrpNr = Fe.FinSelskabsGrpNr) as FinSelskabsGruppe,");
                sb.AppendLine("\t    (select top 1 Ejd.EjendomId from ejendom  EJD (NOLOCK) where EJD.FinSelskabNr = C.FinSelskabNr) EjendomId,");
                sb.AppendLine("       D.Kommentar, D.KreditRamme, U2.UserInit as Ansvarlig,  D.AnsvarligId, D.UseValuta, D.IsCashPool, D.BookedBalance");
                sb.AppendLine(" FROM CheckKonto C (NOLOCK)");
                //Left Join s da alle eksterne konti skal hent selvom de ikke er matchet med DSBankaccounts
                sb.AppendLine("     LEFT JOIN DSBankAccount D (NOLOCK) ON (D.LinkedAccountId = C.CheckKontoId)");
                sb.AppendLine("     LEFT JOIN Finselskab Fe (NOLOCK) ON (Fe.FinSelskabNr = C.FinSelskabNr)");// Left Join s da ikke alle eksterne konti er star
                sb.AppendLine("     Left join DSUSer U2 (NOLOCK) ON (U2.DSUSerId = D.AnsvarligId)");
                // The inner join on the account kind drops any CheckKonto row that has no
                // FinKtoPlanArter row for the same company and Art, even though the other joins
                // are outer.
                sb.AppendLine("     JOIN FinKtoPlanArter A (NOLOCK) ON (A.FinSelskabNr = C.FinSelskabNr");
                sb.AppendLine("                                       AND A.Art = C.Art)");
                // Keeps only kinds whose LeveTidTil is null or not earlier than the value of
                // dbo.fn_dato(). This filter applies whether showAll is true or false.
                sb.AppendLine(" WHERE COALESCE(A.LeveTidTil,dbo.fn_dato()) >= dbo.fn_dato()");

                if (!showAll)// hvis false og true = Aktive
                {
                    // With showAll false, the list is narrowed to rows whose LikvidStatus is null
                    // or in the code list from GetActiveLikvidKontiKoder, and whose bank link is
                    // missing or not marked Deleted. A null D.Status also covers accounts with no
                    // DSBankAccount at all.
                    sb.AppendLine(" and ((C.LikvidStatus is null) or ( C.LikvidStatus IN (" + Integration.BoligHelper.GetActiveLikvidKontiKoder() + ")))");
                    sb.AppendLine($" and ((D.Status is null) or ( D.Status <> {(int)BankStatus.Deleted}))");
                }

                var cmd = BaSqlCommand.GetSqlCommand(sb.ToString(), connection);
                // Logs the full SQL text at debug level before the query runs.
                SystemData.Instance.LogHandler.LogDebug("GetExternalAccounts: " + sb);
                connection.Open();
                using (var reader = cmd.ExecuteReader())
                {
                    // Each row becomes a new ExternalAccount through ReadAccount, which also picks
                    // up the row's Kodeid_ values and, if BankKonti is set, its alarm.
                    while (reader.Read())
                    {
                        var account = ReadAccount(reader,addressFunctions);
                        Add(account);
                    }

                    connection.Close();
                }

                // Runs after all rows are read, so alarms are applied to the complete list.
                FixAlarms();
            }
        }
        catch (Exception e)
        {
            // The error is written to the console and rethrown unchanged, so callers still receive
            // the original exception.
            Console.WriteLine(e);
            throw;
        }
    }

    /// <summary>
    /// Loads only accounts that have a DSBankAccount link and pass the user's permission fragments,
    /// then applies alarms. It uses the three-argument SQL builder, so the address-function, tag,
    /// MappingInfo and UltimoDiff columns are present.
    /// </summary>
    public void GetMatchedExternalAccounts(User user, List<int> addressFunctions, CalcMethodParams calcParams)
    {
        Clear();
        try
        {
            using (var connection = new SqlConnection(_valdafenDb.Connectionstring))
            {

                SqlCommand cmd = BaSqlCommand.GetSqlCommand(GetMatchedExternalAccountsSql(user, addressFunctions, calcParams), connection);
                SystemData.Instance.LogHandler.LogDebug("GetMatchedExternalAccounts: " + cmd.CommandText);
                connection.Open();
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var account = ReadAccount(reader, addressFunctions);
                        Add(account);
                    }
                }
            }
            FixAlarms();


        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            throw;
        }
    }

    
    /// <summary>
    /// Loads the same linked, permitted accounts as GetMatchedExternalAccounts but with the
    /// one-argument SQL, no address functions and no debug log. As a result, MappingInfo,
    /// UltimoDiff and Kodeid_ values are not set by the read.
    /// </summary>
    public void GetUserAccounts(User user)
    {
        Clear();
        try
        {
            using (var connection = new SqlConnection(_valdafenDb.Connectionstring))
            {

                SqlCommand cmd = BaSqlCommand.GetSqlCommand(GetMatchedExternalAccountsSql(user), connection);
                 connection.Open();
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var account = ReadAccount(reader, null);
                        Add(account);
                    }
                }
            }
            FixAlarms();


        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            throw;
        }
    }


    /// <summary>
    /// Builds the query for accounts linked to a DSBankAccount; because the join to D is inner,
    /// unlinked CheckKonto rows are excluded. The kind-lifetime test sits in the join condition,
    /// which for an inner join filters the same way as a WHERE clause would.
    /// </summary>
    public string GetMatchedExternalAccountsSql(User user)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("SELECT C.CheckKontoId, ");
        sb.AppendLine("       C.CheckKontoNavn, ");
        sb.AppendLine("       C.PIRegNr, ");
        sb.AppendLine("       C.PIKontoNr, ");
        sb.AppendLine("       C.FinSelskabNr, ");
        sb.AppendLine("       C.Art, ");
        sb.AppendLine("       A.KontoTekst as ArtNavn, ");
        sb.AppendLine("       A.Alias as ArtAlias, ");
        sb.AppendLine("       A.LeveTidFra, ");
        sb.AppendLine("       A.LeveTidTil, ");
        sb.AppendLine("       D.DSBankAccountId, D.Godkendt,");
        sb.AppendLine("  Cast( null as DateTime)  as LastReportDate,");

        sb.AppendLine("        D.GodkendtAf, D.Bban, D.IBan, C.LikvidStatus,");
        sb.AppendLine("       D.TilDato, D.AfstemtAf, D.UseValuta, D.IsCashPool, D.BookedBalance,  D.LastBankSync,  D.SidstOpdateretOk, D.SidstePostDato, D. SyncStatus, D.DatoFml,");

        sb.AppendLine("       D.ProviderId,D.ProviderName, D.Type, D.ReconciliationType,D.ReconciliationFileBankType,");
        sb.AppendLine("\t   Fe.FinSelskabId,");
        sb.AppendLine("\t   Fe.FinSelskabNavn,");
        sb.AppendLine(" 0.00 as WeekAvg, 0.00 as MonthAvg,");
        sb.AppendLine("\t   (select top 1 FinSelskabsGrpNavn from FinSelskabsGrp g (NOLOCK) where g.FinSelskabsGrpNr = Fe.FinSelskabsGrpNr) as FinSelskabsGruppe,");
        sb.AppendLine("\t    (select top 1 Ejd.EjendomId from ejendom  EJD (NOLOCK) where EJD.FinSelskabNr = C.FinSelskabNr) EjendomId, 0 as IsAttuned");
        sb.AppendLine("       ,D.Kommentar, D.KreditRamme, U2.UserInit as Ansvarlig, D.AnsvarligId"); 
        sb.AppendLine("FROM CheckKonto C(NOLOCK)");
        sb.AppendLine("     JOIN DSBankAccount D (NOLOCK) ON D.LinkedAccountId = C.CheckKontoId");
        sb.AppendLine("     LEFT JOIN Finselskab Fe (NOLOCK) ON (Fe.FinSelskabNr = C.FinSelskabNr)");// Left Join s da ikke alle eksterne konti er star
        sb.AppendLine("     Left join DSUSer U2 (NOLOCK) ON (U2.DSUSerId = D.AnsvarligId)");
        sb.AppendLine("     JOIN FinKtoPlanArter A(NOLOCK) ON(A.FinSelskabNr = C.FinSelskabNr");
        sb.AppendLine("                                       AND A.Art = C.Art");
        sb.AppendLine("                                       AND COALESCE(A.LeveTidTil, dbo.fn_dato()) >= dbo.fn_dato())");
        // where 1=1 gives the appended filters a fixed starting point, so each line below can
        // begin with and.
        sb.AppendLine(" where 1=1");
        sb.AppendLine(user.GetAllowedAccountSql("D"));
        sb.AppendLine(user.GetAllowedAccountByFunktionSql("D"));
        sb.AppendLine("and ((C.LikvidStatus is null) or ( C.LikvidStatus IN (" + Integration.BoligHelper.GetActiveLikvidKontiKoder() + ")))");
        sb.AppendLine($"and ((D.Status is null) or ( D.Status <> {(int)BankStatus.Deleted}))");
        return sb.ToString();
    }

    /// <summary>
    /// Works like the one-argument builder but adds the Kodeid_ and Tag_ placeholder columns and
    /// fixed MappingInfo, IsAttuned and UltimoDiff columns, so ReadAccount finds MappingInfo and
    /// UltimoDiff.
    /// </summary>
    public string GetMatchedExternalAccountsSql(User user, List<int> addressFunctions,  CalcMethodParams calcParams)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("SELECT C.CheckKontoId, ");
        sb.AppendLine("       C.CheckKontoNavn, ");
        sb.AppendLine("       C.PIRegNr, ");
        sb.AppendLine("       C.PIKontoNr, ");
        sb.AppendLine("       C.FinSelskabNr, ");
        sb.AppendLine("       C.Art, ");
        sb.AppendLine("       A.KontoTekst as ArtNavn, ");
        sb.AppendLine("       A.Alias as ArtAlias, ");
        sb.AppendLine("       A.LeveTidFra, ");
        sb.AppendLine("       A.LeveTidTil, ");
        sb.AppendLine("       D.DSBankAccountId, D.Godkendt,");
        sb.AppendLine("  Cast( null as DateTime)  as LastReportDate,");
        sb.AppendLine("        D.GodkendtAf, D.Bban, D.IBan, C.LikvidStatus,");
        sb.AppendLine("       D.TilDato, D.AfstemtAf, D.UseValuta, D.IsCashPool, D.BookedBalance, D.LastBankSync, D.SidstOpdateretOk, D.SidstePostDato,  D. SyncStatus, D.DatoFml,");
        sb.AppendLine("       D.ProviderId,D.ProviderName, D.Type, D.ReconciliationType,D.ReconciliationFileBankType,");
        sb.AppendLine("\t   Fe.FinSelskabId,");
        sb.AppendLine("\t   Fe.FinSelskabNavn,");

        if (addressFunctions != null && addressFunctions.Any())
        {
            foreach (var addressFunction in addressFunctions)
            {
                sb.AppendLine($"'' as Kodeid_{addressFunction}, ");
            }
        }

        

        if (calcParams.TagList != null && calcParams.TagList.Any())
        {
            foreach (var addressFunction in calcParams.TagList)
            {
                sb.AppendLine($"'' as Tag_{addressFunction}, ");
            }
        }


        sb.AppendLine("'' as MappingInfo, ");
        sb.AppendLine(" 0.00 as WeekAvg, 0.00 as MonthAvg,");
        sb.AppendLine("\t   (select top 1 FinSelskabsGrpNavn from FinSelskabsGrp g (NOLOCK) where g.FinSelskabsGrpNr = Fe.FinSelskabsGrpNr) as FinSelskabsGruppe,");
        sb.AppendLine("\t    (select top 1 Ejd.EjendomId from ejendom  EJD (NOLOCK) where EJD.FinSelskabNr = C.FinSelskabNr) EjendomId,");
        // IsAttuned is a constant 0 here and ReadAccount does not read it; CheckAtunement sets the
        // account's IsAttuned separately.
        sb.AppendLine(" 0 AS IsAttuned");
        sb.AppendLine("       ,D.Kommentar, D.KreditRamme, U2.UserInit as Ansvarlig, D.AnsvarligId "); 
        sb.AppendLine(",  0.00 as UltimoDiff");
        sb.AppendLine("FROM CheckKonto C(NOLOCK)");
        sb.AppendLine("     JOIN DSBankAccount D (NOLOCK) ON D.LinkedAccountId = C.CheckKontoId");
        sb.AppendLine("     LEFT JOIN Finselskab Fe (NOLOCK) ON (Fe.FinSelskabNr = C.FinSelskabNr)");// Left Join s da ikke alle eksterne konti er star
        sb.AppendLine("     Left join DSUSer U2 (NOLOCK) ON (U2.DSUSerId = D.AnsvarligId)");
        sb.AppendLine("     JOIN FinKtoPlanArter A(NOLOCK) ON(A.FinSelskabNr = C.FinSelskabNr");
        sb.AppendLine("                                       AND A.Art = C.Art");
        sb.AppendLine("                                       AND COALESCE(A.LeveTidTil, dbo.fn_dato()) >= dbo.fn_dato())");
        sb.AppendLine(" where 1=1");
        sb.AppendLine(user.GetAllowedAccountSql("D"));
        sb.AppendLine(user.GetAllowedAccountByFunktionSql("D"));
        sb.AppendLine("and ((C.LikvidStatus is null) or ( C.LikvidStatus IN (" + Integration.BoligHelper.GetActiveLikvidKontiKoder() + ")))");
        sb.AppendLine($"and ((D.Status is null) or ( D.Status <> {(int)BankStatus.Deleted}))");
        return sb.ToString();
    }


    



    /// <summary>
    /// Builds one select-list expression that calls Dsfn_AccountIsAttund for each row. It passes
    /// the bank account id, the period, the company number and Art, four flags from calcParams as 1
    /// or 0, the row's D.UseValuta and the reserved-correction flag. The interpolated string
    /// literal only inserts the function name, giving dbo.Dsfn_AccountIsAttund(...).
    /// </summary>
    private string GetIsAttunedSql(DateTime fromDate, DateTime toDate, CalcMethodParams calcParams)
    {
        StringBuilder sb = new StringBuilder();
        int benytkontosaldo = calcParams.BenytKontoSaldo ? 1: 0;
        int validateprimo = calcParams.ValiderPrimo ? 1 : 0;
        int validateultimo = calcParams.ValiderUltimo ? 1 : 0;
        int validateprior = calcParams.ValiderPrior ? 1 : 0;
        int korriger_for_reserved= calcParams.KorrigerForReserved ? 1 : 0;
        // Dates are inserted as SQL literals through SqlHelper.ConvertToSqlString, and the
        // arguments follow the same order CheckAtunement uses.
        sb.AppendLine($"   dbo.{"Dsfn_AccountIsAttund"}(d.DSBankAccountId,  {SqlHelper.ConvertToSqlString(fromDate)},  {SqlHelper.ConvertToSqlString(toDate)}, c.Finselskabnr,  c.Art, {benytkontosaldo}, {validateprimo}, {validateultimo}, {validateprior}, D.UseValuta, {korriger_for_reserved}) AS IsAttuned");
        return sb.ToString();
    }


    /// <summary>
    /// Returns the text of a query that yields one IsAttuned value per linked account the user may
    /// see. It filters like the matched-account list but has no join to the account kind, so kind
    /// lifetime is not checked. The method only builds the SQL and runs nothing.
    /// </summary>
    public string GetStatisticsMatchedExternalAccountsSql(User user, DateTime fromDate, DateTime toDate, CalcMethodParams calcParams)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("SELECT ");
        sb.AppendLine(GetIsAttunedSql(fromDate, toDate, calcParams));
        sb.AppendLine("FROM CheckKonto C (NOLOCK)");
        sb.AppendLine("  JOIN DSBankAccount D (NOLOCK) ON D.LinkedAccountId = C.CheckKontoId");
        sb.AppendLine(" where 1=1");
        sb.AppendLine(user.GetAllowedAccountSql("D"));
        sb.AppendLine(user.GetAllowedAccountByFunktionSql("D"));
        sb.AppendLine("and ((C.LikvidStatus is null) or ( C.LikvidStatus IN (" + Integration.BoligHelper.GetActiveLikvidKontiKoder() + ")))");
        sb.AppendLine($"and ((D.Status is null) or ( D.Status <> {(int)BankStatus.Deleted}))");
        return sb.ToString();

    }


    /// <summary>
    /// Creates a fresh account and fills it from the current row.
    /// </summary>
    private ExternalAccount ReadAccount(SqlDataReader reader, List<int> addressFunctions)
    {
        var account = new ExternalAccount();
        ReadAccount(reader, account, addressFunctions);
        
        return account;
    }

    /// <summary>
    /// Fills an existing account from the current row, which lets RefreshExternalAccount update an
    /// object in place. Columns read through the indexer must exist in every query that reaches
    /// here, or the indexer throws; optional columns are guarded by HasColumn below.
    /// </summary>
    private void ReadAccount(SqlDataReader reader, ExternalAccount account, List<int> addressFunctions)
    {
        account.AccountId = Convert.ToInt32(reader["CheckKontoId"]);
        account.Name = reader["CheckKontoNavn"].ToString();
        account.BankCode = reader["PIRegNr"].ToString();
        account.AccountNumber = reader["PIKontoNr"].ToString();
        account.FinSelskabNr = Convert.ToInt32(reader["FinSelskabNr"]);
        // FinSelskabNavn comes from a left join, so a missing company yields an empty string
        // through DBNull.ToString rather than an error.
        account.FinSelskabsNavn = reader["FinSelskabNavn"].ToString();
        account.DatoFml = reader.SafeGet<string>("DatoFml");
        account.Art = reader["Art"].ToString();
        account.ArtNavn = reader["ArtNavn"].ToString();
        account.ArtAlias = reader["ArtAlias"].ToString();
        // DSBankAccountId is null for unlinked CheckKonto rows in GetExternalAccounts and
        // RefreshExternalAccount. The null check keeps LinkedAccountId null there instead of
        // letting Convert.ToInt32 throw on DBNull.
        account.LinkedAccountId = !Convert.IsDBNull(reader["DSBankAccountId"])
            ? Convert.ToInt32(reader["DSBankAccountId"])
            : (int?)null;
        account.Godkendt = reader.SafeGet<DateTime?>("Godkendt");
        account.TilDato = reader.SafeGet<DateTime?>("TilDato");
        account.AfstemtAf = reader.SafeGet<string>("AfstemtAf");
        account.GodkendtAf = reader.SafeGet<string>("GodkendtAf");
        account.Bban = reader.SafeGet<string>("Bban");
        account.Iban = reader.SafeGet<string>("Iban");
        account.LastReportDate = reader.SafeGet<DateTime?>("LastReportDate");
        account.LikvidStatus = reader.SafeGet<int>("LikvidStatus");
        account.EjendomId = reader.SafeGet<int>("EjendomId");
        account.FinselskabId = reader.SafeGet<int>("FinselskabId");
        account.FinSelskabsGruppe = reader.SafeGet<string>("FinSelskabsGruppe");
        account.ProviderId = reader.SafeGet<string>("ProviderId");
        account.ProviderName = reader.SafeGet<string>("ProviderName");
        account.Kommentar = reader.SafeGet<string>("Kommentar");
        account.KreditRamme = reader.SafeGet<decimal>("KreditRamme");
        account.BookedBalance = reader.SafeGet<decimal>("BookedBalance");
        account.AnsvarligId = reader.SafeGet<int?>("AnsvarligId");
        account.Ansvarlig = reader.SafeGet<string>("Ansvarlig");
        account.BenytValuta = reader.SafeGet<bool>("UseValuta");
        account.IsCashPool = reader.SafeGet<bool>("IsCashPool"); 

        // Optional columns differ between the queries. A failure inside this try is swallowed and
        // every field after the failing one is left unread; for example, a failed UltimoDiff read
        // skips Type.
        try
        {
            // Kontonr ændring - her kører vi fejl, da vi er i layoutet et andet sted, hvor felterne ikke er defineret. Og helt okay. 
            if (reader.HasColumn("UltimoDiff"))
            {
                account.UltimoDiff = reader.SafeGet<decimal>("UltimoDiff");
            }

            if (reader.HasColumn("Type"))
                account.Type = reader.SafeGet<string>("Type");

        }
        catch
        {

        }

        // Same pattern for the second group: a failure on SidstePostDato, say, leaves
        // LastSyncronizedOk, LastBankSync and all later fields unread, and no error reaches the
        // caller.
        try
        {
            //blanre at undgå når man åbner et pane med et andet layout
            if (reader.HasColumn("MappingInfo"))
                account.MappingInfo = reader.SafeGet<string>("MappingInfo");

            if (reader.HasColumn("SidstePostDato"))
                account.SidstePostDato = reader.SafeGet<DateTime>("SidstePostDato");

            if (reader.HasColumn("SidstOpdateretOk"))
                account.LastSyncronizedOk = reader.SafeGet<DateTime>("SidstOpdateretOk");

            if (reader.HasColumn("LastBankSync"))
                account.LastBankSync = reader.SafeGet<DateTime>("LastBankSync");

            if (reader.HasColumn("SyncStatus"))
                account.SyncStatus = reader.SafeGet<string>("SyncStatus");

            if (reader.HasColumn("WeekAvg"))
                account.WeekAvg = reader.SafeGet<decimal>("WeekAvg");

            if (reader.HasColumn("MonthAvg"))
                account.MonthAvg = reader.SafeGet<decimal>("MonthAvg");

            // The stored integer is cast straight to the enum, so a number with no named member is
            // still accepted as it is.
            if (reader.HasColumn("ReconciliationType"))
                account.ReconciliationType = (ReconType)reader.SafeGet<int>("ReconciliationType");

            if (reader.HasColumn("ReconciliationFileBankType"))
                account.ReconciliationFileBankType = (BankFileParser.Enums.FileBankType)reader.SafeGet<int>("ReconciliationFileBankType");
        }
        catch
        {
        }

       

        // Runs after the fields are set, so AccountId is available to the alarm lookup.
        CreateAdrFunkColumns(reader, account, addressFunctions);
        FindAccountAlarm(account);
    }

    /// <summary>
    /// Per-row form of FixAlarms: copies Alarm from the first bank account whose LinkedAccountId
    /// equals the account's AccountId. It does nothing when BankKonti is null or nothing matches,
    /// and suppresses any exception.
    /// </summary>
    private void FindAccountAlarm(ExternalAccount account)
    {
        try
        {
            if (BankKonti == null)
            {
                return;
            }

            var bankAccount = BankKonti.ToList().Find(b => b.LinkedAccountId == account.AccountId);
            if (bankAccount != null)
            {
                account.Alarm = bankAccount.Alarm;
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Copies each address function's Kodeid_ column into the account, skipping functions with no
    /// such column in the row; null or empty input adds nothing. Any exception is suppressed,
    /// keeping the values added before it.
    /// </summary>
    private static void CreateAdrFunkColumns(SqlDataReader reader, ExternalAccount account, List<int> addressFunctions)
    {
        try
        {
            if (addressFunctions == null || !addressFunctions.Any())
            {
                return;
            }

            foreach (var addressFunction in addressFunctions)
            {
                var columnName = $"Kodeid_{addressFunction}";
                if (reader.HasColumn(columnName))
                {
                    account.AddAdrFunkNameValue(addressFunction, reader.SafeGet<string>(columnName));
                }
               
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// Marks the account attuned when Dsfn_AccountIsAttund returns 0 for the FromDate to ToDate
    /// period of the list. Unlike GetIsAttunedSql, the primo, ultimo and prior flags come from
    /// userSettings, the balance and reserved flags from calcParams, and the currency flag from the
    /// account.
    /// </summary>
    public void CheckAtunement(ExternalAccount ea, UserSettingsClass userSettings, CalcMethodParams calcParams)
    {
        // Accounts without a linked bank account are skipped, and their IsAttuned value is left as
        // it was.
        if (ea == null || !ea.LinkedAccountId.HasValue)
        {
            return;
        }
        try
        {
            // Arguments follow GetIsAttunedSql: bank account id, from, to, company number, Art,
            // then six flags written as 1 or 0. For example, BenytKontoSaldo true and
            // ValidatePrimo false give 1, 0 in those two positions.
            var sql = $"select dbo.{"Dsfn_AccountIsAttund"}({ea.LinkedAccountId}, "
                      + $"{SqlHelper.ConvertToSqlString(FromDate)}, "
                      + $"  {SqlHelper.ConvertToSqlString(ToDate)}, {ea.FinSelskabNr}, "
                      + $"  {SqlHelper.ConvertToSqlString(ea.Art)}, "
                      + $"  {(calcParams.BenytKontoSaldo ? 1 : 0)}, {(userSettings.ValidatePrimo ? 1 : 0)}, {(userSettings.ValidateUltimo ? 1 : 0)}, "
                      + $" {(userSettings.ValidatePrior ? 1 : 0)}, {(ea.BenytValuta ? 1 : 0)}, {(calcParams.KorrigerForReserved ? 1 : 0)}) AS IsAttuned";
            // Any nonzero result sets IsAttuned to false; if the query throws, the catch leaves
            // IsAttuned unchanged.
            ea.IsAttuned = BririZaDatabase.DoSql<int>(_valdafenDb.DbConnection, sql, true) == 0;
    
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Sets the period used by CheckAtunement and copied by Clone.
    /// </summary>
    public void SetDates(DateTime fromDate, DateTime toDate)
    {
        FromDate = fromDate;
        ToDate = toDate;
    }

    /// <summary>
    /// Copies the list into a new one that shares the same database object and period. BankKonti is
    /// not carried over, so the copy applies no alarms until it is assigned, though each copied
    /// Alarm value is kept. With addAccounts false, only the empty list is returned.
    /// </summary>
    public ExternalAccountList Clone(bool addAccounts = true)
    {
        var externalAccounts = new ExternalAccountList(_valdafenDb) {FromDate = FromDate, ToDate = ToDate};
        if (!addAccounts)
        {
            return externalAccounts;
        }

        foreach (var item in this)
        {
            // Each account is a new object with the listed properties copied; properties not
            // listed, such as the transaction counts set by CountTypes, are not copied.
            var externalAccount = new ExternalAccount()
            {

                AccountId = item.AccountId,
                Name = item.Name,
                BankCode = item.BankCode,
                AccountNumber = item.AccountNumber,
                FinSelskabNr = item.FinSelskabNr,
                FinSelskabsNavn = item.FinSelskabsNavn,
                FinSelskabsGruppe = item.FinSelskabsGruppe,
                Kommentar = item.Kommentar,
                KreditRamme = item.KreditRamme,
                Alarm = item.Alarm,
                Art = item.Art,
                ArtNavn = item.ArtNavn,
                ArtAlias = item.ArtAlias,
                LinkedAccountId = item.LinkedAccountId,
                Godkendt = item.Godkendt,
                TilDato = item.TilDato,
                AfstemtAf = item.AfstemtAf,
                LastReportDate = item.LastReportDate,
                GodkendtAf = item.GodkendtAf,
                Bban = item.Bban,
                Iban = item.Iban,
                LikvidStatus = item.LikvidStatus,
                EjendomId = item.EjendomId,
                FinselskabId = item.FinselskabId,
                ProviderId = item.ProviderId,
                ProviderName = item.ProviderName,
                IsAttuned = item.IsAttuned,
                DatoFml = item.DatoFml,
                AnsvarligId = item.AnsvarligId,
                Ansvarlig = item.Ansvarlig,
                BenytValuta = item.BenytValuta,
                IsCashPool = item.IsCashPool,
                UltimoDiff = item.UltimoDiff,
                SidstePostDato = item.SidstePostDato,
                LastSyncronizedOk = item.LastSyncronizedOk,
                LastBankSync = item.LastBankSync,
                SyncStatus = item.SyncStatus,
                WeekAvg = item.WeekAvg,
                Type = item.Type,
                ReconciliationType = item.ReconciliationType,
                ReconciliationFileBankType = item.ReconciliationFileBankType,
                MonthAvg = item.MonthAvg,
                BookedBalance = item.BookedBalance
            };
          
            // Address-function and tag values are copied pair by pair through the copy's Add
            // methods, reading from ToList snapshots.
            foreach (var pair in item.AdrFunkNameValue.ToList())
            {
                externalAccount.AddAdrFunkNameValue(pair.Key, pair.Value);
            }

            foreach (var pair in item.TagValue.ToList())
            {
                externalAccount.AddTagValue(pair.Key, pair.Value);
            }
            externalAccounts.Add(externalAccount);
        }
        return externalAccounts;
    }


    /// <summary>
    /// Re-reads one account by CheckKontoId into the given object, so every reference to it sees
    /// the new values. Only the first row is used; if none comes back, for example because the
    /// account's bank link is marked Deleted, the object is left unchanged.
    /// </summary>
    private void RefreshExternalAccount(ExternalAccount afstemChosenAccount, List<int> addressFunctions)
    {
        try
        {
            using (var connection = new SqlConnection(_valdafenDb.Connectionstring))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("SELECT C.CheckKontoId, ");
                sb.AppendLine("       C.CheckKontoNavn, ");
                sb.AppendLine("       C.PIRegNr, ");
                sb.AppendLine("       C.PIKontoNr, ");
                sb.AppendLine("       C.FinSelskabNr, ");
                sb.AppendLine("       C.Art, ");
                sb.AppendLine("       A.KontoTekst as ArtNavn, ");
                sb.AppendLine("       A.Alias as ArtAlias, ");
                sb.AppendLine("       A.LeveTidFra, ");
                sb.AppendLine("       A.LeveTidTil, ");
                sb.AppendLine("       D.DSBankAccountId, ");
                sb.AppendLine("       D.Godkendt, ");
                sb.AppendLine(" Cast( null as DateTime)  as LastReportDate,");
                sb.AppendLine("       D.TilDato, D.AfstemtAf, ");
                sb.AppendLine("       D.GodkendtAf, D.Bban, D.IBan, D.DatoFml, ");
                sb.AppendLine("       D.ProviderId, D.ProviderName, D.Type,D.ReconciliationType, D.ReconciliationFileBankType,");
                sb.AppendLine("\t   C.LikvidStatus,");
                sb.AppendLine("\t   Fe.FinSelskabId,");
                sb.AppendLine("\t   Fe.FinSelskabNavn,");
                sb.AppendLine("\t   (select top 1 FinSelskabsGrpNavn from FinSelskabsGrp g (NOLOCK) where g.FinSelskabsGrpNr = Fe.FinSelskabsGrpNr) as FinSelskabsGruppe,");
                sb.AppendLine("\t    (select top 1 Ejd.EjendomId from ejendom  EJD (NOLOCK) where EJD.FinSelskabNr = C.FinSelskabNr) EjendomId,");
                // IsAttuned and UltimoDiff are constant columns here, so a refresh sets UltimoDiff
                // back to 0.
                sb.AppendLine(" 0 AS IsAttuned");
                sb.AppendLine("       ,D.Kommentar, D.KreditRamme, U2.UserInit as Ansvarlig, D.AnsvarligId, D.UseValuta, D.IsCashPool, D.BookedBalance");
                sb.AppendLine(",  0.00 as UltimoDiff");
                sb.AppendLine("FROM CheckKonto C (NOLOCK)");
                sb.AppendLine("     LEFT JOIN DSBankAccount D (NOLOCK) ON(D.LinkedAccountId = C.CheckKontoId)");// Left Join s da alle eksterne konti skal hentes selvom de ikke er matchet
                sb.AppendLine("     LEFT JOIN Finselskab Fe (NOLOCK) ON (Fe.FinSelskabNr = C.FinSelskabNr)");// Left Join da ikke alle konti er matchet og ddermed er star
                sb.AppendLine("     Left join DSUSer U2 (NOLOCK) ON (U2.DSUSerId = D.AnsvarligId)");
                sb.AppendLine("     JOIN FinKtoPlanArter A (NOLOCK) ON(A.FinSelskabNr = C.FinSelskabNr");
                sb.AppendLine("                                       AND A.Art = C.Art)");
                // No kind-lifetime, LikvidStatus or permission filter applies here, so a refresh
                // can read an account that the list loaders would leave out. Columns this query
                // omits, such as MappingInfo, WeekAvg and SidstePostDato, are skipped by
                // ReadAccount, so those fields keep their earlier values.
                sb.AppendLine($"WHERE  C.CheckKontoId = {afstemChosenAccount.AccountId}");
                sb.AppendLine($"and ((D.Status is null) or ( D.Status <> {(int)BankStatus.Deleted}))");
              

                var cmd = BaSqlCommand.GetSqlCommand(sb.ToString(), connection);
                connection.Open();
                using (var reader = cmd.ExecuteReader())
                {
                    if(reader.Read())
                    {
                        ReadAccount(reader, afstemChosenAccount, addressFunctions);
                    }

                    connection.Close();
                }

                // Re-applies alarms to the whole list, not only to the refreshed account.
                FixAlarms();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            throw;
        }
    }


    /// <summary>
    /// Public entry point that forwards to RefreshExternalAccount.
    /// </summary>
    public void RefreshAccount(ExternalAccount afstemChosenAccount, List<int> addressFunctions)
    {
        RefreshExternalAccount(afstemChosenAccount, addressFunctions);

    }

    /// <summary>
    /// Marks one ledger row in tableName as reconciled: the row for the account's company and Art
    /// with the latest BogforingsDato inside fromDate to toDate inclusive, taking the highest
    /// finposid on a tie. For rows on day 5 (id 10), day 9 (id 11) and day 9 (id 12) in range, id
    /// 12 gets AfstemtJN 'J' and the note.
    /// </summary>
    public void SaveFinPosInfo(ExternalAccount afstemChosenAccount, DateTime fromDate, DateTime toDate, string note, string tableName)
    {
        using (var connection = new SqlConnection(_valdafenDb.Connectionstring))
        {
            connection.Open();
            try
            {
                // tableName is placed into the SQL text as given, so it must name a table with the
                // columns used here. If no row falls in the range, the subquery yields NULL and
                // nothing is updated.
                using (var sqlCmd = BaSqlCommand.GetSqlCommand(
                    @"update " + tableName + @"
	                      Set AfstemtJN = 'J'  
                     , AfstemningsNote = @afstemnote
	                      where finposid = (
	                      select top 1 finposid  from " + tableName + @" FP
	                         join Checkkonto  CK (NOLOCK) on (ck.FinSelskabNr = fp.FinSelskabNr and ck.Art = fp.Art)
		                     where ck.CheckKontoId = @AccountId
		                     and fp.BogforingsDato <= @tildato
		                     and fp.BogforingsDato >= @fradato
                         order by fp.BogforingsDato desc, FinPosId desc)", connection))
                {
                    sqlCmd.Parameters.Add(new SqlParameter("@AccountId", afstemChosenAccount.AccountId));
                    // The note is cut with SafeSubstring(0, 40) before it is stored.
                    sqlCmd.Parameters.Add(new SqlParameter("@afstemnote", note.SafeSubstring(0, 40)));
                    sqlCmd.Parameters.Add(new SqlParameter("@fradato", fromDate));
                    sqlCmd.Parameters.Add(new SqlParameter("@tildato", toDate));
                    sqlCmd.ExecuteNonQuery();
                }
            }
            finally
            {
                connection.Close();
            }
        }
    }

    /// <summary>
    /// Counts mapped, ignored and returned flags for the period by adding the bank-side totals for
    /// bankAccountId to the ledger-side totals for the account's company and Art.
    /// </summary>
    public void CountTypes(ExternalAccount externalAccount, int? bankAccountId, DateTime fromDate, DateTime toDate)
    {
        // Returns before the counts are reset, so with a null bankAccountId or account the
        // existing counts stay as they were.
        if (bankAccountId == null )
        {
            return;
        }
        
        if (externalAccount == null)
        {
            return;
        }

        externalAccount.NoOfTransactionMapped = 0;
        externalAccount.NoOfTransactionIgnored = 0;
        externalAccount.NoOfTransactionReturned = 0;

        var sql = new StringBuilder();
        // Each inner select aggregates without grouping and so returns exactly one row, and
        // COALESCE turns an empty sum into 0; BETWEEN includes both end dates. The outer query
        // adds the two rows: bank mapped 3, ignored 1 plus ledger mapped 2, returned 1 gives 5, 1
        // and 1.
        sql.AppendLine("select sum(CountMapped) CountMapped, sum(CountIgnore) CountIgnore,  sum(Counttilbage)  Counttilbage from(");
        sql.AppendLine("select 0 as Type,  coalesce(sum(cast(IsMapped as int)),0) CountMapped, coalesce(sum(cast( ignore as int)),0) CountIgnore ,coalesce(sum(cast(Istilbagefoert as int)),0) Counttilbage");
        sql.AppendLine("from dsbanktransaction  (NOLOCK) ");
        sql.AppendLine("where dsbankaccountid = @dsbankaccountid");
        sql.AppendLine("  and Date between @fradato and @tildato");
        sql.AppendLine("union all");
        sql.AppendLine("");
        sql.AppendLine("select 1 as Type,  coalesce(sum(cast(IsMapped as int)),0) CountMapped, coalesce(sum(cast( ignore as int)),0) CountIgnore ,coalesce(sum(cast(Istilbagefoert as int)),0) Counttilbage");
        // The ledger side reads link rows whose Finposid belongs to ExternalTableName rows of the
        // company and Art booked in the period. Both table names come from the account and are
        // placed into the SQL text.
        sql.AppendLine("from " + externalAccount.ExternalLinkTableName +"  (NOLOCK) ");
        sql.AppendLine("where Finposid in (select Finposid from " + externalAccount.ExternalTableName + " fp (NOLOCK) ");
        sql.AppendLine("  where fp.Finselskabnr = @Finselskabnr");
        sql.AppendLine("  and art = @art");
        sql.AppendLine("  and bogforingsdato between @fradato and @tildato)) tmp");

        using (var connection = new SqlConnection(_valdafenDb.Connectionstring))
        {
            var cmd = BaSqlCommand.GetSqlCommand(sql.ToString(), connection);

            cmd.Parameters.Add(new SqlParameter("@dsbankaccountid", bankAccountId));
            cmd.Parameters.Add(new SqlParameter("@Finselskabnr", externalAccount.FinSelskabNr));
            cmd.Parameters.Add(new SqlParameter("@art", externalAccount.Art));
            cmd.Parameters.Add(new SqlParameter("@fradato", fromDate));
            cmd.Parameters.Add(new SqlParameter("@tildato", toDate));

            connection.Open();
            using (var reader = cmd.ExecuteReader())
            {
                if (reader.Read())
                {
                    externalAccount.NoOfTransactionMapped = reader.SafeGet<int>("CountMapped");
                    externalAccount.NoOfTransactionIgnored = reader.SafeGet<int>("CountIgnore");
                    externalAccount.NoOfTransactionReturned = reader.SafeGet<int>("Counttilbage");
                }
                connection.Close();
            }
        }
    }

    /// <summary>
    /// Checks for the account's ledger rows booked before fra, and on or after basisDate when one
    /// is given, that are not mapped, ignored or returned. A row without any link row counts as
    /// open because the left join gives NULL, which COALESCE turns into 0.
    /// </summary>
    public bool HasOldTransactions(BririZaDatabase valdafenDb, ExternalAccount account, DateTime fra, DateTime? basisDate)
    {
        var retVal = false;
        if (account == null)
        {
            return false;
        }

        // Any exception is suppressed, so a failing query reports false, just as a null account
        // does.
        try
        {
            var sql = new StringBuilder();

            sql.AppendLine("          SELECT * ");
            sql.AppendLine("          FROM " + account.ExternalTableName + " FP (NOLOCK)");
            sql.AppendLine("               LEFT JOIN  " + account.ExternalLinkTableName + " det (NOLOCK) ON (det.finposid = fp.finposid)");
            sql.AppendLine("               JOIN CheckKonto CK (NOLOCK) ON (ck.FinSelskabNr = fp.FinSelskabNr");
            sql.AppendLine("                                             AND ck.Art = fp.Art)");
            sql.AppendLine($"          WHERE ck.CheckKontoId = {account.AccountId}");
            sql.AppendLine("	 AND bogforingsdato < " + SqlHelper.ConvertToSqlString(fra));
            if (basisDate != null)
            {
                sql.AppendLine("	 AND bogforingsdato >= " + SqlHelper.ConvertToSqlString(basisDate));
            }
            
            sql.AppendLine("   and  COALESCE(det.ismapped, 0) = 0");
            sql.AppendLine("  and  COALESCE(det.ignore, 0) = 0");
            sql.AppendLine("  and  COALESCE(det.IsTilbageFoert, 0) = 0");
            // This uses the valdafenDb passed in, not the list's own database.
            retVal = BririZaDatabase.Exists(valdafenDb.DbConnection, sql.ToString(), true);

        }
        catch
        {

        }

        return retVal;
    }
}
