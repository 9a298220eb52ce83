/*
 * Fills in address-derived names on three kinds of account lists in the background. Each
 * FindAdresses overload starts its own BackgroundWorker from a pool task. That worker walks a
 * snapshot of the list and, for every configured address function, stores on the account the name
 * GetAddressFromFunction returns. When the responsible id is negative, it also sets Ansvarlig to
 * the user initials from GetBankAddressFromFunction. Both lookups first consult a static cache
 * shared by all instances, so each key costs at most one successful query per process. Completion
 * of any worker is forwarded to the public RunWorkerCompleted handler.
 */
namespace BankAfstemningUI.BackgroundWorkers
{
    using System;
    using System.ComponentModel;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Threading.Tasks;
    using BankAfstemning;
    using BankAfstemning.Caching;
    using BankAfstemning.Models;
    using BankAfstemningUI.DisplayClasses;

    using static BankAfstemning.BaSqlCommand;

    using ExternalAccounts = BankAfstemning.ExternalAccountList;

    public class AddressFinderWorker
    {
        /// <summary>
        /// Each list kind has its own worker so a bank, external and display lookup can run at the
        /// same time. Calling the same overload again replaces the reference, while the earlier
        /// worker keeps running to its end.
        /// </summary>
        private BackgroundWorker _addressWorker1;

        private BackgroundWorker _addressWorker2;

        private BackgroundWorker _addressWorker3;

        /// <summary>
        /// Defaults to an empty handler so the forwarder can invoke it without a null check. The
        /// sender tells which of the three workers finished.
        /// </summary>
        public EventHandler<RunWorkerCompletedEventArgs> RunWorkerCompleted { get; set; } =
            (s, e) => { };

        public void FindAdresses(BankAccountList bankAccountList)
        {
            // A null list starts no worker, so RunWorkerCompleted is not raised for that call.
            if (bankAccountList == null)
            {
                return;
            }

            _addressWorker1 = new BackgroundWorker { WorkerSupportsCancellation = true };
            _addressWorker1.RunWorkerCompleted += AddressRunWorkerCompleted;
            _addressWorker1.DoWork += AddressDoBankWork;

            // RunWorkerAsync is called from a pool thread, so the completed event is not
            // marshalled back to the caller's UI synchronization context; subscribers must switch
            // threads themselves before touching controls.
            Task.Run(
                () =>
                    {
                        _addressWorker1.RunWorkerAsync(bankAccountList);
                    });
        }

        public void FindAdresses(ExternalAccounts bankAccountList)
        {
            if (bankAccountList == null)
            {
                return;
            }

            _addressWorker2 = new BackgroundWorker { WorkerSupportsCancellation = true };
            _addressWorker2.RunWorkerCompleted += AddressRunWorkerCompleted;
            _addressWorker2.DoWork += AddressDoLikvidWork;

            Task.Run(
                () =>
                    {
                        _addressWorker2.RunWorkerAsync(bankAccountList);
                    });
        }

        public void FindAdresses(DisplayAccountoverviewList bankAccountList)
        {
            if (bankAccountList == null)
            {
                return;
            }

            _addressWorker3 = new BackgroundWorker { WorkerSupportsCancellation = true };
            _addressWorker3.RunWorkerCompleted += AddressRunWorkerCompleted;
            _addressWorker3.DoWork += AddressDoDisplayWork;

            Task.Run(
                () =>
                    {
                        _addressWorker3.RunWorkerAsync(bankAccountList);
                    });
        }

        private void AddressRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            RunWorkerCompleted(sender, e);
        }

        private void AddressDoBankWork(object sender, DoWorkEventArgs e)
        {
            // Any exception, such as a failed query, ends the pass for the remaining accounts; the
            // worker then completes with no error reported.
            try
            {
                var bankAccounts = (BankAccountList)e.Argument;
                if (e.Cancel)
                {
                    return;
                }

                var adrFunctions = SystemData.Instance.SystemSetting.AdressFunctions;
                // Iterating a copy keeps the loop valid if the list itself changes while lookups
                // run; the account objects are shared and updated in place.
                foreach (var bankAccount in bankAccounts.ToList())
                {
                    if (e.Cancel)
                    {
                        return;
                    }

                    if (adrFunctions != null && adrFunctions.Any())
                    {
                        // Each function adds one name entry to the account, empty when no source
                        // yields a name. The bank list identifies the check account by
                        // LinkedAccountId, while the other two lists use AccountId.
                        foreach (var adrF in adrFunctions)
                        {
                            bankAccount.AddAdrFunkNameValue(
                                adrF,
                                GetAddressFromFunction(adrF, bankAccount.FinSelskabNr.GetValueOrDefault(), bankAccount.LinkedAccountId.GetValueOrDefault()));
                        }
                    }

                    // A negative responsible id is read as an address function number: AnsvarligId
                    // -5 looks up function 5 and stores the initials found for it. The guard also
                    // rules out null, so the negation always has a value.
                    if (bankAccount.AnsvarligId.GetValueOrDefault() < 0)
                    {
                        bankAccount.Ansvarlig = GetBankAddressFromFunction(
                            (-bankAccount.AnsvarligId).GetValueOrDefault(),
                            bankAccount.FinSelskabNr.GetValueOrDefault(),
                            bankAccount.LinkedAccountId.GetValueOrDefault());
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same pass as AddressDoBankWork for display rows, with AccountId as the check-account id.
        /// </summary>
        private void AddressDoDisplayWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var bankAccounts = (DisplayAccountoverviewList)e.Argument;
                if (e.Cancel)
                {
                    return;
                }

                var adrFunctions = SystemData.Instance.SystemSetting.AdressFunctions;
                foreach (var bankAccount in bankAccounts.ToList())
                {
                    if (e.Cancel)
                    {
                        return;
                    }

                    if (adrFunctions != null && adrFunctions.Any())
                    {
                        foreach (var adrF in adrFunctions)
                        {
                            bankAccount.AddAdrFunkNameValue(
                                adrF,
                                GetAddressFromFunction(adrF, bankAccount.FinSelskabNr.GetValueOrDefault(), bankAccount.AccountId));
                        }
                    }

                    if (bankAccount.AnsvarligId.GetValueOrDefault() < 0)
                    {
                        bankAccount.Ansvarlig = GetBankAddressFromFunction(
                            (-bankAccount.AnsvarligId).GetValueOrDefault(),
                            bankAccount.FinSelskabNr.GetValueOrDefault(),
                            bankAccount.AccountId);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same pass for external accounts, again keyed by AccountId.
        /// </summary>
        private void AddressDoLikvidWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var bankAccounts = (ExternalAccounts)e.Argument;
                if (e.Cancel)
                {
                    return;
                }

                var adrFunctions = SystemData.Instance.SystemSetting.AdressFunctions;
                foreach (var data in bankAccounts.ToList())
                {
                    if (e.Cancel)
                    {
                        return;
                    }

                    if (adrFunctions != null && adrFunctions.Any())
                    {
                        foreach (var adrF in adrFunctions)
                        {
                            data.AddAdrFunkNameValue(
                                adrF,
                                GetAddressFromFunction(adrF, data.FinSelskabNr.GetValueOrDefault(), data.AccountId));
                        }
                    }

                    if (data.AnsvarligId.GetValueOrDefault() < 0)
                    {
                        data.Ansvarlig = GetBankAddressFromFunction(
                            (-data.AnsvarligId).GetValueOrDefault(),
                            data.FinSelskabNr.GetValueOrDefault(),
                            data.AccountId);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Static, so cached names are shared by every AddressFinderWorker and last for the
        /// process; this class only adds or overwrites entries.
        /// </summary>
        private static ThreadSafeCache<string, string> AddressCache { get; } = new ThreadSafeCache<string, string>();

        /// <summary>
        /// Builds the display name of address row A. When the address type's code is in code-table
        /// group 3, contact names 1 and 2 are joined with a space; otherwise Navn1 and Navn2 are.
        /// The enclosing query must alias the address table as A.
        /// </summary>
        public static string GetFullNameSql()
        {
            var sql = new System.Text.StringBuilder();
            sql.AppendLine(
                "( case when(select kodetabelgruppe from kode (NOLOCK) where kodeid = A.AdresseType) = 3 then concat(A.KontaktNavn1,' ', A.KontaktNavn2)  ");
            sql.AppendLine("else (concat(A.Navn1, ' ', A.Navn2))   end    ");
            sql.AppendLine(")  as Navn   ");
            return sql.ToString();
        }

        /// <summary>
        /// Gathers the current address name for the function from three sources, tagged 1 to 3. Tag
        /// 1 is the finance company matched by company number, tag 2 the property with that same
        /// number, and tag 3 the check account matched by its id. Empty names are dropped and the
        /// lowest tag wins, so a company name beats a property name, which beats a check-account
        /// name.
        /// </summary>
        private static string AddressFinderSql()
        {
            var sql = new System.Text.StringBuilder();
            sql.AppendLine("select top 1 Navn from (");
            sql.AppendLine("select   1 as orden, " + GetFullNameSql() + " FROM finselskab fs (NOLOCK) ");
            sql.AppendLine("  join Adresse A (NOLOCK) on (A.AdresseId = dbo.sf_AktuelAdresseId('FINSELSKAB', fs.finselskabid, @adrfunk, dbo.fn_Dato())) ");
            sql.AppendLine("  where fs.FinselskabNr = @FinselskabNr");
            sql.AppendLine("union");
            sql.AppendLine("select  2 as orden, " + GetFullNameSql() + "  FROM Ejendom fs (NOLOCK) ");
            sql.AppendLine("  join Adresse A (NOLOCK) on (A.AdresseId = dbo.sf_AktuelAdresseId('EJENDOM', fs.Ejendomid, @adrfunk, dbo.fn_Dato())) ");
            sql.AppendLine("   where fs.FinselskabNr = @FinselskabNr");
            sql.AppendLine("union");
            sql.AppendLine("select 3 as orden,  " + GetFullNameSql() + "  FROM CheckKonto fs (NOLOCK) ");
            sql.AppendLine("  join Adresse A (NOLOCK) on (A.AdresseId = dbo.sf_AktuelAdresseId('CHECKKONTO', fs.Checkkontoid, @adrfunk, dbo.fn_Dato())) ");
            sql.AppendLine("   where fs.CheckKontoId = @CheckKontoId");
            sql.AppendLine("  ) tmp where coalesce(navn,'') <> '' order by orden");
            return sql.ToString();
        }

        /// <summary>
        /// Example: function 4, company 120, account 33 gives "4-120-33". Both lookup methods share
        /// the cache; the initials lookup prefixes this key so its entries stay separate.
        /// </summary>
        private static string GetKey(int adrfunk, int finselskabNr, int likvidKontoId)
        {
            return $"{adrfunk}-{finselskabNr}-{likvidKontoId}";
        }
        private static string GetAddressFromFunction(int adrfunk, int finselskabNr, int likvidKontoId)
        {
            // Both lookups share the cache, but GetBankAddressFromFunction uses a prefixed key,
            // so its entries are never returned here.
            var foundAddress = AddressCache.Get(GetKey(adrfunk, finselskabNr, likvidKontoId));
            // A cached empty or whitespace value counts as a miss, so such keys are queried again
            // on every call.
            if (!string.IsNullOrWhiteSpace(foundAddress))
            {
                return foundAddress;
            }

            // Each cache miss opens its own connection, so an uncached list costs one query per
            // account and function.
            using (var db = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring))
            {
                var queryCommand = BaSqlCommand.GetSqlCommand(AddressFinderSql(), db);
                db.Open();
                queryCommand.Parameters.Clear();
                queryCommand.Parameters.AddWithValue("@FinselskabNr", finselskabNr);
                queryCommand.Parameters.AddWithValue("@adrfunk", adrfunk);
                queryCommand.Parameters.AddWithValue("@CheckKontoId", likvidKontoId);
                using (var dr = queryCommand.ExecuteReader())
                {
                    // Only one row can come back, because the SQL already orders by source
                    // priority and takes top 1. When no row is found, nothing is cached and the
                    // next call for this key queries again.
                    if (dr.Read())
                    {
                        var result = dr["Navn"].ToString();
                        AddressCache.AddOrUpdate(GetKey(adrfunk, finselskabNr, likvidKontoId), result);

                        return result;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Finds the user whose address record holds a BRUGER function valid today, where that same
        /// address also holds function adrfunk on the property, the finance company or the check
        /// account. It returns that user's initials. Both the function link and the address must be
        /// current, and open-ended dates count as current. Here the property ranks first, then the
        /// company, then the check account.
        /// </summary>
        private static string GetBankAddressFromFunction(int adrfunk, int finselskabNr, int likvidKontoId)
        {
            // The "B" prefix keeps initials apart from names cached under the same three numbers.
            var foundAddress = AddressCache.Get("B" + GetKey(adrfunk, finselskabNr, likvidKontoId));
            if (!string.IsNullOrWhiteSpace(foundAddress))
            {
                return foundAddress;
            }

            using (var db = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring))
            {
                var queryCommand = BaSqlCommand.GetSqlCommand(@"
select top 1 * from (
select case f.Tabelnavn when 'EJENDOM' then 1 when 'FINSELSKAB' then 2  when 'CHECKKONTO' then 3 else  0 end as Orden, 
d.Userinit as Navn, d.DSUserId
              FROM   Adresse A (NOLOCK)
            JOIN AdrFunk F (NOLOCK) ON (A.AdresseIdent = F.AdresseIdent)
            JOIN AdrFunk F1 (NOLOCK) ON (A.AdresseIdent = F1.AdresseIdent and f1.Tabelnavn = 'BRUGER' and coalesce(f1.FraDato, dbo.fn_Dato()) <= dbo.fn_Dato() and coalesce(f1.TilDato, dbo.fn_Dato()) >=dbo.fn_Dato())
					 join bruger b (NOLOCK) on (b.brugerid = f1.RecordID)
            join dsuser d (NOLOCK) on (d.UserInit = b.BrugerInit)
              WHERE  ((F.Tabelnavn = 'EJENDOM'  AND  F.RecordID  =  (select top 1 ejendomid from ejendom e (NOLOCK) where FinSelskabNr = @FinselskabNr))
			     or (F.Tabelnavn = 'FINSELSKAB' AND F.RecordID  =  (select top 1 finselskabid from finselskab f (NOLOCK) where FinSelskabNr = @FinselskabNr))
				 or (F.Tabelnavn = 'CHECKKONTO' AND F.RecordID  =   @CheckKontoId))
                AND  F.Funktion  = @adrfunk
                AND  F.FraDato  <= dbo.fn_Dato()
                AND  (F.TilDato >= dbo.fn_Dato() OR F.TilDato IS NULL)
                AND  A.FraDato  <= dbo.fn_Dato()
                AND  (A.TilDato >= dbo.fn_Dato() OR A.TilDato IS NULL)
) tmp
where Orden > 0
order by orden ", db);
                db.Open();
                queryCommand.Parameters.Clear();
                queryCommand.Parameters.AddWithValue("@FinselskabNr", finselskabNr);
                queryCommand.Parameters.AddWithValue("@adrfunk", adrfunk);
                queryCommand.Parameters.AddWithValue("@CheckKontoId", likvidKontoId);
                using (var dr = queryCommand.ExecuteReader())
                {
                    // No match returns an empty string without caching it.
                    if (!dr.Read())
                    {
                        return string.Empty;
                    }

                    var result = dr["Navn"].ToString();
                    AddressCache.AddOrUpdate("B" + GetKey(adrfunk, finselskabNr, likvidKontoId), result);

                    return result;
                }
            }
        }
    }
}
