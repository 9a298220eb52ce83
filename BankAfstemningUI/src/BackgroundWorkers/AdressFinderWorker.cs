/*
 * Fills in address-function names and responsible-user names on three kinds of account lists on
 * background workers. Each FindAdresses overload handles one list type with its own worker field:
 * it cancels that field's earlier worker if still busy, creates a new BackgroundWorker and starts
 * it from Task.Run. The matching DoWork handler walks the list and writes each lookup result onto
 * the account objects. Both lookups read and write a static cache shared by all instances,
 * querying the database on a miss. Every worker's completion is forwarded to the public
 * RunWorkerCompleted delegate.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace BankAfstemningUI.BackgroundWorkers
{
    using System.ComponentModel;
    using BankAfstemning;
    using BankAfstemning.Caching;
    using BankAfstemning.Models;
    using BankAfstemningUI.Components;
    using BankAfstemningUI.DisplayClasses;
    public class AdressFinderWorker
    {
        /// <summary>
        /// Static, so one cache serves every instance and all three workers. A blank cached value
        /// counts as a miss because of the IsNullOrWhiteSpace checks. Lookups that return no row
        /// are never stored, so they query the database again on every call.
        /// </summary>
        private static ThreadSafeCache<string, string> AddressCache { get; set; } = new ThreadSafeCache<string, string>();
       
        /// <summary>
        /// Each overload only cancels and replaces its own field, so runs for different list types
        /// can be in progress at the same time.
        /// </summary>
        private BackgroundWorker _adressWorker1;
        private BackgroundWorker _adressWorker2;
        private BackgroundWorker _adressWorker3;
        
        public void FindAdresses(BankAccountList bankAccountList)
        {
            if (bankAccountList == null)
                return;
            // CancelAsync only sets CancellationPending. The old worker keeps running until its
            // next check, and its completion still reaches RunWorkerCompleted.
            if (_adressWorker1 != null && _adressWorker1.IsBusy)
                _adressWorker1.CancelAsync();
            _adressWorker1 = new BackgroundWorker
            {
                WorkerSupportsCancellation = true
            };
            _adressWorker1.RunWorkerCompleted += Adress_RunWorkerCompleted;
            _adressWorker1.DoWork += Adress_DoBankWork;
            // The lambda captures this local, so it starts the worker created by this call even if
            // the field is replaced before the task runs.
            var worker1 = _adressWorker1;
            // RunWorkerAsync is called from a thread-pool thread, so the worker has no UI
            // synchronization context to return to. RunWorkerCompleted handlers should not assume
            // they run on the UI thread.
            Task.Run(() =>
            {
                
                worker1.RunWorkerAsync(bankAccountList);
            });
        }

        public void FindAdresses(ExternalAccountList bankAccountList)
        {
            if (bankAccountList == null)
                return;
            if (_adressWorker2 != null && _adressWorker2.IsBusy)
                _adressWorker2.CancelAsync();
            _adressWorker2 = new BackgroundWorker
            {
                WorkerSupportsCancellation = true
            };

            
            _adressWorker2.RunWorkerCompleted += Adress_RunWorkerCompleted;
            _adressWorker2.DoWork += Adress_DoLikvidWork;
            Task.Run(() =>
            {
                
                _adressWorker2.RunWorkerAsync(bankAccountList);
            });
           
        }
        public void FindAdresses(DisplayAccountoverviewList bankAccountList)
        {
            if (bankAccountList == null)
                return;
            if (_adressWorker3!= null && _adressWorker3.IsBusy)
                _adressWorker3.CancelAsync();
            _adressWorker3 = new BackgroundWorker
            {
                WorkerSupportsCancellation = true
            };


            _adressWorker3.RunWorkerCompleted += Adress_RunWorkerCompleted;
            _adressWorker3.DoWork += Adress_DoDisplayWork;
            Task.Run(() =>
            {
                _adressWorker3.RunWorkerAsync(bankAccountList);
            });

        }

        /// <summary>
        /// The no-op default lets Adress_RunWorkerCompleted invoke the delegate without a null
        /// check. Setting it with = drops earlier handlers, while += adds to them.
        /// </summary>
        public EventHandler<RunWorkerCompletedEventArgs> RunWorkerCompleted { get; set; } = (a, b) => { };

        private void Adress_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The sender is whichever worker finished. The DoWork handlers never set Result or
            // e.Cancel and catch all exceptions. As a result, Result and Error are null and
            // Cancelled stays false, even after an early return on cancellation.
            RunWorkerCompleted(sender, e);
        }
        /// <summary>
        /// Passes LinkedAccountId as the check-account id, where the other two handlers pass
        /// AccountId. Any exception ends the pass silently, leaving the accounts not yet reached
        /// unchanged.
        /// </summary>
        private void Adress_DoBankWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                BankAccountList bankAccountList = (BankAccountList)e.Argument;
                // Only CancellationPending can stop the work, because e.Cancel is never set to
                // true in this class.
                if (e.Cancel || (sender as BackgroundWorker)?.CancellationPending == true) return;
                var adrFuncts = SystemData.Instance.SystemSetting.AdressFunctions;
                List<BankAccount> bankList = bankAccountList.ToList();

                foreach (var account in bankList)
                {
                    // Cancellation is checked once per account, so a running lookup always
                    // finishes first.
                    if (e.Cancel || (sender as BackgroundWorker)?.CancellationPending == true) return;
                    if (adrFuncts != null && adrFuncts.Any())
                    {
                        foreach (var func in adrFuncts)
                        {
                            // Null ids become 0 before lookup. For example, function 5 with
                            // FinSelskabNr 12 and no LinkedAccountId uses the cache key "5-12-0".
                            account.AddAdrFunkNameValue(func, GetAdressFromFunction(func, account.FinSelskabNr ?? 0, account.LinkedAccountId ?? 0));
                        }
                    }
                    // A negative AnsvarligId is negated and used as the address function. For
                    // example, -7 looks up the responsible user for function 7 under the cache key
                    // "Ansvarlig-7-…".
                    if ((account.AnsvarligId??0) < 0)
                    {
                        account.Ansvarlig = GetBankAdressFromFunction(-(account.AnsvarligId ?? 0), account.FinSelskabNr ?? 0, account.LinkedAccountId ?? 0);
                    }
                }
            }
            catch
            {
                //ignore
            }

        }

        /// <summary>
        /// Same steps as Adress_DoBankWork, but for display rows, with AccountId passed as the
        /// check-account id.
        /// </summary>
        private void Adress_DoDisplayWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                DisplayAccountoverviewList bankAccountList = (DisplayAccountoverviewList)e.Argument;
                if (e.Cancel || (sender as BackgroundWorker)?.CancellationPending == true) return;
                var adrFuncts = SystemData.Instance.SystemSetting.AdressFunctions;
                List<DisplayAccountoverview> bankList = bankAccountList.ToList();

                foreach (var account in bankList)
                {
                    if (e.Cancel || (sender as BackgroundWorker)?.CancellationPending == true) return;
                    if (adrFuncts != null && adrFuncts.Any())
                    {
                        foreach (var func in adrFuncts)
                        {
                            account.AddAdrFunkNameValue(func, GetAdressFromFunction(func, account.FinSelskabNr ?? 0, account.AccountId));
                        }
                    }
                    if ((account.AnsvarligId ?? 0) < 0)
                    {
                        account.Ansvarlig = GetBankAdressFromFunction(-(account.AnsvarligId ?? 0), account.FinSelskabNr ?? 0, account.AccountId);
                    }

                }
            }
            catch
            {
                //ignore
            }

        }
        /// <summary>
        /// Same steps as Adress_DoBankWork, but for external accounts, with AccountId passed as the
        /// check-account id.
        /// </summary>
        private void Adress_DoLikvidWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                ExternalAccountList bankAccountList = (ExternalAccountList)e.Argument;
                if (e.Cancel || (sender as BackgroundWorker)?.CancellationPending == true) return;
                var adrFuncts = SystemData.Instance.SystemSetting.AdressFunctions;
                List<ExternalAccount> bankList = bankAccountList.ToList();

                foreach (var account in bankList)
                {
                    if (e.Cancel || (sender as BackgroundWorker)?.CancellationPending == true) return;
                    if (adrFuncts != null && adrFuncts.Any())
                    {
                        foreach (var func in adrFuncts)
                        {
                            account.AddAdrFunkNameValue(func, GetAdressFromFunction(func, account.FinSelskabNr ?? 0, account.AccountId));
                        }
                    }
                    if ((account.AnsvarligId??0) < 0)
                    {
                        account.Ansvarlig = GetBankAdressFromFunction(-(account.AnsvarligId ?? 0), account.FinSelskabNr ?? 0, account.AccountId);
                    }

                }
            }
            catch
            {
                //ignore
            }

        }


        /// <summary>
        /// Builds a SQL fragment that needs an address table aliased A and yields a Navn column.
        /// When the address type's code group is 3, Navn joins KontaktNavn1 and KontaktNavn2 with a
        /// space. Otherwise it joins Navn1 and Navn2.
        /// </summary>
        public static string GetFullNameSql()
        {
            StringBuilder sql = new StringBuilder();
            sql.AppendLine("( case when(select kodetabelgruppe from kode (NOLOCK) where kodeid = A.AdresseType) = 3 then concat(A.KontaktNavn1,' ', A.KontaktNavn2)  ");
            sql.AppendLine("else (concat(A.Navn1, ' ', A.Navn2))   end    ");
            sql.AppendLine(") " +
                           " as Navn   ");
            return sql.ToString();
        }
        /// <summary>
        /// Unions the current address name for one function from the company, the property and the
        /// check account, ranked 1, 2 and 3. It drops empty names and keeps the lowest rank, so a
        /// company name wins over the others.
        /// </summary>
        private string AdressfinderSql()
        {
            StringBuilder sql = new StringBuilder();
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
        /// For example, function 5, company 12 and account 340 give "5-12-340".
        /// </summary>
        private string GetKey(int adrfunk, int finselskabNr, int likvidKontoId)
        {
            return $"{adrfunk}-{finselskabNr}-{likvidKontoId}";
        }
        /// <summary>
        /// Returns the cached name if it is not blank. Otherwise it runs AdressfinderSql with the
        /// three values and caches the name from the first row.
        /// </summary>
        private string GetAdressFromFunction(int adrfunk, int finselskabNr, int likvidKontoId)
        {
            var key = AddressCache.Get(GetKey(adrfunk, finselskabNr, likvidKontoId));
            if (!string.IsNullOrWhiteSpace(key))
                return key;
            // A new connection is opened for every cache miss, so each uncached account and
            // function pair costs one query.
            using (var conn = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring))
            {
                var cmd = BaSqlCommand.GetSqlCommand(AdressfinderSql(), conn);
                conn.Open();
                // Removes any parameters already on the command, so only the three added below are
                // sent.
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@FinselskabNr", finselskabNr);
                cmd.Parameters.AddWithValue("@adrfunk", adrfunk);
                cmd.Parameters.AddWithValue("@CheckKontoId", likvidKontoId);
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // The query filters out empty names, so the value cached here is never
                        // blank.
                        var name = reader["Navn"].ToString();
                        AddressCache.AddOrUpdate(GetKey(adrfunk, finselskabNr, likvidKontoId), name);
                        return name;
                    }
                }
                // When no source has a name, an empty string is returned and nothing is cached.
                return string.Empty;
            }
        }
        private string GetBankAdressFromFunction(int adrfunk, int finselskabNr, int likvidKontoId)
        {
            // The "Ansvarlig-" prefix keeps these entries apart from GetAdressFromFunction's
            // entries in the shared cache.
            var cacheKey = "Ansvarlig-" + GetKey(adrfunk, finselskabNr, likvidKontoId);
            var key = AddressCache.Get(cacheKey);
            if (!string.IsNullOrWhiteSpace(key))
                return key;
            // Both lookups share one cache, but these keys carry their own prefix, so names
            // cached by GetAdressFromFunction are never returned here, and vice versa.
            using (var conn = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring))
            {
                // Finds addresses linked through AdrFunk, for this function and valid today, to
                // the company's first property, the company itself or the check account. Each
                // address must also be linked to a BRUGER record valid today. The query returns
                // that user's Userinit as Navn. Here the property ranks before the company, the
                // reverse of AdressfinderSql.
                var cmd = BaSqlCommand.GetSqlCommand(@"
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
order by orden ", conn);
                conn.Open();
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@FinselskabNr", finselskabNr);
                cmd.Parameters.AddWithValue("@adrfunk", adrfunk);
                cmd.Parameters.AddWithValue("@CheckKontoId", likvidKontoId);
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // Only Navn is read. The other selected columns are ignored.
                        var name = reader["Navn"].ToString();
                        AddressCache.AddOrUpdate(cacheKey, name);
                        return name;
                    }
                }
                // A miss returns an empty string and is not cached, so later calls query again.
                return string.Empty;
            }
        }
    }
}
