using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Text;
using BankAfstemning.Args;
using BankAfstemning.BankafstemningEnum;
using BankAfstemning.Extensions;
using BankAfstemning.Formel;
using BankAfstemning.Integration;
using BankAfstemning.Models;
using BankAfstemning.Properties;
using BankAfstemning.Utility;
using BulkExecute;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using KonvToolbox;
using KonvBririZaToolbox.Db;

namespace BankAfstemning
{
    public class BankTransactionList : List<BankTransaction>
    {
        /// <summary>
        /// The ValdaFen db
        /// </summary>
        private readonly BririZaDatabase _valdafenDb;

        /// <summary>
        /// The translator
        /// </summary>
        private readonly Translator _translator;

        /// <summary>
        /// The bank transaction bi
        /// </summary>
        private BulkInsertToSql<BankTransaction> _bankTransactionBi;

        /// <summary>
        /// The bank transaction bi file
        /// </summary>
        private BulkInsertToSql<BankTransaction> _bankTransactionBiFile;

        /// <summary>
        /// The Bank Transaction amount update to sql
        /// </summary>
        private BulkUpdateToSql<BankTransaction> _bankTransactionBuAmount;

        /// <summary>
        /// The Bank Transaction duplets update to sql
        /// </summary>
        private BulkUpdateToSql<BankTransaction> _bankTransactionBuDuples;

        /// <summary>
        /// The Bank Transaction delete update to sql
        /// </summary>
        private BulkUpdateToSql<BankTransaction> _bankTransactionBuDelete;

        /// <summary>
        /// The bank transaction bu
        /// </summary>
        private BulkUpdateToSql<BankTransaction> _bankTransactionBu;
        /// <summary>
        /// Initializes a new instance of the <see cref="BankTransactionList" /> class.
        /// </summary>
        /// <param name="valdafenDb">The unuk database</param>
        /// <param name="translator">The translator.</param>
        /// <param name="handleDuplicate">if set to <c>true</c> handle duplicate.</param>
        public BankTransactionList(BririZaDatabase valdafenDb, Translator translator, bool handleDuplicate)
        {
            _valdafenDb = valdafenDb;
            _translator = translator;
            HandleBulkUpdates(handleDuplicate);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="BankTransactionList" /> class.
        /// </summary>
        /// <param name="valdafenDb">The unuk database</param>
        /// <param name="accountId">The account identifier.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <param name="translator">The translator.</param>
        /// <param name="handleDuplicate">if set to <c>true</c> handle duplicate.</param>
        public BankTransactionList(BririZaDatabase valdafenDb, int accountId, DateTime fromDate, DateTime toDate, Translator translator, bool handleDuplicate)
        {
            _valdafenDb = valdafenDb;
            _translator = translator;
            GetUnMappedBankTransactions(accountId, fromDate, toDate);
            HandleBulkUpdates(handleDuplicate);
        }

        /// <summary>
        /// Get the special oldbt transactions 
        /// </summary>
        /// <param name="accountId">The account identifier.</param>
        /// <param name="fromDate">From date.</param>
        public void GetOldBankTransactions(int accountId, DateTime fromDate)
        {
            try
            {
                using (var connection = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    var sqlString = new StringBuilder();
                    sqlString.AppendLine("SELECT *,  case coalesce(DST.KladdeLinId,0) when 0 then 0 " +
                                    "else coalesce((select top 1 KladdeLinId from KladdeLin k (NOLOCK) where k.KladdeLinId = DST.KladdeLinId " +
                                    "and DST.KladdeLinId> 0),0)  end as TjekKladdelinId,");
                    sqlString.AppendLine("    '' AS IdList ");
                    sqlString.AppendLine("FROM DSBankTransaction DST(NOLOCK)");
                    sqlString.AppendLine($"WHERE dst.DSBankAccountId = {accountId} ");
                    sqlString.AppendLine("      AND COALESCE(dst.Ignore, 0) = 0");
                    sqlString.AppendLine("      AND COALESCE(dst.IsMapped, 0) = 0");
                    sqlString.AppendLine("      AND COALESCE(dst.IsTilbageFoert, 0) = 0");
                    sqlString.AppendLine(" and Date < " + SqlHelper.ConvertToSqlString(fromDate));

                    var command = BaSqlCommand.GetSqlCommand(sqlString.ToString(), connection);

                    connection.Open();
                    var resultList = new List<BankTransaction>();
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var bt = ReadTransaction(reader);
                            Add(bt);
                            resultList.Add(bt);
                        }
                        connection.Close();
                    }
                    LoadIdList(resultList);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }
        /// <summary>
        /// Loads the identifier list.
        /// </summary>
        /// <param name="items">The items.</param>
        public void LoadIdList(List<BankTransaction> items)
        {
            try
            {
                var banktransactionIds = string.Join(",", items.Select(b => b.TransactionId));
                if (string.IsNullOrWhiteSpace(banktransactionIds))
                {
                    return;
                }
                using (var connection = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    var sqlString = new StringBuilder();
                    sqlString.AppendLine($"select DSM.DSExternTransactionId, DSBankTransactionId from DSTransactionMapping DSM (NOLOCK) where dsm.DSBankTransactionId in ({banktransactionIds})");
                    var command = BaSqlCommand.GetSqlCommand(sqlString.ToString(), connection);
                    connection.Open();
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var dsExternTransactionId = reader.SafeGet<int>("DSExternTransactionId");
                            var dsBankTransactionId = reader.SafeGet<int>("DSBankTransactionId");
                            var transaction = items.Find(b => b.TransactionId == dsBankTransactionId);
                            if (transaction != null && !transaction.LinkedTransactionIds.Exists(i => i == dsExternTransactionId))
                            {
                                transaction.LinkedTransactionIds.Add(dsExternTransactionId);
                            }
                            transaction?.AcceptChanges();
                        }
                        connection.Close();
                    }
                }

                foreach (var bankTransaction in items.Where(bankTransaction => bankTransaction.IsMapped && !bankTransaction.LinkedTransactionIds.Any()))
                {
                    bankTransaction.MappingType = MappedType.WrongMapped;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }
        /// <summary>
        /// Gets the un mapped bank transactions.
        /// </summary>
        /// <param name="accountId">The account identifier.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        public void GetUnMappedBankTransactions(int accountId, DateTime fromDate, DateTime toDate)
        {
            Clear();
            try
            {
                using (var connection = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    var sqlString = new StringBuilder();
                    sqlString.AppendLine("SELECT *,  case coalesce(DST.KladdeLinId,0) when 0 then 0 " +
                                    "else coalesce((select top 1 KladdeLinId from KladdeLin k (NOLOCK) where k.KladdeLinId = DST.KladdeLinId and DST.KladdeLinId> 0),0)  end as TjekKladdelinId, ");
                    sqlString.AppendLine("      '' as IdList");
                    sqlString.AppendLine("FROM DSBankTransaction DST(NOLOCK)");
                    sqlString.AppendLine($"WHERE dst.DSBankAccountId = {accountId} ");
                    sqlString.AppendLine("      AND COALESCE(dst.Ignore, 0) = 0");
                    sqlString.AppendLine("      AND COALESCE(dst.IsMapped, 0) = 0");
                    sqlString.AppendLine("      AND COALESCE(dst.IsTilbageFoert, 0) = 0");
                    sqlString.AppendLine(" and Date between " + SqlHelper.ConvertToSqlString(fromDate) + " and " + SqlHelper.ConvertToSqlString(toDate));

                    var command = BaSqlCommand.GetSqlCommand(sqlString.ToString(), connection);

                    connection.Open();
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Add(ReadTransaction(reader));
                        }
                        connection.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the bank transactions.
        /// </summary>
        /// <param name="accountId">The account identifier.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        public void GetAllBankTransactions(int accountId, DateTime fromDate, DateTime toDate)
        {
            GetAllBankTransactions(accountId, fromDate, toDate, () => false, () => { });
        }

        /// <summary>
        /// Gets the bank transactions.
        /// </summary>
        /// <param name="accountId">The account identifier.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        public void GetAllBankTransactions(int accountId, DateTime fromDate, DateTime toDate, Func<bool> isCancelled, Action cancel)
        {
            Clear();
            try
            {
                if (fromDate.Year < 1900)
                {
                    fromDate = toDate.AddYears(-2);
                }
                using (var connection = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    var sqlString = new StringBuilder();
                    sqlString.AppendLine("SELECT *,  case coalesce(DST.KladdeLinId,0) when 0 then 0 " +
                                    "else coalesce((select top 1 KladdeLinId from KladdeLin k (NOLOCK) where k.KladdeLinId = DST.KladdeLinId " +
                                    "and DST.KladdeLinId> 0),0)  end as TjekKladdelinId, ");
                    sqlString.AppendLine("    '' AS IdList ");
                    sqlString.AppendLine("FROM DSBankTransaction DST(NOLOCK)");
                    sqlString.AppendLine($"WHERE dst.DSBankAccountId = {accountId} ");
                    sqlString.AppendLine(" and Date between " + SqlHelper.ConvertToSqlString(fromDate) + " and " + SqlHelper.ConvertToSqlString(toDate));

                    var command = BaSqlCommand.GetSqlCommand(sqlString.ToString(), connection);
                    connection.Open();
                    var resultItems = new List<BankTransaction>();
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            if (isCancelled())
                            {
                                cancel();
                                return;
                            }
                            var bt = ReadTransaction(reader);
                            Add(bt);
                            resultItems.Add(bt);
                        }
                        connection.Close();
                    }
                    LoadIdList(resultItems);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Reads the transaction.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>BankTransaction.</returns>
        private BankTransaction ReadTransaction(SqlDataReader reader)
        {
            var bankTransaction = new BankTransaction
            {
                TransactionId = reader.SafeGet<int>("DSBankTransactionId"),
                BankAccountId = reader.SafeGet<int>("DSBankAccountId"),
                CustomerId = reader.SafeGet<int>("CustomerId"),
                UserId = reader.SafeGet<int>("DSUserId"),
                Id = reader.SafeGet<string>("Id"),
                NagId = reader.SafeGet<string>("NagId"),
                Date = reader.SafeGet<DateTime>("Date"),
                CreationDate = reader.SafeGet<DateTime>("CreationDate"),
                Text = reader.SafeGet<string>("Text"),
                Amount = reader.SafeGet<decimal>("Amount"),
                Type = reader.SafeGet<string>("Type"),
                Currency = reader.SafeGet<string>("Currency"),
                State = reader.SafeGet<string>("State"),
                IsTilbageFoert = reader.SafeGet<bool>("IsTilbageFoert"),
                Ignore = reader.SafeGet<bool>("Ignore"),
                IsMapped = reader.SafeGet<bool>("IsMapped"),
                IsAutoMapped = reader.SafeGet<bool>("IsAutoMapped"),
                Balance = reader.SafeGet<decimal?>("AccountBalance"),
                ExtraData = reader.SafeGet<string>("ExtraData"),
                UserMessage = reader.SafeGet<string>("UserMessage"),
                KladdeLinId = reader.SafeGet<int>("TjekKladdelinId"),
                MarkedDate = reader.SafeGet<DateTime?>("MarkedDate"),
                MarkedBy = reader.SafeGet<string>("MarkedBy"),
                Markedcomment = reader.SafeGet<string>("Markedcomment")
            };
            bankTransaction.MappingType = bankTransaction.CalculateMappingType();
            bankTransaction.AcceptChanges();
            return bankTransaction;
        }
        private FieldMappings GetSetMappedFieldMappings()
        {
            var fieldMappings = new FieldMappings
            {
                new FieldMap { ClassFieldname = "TransactionId", DbFieldName = "DSBankTransactionId", KeyField = true },
                new FieldMap { ClassFieldname = "IsMapped", DbFieldName = "IsMapped" },
                new FieldMap { ClassFieldname = "IsAutoMapped", DbFieldName = "IsAutoMapped" }
            };
            return fieldMappings;
        }
        public virtual void UpdateBankTransactionsMapped(User user, bool isMapped = true)
        {
            var posterToSave = this.Where(t => t.IsDirty).ToList();
            if (!posterToSave.Any())
            {
                return;
            }
            var bankTransactionBuAmount = new BulkUpdateToSql<BankTransaction>
            {
                TableName = "DSBankTransaction",
                Mappings = GetSetMappedFieldMappings(),
                UpdateKeyfield = false
            };
            bankTransactionBuAmount.KeyFields.Add("DSBankTransactionId");
            var dt = BulklHelper.ToDataTable(posterToSave, bankTransactionBuAmount.Mappings);
             bankTransactionBuAmount.ConnectionString = _valdafenDb.Connectionstring;
            try
            {
                bankTransactionBuAmount.BulkUpdate(dt);

            }
            catch
            {
                var sqlString = new StringBuilder();
                sqlString.AppendLine("Update DSBankTransaction");
                sqlString.AppendLine("set");
                if (isMapped)
                {
                    sqlString.AppendLine("IsMapped = 1,");
                    sqlString.AppendLine("IsAutoMapped = 1");

                }
                else
                {
                    sqlString.AppendLine("IsMapped = 0,");
                    sqlString.AppendLine("IsAutoMapped = 0");
                }
                var ids = string.Join(",", posterToSave.Select(b => b.TransactionId));
                sqlString.AppendLine($"where DSBankTransactionId in ({ids})");

                using (var connection = new SqlConnection(_valdafenDb.Connectionstring))
                {

                    var command = BaSqlCommand.GetSqlCommand(sqlString.ToString(), connection);

                    connection.Open();
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
            }
            ForEach(bt => { bt.AcceptChanges(); });
        }
        /// <summary>
        /// Updates the bank transactions.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="reread">if set to <c>true</c> [reread].</param>
        public virtual void UpdateBankTransactions(User user, bool reread = true)
        {
            var dirty = this.Where(t => t.IsDirty && !t.Delete && !t.Remove).ToList();
            if (dirty.Any())
            {
                var dt = BulklHelper.ToDataTable(dirty, _bankTransactionBu.Mappings);
                _bankTransactionBu.BulkUpdate(dt);

            }
            
            dirty = this.Where(t => t.IsDirty && t.Remove && !t.Delete ).ToList();
            if (dirty.Any())
            {
                dirty.ForEach(bt => { bt.BankAccountId = -bt.BankAccountId; });
                var dt = BulklHelper.ToDataTable(dirty, _bankTransactionBu.Mappings);
                _bankTransactionBu.BulkUpdate(dt);
            }
            dirty = this.Where(t => t.IsDirty && t.Delete && !t.Remove).ToList();
            if (dirty.Any())
            {
                var test = dirty.Select(c => c.TransactionId.ToString());
                var ids = string.Join(",", test);
                var sqDelete = $"Delete from DSBankTransaction WHERE DSBankTransactionId in ({ids}) ";
                using (var connection = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    connection.Open();
                    try
                    {
                        using (var command = BaSqlCommand.GetSqlCommand(sqDelete, connection))
                        {
                            command.ExecuteNonQuery();
                        }
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
            }

            ForEach(bt => { bt.AcceptChanges(); });
        }



        /// <summary>
        /// Hent den regel der matcher
        /// </summary>
        /// <param name="formulaValues">The formula values.</param>
        /// <param name="regler">The regler.</param>
        /// <returns>BogfoerRegel.</returns>
        public BogfoerRegel GetRegel(TransactionFormulaField formulaValues, List<BogfoerRegel> regler)
        {
            if (regler == null)
            {
                return null;
            }
            var sortedRegler = regler.OrderBy(p => p.Prioritet);
            foreach (var r in sortedRegler)
            {
                var pattern = ColInfoHelper.ReplacePattern<TransactionFormulaField>(r.Pattern);
                var exp = CriteriaOperator.Parse(pattern);
                var eval = new ExpressionEvaluator(TypeDescriptor.GetProperties(formulaValues), exp);
                if (Convert.ToBoolean(eval.Evaluate(formulaValues)))
                {
                    return r;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes the kladdelin.
        /// </summary>
        /// <param name="bankTransactions">The bank transactions.</param>
        public void RemoveKladdelin(List<BankTransaction> bankTransactions)
        {
            foreach (var bTrans in bankTransactions)
            {
                if (bTrans.KladdeLinId > 0)
                {
                    BririZaDatabase.DoExecute(_valdafenDb.DbConnection, $"Delete from kladdelin where kladdelinid ={bTrans.KladdeLinId}", true);
                    bTrans.KladdeLinId = 0;
                }
            }
        }

        /// <summary>
        /// Removes the kladdelin.
        /// </summary>
        /// <param name="bankTransactions">The bank transactions.</param>
        public void RemoveKladdelin(List<ExternalTransaction> bankTransactions)
        {
            foreach (var bTrans in bankTransactions)
            {
                if (bTrans.KladdeLinId > 0)
                {
                    BririZaDatabase.DoExecute(_valdafenDb.DbConnection, $"Delete from kladdelin where kladdelinid ={bTrans.KladdeLinId}", true);
                    bTrans.KladdeLinId = 0;
                }
            }
        }



        /// <summary>
        /// Toggles the ignored transactions.
        /// </summary>
        /// <param name="accountId">The account identifier.</param>
        /// <param name="showIgnored">if set to <c>true</c> [show ignored].</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        private void ToggleIgnoredTransactions(int accountId,  bool showIgnored, DateTime fromDate, DateTime toDate)
        {
#if DEBUG
            Debug.WriteLine("ToggleIgnoredTransactions");
#endif
            if (accountId == 0)
            {
                return;
            }
            if (showIgnored)
            {
                try
                {
                    using (var connection = new SqlConnection(_valdafenDb.Connectionstring))
                    {
                        var sqlString = "SELECT *,  case coalesce(DST.KladdeLinId,0) when 0 then 0 " +
                                        "else coalesce((select top 1 KladdeLinId from KladdeLin k (NOLOCK) where k.KladdeLinId = DST.KladdeLinId " +
                                        "and DST.KladdeLinId> 0),0)  end as TjekKladdelinId, '' as IdList "
                                        + $"from DSBankTransaction DST (NOLOCK) where dst.DSBankAccountId = {accountId} and Ignore = 1 and Date between {SqlHelper.ConvertToSqlString(fromDate)} and {SqlHelper.ConvertToSqlString(toDate)}";
                        var command = BaSqlCommand.GetSqlCommand(sqlString, connection);
                        connection.Open();
                        var resultList = new List<BankTransaction>();
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var bt = ReadTransaction(reader);
                                if (TrueForAll(i => i.TransactionId != bt.TransactionId))
                                {
                                    Add(bt);
                                    resultList.Add(bt);
                                }
                                
                            }
                            connection.Close();
                        }
                        LoadIdList(resultList);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    throw;
                }
            }
            else
            {
                RemoveAll(bt => bt.Ignore);
            }
        }
        /// <summary>
        /// Toggles the mapped transactions.
        /// </summary>
        /// <param name="accountId">The account identifier.</param>
        /// <param name="showMapped">if set to <c>true</c> [show mapped].</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        private void ToggleMappedTransactions(int accountId, bool showMapped, DateTime fromDate, DateTime toDate)
        {
#if DEBUG
            Debug.WriteLine("ToggleMappedTransactions");
#endif
            if (accountId == 0)
            {
                return;
            }
            if (showMapped)
            {

                try
                {
                    using (var connection = new SqlConnection(_valdafenDb.Connectionstring))
                    {
                        var sqlString = "SELECT *,  case coalesce(DST.KladdeLinId,0) when 0 then 0 else " +
                                        "coalesce((select top 1 KladdeLinId from KladdeLin k (NOLOCK) where k.KladdeLinId = DST.KladdeLinId and " +
                                        "DST.KladdeLinId> 0),0)  end as TjekKladdelinId, '' as IdList "
                                        + $"from DSBankTransaction DST (NOLOCK) where dst.DSBankAccountId = {accountId} and IsMapped = 1 and Date between {SqlHelper.ConvertToSqlString(fromDate)} and {SqlHelper.ConvertToSqlString(toDate)}";

                        var command = BaSqlCommand.GetSqlCommand(sqlString, connection);
                        SystemData.Instance.LogHandler.LogDebug("ToggleMappedTransactions start: " + sqlString);
                        var resultList = new List<BankTransaction>();
                        connection.Open();
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var bt = ReadTransaction(reader);
                                if (TrueForAll(i => i.TransactionId != bt.TransactionId))
                                {
                                    Add(bt);
                                    resultList.Add(bt);
                                }
                                
                            }
                            connection.Close();
                        }
                        LoadIdList(resultList);
                        SystemData.Instance.LogHandler.LogDebug("ToggleMappedTransactions slut");
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    throw;
                }
            }
            else
            {
                RemoveAll(bt => bt.IsMapped);
            }
        }
        /// <summary>
        /// Loads the duplicate transactions.
        /// </summary>
        /// <param name="bankAccountId">The account identifier.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        public void LoadDubletPoster(int bankAccountId, DateTime fromDate, DateTime toDate)
        {
            try
            {
                using (var connection = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    var cmd = $"SELECT *,  null as TjekKladdelinId, '' as IdList from DSBankTransaction DST (NOLOCK) where -dst.DSBankAccountId = {bankAccountId} and Date between {SqlHelper.ConvertToSqlString(fromDate)} and {SqlHelper.ConvertToSqlString(toDate)}";
                    var command = BaSqlCommand.GetSqlCommand(cmd, connection);
                    connection.Open();
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var itm = ReadTransaction(reader);
                            if (TrueForAll(i => i.TransactionId != itm.TransactionId))
                            {
                                itm.MappingType = MappedType.Duplicate;
                                Add(itm);
                            }
                        }
                        connection.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }
        /// <summary>
        /// Loads the duplicate transactions.
        /// </summary>
        /// <param name="bank">The accounte</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        public void LoadDubletPoster(BankAccount bank, DateTime fromDate, DateTime toDate)
        {
            if (bank == null)
            {
                return;
            }
            LoadDubletPoster(bank.AccountId, fromDate, toDate);
        }
        /// <summary>
        /// Toggles the transactions.
        /// </summary>
        /// <param name="accountId">The account identifier.</param>
        /// <param name="afstemte">Skal de afstemte vises.</param>
        /// <param name="ignorerede">if set to <c>true</c> [ignorerede].</param>
        /// <param name="returned">Skal de tilbageførte vises.</param>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        public void ToggleTransactions(int accountId, bool afstemte, bool ignorerede, bool returned, DateTime from, DateTime to)
        {
            ToggleIsTilbageFoertTransactions(accountId, returned, from, to);
            ToggleIgnoredTransactions(accountId,  ignorerede, from, to);
            ToggleMappedTransactions(accountId, afstemte, from, to);
        }
        /// <summary>
        /// Toggles the is tilbage foert transactions.
        /// </summary>
        /// <param name="accountId">The account identifier.</param>
        /// <param name="showTilbageFoert">if set to <c>true</c> [show tilbage foert].</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        private void ToggleIsTilbageFoertTransactions(int accountId, bool showTilbageFoert, DateTime fromDate, DateTime toDate)
        {
            if (accountId == 0)
            {
                return;
            }
            if (showTilbageFoert)
            {

                try
                {
                    using (var connection = new SqlConnection(_valdafenDb.Connectionstring))
                    {
                        var sqlString = "SELECT *,  case coalesce(DST.KladdeLinId,0) when 0 then 0 " +
                                        "else coalesce((select top 1 KladdeLinId from KladdeLin k (NOLOCK) where k.KladdeLinId = DST.KladdeLinId and DST.KladdeLinId> 0),0)  end as TjekKladdelinId, '' as IdList " 
                                        + $"from DSBankTransaction DST (NOLOCK) where dst.DSBankAccountId = {accountId} and IsTilbageFoert = 1 and Date between {SqlHelper.ConvertToSqlString(fromDate)} and {SqlHelper.ConvertToSqlString(toDate)}";
                        var command = BaSqlCommand.GetSqlCommand(sqlString, connection);
                        SystemData.Instance.LogHandler.LogDebug("ToggleIsTilbageFoertTransactions start: " + sqlString);
                        var resultList = new List<BankTransaction>();
                        connection.Open();
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var bt = ReadTransaction(reader);
                                if (TrueForAll(i => i.TransactionId != bt.TransactionId))
                                {
                                    Add(bt);
                                    resultList.Add(bt);
                                }
                            }
                            connection.Close();
                        }
                        LoadIdList(resultList);
                        SystemData.Instance.LogHandler.LogDebug("ToggleIsTilbageFoertTransactions done");
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    throw;
                }
            }
            else
            {
                RemoveAll(bt => bt.IsTilbageFoert);
            }

        }
        /// <summary>
        /// Loads from the bank transaction ids.
        /// </summary>
        /// <param name="bankTransactionId">The bank transaction ids.</param>
        /// <param name="clearLink">if set to <c>true</c> [clear link].</param>
        public List<BankTransaction> LoadFromExternalIds(List<int> bankTransactionId, bool clearLink = true)
        {
            var result = new List<BankTransaction>();
            try
            {
                using (var connection = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    var sqlString = new StringBuilder();
                    sqlString.AppendLine("SELECT *, ");
                    sqlString.AppendLine("       NULL AS TjekKladdelinId, ");
                    sqlString.AppendLine("    '' AS IdList ");

                    sqlString.AppendLine("FROM DSBankTransaction DST (NOLOCK)");
                    sqlString.AppendLine("WHERE dst.DSBankTransactionId IN");
                    sqlString.AppendLine("(");
                    sqlString.AppendLine(string.Join(",", bankTransactionId));
                    sqlString.AppendLine(");");

                    var command = BaSqlCommand.GetSqlCommand(sqlString.ToString(), connection);
                    var resultList = new List<BankTransaction>();
                    connection.Open();
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var bt = ReadTransaction(reader);
                            if (result.TrueForAll(i => i.TransactionId != bt.TransactionId))
                            {
                                if (clearLink)
                                {
                                    bt.LinkedTransactionIds.Clear();
                                }
                                result.Add(bt);
                                resultList.Add(bt);
                            }
                        }
                        connection.Close();
                    }
                    LoadIdList(resultList);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Load the bank transaction linked to the External transactions
        /// </summary>
        /// <param name="externalId">The external identifier.</param>
        /// <param name="addToList">if set to <c>true</c> [add to list].</param>
        /// <returns>System.Collections.Generic.List&lt;BankAfstemning.Models.BankTransaction&gt;.</returns>
        public List<BankTransaction> LoadFromExternalId(List<int> externalId, bool addToList)
        {
            var result = new List<BankTransaction>();
            try
            {
                using (var connection = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    var sqlString = new StringBuilder();
                    sqlString.AppendLine("SELECT *, ");
                    sqlString.AppendLine("       NULL AS TjekKladdelinId, ");
                    sqlString.AppendLine("    '' AS IdList ");
                    sqlString.AppendLine("FROM DSBankTransaction DST (NOLOCK)");
                    sqlString.AppendLine("WHERE dst.DSBankTransactionId IN");
                    sqlString.AppendLine("(");
                    sqlString.AppendLine("    SELECT D1.DSBankTransactionId");
                    sqlString.AppendLine("    FROM DSTransactionMapping D1 (NOLOCK)");
                    sqlString.AppendLine("    WHERE DSExternTransactionId in (" + string.Join(",", externalId) + ")");
                    sqlString.AppendLine(");");

                    var command = BaSqlCommand.GetSqlCommand(sqlString.ToString(), connection);
                    var resultList = new List<BankTransaction>();
                    connection.Open();
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var bt = ReadTransaction(reader);
                            if (TrueForAll(i => i.TransactionId != bt.TransactionId))
                            {
                                if (addToList)
                                {
                                    Add(bt);

                                }
                                result.Add(bt);
                                resultList.Add(bt);
                            }
                            else
                            {
                                result.Add(bt);
                            }
                        }
                        connection.Close();
                    }
                    LoadIdList(resultList);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Gets the post where clause2.
        /// </summary>
        /// <param name="handleDuplicates">true, hvis dubletter skal slåes sammen</param>
        /// <returns>System.String.</returns>
        private static string GetPostWhereClause2(bool handleDuplicates)
        {

            var sqlString = new StringBuilder();
            sqlString.AppendLine("(( (coalesce(T.Id, '') = Temp.Id collate SQL_Danish_Pref_CP1_CI_AS) or (coalesce(T.NagId,'a') = coalesce(Temp.NagId,'b') collate SQL_Danish_Pref_CP1_CI_AS)) ");
            if (handleDuplicates)
            {
                sqlString.AppendLine("or ((");
                sqlString.AppendLine("(case when(left(coalesce(T.NagId,'a'), 1) = 'H') or(left(coalesce(T.NagId,'a'), 1) = 'P') then right(left(coalesce(T.NagId,'a'),11),10)+right(coalesce(T.NagId,'a'), 10) else coalesce(T.NagId,'a') end) =");
                sqlString.AppendLine("(case when(left(coalesce(Temp.NagId,'b'), 1) = 'H') or(left(coalesce(Temp.NagId,'b'), 1) = 'P') then right(left(coalesce(Temp.NagId,'b'),11),10)+right(coalesce(Temp.NagId,'b'), 10) else coalesce(Temp.NagId,'b') end) collate SQL_Danish_Pref_CP1_CI_AS");
                sqlString.AppendLine();
                sqlString.AppendLine("))");
            }
            sqlString.AppendLine(")");
            sqlString.AppendLine("    AND T.CustomerId = Temp.CustomerId");
            sqlString.AppendLine("    AND T.DSBankAccountId in (Temp.DSBankAccountId,-Temp.DSBankAccountId)");
            return sqlString.ToString();
        }

        /// <summary>
        /// Gets the post where clause1.
        /// </summary>
        /// <param name="handleDuplicates">true, hvis dubletter skal slåes sammen</param>
        /// <returns>System.String.</returns>
        private static string GetPostWhereClause1(bool handleDuplicates)
        {

            var sqlString = new StringBuilder();
            sqlString.AppendLine("(( (coalesce(T.Id, Temp.Id) = Temp.Id) or (coalesce(T.NagId,'a') = coalesce(Temp.NagId,'b'))) ");
            if (handleDuplicates)
            {
                sqlString.AppendLine("or ((");
                sqlString.AppendLine("(case when(left(coalesce(T.NagId,'a'), 1) = 'H') or(left(coalesce(T.NagId,'a'), 1) = 'P') then right(left(coalesce(T.NagId,'a'),11),10)+right(coalesce(T.NagId,'a'), 10) else coalesce(T.NagId,'a') end) =");
                sqlString.AppendLine("(case when(left(coalesce(Temp.NagId,'b'), 1) = 'H') or(left(coalesce(Temp.NagId,'b'), 1) = 'P') then right(left(coalesce(Temp.NagId,'b'),11),10)+right(coalesce(Temp.NagId,'b'), 10) else coalesce(Temp.NagId,'b') end)");
                sqlString.AppendLine();
                sqlString.AppendLine("))");
            }
            sqlString.AppendLine(")");
            sqlString.AppendLine("    AND T.CustomerId = Temp.CustomerId");
            sqlString.AppendLine("    AND T.DSBankAccountId in (Temp.DSBankAccountId,-Temp.DSBankAccountId)");
            sqlString.AppendLine("AND T.Amount <> Temp.Amount ");
            return sqlString.ToString();
        }

        /// <summary>
        /// Gets the all field mappings.
        /// </summary>
        /// <returns>FieldMappings.</returns>
        private FieldMappings GetAllFieldMappings()
        {
            return CommonFields();
        }

        /// <summary>
        /// Commons the fields.
        /// </summary>
        /// <returns>FieldMappings.</returns>
        private FieldMappings CommonFields()
        {
            var fieldMappings = new FieldMappings
            {
                new FieldMap { ClassFieldname = "BankAccountId", DbFieldName = "DSBankAccountId" },
                new FieldMap { ClassFieldname = "CustomerId", DbFieldName = "CustomerId" },
                new FieldMap { ClassFieldname = "Id", DbFieldName = "Id" },
                new FieldMap { ClassFieldname = "NagId", DbFieldName = "NagId" },
                new FieldMap { ClassFieldname = "Date", DbFieldName = "Date" },
                new FieldMap { ClassFieldname = "CreationDate", DbFieldName = "CreationDate" },
                new FieldMap { ClassFieldname = "Text", DbFieldName = "Text" },
                new FieldMap { ClassFieldname = "Amount", DbFieldName = "Amount" },
                new FieldMap { ClassFieldname = "Type", DbFieldName = "Type" },
                new FieldMap { ClassFieldname = "Currency", DbFieldName = "Currency" },
                new FieldMap { ClassFieldname = "State", DbFieldName = "State" },
                new FieldMap { ClassFieldname = "Ignore", DbFieldName = "Ignore" },
                new FieldMap { ClassFieldname = "IsTilbageFoert", DbFieldName = "IsTilbageFoert" },
                new FieldMap { ClassFieldname = "IsMapped", DbFieldName = "IsMapped" },
                new FieldMap { ClassFieldname = "IsAutoMapped", DbFieldName = "IsAutoMapped" },
                new FieldMap { ClassFieldname = "UserId", DbFieldName = "DSUserId" },
                new FieldMap { ClassFieldname = "Balance", DbFieldName = "AccountBalance" },
                new FieldMap { ClassFieldname = "ExtraData", DbFieldName = "ExtraData" },
                new FieldMap { ClassFieldname = "MarkedDate", DbFieldName = "MarkedDate" },
                new FieldMap { ClassFieldname = "Markedcomment", DbFieldName = "Markedcomment" },
                new FieldMap { ClassFieldname = "MarkedBy", DbFieldName = "MarkedBy" }
            };
            return fieldMappings;
        }

        /// <summary>
        /// Gets all field mappings update.
        /// </summary>
        /// <returns>FieldMappings.</returns>
        private FieldMappings GetAllFieldMappingsUpdate()
        {
            var fieldMappings = new FieldMappings
            {
                new FieldMap { ClassFieldname = "TransactionId", DbFieldName = "DSBankTransactionId", KeyField = true },
                new FieldMap {ClassFieldname = "KladdeLinId", DbFieldName = "KladdeLinId"}
            };
            fieldMappings.AddRange(CommonFields());
            return fieldMappings;
        }

        /// <summary>
        /// Gets all update amount.
        /// </summary>
        /// <returns>FieldMappings.</returns>
        private FieldMappings GetAllUpdateAmount()
        {
            var fieldMappings = new FieldMappings
            {
                new FieldMap { ClassFieldname = "BankAccountId", DbFieldName = "DSBankAccountId", KeyField = true },
                new FieldMap { ClassFieldname = "CustomerId", DbFieldName = "CustomerId", KeyField = true },
                new FieldMap { ClassFieldname = "Id", DbFieldName = "Id", KeyField = true },
                new FieldMap { ClassFieldname = "Amount", DbFieldName = "Amount" },
                new FieldMap { ClassFieldname = "State", DbFieldName = "State" },
                new FieldMap { ClassFieldname = "Balance", DbFieldName = "AccountBalance" },
                new FieldMap { ClassFieldname = "NagId", DbFieldName = "NagId" }
            };
            return fieldMappings;
        }
        /// <summary>
        /// Gets all update dublet.
        /// </summary>
        /// <returns>FieldMappings.</returns>
        private FieldMappings GetAllUpdateDublet()
        {
            var fieldMappings = new FieldMappings
            {
                new FieldMap { ClassFieldname = "CustomerId", DbFieldName = "CustomerId", KeyField = true },
                new FieldMap { ClassFieldname = "TransactionId", DbFieldName = "DSBankTransactionId", KeyField = true },
                new FieldMap { ClassFieldname = "BankAccountId", DbFieldName = "DSBankAccountId"}
            };
            return fieldMappings;
        }

        /// <summary>
        /// Gets all update delete.
        /// </summary>
        /// <returns>FieldMappings.</returns>
        private FieldMappings GetAllUpdateDelete()
        {
            var fieldMappings = new FieldMappings
            {
                new FieldMap { ClassFieldname = "Id", DbFieldName = "Id", KeyField = true },
                new FieldMap { ClassFieldname = "NagId", DbFieldName = "NagId", KeyField = true },
                new FieldMap { ClassFieldname = "CustomerId", DbFieldName = "CustomerId", KeyField = true },
                new FieldMap { ClassFieldname = "BankAccountId", DbFieldName = "DSBankAccountId"},
                new FieldMap { ClassFieldname = "IsMapped", DbFieldName = "IsMapped", KeyField = true }
            };
            return fieldMappings;
        }
        /// <summary>
        /// Handles the bulk updates.
        /// </summary>
        private void HandleBulkUpdates(bool handleDuplicates)
        {
            var amountMappings = GetAllUpdateAmount();
            _bankTransactionBuAmount = new BulkUpdateToSql<BankTransaction>
            {
                TableName = "DSBankTransaction",
                UpdateKeyfield = false,
                Mappings = amountMappings,
                ExtExists = GetPostWhereClause1(handleDuplicates) + " AND T.Amount <> Temp.Amount",
                ConnectionString = _valdafenDb.Connectionstring
            };
            _bankTransactionBuAmount.KeyFields.Add("Id");
            _bankTransactionBuAmount.KeyFields.Add("DSBankAccountId");
            _bankTransactionBuAmount.KeyFields.Add("CustomerId");
            _bankTransactionBuAmount.ExtraSql = "UPDATE T \r\nSET T.NagId = Temp.NagId \r\nFROM DSBankTransaction T INNER JOIN \r\n#BulkUpdateTempTable  Temp ON (\r\n (  T.Id= Temp.Id\r\n AND  T.DSBankAccountId= Temp. DSBankAccountId\r\n AND  T.CustomerId= Temp. CustomerId\r\n )  and  ( T.NagId is null ));    \r\n";
            var duplesMappings = GetAllUpdateDublet();
            _bankTransactionBuDuples = new BulkUpdateToSql<BankTransaction>
            {
                TableName = "DSBankTransaction",
                UpdateKeyfield = false,
                Mappings = duplesMappings,
                ConnectionString = _valdafenDb.Connectionstring
            };
            _bankTransactionBuDuples.KeyFields.Add("DSBankTransactionId");
            _bankTransactionBuDuples.KeyFields.Add("CustomerId");
            var deleteMappings = GetAllUpdateDelete();
            _bankTransactionBuDelete = new BulkUpdateToSql<BankTransaction>
            {
                TableName = "DSBankTransaction",
                UpdateKeyfield = false,
                Mappings = deleteMappings,
                ConnectionString = _valdafenDb.Connectionstring,
                ExtExists = @" ( (coalesce(T.Id, Temp.Id) = Temp.Id) or (coalesce(T.NagId,'a') = coalesce(Temp.NagId,'b'))) AND T.DSBankAccountId in (Temp.DSBankAccountId,-Temp.DSBankAccountId) AND T.IsMapped = 0"
        };
            _bankTransactionBuDelete.KeyFields.Add("CustomerId");
            _bankTransactionBuDelete.KeyFields.Add("Id");
            _bankTransactionBuDelete.KeyFields.Add("NagId");
            _bankTransactionBuDelete.KeyFields.Add("IsMapped");
            var mappings = GetAllFieldMappings();
            _bankTransactionBi = new BulkInsertToSql<BankTransaction>
            {
                TableName = "DSBankTransaction",
                UseExists = true,
                InsertKeyfield = false,
                Mappings = mappings,
                ExtExists = GetPostWhereClause2(handleDuplicates),
                ConnectionString = _valdafenDb.Connectionstring
            };
            _bankTransactionBiFile = new BulkInsertToSql<BankTransaction>
            {
                TableName = "DSBankTransaction",
                InsertKeyfield = false,
                Mappings = mappings,
                ConnectionString = _valdafenDb.Connectionstring
            };
            var updateMappings = GetAllFieldMappingsUpdate();
            _bankTransactionBu = new BulkUpdateToSql<BankTransaction>
            {
                TableName = "DSBankTransaction",
                UpdateKeyfield = false,
                Mappings = updateMappings,
                ConnectionString = _valdafenDb.Connectionstring            
        };
            _bankTransactionBu.KeyFields.Add("DSBankTransactionId");
        }

        /// <summary>
        /// Saves the duplicate transactions
        /// </summary>
        /// <param name="bankTransactions"></param>
        public void SaveDuplesTransactions(List<BankTransaction> bankTransactions)
        {
            if (!bankTransactions.Any())
            {
                return;
            }
            var exitsDt = BulklHelper.ToDataTable(bankTransactions.Where(t => t.IsDirty).ToList(), _bankTransactionBuDuples.Mappings);
            _bankTransactionBuDuples.BulkUpdate(exitsDt);

        }

        public static BankTransaction GetActualLast(List<BankTransaction> poster)
        {
            if (!poster.Any())
            {
                return null;
            }
            var lastInList = poster.LastOrDefault();
            if (lastInList != null)
            {
                var scanningList = poster.Where(p => p.Date == lastInList.Date).ToList();
                var firstObjInList = scanningList[0];
                var beforFirstObjInList = firstObjInList.Balance - (lastInList.Balance - lastInList.Amount);
                var sumList = scanningList.Sum(s => s.Amount);
                if (beforFirstObjInList == sumList)
                {
                    return firstObjInList;
                }
                return lastInList;
            }
            return null;
        }

        public static DateTime? GetActualFistDate(List<BankTransaction> poster)
        {
            if (!poster.Any())
            {
                return null;
            }
            var firstInList = poster.OrderBy(o => o.Date).FirstOrDefault();
            if (firstInList != null)
            {
                return firstInList.Date;
            }
            return null;
        }

        private void GetExistingIds(List<BankTransaction> dirtyList,int bid)
        { 
            if (!ExperimentalFeatures.Instance.IsExperimentalTypeActive(Experimental.FindBankTransactionIdsOnSave))
            {
                return;
            }

            try
            {
                // find ud af om id allerede eksisterer, hvis tallene er ens er det en genlevering, ellers er det en ny postering på en kontonr, som der tidligere er brugt.
                var sqlString = new StringBuilder();
                string Idssql = "'" + String.Join("','", dirtyList.Where(c => !String.IsNullOrWhiteSpace(c.Id)).Select(d => d.Id.Replace("'", "''"))) + "'";
                sqlString.AppendLine("select dsbanktransactionId, Id, Date, Amount from dsbanktransaction t (NOLOCK)");
                sqlString.AppendLine("where coalesce(t.Id,'a') in (" + Idssql + ")");
                sqlString.AppendLine ("AND T.CustomerId = 0");
                sqlString.AppendLine($"AND T.DSBankAccountId in ({bid},-{bid})");
                using (var connection = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    var command = BaSqlCommand.GetSqlCommand(sqlString.ToString(), connection);
                    connection.Open();
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var bid2 = reader.SafeGet<int>("dsbanktransactionId");
                            var id = reader.SafeGet<string>("Id");
                            var date = reader.SafeGet<DateTime>("Date");
                            var amount = reader.SafeGet<decimal>("Amount");
                            var trans = dirtyList.Find(b => string.Equals(b.Id, id) && b.Date == date);
                            if (trans != null)
                            {
                                if (trans.Amount == amount)
                                {
                                    trans.TransactionId = -bid2;
                                }
                                else
                                {
                                    trans.TransactionId = bid2;
                                }

            }
            }
                        connection.Close();
                    }
                }
            }
            catch 
            {

             }

        }
        /// <summary>
        /// Saves the transactions.
        /// </summary>
        /// <param name="bankTransactions">The bank transactions.</param>
        public void SaveTransactionsMultipleAccounts(List<BankTransaction> bankTransactions)
        {
            if (!bankTransactions.Any())
            {
                return;
            }
             
            UpdateBankTransactionMultipleAccounts( bankTransactions);
            DeleteBankTransactionMultipleAccounts(bankTransactions);
        }

        /// <summary>
        /// Deletes the bank transaction multiple accounts.
        /// </summary>
        /// <param name="bankTransactions">The bank transactions.</param>
        private void DeleteBankTransactionMultipleAccounts(IEnumerable<BankTransaction> bankTransactions)
        {
            var deleteList = bankTransactions.Where(t => t.Delete).ToList();
            if (deleteList.Any())
            {
                deleteList.ForEach(del => { del.BankAccountId = -Math.Abs(del.BankAccountId); });
                var dt = BulklHelper.ToDataTable(deleteList, _bankTransactionBuDelete.Mappings);
                _bankTransactionBuDelete.BulkUpdate(dt);
            }
            deleteList.ForEach(bt => { bt.AcceptChanges(); });
        }

        /// <summary>
        /// Updates the bank transaction multiple accounts.
        /// </summary>
        /// <param name="bankTransactions">The bank transactions.</param>
        private void UpdateBankTransactionMultipleAccounts(List<BankTransaction> bankTransactions)
        {
            var posterToSave = bankTransactions.Where(t => t.IsDirty).ToList();
            if (posterToSave.Any())
            {
                if (_translator != null && _translator.Any())
                {
                    foreach (var post in posterToSave)
                    {
                        post.Text = _translator.Translate(post.Text);
                    }
                }

                var insertDataTable = posterToSave.Where(c => c.TransactionId == 0).ToList();
                SystemData.Instance.LogHandler.LogDebug(" UpdateBankTransaction insertDataTable: " + insertDataTable.Count);
                var bt = BulklHelper.ToDataTable(insertDataTable, _bankTransactionBiFile.Mappings);
                if (bt.Rows.Count > 0)
                {
                    _bankTransactionBiFile.BulkInsert(bt);
                }
                
            }
            
            posterToSave.ForEach(bt => { bt.AcceptChanges(); });
        }
        /// <summary>
        /// Saves the manual transactions.
        /// </summary>
        /// <param name="valdafenDb">The valdafen database.</param>
        /// <param name="bankTransactions">The bank transactions.</param>
        /// <returns>DateTime.</returns>
        public DateTime SaveManualTransactions(BririZaDatabase valdafenDb, List<BankTransaction> bankTransactions)
        {
            if (!bankTransactions.Any())
            {
                return DateTime.MinValue;
            }
            UpdateManualBankTransaction(valdafenDb, bankTransactions);
            return bankTransactions.Max(d => d.Date);
        }

        /// <summary>
        /// Saves the transactions.
        /// </summary>
        /// <param name="valdafenDb">The valdafen database.</param>
        /// <param name="bankTransactions">The bank transactions.</param>
        /// <param name="doUpdate">Skal det opdateres i SQL.</param>
        /// <returns>DateTime.</returns>
        public DateTime SaveTransactions(BririZaDatabase valdafenDb, List<BankTransaction> bankTransactions, bool doUpdate = true)
        {
            if (!bankTransactions.Any())
            {
                return DateTime.MinValue;
            }

            var bankId = UpdateBankTransaction(valdafenDb, bankTransactions, doUpdate);
            DeleteBankTransaction(valdafenDb, bankTransactions, bankId);
            return bankTransactions.Max(d => d.Date);
        }

        /// <summary>
        /// Deletes the bank transaction.
        /// </summary>
        /// <param name="valdafenDatabase">The valdafen database.</param>
        /// <param name="bankTransactions">The bank transactions.</param>
        /// <param name="bid">The bank identifier.</param>
        private void DeleteBankTransaction(BririZaDatabase valdafenDatabase, IEnumerable<BankTransaction> bankTransactions, int bid)
        {
            try
            {
                var deleteList = bankTransactions.Where(t => t.Delete).ToList();
                if (deleteList.Any())
                {
                    deleteList.ForEach(del => { del.BankAccountId = -Math.Abs(del.BankAccountId); });
                    var dt = BulklHelper.ToDataTable(deleteList, _bankTransactionBuDelete.Mappings);
                    _bankTransactionBuDelete.BulkUpdate(dt);
                }
                deleteList.ForEach(bt => { bt.AcceptChanges(); });
            }
            catch (Exception ex)
            {
                var err = WinApiHelper.FlattenException(ex);
                BankAccount.SaveBankIdStatus(valdafenDatabase, DateTime.Now, bid, 2, Resource.BankTransactionList_SaveTransactions_Fejl_ved_gem_af_post__ + err, DateTime.Today);
                throw;
            }
        }


        private void UpdateManualBankTransaction(BririZaDatabase valdafenDb, List<BankTransaction> bankTransactions)
        {
            var posterToSave = bankTransactions.Where(t => t.IsDirty).ToList();
            var bid = bankTransactions[0].BankAccountId;
            try
            {

                GetExistingIds(posterToSave, bid);
                if (posterToSave.Any())
                {
                    if (_translator != null && _translator.Any())
                    {
                        foreach (var post in posterToSave)
                        {
                            post.Text = _translator.Translate(post.Text);
                        }
                    }

                    var insertDataTable = posterToSave.Where(c => c.TransactionId == 0).ToList();
                    SystemData.Instance.LogHandler.LogDebug(" UpdateBankTransaction insertDataTable: " + insertDataTable.Count);
                    var bt = BulklHelper.ToDataTable(insertDataTable, _bankTransactionBiFile.Mappings);
                    if (bt.Rows.Count > 0)
                    {
                        _bankTransactionBiFile.BulkInsert(bt);
                    }

                }
                posterToSave.ForEach(bt => { bt.AcceptChanges(); });
            }
            catch (Exception ex)
            {
                var err = WinApiHelper.FlattenException(ex);
                BankAccount.SaveBankIdStatus(valdafenDb, DateTime.Now, bid, 2, Resource.BankTransactionList_SaveTransactions_Fejl_ved_gem_af_post__ + err, DateTime.Today);
                throw;
            }
        }


        /// <summary>
        /// Skal det opdateres i SQL.
        /// </summary>
        /// <param name="valdafenDb"></param>
        /// <param name="bankTransactions"></param>
        /// <param name="doUpdate"></param>
        /// <returns></returns>
        private int UpdateBankTransaction(BririZaDatabase valdafenDb, List<BankTransaction> bankTransactions, bool doUpdate)
        {
            var posterToSave = bankTransactions.Where(t => t.IsDirty).ToList();

            var bid = bankTransactions[0].BankAccountId;
            try
            {
               
                GetExistingIds(posterToSave,bid);
                if (posterToSave.Any())
                {
                    if (_translator != null && _translator.Any())
                    {
                        foreach (var post in posterToSave)
                        {
                            post.Text = _translator.Translate(post.Text);
                        }
                    }
                    if (doUpdate)
                    {
                        DataTable dt;
                        if (ExperimentalFeatures.Instance.IsExperimentalTypeActive(Experimental.FindBankTransactionIdsOnSave))
                        {
                              dt = BulklHelper.ToDataTable(posterToSave.Where(c => c.TransactionId > 0).ToList(), _bankTransactionBi.Mappings);
                        }
                        else
                        {
                            dt = BulklHelper.ToDataTable(posterToSave, _bankTransactionBi.Mappings);
                        }

                        if (dt.Rows.Count > 0)
                        {
                            _bankTransactionBuAmount.BulkUpdate(dt);
                        }
                        
                    }

                    var insertDataTable = posterToSave.Where(c => c.TransactionId == 0).ToList();
                    SystemData.Instance.LogHandler.LogDebug(" UpdateBankTransaction insertDataTable: " + insertDataTable.Count);
                    var bt = BulklHelper.ToDataTable(insertDataTable, _bankTransactionBi.Mappings);
                    if (bt.Rows.Count > 0)
                    {
                        _bankTransactionBi.BulkInsert(bt);
                    }

                }
                posterToSave.ForEach(bt => { bt.AcceptChanges(); });
            }
            catch (Exception ex)
            {
                var err = WinApiHelper.FlattenException(ex);
                BankAccount.SaveBankIdStatus(valdafenDb, DateTime.Now, bid, 2, Resource.BankTransactionList_SaveTransactions_Fejl_ved_gem_af_post__ + err, DateTime.Today);
                throw;
            }
            return bid;
        }

        /// <summary>
        /// Gets the join account sql.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>string.</returns>
        private string GetJoinAccountSql(FindTransationsArgs args)
        {
            var sb = new StringBuilder();
            if (args.SearchInMappedAccount || args.FinansEnhedsSearchType >= 0 || args.AccountSearchType >= 0)
            {
                sb.AppendLine(" JOIN DSBankAccount dsba (NOLOCK) ON (dsba.DSBankAccountId = dst.DSBankAccountId) ");
                sb.AppendLine(" JOIN Checkkonto  chk (NOLOCK) ON (dsba.LinkedAccountId = chk.CheckKontoId) ");
            }
            if (args.AfstemDateSearchType >= 0 || !string.IsNullOrWhiteSpace(args.AfstemNoteText) || !string.IsNullOrWhiteSpace(args.AfstemtAfText))
            {
                sb.AppendLine(" JOIN DSTransactionMapping  DSM (NOLOCK) ON (DSM.DSBankTransactionId = DST.DSBankTransactionId) ");
                sb.AppendLine(" JOIN FinPos  FP (NOLOCK) ON (FP.FinPosId = DSM.DSExternTransactionId) ");
            }



            return sb.ToString();
        }

        /// <summary>
        /// Gets the finans enheds afg.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>string.</returns>
        private string GetFinansEnhedsAfg(FindTransationsArgs args)
        {
            var wherePhrase = new StringBuilder("");
            if (args.FinansEnhedsSearchType == 0)
            {
                wherePhrase.AppendLine("AND chk.FinselskabNr = @frafe");
            }
            if (args.FinansEnhedsSearchType == 1)
            {
                wherePhrase.AppendLine("AND chk.FinselskabNr between @frafe and @tilfe");
            }
            return wherePhrase.ToString();
        }

        /// <summary>
        /// Gets the account sql.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>string.</returns>
        private string GetAccountSql(FindTransationsArgs args)
        {
            var wherePhrase = new StringBuilder();
            switch (args.AccountSearchType)
            {
                case 0:
                    wherePhrase.AppendLine("AND chk.Art = @frakonto");
                    break;
                case 1:
                    wherePhrase.AppendLine("AND chk.Art between @frakonto and @tilkonto");
                    break;
                default:
                    if (args.AccountSearchType < 0 && args.FinansEnhedsSearchType < 0)
                    {
                        wherePhrase.AppendLine("AND  ABS(dst.DSBankAccountId) = @accountId");
                    }
                    if (args.AccountSearchType == 0 || args.AccountSearchType < 0 && args.FinansEnhedsSearchType > 0)
                    {
                        wherePhrase.AppendLine("AND chk.Art = @frakonto");
                    }
                    break;
            } // husk at der kun søges på positive råteter fra 0
            if (!args.MedtagDubletter)
            {
                wherePhrase.AppendLine("and dst.DSBankAccountId > 0");
            }
            return wherePhrase.ToString();
        }

        /// <summary>
        /// Gets the allowed account by funktion sql.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>string.</returns>
        public string GetAllowedAccountByFunktionSql(FindTransationsArgs args)
        {
            var wherePhrase = new StringBuilder();
            if (args.DsGruppeId > 0)
            {
                if (args.MedtagDubletter)
                {
                    wherePhrase.AppendLine(
                        $" and (ABS(DST.DSBankAccountId) in ( select cast(string as int) from" +
                        $"  dbo.DsStrListToTable((select OwnedAccounts from DsGruppe (NOLOCK) where dsgruppeid = {args.DsGruppeId}),',')))");

                }
                else
                {
                    wherePhrase.AppendLine(
                        $" and (DST.DSBankAccountId in ( select cast(string as int) from" +
                        $"  dbo.DsStrListToTable((select OwnedAccounts from DsGruppe (NOLOCK) where dsgruppeid = {args.DsGruppeId}),',')))");

                }
            }
            return wherePhrase.ToString();
        }

        private string GetWhereAccountSql(FindTransationsArgs args)
        {
            var wherePhrase = new StringBuilder();
            wherePhrase.AppendLine(GetAccountSql(args));
            wherePhrase.AppendLine(GetFinansEnhedsAfg(args));
            wherePhrase.AppendLine(GetAllowedAccountByFunktionSql(args));

            return wherePhrase.ToString();
        }


        /// <summary>
        /// Nears the by sql.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>System.String.</returns>
        private string NearBySql(FindTransationsArgs args)
        {
            var wherePhrase = new StringBuilder();

            String maxItems = "";
            if (args.MaxItemsCount > 0)
            {
                maxItems = $" TOP {args.MaxItemsCount}";
            }

            wherePhrase.AppendLine("SELECT " + maxItems + " * from ( ");
            wherePhrase.AppendLine("SELECT ");
            wherePhrase.AppendLine(BtFieldNear);
            wherePhrase.AppendLine(", case");
            wherePhrase.AppendLine(" when (Amount = @fraAmount) or  (-Amount = @fraAmount) then 0  ");
            wherePhrase.AppendLine(" when (Amount % @fraAmount) = 0 then 1  ");
            wherePhrase.AppendLine(" when (@fraAmount % Amount)  = 0 then 2  ");
            wherePhrase.AppendLine(" when dbo.dsfn_SumDigitsAcross(Amount , @fraAmount) = 9 then 3  ");
            wherePhrase.AppendLine(" else  0");
            wherePhrase.AppendLine(" end matchtype");
            if (args.SearchInMappedAccount || args.FinansEnhedsSearchType >= 0 || args.AccountSearchType >= 0)
            {
                wherePhrase.AppendLine(", FinselskabNr, Art ");
            }
            else
            {
                wherePhrase.AppendLine(",null as FinselskabNr, null as Art");
            }
            wherePhrase.AppendLine("FROM DSBankTransaction DST (NOLOCK)");
            wherePhrase.AppendLine(GetJoinAccountSql(args));
            wherePhrase.AppendLine("WHERE 1=1");
            wherePhrase.AppendLine(GetWhereAccountSql(args));
            wherePhrase.AppendLine("AND (((Amount % @fraAmount) = 0)");
            wherePhrase.AppendLine("OR ((@fraAmount % Amount) = 0)");
            wherePhrase.AppendLine("OR (dbo.dsfn_SumDigitsAcross(Amount , @fraAmount) = 9))");

            wherePhrase.AppendLine(GetTextAfg(args.Text));
            wherePhrase.AppendLine(GetAfstemtDatoDatoAfg(args.AfstemDateSearchType));
            wherePhrase.AppendLine(GetAfstemNoteTextAfg(args.AfstemNoteText));
            wherePhrase.AppendLine(GetAfstemtAfTextAfg(args.AfstemtAfText));
            wherePhrase.AppendLine(GetPosteringsNoteTextAfg(args.PosteringsNoteText));
            wherePhrase.AppendLine(GetDatoAfg(args.DateSearchType));
            if (!args.MedtagDubletter)
            {
                wherePhrase.AppendLine("union all");
                wherePhrase.AppendLine("select ");
                wherePhrase.AppendLine(BtSumFields);
                if (args.SearchInMappedAccount || args.FinansEnhedsSearchType >= 0 || args.AccountSearchType >= 0)
                {
                    wherePhrase.AppendLine(",  FinselskabNr, Art ");
                }
                else
                {
                    wherePhrase.AppendLine(",null as FinselskabNr, null as Art");
                }
                wherePhrase.AppendLine(" from (");
                wherePhrase.AppendLine("select date, SUM(amount) Amount, cast(COUNT(*) as varchar(20))+' post(er)' as  Text ");
                if (args.SearchInMappedAccount || args.FinansEnhedsSearchType >= 0 || args.AccountSearchType >= 0)
                {
                    wherePhrase.AppendLine(", max(FinselskabNr) FinselskabNr, max(Art) as Art ");
                }
                else
                {
                    wherePhrase.AppendLine(",null as FinselskabNr, null as Art");
                }

                wherePhrase.AppendLine(",null as UserMessage");
                wherePhrase.AppendLine("from DSBankTransaction DST (NOLOCK)");
                wherePhrase.AppendLine(GetJoinAccountSql(args));
                wherePhrase.AppendLine("WHERE 1=1");
                wherePhrase.AppendLine(GetWhereAccountSql(args));
                wherePhrase.AppendLine(GetDatoAfg(args.DateSearchType));
                wherePhrase.AppendLine(GetAfstemtDatoDatoAfg(args.AfstemDateSearchType));
                wherePhrase.AppendLine(GetAfstemNoteTextAfg(args.AfstemNoteText));
                wherePhrase.AppendLine(GetAfstemtAfTextAfg(args.AfstemtAfText));
                wherePhrase.AppendLine("group by date");
                wherePhrase.AppendLine("having COUNT(*) > 1");
                wherePhrase.AppendLine(") tmp");
                wherePhrase.AppendLine("where ((Amount = @fraAmount) or (-Amount = @fraAmount))");
                wherePhrase.AppendLine(GetTextAfg(args.Text));
                wherePhrase.AppendLine(GetPosteringsNoteTextAfg(args.PosteringsNoteText));
            }
            wherePhrase.AppendLine(") mdl where 1 = 1 ");
            return wherePhrase.ToString();
        }

        /// <summary>
        /// Betweens the SQL.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>System.String.</returns>
        private string BetweenSql(FindTransationsArgs args)
        {
            var wherePhrase = new StringBuilder();

            String maxItems = "";
            if (args.MaxItemsCount > 0)
            {
                maxItems = $" TOP {args.MaxItemsCount}";
            }
            wherePhrase.AppendLine("SELECT " + maxItems + "  ");
            wherePhrase.AppendLine(BtFields);
            if (args.SearchInMappedAccount || args.FinansEnhedsSearchType >= 0 || args.AccountSearchType >= 0)
            {
                wherePhrase.AppendLine(", FinselskabNr, Art ");
            }
            else
            {
                wherePhrase.AppendLine(",null as FinselskabNr, null as Art");
            }
            wherePhrase.AppendLine("FROM DSBankTransaction DST (NOLOCK)");
            wherePhrase.AppendLine(GetJoinAccountSql(args));
            wherePhrase.AppendLine("WHERE 1=1");
            wherePhrase.AppendLine(GetWhereAccountSql(args));
            wherePhrase.AppendLine("    AND   (Amount >= @fraAmount");
            wherePhrase.AppendLine("      AND Amount <= @tilAmount)");
            wherePhrase.AppendLine(GetDatoAfg(args.DateSearchType));
            wherePhrase.AppendLine(GetTextAfg(args.Text));
            wherePhrase.AppendLine(GetAfstemtDatoDatoAfg(args.AfstemDateSearchType));
            wherePhrase.AppendLine(GetAfstemNoteTextAfg(args.AfstemNoteText));
            wherePhrase.AppendLine(GetAfstemtAfTextAfg(args.AfstemtAfText));
            wherePhrase.AppendLine(GetPosteringsNoteTextAfg(args.PosteringsNoteText));
            return wherePhrase.ToString();
        }

        /// <summary>
        /// Gets the dato afg.
        /// </summary>
        /// <param name="datosogning">The datosogning.</param>
        /// <returns>System.String.</returns>
        private string GetDatoAfg(int datosogning)
        {
            var dato = new StringBuilder("");
            switch (datosogning)
            {
                case 0:
                    dato.AppendLine("AND Date >= @fradato");
                    break;
                case 1:
                    dato.AppendLine("AND Date <= @fradato");
                    break;
                default:
                    dato.AppendLine("AND Date >= @fradato");
                    dato.AppendLine("AND Date <= @tildato");
                    break;
            }
            return dato.ToString();
        }

        /// <summary>
        /// Gets the teext afg.
        /// </summary>
        /// <param name="tekstEditValue">The tekst edit value.</param>
        /// <returns>System.String.</returns>
        private string GetTextAfg(string tekstEditValue)
        {
            var sb = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(tekstEditValue))
            {
                sb.AppendLine("  AND Text like @Text ");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Gets the posterings note text afg.
        /// </summary>
        /// <param name="posteringsNoteText">The posterings note text.</param>
        /// <returns>string.</returns>
        private string GetPosteringsNoteTextAfg(string posteringsNoteText)
        {
            var sb = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(posteringsNoteText))
            {
                sb.AppendLine(" AND UserMessage like @PosteringsNoteText ");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Gets the afstemt dato dato afg.
        /// </summary>
        /// <param name="datosogning">The datosogning.</param>
        /// <returns>System.String.</returns>
        private string GetAfstemtDatoDatoAfg(int datosogning)
        {
            var dato = new StringBuilder("");
            switch (datosogning)
            {
                case 0:
                    dato.AppendLine("AND (AfstemtDen is not null AND AfstemtDen >= @afstemfradato)");
                    break;
                case 1:
                    dato.AppendLine("AND (AfstemtDen is not null AND  AfstemtDen <= @afstemfradato)");
                    break;
                case -1:
                    break;
                default:
                    dato.AppendLine("AND (AfstemtDen is not null AND AfstemtDen >= @afstemfradato");
                    dato.AppendLine("AND AfstemtDen <= @afstemtildato)");
                    break;
            }
            return dato.ToString();
        }



        /// <summary>
        /// Gets the afstemt af text afg.
        /// </summary>
        /// <param name="afstemtAfText">The tekst edit value.</param>
        /// <returns>System.String.</returns>
        private string GetAfstemtAfTextAfg(string afstemtAfText)
        {
            var sb = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(afstemtAfText))
            {
                sb.AppendLine("  AND Fp.AfstemtAf like @AfstemtAfText ");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Gets the afstem note text afg.
        /// </summary>
        /// <param name="afstemtNoteText">The tekst edit value.</param>
        /// <returns>System.String.</returns>
        private string GetAfstemNoteTextAfg(string afstemtNoteText)
        {
            var sb = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(afstemtNoteText))
            {
                sb.AppendLine("  AND Fp.AfstemningsNote like @AfstemNoteText ");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Exacts the SQL.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>System.String.</returns>
        private string ExactSql(FindTransationsArgs args)
        {
            var sb = new StringBuilder();
            var maxItems = "";
            if (args.MaxItemsCount > 0)
            {
                maxItems = $" TOP {args.MaxItemsCount}";
            }
            sb.AppendLine("SELECT " + maxItems + " ");
            sb.AppendLine(BtFields);
            if (args.SearchInMappedAccount || args.FinansEnhedsSearchType >= 0 || args.AccountSearchType >= 0)
            {
                sb.AppendLine(", FinselskabNr, Art ");
            }
            else
            {
                sb.AppendLine(",null as FinselskabNr, null as Art");
            }
            sb.AppendLine("FROM DSBankTransaction DST(NOLOCK)");
            sb.AppendLine(GetJoinAccountSql(args));
            sb.AppendLine("WHERE 1=1");
            sb.AppendLine(GetWhereAccountSql(args));
            sb.AppendLine("AND (Amount = @fraAmount");
            sb.AppendLine("or -Amount = @fraAmount)");
            sb.AppendLine(GetDatoAfg(args.DateSearchType));
            sb.AppendLine(GetTextAfg(args.Text));
            sb.AppendLine(GetAfstemtDatoDatoAfg(args.AfstemDateSearchType));
            sb.AppendLine(GetAfstemNoteTextAfg(args.AfstemNoteText));
            sb.AppendLine(GetAfstemtAfTextAfg(args.AfstemtAfText));
            sb.AppendLine(GetPosteringsNoteTextAfg(args.PosteringsNoteText));
            return sb.ToString();
        }

        /// <summary>
        /// No belob SQL.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>System.String.</returns>
        private string NoBelobSql(FindTransationsArgs args)
        {
            var sb = new StringBuilder();
            var maxItems = "";
            if (args.MaxItemsCount > 0)
            {
                maxItems = $" TOP {args.MaxItemsCount}";
            }
            sb.AppendLine("SELECT " + maxItems + "  ");
            sb.AppendLine(BtFields);
            if (args.SearchInMappedAccount || args.FinansEnhedsSearchType >= 0 || args.AccountSearchType >= 0)
            {
                sb.AppendLine(", FinselskabNr, Art ");
            }
            else
            {
                sb.AppendLine(",null as FinselskabNr, null as Art");
            }
            sb.AppendLine("FROM DSBankTransaction DST(NOLOCK)");
            sb.AppendLine(GetJoinAccountSql(args));
            sb.AppendLine("WHERE 1=1");
            sb.AppendLine(GetWhereAccountSql(args));
            sb.AppendLine(GetDatoAfg(args.DateSearchType));
            sb.AppendLine(GetTextAfg(args.Text));
            sb.AppendLine(GetAfstemtDatoDatoAfg(args.AfstemDateSearchType));
            sb.AppendLine(GetAfstemNoteTextAfg(args.AfstemNoteText));
            sb.AppendLine(GetAfstemtAfTextAfg(args.AfstemtAfText));
            sb.AppendLine(GetPosteringsNoteTextAfg(args.PosteringsNoteText));
            return sb.ToString();
        }

        /// <summary>
        /// Gets the bt field near.
        /// </summary>
        /// <value>The bt field near.</value>
        private static string BtFieldNear => $"'{Resource.BankTransactionList_BtFieldNear_Bank}' + case when DST.dsbankaccountid < 0 then ' ({Resource.BankTransactionList_BtFieldNear_dublet})' else '' end as Placering,  DST.DSBankTransactionId as PostId, Date, Text, Amount, IsTilbageFoert, Ignore, IsMapped";
        /// <summary>
        /// Gets the bt fields.
        /// </summary>
        /// <value>The bt fields.</value>
        private static string BtFields => $"'{Resource.BankTransactionList_BtFieldNear_Bank}' as Placering,  DST.DSBankTransactionId as PostId, Date, Text, Amount, IsTilbageFoert, Ignore, IsMapped,  0 matchtype";

        /// <summary>
        /// Gets the bt sum fields.
        /// </summary>
        /// <value>The bt sum fields.</value>
        private static string BtSumFields => $"'{Resource.BankTransactionList_BtFieldNear_Bank}' as Placering,   null  PostId, Date, Text, Amount, null IsTilbageFoert, null Ignore, null IsMapped, 4 matchtype";

        /// <summary>
        /// Finds the transaction.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>List&lt;QuickSearchResult&gt;.</returns>
        public List<QuickSearchResult> FindTransaction(FindTransationsArgs args)
        {
            var resultItmes = new List<QuickSearchResult>();
            try
            {
                using (var connection = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    var sql = new StringBuilder();
                    switch (args.AmountSearchType)
                    {
                        // exakt beløb
                        case 0:
                            sql.Append(ExactSql(args));
                            break;
                        // nærved
                        case 1:
                            sql.Append(NearBySql(args));
                            break;
                        // between
                        case 2:
                            sql.Append(BetweenSql(args));
                            break;
                        // Har 0 beløb, dekker både balance og saldo visning
                        default:
                            sql.Append(NoBelobSql(args));
                            break;
                    }
                    var command = BaSqlCommand.GetSqlCommand(sql.ToString(), connection);
                    command.Parameters.Clear();


                    if (args.AccountSearchType < 0 && args.FinansEnhedsSearchType < 0)
                    {
                        command.Parameters.AddWithValue("@accountId", args.AccountId);
                    }
                    if (args.AccountSearchType == 0 || args.AccountSearchType < 0 && args.FinansEnhedsSearchType > 0)
                    {
                        command.Parameters.AddWithValue("@frakonto", args.Konto);
                    }
                    if (args.AccountSearchType == 1)
                    {
                        command.Parameters.AddWithValue("@frakonto", args.Konto);
                        command.Parameters.AddWithValue("@tilkonto", args.TilKonto);
                    }


                    switch (args.AmountSearchType)
                    {
                        // exakt beløb
                        case 0:
                        case 1:
                            {
                                command.Parameters.Add("@fraAmount", SqlDbType.Decimal).Value = args.FraBelob;
                                break;
                            }
                        // between
                        case 2:
                            {
                                command.Parameters.Add("@fraAmount", SqlDbType.Decimal).Value = args.FraBelob;
                                command.Parameters.Add("@tilAmount", SqlDbType.Decimal).Value = args.TilBelob;
                                break;
                            }
                    }

                    switch (args.DateSearchType)
                    {
                        case 0:
                        case 1:
                            {
                                command.Parameters.AddWithValue("@fradato", args.From);
                                break;
                            }
                        // imellem
                        default:
                            {
                                command.Parameters.AddWithValue("@fradato", args.From);
                                command.Parameters.AddWithValue("@tildato", args.To);
                                break;
                            }
                    }
                    switch (args.FinansEnhedsSearchType)
                    {
                        // Finansenhed
                        case 0:
                            {
                                command.Parameters.AddWithValue("@frafe", args.FromFinansEnhed);
                                break;
                            }
                        // between
                        case 1:
                            {
                                command.Parameters.AddWithValue("@frafe", args.FromFinansEnhed);
                                command.Parameters.AddWithValue("@tilfe", args.ToFinansEnhed);
                                break;
                            }
                    }
                    switch (args.AfstemDateSearchType)
                    {
                        case 0:
                            command.Parameters.AddWithValue("@afstemfradato", args.AfstemFrom);
                            break;
                        case 1:
                            command.Parameters.AddWithValue("@afstemfradato", args.AfstemFrom == null ? (DateTime?)null : args.AfstemFrom.Value.AddDays(1).AddMilliseconds(-1));
                            break;
                        case -1:
                            break;
                        default:
                            command.Parameters.AddWithValue("@afstemfradato", args.AfstemFrom);
                            command.Parameters.AddWithValue("@afstemtildato", args.AfstemTo == null ? (DateTime?)null : args.AfstemTo.Value.AddDays(1).AddMilliseconds(-1));
                            break;
                    }
                    if (!string.IsNullOrWhiteSpace(args.Text))
                    {
                        command.Parameters.AddWithValue("@Text", args.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(args.AfstemtAfText))
                    {
                        command.Parameters.AddWithValue("@AfstemtAfText", args.AfstemtAfText);
                    }
                    if (!string.IsNullOrWhiteSpace(args.AfstemNoteText))
                    {
                        command.Parameters.AddWithValue("@AfstemNoteText", args.AfstemNoteText);
                    }
                    if (!string.IsNullOrWhiteSpace(args.PosteringsNoteText))
                    {
                        command.Parameters.AddWithValue("@PosteringsNoteText", args.PosteringsNoteText);
                    }
                    connection.Open();
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            resultItmes.Add(ReadQrTransaction(reader, args.SearchInMappedAccount || args.FinansEnhedsSearchType >= 0 ||
                                                                      args.AccountSearchType >= 0));
                        }
                        connection.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
            return resultItmes;
        }

        /// <summary>
        /// Reads the qr transaction.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="isfinans">The isfinans.</param>
        /// <returns>QuickSearchResult.</returns>
        public static QuickSearchResult ReadQrTransaction(SqlDataReader reader, bool isfinans)
        {

            var newItem = new QuickSearchResult
            {
                Placering = reader.SafeGet<string>("Placering"),
                TransactionId = reader.SafeGet<int>("PostId"),
                Date = reader.SafeGet<DateTime>("Date"),
                Art = reader.SafeGet<string>("Art"),
                Amount = reader.SafeGet<decimal>("Amount"),
                IsTilbageFoert = reader.SafeGet<bool>("IsTilbageFoert"),
                Ignore = reader.SafeGet<bool>("Ignore"),
                IsMapped = reader.SafeGet<bool>("IsMapped"),
                Text = reader.SafeGet<string>("Text"),
            };
            if (isfinans)
            {
                newItem.FinselskabNr = reader.SafeGet<int>("FinselskabNr");
            }
            newItem.MatchType = newItem.SearchMatchTypeStr(reader.SafeGet<int>("matchtype"));
            return newItem;
        }
        /// <summary>
        /// Bogfoers the automatic lines.
        /// </summary>
        /// <param name="bogforautoRegler">The bogforauto regler.</param>
        /// <param name="notetype">The notetype.</param>
        /// <param name="externalAccount">The external account.</param>
        /// <param name="bankaccount">The bankaccount.</param>
        /// <param name="kladdehovedid">The kladdehovedid.</param>
        /// <param name="daniEnLinje">Skal kun danne en linje.</param>
        /// <param name="bankAccountfirst">true hvis bankkontoen skal først.</param>
        /// <param name="ekstraDataAsNote"></param>
        public void BogforAutoLinjer(string bogforautoRegler, int notetype, ExternalAccount externalAccount, BankAccount bankaccount, int kladdehovedid, bool daniEnLinje, bool bankAccountfirst, bool ekstraDataAsNote)
        {
            if (string.IsNullOrEmpty(bogforautoRegler))
            {
                return;
            }
            if (externalAccount.ReconciliationType == ReconType.ExternalTransaction)
            {
                return;
            }
            if (Count == 0)
            {
                return;
            }

            try
            {
                var kladdeTransfer = new TransferKladdelin(SystemData.Instance, externalAccount, bankaccount, true);
                kladdeTransfer.CreateKladdelin(this, kladdehovedid, false, notetype, string.Empty, false, daniEnLinje, bankAccountfirst, ekstraDataAsNote);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Markings the dubletter.
        /// </summary>
        /// <param name="bankAccountId">The bank account identifier.</param>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        /// <param name="autoMarkLevels">The auto mark levels.</param>
        /// <param name="ignoreMarked">if set to <c>true</c> [ignore marked].</param>
        public void MarkingDubletter(int bankAccountId, DateTime from, DateTime to, List<DubletLevel> autoMarkLevels, bool ignoreMarked)
        {
            GetAllBankTransactions(bankAccountId, from, to);
            DoublesHandler.CalculateDoubleLevel(this, ignoreMarked);

            foreach (var banktrans in this.ToList().Where(bankTrans => autoMarkLevels.Contains(bankTrans.DuplicateLevel)))
            {
                banktrans.BankAccountId = -Math.Abs(bankAccountId);
                banktrans.Taint();
            }
        }

        /// <summary>
        /// Validates the dubletter.
        /// </summary>
        /// <param name="full">if set to <c>true</c> all transactions are calculated again.</param>
        /// <param name="from">From .</param>
        /// <param name="to">To.</param>
        /// <param name="isCancelled">The is cancelled.</param>
        /// <param name="cancel">The cancel.</param>
        public void ValidateDubletter(bool full, DateTime from, DateTime to, Func<bool> isCancelled, Action cancel)
        {
            try
            {
                if (full)
                {
                    if (!this.Any())
                    {
                        return;
                    }
                    var first = this[0];
                    var bankTransactions = new BankTransactionList(_valdafenDb, _translator, false);
                    bankTransactions.GetAllBankTransactions(first.BankAccountId, from, to, isCancelled, cancel);
                    DoublesHandler.CalculateDoubleLevel(bankTransactions, false, isCancelled, cancel);
                    foreach (var trans in bankTransactions.Where(d => d.DuplicateLevel != DubletLevel.None))
                    {
                        if (isCancelled())
                        {
                            cancel();
                            return;
                        }
                        var found = Find(b => b?.TransactionId == trans.TransactionId);
                        if (found != null)
                        {
                            found.DuplicateLevel = trans.DuplicateLevel;
                        }
                    }
                }
                else
                {
                    DoublesHandler.CalculateDoubleLevel(this, false, isCancelled, cancel);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Saves the transactions information.
        /// </summary>
        /// <param name="bankTransactions">The bank transactions.</param>
        public void SaveTransactionsInfo(List<BankTransaction> bankTransactions)
        {
            if (!bankTransactions.Any())
            {
                return;
            }
            var sqlString = new StringBuilder();
            sqlString.AppendLine("Update DSBankTransaction");
            sqlString.AppendLine("set");
            sqlString.AppendLine("UserMessage = @userMessage");
            sqlString.AppendLine("where DSBankTransactionId in (");
            sqlString.AppendLine(string.Join(",", bankTransactions.Select(b => b.TransactionId)));
            sqlString.AppendLine(")");

            using (var connection = new SqlConnection(_valdafenDb.Connectionstring))
            {

                var command = BaSqlCommand.GetSqlCommand(sqlString.ToString(), connection);

                command.Parameters.AddWithValue("@userMessage", string.IsNullOrWhiteSpace(bankTransactions[0].UserMessage) ? DBNull.Value : (object)bankTransactions[0].UserMessage);

                connection.Open();
                try
                {
                    command.ExecuteNonQuery();
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Updates the tilbageforsel.
        /// </summary>
        /// <param name="bankTransactions">The bank transactions.</param>
        public void UpdateTilbageforsel(List<BankTransaction> bankTransactions)
        {
            if (!bankTransactions.Any())
            {
                return;
            }
            var sqlString = new StringBuilder();
            sqlString.AppendLine("Update DSBankTransaction");
            sqlString.AppendLine("set");
            sqlString.AppendLine("IsTilbageFoert =1");
            sqlString.AppendLine("where DSBankTransactionId in (");
            sqlString.AppendLine(string.Join(",", bankTransactions.Select(b => b.TransactionId)));
            sqlString.AppendLine(")");
            using (var connection = new SqlConnection(_valdafenDb.Connectionstring))
            {

                var command = BaSqlCommand.GetSqlCommand(sqlString.ToString(), connection);

                connection.Open();
                try
                {
                    command.ExecuteNonQuery();
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        

    }
}
