/*
 * Loads accounting postings from a posting table that the caller names into this list, joined to
 * their check account and to a per-posting link table. It lets the caller show or hide ignored,
 * reversed and mapped postings, and writes reconciliation state back to the database. Every load
 * into the list goes through ReadTransaction, so each query that fills ExternalTransaction objects
 * must return the same column names, including IdList, the comma-joined bank transaction ids from
 * DSTransactionMapping. Edited items are found by their IsDirty flag and saved by
 * UpdateExternalTransactionsMapped, which ends by calling AcceptChanges. FindTransaction is a
 * separate search path: it builds parameterised SQL from FindTransationsArgs and returns
 * QuickSearchResult rows without filling the list. The constructors set the database handle and
 * build the bulk helpers once, and later methods reuse them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BankAfstemning.Args;
using BankAfstemning.Extensions;
using BankAfstemning.Models;
using BankAfstemning.Properties;
using BulkExecute;
using KonvBririZaToolbox.Db;
using FileStringHelper = BankFileParser.Extensions.FileStringHelper;

namespace BankAfstemning
{
    public partial class ExternalTransactionList : List<ExternalTransaction>
    {
        /// <summary>
        /// Database handle whose Connectionstring opens every connection and is copied into each
        /// bulk helper; it must be set before HandleBulkUpdates runs.
        /// </summary>
        private readonly BririZaDatabase _valdafenDb;
        /// <summary>
        /// Bulk updater for the link-table flags, keyed on FinPosId; its TableName is overwritten
        /// with the caller's link table on each save.
        /// </summary>
        private BulkUpdateToSql<ExternalTransaction> _externalTransactionBu;
        /// <summary>
        /// Bulk inserter paired with _externalTransactionBu on the same mappings and key, so one
        /// DataTable can be sent to both; it runs with UseExists set.
        /// </summary>
        private BulkInsertToSql<ExternalTransaction> _externalTransactionBi;
        /// <summary>
        /// Bulk inserter for DSTransactionMapping rows with a two-column key; it is typed on
        /// ExternalTransaction but is only fed DataTables built from TransactionMapping lists.
        /// </summary>
        private BulkInsertToSql<ExternalTransaction> _transactionMappingBi;
        /// <summary>
        /// Bulk updater for the reconciliation columns of the posting table; its TableName is set
        /// to the caller's posting table just before each use.
        /// </summary>
        private BulkUpdateToSql<FinPos> _finPosBu;

        /// <summary>
        /// Builds an empty list wired to the database; nothing is read until a Get, Load or Toggle
        /// method is called.
        /// </summary>
        public ExternalTransactionList(BririZaDatabase valdafenDb)
        {
            _valdafenDb = valdafenDb;
            // HandleBulkUpdates reads _valdafenDb.Connectionstring, so it has to come after the
            // field is assigned.
            HandleBulkUpdates();
        }

        /// <summary>
        /// Can load the open postings of one check account straight away; with
        /// getExternalTransactions false it behaves like the first constructor.
        /// </summary>
        public ExternalTransactionList(BririZaDatabase valdafenDb, int accountId, DateTime fromDate, DateTime toDate,
            bool benytValuta, bool getExternalTransactions, string tableName, string linkTableName)
        {
            _valdafenDb = valdafenDb;
            // Loading runs before HandleBulkUpdates; the load path uses only _valdafenDb and not
            // the bulk helpers, so this order works.
            if (getExternalTransactions)
                GetExternalTransactions(accountId, fromDate, toDate, benytValuta, tableName, linkTableName);

            HandleBulkUpdates();
        }
        /// <summary>
        /// Replaces the list contents with the open postings of accountId booked between fromDate
        /// and toDate inclusive. A posting counts as open when it has no link row, or a link row
        /// whose ignore, mapped and reversed flags are all zero.
        /// </summary>
        public void GetExternalTransactions(int accountId, DateTime fromDate, DateTime toDate,
            bool benytValuta, string tableName, string linkTableName)
        {
            // The list is emptied before the query runs, so if the query throws, the list stays
            // empty and the exception reaches the caller after being written to the console.
            Clear();
            try
            {
                using (var conn = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    var cmd = BaSqlCommand.GetSqlCommand(
                        GetExternalTransactionsSql(accountId, fromDate, toDate, benytValuta, tableName, linkTableName),
                        conn);
                    conn.Open();
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // ReadTransaction builds each item and also clears its changes, so a
                            // fresh load is not seen as dirty.
                            Add(ReadTransaction(reader));
                        }
                        conn.Close();
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }
        /// <summary>
        /// Builds the SELECT shared by the sync, async and old-postings loaders. With old false,
        /// the date filter is BETWEEN fromDate and toDate, both inclusive. With old true, as
        /// GetOldTransactions uses it, the second date is a lower bound: fromDate F and basisDate B
        /// keep bogforingsdato &gt;= B and &lt; F, which are the postings before the current
        /// window.
        /// </summary>
        private string GetExternalTransactionsSql(int accountId, DateTime fromDate, DateTime toDate,
            bool benytValuta, string tableName, string linkTableName, bool old = false)
        {
            var sb = new StringBuilder();
            sb.AppendLine("SELECT fp.finposid, ");
            sb.AppendLine("       ck.checkkontoid, ");
            sb.AppendLine("       fp.bogforingsdato, ");
            sb.AppendLine("       fp.bilagsnr, ");
            sb.AppendLine("       fp.oprettetdato, ");
            sb.AppendLine("       fp.valutaenhed, ");
            sb.AppendLine("       fp.tekst, ");
            sb.AppendLine("       det.UserMessage,");
            sb.AppendLine("       fp.AfstemningsNote, ");
            sb.AppendLine("       fp.AfstemtJN, ");
            sb.AppendLine("       fp.AfstemtAf, ");
            sb.AppendLine("       fp.AfstemtDen, ");
            // With benytValuta, the currency amount is aliased as belob, so ReadTransaction fills
            // Amount from BelobVal without knowing which column was chosen.
            if (benytValuta)
                sb.AppendLine("       fp.belobVal as belob, ");
            else
                sb.AppendLine("       fp.belob, ");
            // COALESCE turns a missing link row into flags of 0, which ReadTransaction then reads
            // as false instead of DBNull.
            sb.AppendLine("       COALESCE(det.ignore, 0)                   AS Ignore, ");
            sb.AppendLine("       COALESCE(det.ismapped, 0)                 AS IsMapped, ");
            sb.AppendLine("       COALESCE(det.IsTilbageFoert, 0) AS IsTilbageFoert, ");
            // A constant empty IdList satisfies ReadTransaction's column read while leaving
            // LinkedTransactionIds empty; the filter below returns only postings with IsMapped 0,
            // so the WrongMapped branch is never taken for these rows.
            sb.AppendLine("       '' AS IdList");
            // Check account and posting rows are matched on FinSelskabNr and Art, so accountId
            // selects the postings of the company and account that its CheckKonto row points to.
            sb.AppendLine("FROM CheckKonto CK (NOLOCK)");
            // The caller supplies the posting and link table names, so the same query text serves
            // whichever posting table and link table are in use.
            sb.AppendLine("     JOIN " + tableName + " FP (NOLOCK) ON (ck.FinSelskabNr = fp.FinSelskabNr");
            sb.AppendLine("                                   AND ck.Art = fp.Art)");
            sb.AppendLine("     LEFT JOIN " + linkTableName + " det (NOLOCK) ON (det.finposid = fp.finposid)");
            // 1=1 lets every following condition begin with AND, whichever ones are appended.
            sb.AppendLine("WHERE 1=1");
            sb.AppendLine($"      AND ck.checkkontoid = {accountId} ");
            // These three conditions drop any posting whose link row marks it ignored, mapped or
            // reversed; a posting without a link row passes because COALESCE yields 0.
            sb.AppendLine("       AND COALESCE(det.ignore, 0) = 0 ");
            sb.AppendLine("       AND COALESCE(det.ismapped, 0) = 0 ");
            sb.AppendLine("       AND COALESCE(det.IsTilbageFoert,0) = 0");
            if (old)
            {
                sb.AppendLine("      AND bogforingsdato < " + SqlHelper.ConvertToSqlString(fromDate) + " ");
                sb.AppendLine("      AND bogforingsdato >= " + SqlHelper.ConvertToSqlString(toDate) + " ");
            }
            else
            {
                sb.AppendLine("      AND bogforingsdato BETWEEN " + SqlHelper.ConvertToSqlString(fromDate) + " AND ");
                sb.AppendLine("                                 " + SqlHelper.ConvertToSqlString(toDate) + " ");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Async twin of GetExternalTransactions, with the same SQL, the same clearing of the list
        /// first and the same print-and-rethrow on failure.
        /// </summary>
        public async Task GetExternalTransactionsAsync(int accountId, DateTime fromDate, DateTime toDate,
            bool benytValuta, string tableName, string linkTableName)
        {
            Clear();
            try
            {
                using (var conn = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    var cmd = BaSqlCommand.GetSqlCommand(
                        GetExternalTransactionsSql(accountId, fromDate, toDate, benytValuta, tableName, linkTableName), conn);
                    await conn.OpenAsync();
                    using (var reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            Add(ReadTransaction(reader));
                        }
                        conn.Close();
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        /// <summary>
        /// Turns the current reader row into an ExternalTransaction. Every query that feeds it must
        /// return FinPosId, CheckKontoId, BogforingsDato, bilagsnr, OprettetDato, Tekst,
        /// AfstemningsNote, AfstemtJN, AfstemtAf, Belob, ValutaEnhed, UserMessage, Ignore,
        /// IsTilbageFoert, IsMapped, AfstemtDen and IdList, because the reader's name indexer
        /// throws for a column it cannot find.
        /// </summary>
        private ExternalTransaction ReadTransaction(SqlDataReader reader)
        {
            // Afstemt is true only for the exact string "J"; any other value, including DBNull,
            // which reads as an empty string, gives false.
            var itm = new ExternalTransaction
            {
                TransactionId = Convert.ToInt32(reader["FinPosId"]),
                ExternAccountId = Convert.ToInt32(reader["CheckKontoId"]),
                Date = Convert.ToDateTime(reader["BogforingsDato"]),
                BilagsNr = reader["bilagsnr"].ToString(),
                CreationDate = reader.SafeGet<DateTime>("OprettetDato"),
                Text = reader["Tekst"].ToString(),
                AfstemtNote = reader["AfstemningsNote"].ToString(),
                Afstemt = reader["AfstemtJN"].ToString().Equals("J"),
                AfstemtAf = reader["AfstemtAf"].ToString(),
                Amount = Convert.ToDecimal(reader["Belob"]),
                Currency = reader["ValutaEnhed"].ToString(),
                UserMessage = reader["UserMessage"].ToString()
            };
            // The flags can be DBNull in queries that do not wrap them in COALESCE, such as the
            // SELECT * in LoadFromExternalId; in that case the properties are not assigned.
            if (!Convert.IsDBNull(reader["Ignore"]))
                itm.Ignore = Convert.ToBoolean(reader["Ignore"]);
            if (!Convert.IsDBNull(reader["IsTilbageFoert"]))
                itm.IsTilbageFoert = Convert.ToBoolean(reader["IsTilbageFoert"]);
            if (!Convert.IsDBNull(reader["IsMapped"]))
                itm.IsMapped = Convert.ToBoolean(reader["IsMapped"]);

            // A DBNull AfstemtDen leaves the property unassigned rather than failing the
            // conversion.
            if (!Convert.IsDBNull(reader["AfstemtDen"]))
                itm.AfstemtDen = Convert.ToDateTime(reader["AfstemtDen"]);

            // The computed mapping type is set first and may be overridden below, so WrongMapped
            // wins when a posting is flagged as mapped but no mapping rows were found.
            itm.MappingType = itm.CalculateMappingType();
            // IdList holds the DSTransactionMapping bank ids joined by commas. For example,
            // "12,15" adds 12 and 15 to LinkedTransactionIds, while a NULL column reads as an
            // empty string and adds nothing.
            var ids = reader["IdList"].ToString();
            if (!string.IsNullOrEmpty(ids))
            {
                foreach (var id in ids.Split(','))
                {
                    itm.LinkedTransactionIds.Add(Convert.ToInt32(id));
                }
            }
            else if (itm.IsMapped)
            {
                itm.MappingType = MappedType.WrongMapped;
            }
            // AcceptChanges comes last so that filling the fields and the id list is not recorded
            // as an edit; the save and delete methods pick items by IsDirty.
            itm.AcceptChanges();

            return itm;
        }
        /// <summary>
        /// Column map for the link table: FinPosId is the key, and the three flag columns are the
        /// data written by both the bulk update and the bulk insert.
        /// </summary>
        private FieldMappings GetSetMappedFieldMappings()
        {
            var mappings = new FieldMappings();
            mappings.Add(new FieldMap { ClassFieldname = "TransactionId", DbFieldName = "FinPosId", KeyField = true });
            mappings.Add(new FieldMap { ClassFieldname = "IsMapped", DbFieldName = "IsMapped" });
            mappings.Add(new FieldMap { ClassFieldname = "Ignore", DbFieldName = "Ignore" });
            mappings.Add(new FieldMap { ClassFieldname = "IsTilbageFoert", DbFieldName = "IsTilbageFoert" });

            return mappings;
        }
        /// <summary>
        /// Column map for DSTransactionMapping rows, keyed on the pair of external and bank
        /// transaction ids; DSUserId, Mapped and CustomerId are the data columns.
        /// </summary>
        private FieldMappings GetDsTransactionMappingMappings()
        {
            var mappings = new FieldMappings();
            mappings.Add(new FieldMap { ClassFieldname = "DSExternTransactionId", DbFieldName = "DSExternTransactionId", KeyField = true });
            mappings.Add(new FieldMap { ClassFieldname = "DSBankTransactionId", DbFieldName = "DSBankTransactionId", KeyField = true });
            mappings.Add(new FieldMap { ClassFieldname = "DSUserId", DbFieldName = "DSUserId" });
            mappings.Add(new FieldMap { ClassFieldname = "Mapped", DbFieldName = "Mapped" });
            mappings.Add(new FieldMap { ClassFieldname = "CustomerId", DbFieldName = "CustomerId" });

            return mappings;
        }
        /// <summary>
        /// Column map for the posting-table bulk update: FinPosId is the key, and only the note,
        /// user initials, AfstemID and date are written, so these updates leave AfstemtJN
        /// unchanged.
        /// </summary>
        private FieldMappings GetFinPosMappings()
        {
            var mappings = new FieldMappings();
            mappings.Add(new FieldMap { ClassFieldname = "FinPosID", DbFieldName = "FinPosId", KeyField = true });
            mappings.Add(new FieldMap { ClassFieldname = "AfstemningsNote", DbFieldName = "AfstemningsNote" });
            mappings.Add(new FieldMap { ClassFieldname = "AfstemtAf", DbFieldName = "AfstemtAf" });
            mappings.Add(new FieldMap { ClassFieldname = "AfstemID", DbFieldName = "AfstemId" });
            mappings.Add(new FieldMap { ClassFieldname = "AfstemtDen", DbFieldName = "AfstemtDen" });
            return mappings;
        }

        /// <summary>
        /// Creates the four bulk helpers once per list, each with its own copy of the connection
        /// string. The table names given here are defaults; the save path resets the link and
        /// posting table names before every call.
        /// </summary>
        private void HandleBulkUpdates()
        {
            var set1 = GetSetMappedFieldMappings();

            _externalTransactionBu = new BulkUpdateToSql<ExternalTransaction>
            {
                TableName = "DSExternalTransaction",
                UpdateKeyfield = true,
                Mappings = set1,
                ConnectionString = _valdafenDb.Connectionstring
            };
            _externalTransactionBu.KeyFields.Add("FinPosId");

            _externalTransactionBi = new BulkInsertToSql<ExternalTransaction>
            {
                TableName = "DSExternalTransaction",
                UseExists = true,
                InsertKeyfield = true,
                Mappings = set1,
                ConnectionString = _valdafenDb.Connectionstring
            };

            _externalTransactionBi.KeyFields.Add("FinPosId");

            // The mapping table name stays fixed at DSTransactionMapping, unlike the link table,
            // which the caller names on each save.
            var set2 = GetDsTransactionMappingMappings();

            _transactionMappingBi = new BulkInsertToSql<ExternalTransaction>
            {
                TableName = "DSTransactionMapping",
                UseExists = true,
                InsertKeyfield = true,
                Mappings = set2,
                ConnectionString = _valdafenDb.Connectionstring
            };

            // Both ids form the key, so one external posting can be linked to several bank
            // transactions, and one bank transaction to several postings.
            _transactionMappingBi.KeyFields.Add("DSExternTransactionId");
            _transactionMappingBi.KeyFields.Add("DSBankTransactionId");

            // Its TableName is only a default; UpdateExternalTransactionsMapped sets it to the
            // caller's posting table before each BulkUpdate.
            _finPosBu = new BulkUpdateToSql<FinPos>
            {
                TableName = "FinPos",
                Mappings = GetFinPosMappings(),
                ConnectionString = _valdafenDb.Connectionstring
            };
            _finPosBu.KeyFields.Add("FinPosId");

        }

        /// <summary>
        /// Chooses the reconciliation note to write. If AcceptReconUpdate is off, newText always
        /// wins. If it is on, newText replaces the stored note only when that note is blank or
        /// still matches one of the three system texts (reconciled, reversed, not reconciled); any
        /// other stored note is kept. newText may be null, as ResetFinPosLink passes it, which then
        /// clears the note.
        /// </summary>
        private string FixAfstemningsNote(SystemSettings systemSetting, ExternalTransaction externalTransaction, string newText)
        {
            if(systemSetting.AcceptReconUpdate)
            {
                if( string.IsNullOrWhiteSpace(externalTransaction.AfstemtNote))
                    return newText;

                // {bpd} is swapped for % before matching; FixAfstemningsNoteFinpos later writes a
                // date where {bpd} stood in stored notes, and % takes that placeholder's place in
                // the pattern.
                if (externalTransaction.AfstemtNote.MatchesPattern(systemSetting.AfstemTekst.Replace("{bpd}", "%"))) 
                    return newText;

                if (externalTransaction.AfstemtNote.MatchesPattern(systemSetting.TilbageforTekst))
                    return newText;

                if (externalTransaction.AfstemtNote.MatchesPattern(systemSetting.IkkeAfstemTekst))
                    return newText;

                return externalTransaction.AfstemtNote;
            }
            return newText;
        }

        /// <summary>
        /// Saves every dirty item in a fixed order. The link-table flags go first. Next come the
        /// mapping rows and posting reconciliation fields for items whose linked ids changed, then
        /// the {bpd} date fill-in. After that, postings with no links are reset and their mapping
        /// rows deleted. Finally AcceptChanges runs on every item in the list. Nothing happens when
        /// no item is dirty.
        /// </summary>
        public virtual void UpdateExternalTransactionsMapped(User user, SystemSettings systemSetting, string tableName, string linkTableName, bool reread = true)
        {
            var dirtyTransactions = this.Where(t => t.IsDirty).ToList();
            if (dirtyTransactions.Any())
            {
                // One DataTable of FinPosId and the three flags feeds both helpers; the update
                // runs first, then the insert with UseExists set on FinPosId.
                var bt = dirtyTransactions.ToDataTable(_externalTransactionBu.Mappings);
                // The helpers were built with DSExternalTransaction as their table; both are
                // pointed at the caller's link table here, before either runs.
                _externalTransactionBu.TableName = linkTableName;
                _externalTransactionBi.TableName = linkTableName;

                _externalTransactionBu.BulkUpdate(bt);
                _externalTransactionBi.BulkInsert(bt);

                // Only items that have at least one linked id, and whose id list itself changed,
                // get mapping rows and a posting update; a dirty item whose links are unchanged
                // has only its flags written above.
                var changedTransactions = dirtyTransactions.Where(c => c.LinkedTransactionIds.Any() && c.LinkedTransactionIds.IsDirty);
                var transactionMappings = new List<TransactionMapping>();
                var finPosses = new List<FinPos>();

                foreach (var link in changedTransactions)
                {
                    foreach (var id in link.LinkedTransactionIds)
                    {
                        // One mapping row per linked bank id, each stamped with the same user and
                        // the current local time; an item linked to ids 12 and 15 yields two rows
                        // whose DsExternTransactionId is the item's TransactionId.
                        transactionMappings.Add(new TransactionMapping {
                            DsBankTransactionId = id,
                            DsExternTransactionId = link.TransactionId,
                            DsUserId = user.UserId,
                            Mapped = DateTime.Now
                        });
                    }

                    // CreateFinPos derives the AfstemID, note, initials and date for this posting;
                    // the rows are collected and sent in one bulk update below.
                    var finPos = CreateFinPos(user, systemSetting, link);
                    finPosses.Add(finPos);
                }
                if (transactionMappings.Any())
                {
                    var dr = transactionMappings.ToDataTable(_transactionMappingBi.Mappings);
                    _transactionMappingBi.BulkInsert(dr);
                }

                if (finPosses.Any())
                {
                    // Written to the caller's posting table; this must happen before
                    // FixAfstemningsNoteFinpos, whose SQL reads the AfstemID and note stored by
                    // this update.
                    var fp = finPosses.ToDataTable(_finPosBu.Mappings);
                    _finPosBu.TableName = tableName;
                    _finPosBu.BulkUpdate(fp);
                }
                // Runs even when the list is empty; FixAfstemningsNoteFinpos returns at once when
                // no note contains {bpd}.
                FixAfstemningsNoteFinpos(finPosses, tableName);

                // The list is reused for the second pass, so the first pass's rows are cleared
                // before the resets are collected.
                finPosses.Clear();
                // Dirty items with no linked ids are treated as unlinked: their posting fields are
                // reset and their mapping rows removed.
                var missingLinkIds = dirtyTransactions.Where(c => c.LinkedTransactionIds.Any() == false);
                foreach (var link in missingLinkIds)
                {
                    var finPos = ResetFinPosLink(user, systemSetting, link);
                    finPosses.Add(finPos);
                }

                if (finPosses.Any())
                {
                    var fp = finPosses.ToDataTable(_finPosBu.Mappings);
                    _finPosBu.TableName = tableName;
                    _finPosBu.BulkUpdate(fp);
                }

                // The ids of the reset postings, for example 101 and 102, produce "WHERE
                // DSExternTransactionId in (101,102)", which removes every mapping row of those
                // postings.
                if (finPosses.Any())
                {
                    var ids = finPosses.Select(c => c.FinPosId.ToString());
                    var idString = string.Join(",", ids);
                    var sqlString = "Delete from DSTransactionMapping WHERE DSExternTransactionId in (" + idString + ") ";
                    using (var conn = new SqlConnection(_valdafenDb.Connectionstring))
                    {
                        conn.Open();
                        try
                        {
                            using (var cmd = BaSqlCommand.GetSqlCommand(sqlString, conn))
                            {
                                cmd.ExecuteNonQuery();
                            }
                        }
                        finally
                        {
                            conn.Close();
                        }
                    }
                }

                // AcceptChanges applies to every item in the list, not only the dirty ones, once
                // all writes have run; if any write throws, this line is not reached and the items
                // stay dirty.
                ForEach(bt => { bt.AcceptChanges(); });
            }
        }

        /// <summary>
        /// Builds the posting update for an item with no links. AfstemID, initials and date are
        /// cleared, and the note goes through FixAfstemningsNote with null, which clears it unless
        /// a stored user note is kept. Ignored or reversed items are instead stamped with AfstemID
        /// -1, the user's initials, the current time and the matching system text. Reversed is
        /// checked last, so it wins when both flags are set.
        /// </summary>
        private FinPos ResetFinPosLink(User user, SystemSettings systemSetting, ExternalTransaction link)
        {
            var finPos = new FinPos
            {
                FinPosId = link.TransactionId,
                AfstemID = null,
                AfstemningsNote = FixAfstemningsNote(systemSetting, link, null),
                AfstemtAf = null,
                AfstemtDen = null
            };
            if (link.Ignore)
            {
                finPos.AfstemID = -1;
                finPos.AfstemningsNote = FixAfstemningsNote(systemSetting, link, systemSetting.IkkeAfstemTekst);

                finPos.AfstemtAf = user.UserInit;
                finPos.AfstemtDen = DateTime.Now;
            }

            if (link.IsTilbageFoert)
            {
                finPos.AfstemID = -1;
                finPos.AfstemningsNote = FixAfstemningsNote(systemSetting, link, systemSetting.TilbageforTekst);

                finPos.AfstemtAf = user.UserInit;
                finPos.AfstemtDen = DateTime.Now;
            }

            return finPos;
        }

        /// <summary>
        /// Fills the {bpd} placeholder in stored notes with the date of the linked bank
        /// transaction. It returns early unless at least one row's note contains {bpd} in any
        /// letter case; the SQL then touches only listed rows whose stored note still contains
        /// {bpd}.
        /// </summary>
        private void FixAfstemningsNoteFinpos(List<FinPos> finposlist, string tableName)
        {
            if (!finposlist.Exists(f => f.AfstemningsNote.ToLower().Contains("{bpd}")))
                return;

            var ids = finposlist.Select(c => c.FinPosId.ToString());
            var idString = string.Join(",", ids);
            if (string.IsNullOrWhiteSpace(idString))
                return;
            var sb = new StringBuilder();

            sb.AppendLine("update " + tableName); 
            sb.AppendLine("Set AfstemningsNote = REPLACE(AfstemningsNote, " + SqlHelper.ConvertToSqlString("{bpd}") + ",  ");
            // AfstemID holds the negated bank transaction id, so -AfstemID finds it. For example,
            // AfstemID -57 looks up dsbanktransactionid 57 and formats its Date in style 105 as
            // dd-mm-yyyy. If no row is found, COALESCE replaces {bpd} with an empty string.
            sb.AppendLine("coalesce((select top 1 convert(varchar, Date, 105) from dsbanktransaction (NOLOCK) where dsbanktransactionid = -AfstemID),''))");
            sb.AppendLine("where finposid in (" + idString + ")");
            sb.AppendLine("and AfstemningsNote like " + SqlHelper.ConvertToSqlString("%{bpd}%"));
            using (var conn = new SqlConnection(_valdafenDb.Connectionstring))
            {
                conn.Open();
                try
                {
                    using (var cmd = BaSqlCommand.GetSqlCommand(sb.ToString(), conn))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
                finally
                {
                    conn.Close();
                }
            }

        }
        /// <summary>
        /// Builds the posting update for an item with linked bank ids. AfstemID is the negated
        /// first linked id (links 57 and 60 give -57), the note comes from AfstemTekst via
        /// FixAfstemningsNote, and the user's initials and the current time are stamped. Ignore
        /// then sets AfstemID -1 with IkkeAfstemTekst. IsTilbageFoert, checked last, sets -1 with
        /// TilbageforTekst and overrides Ignore when both are set.
        /// </summary>
        private FinPos CreateFinPos(User user, SystemSettings systemSetting, ExternalTransaction link)
        {
            var finPos = new FinPos
            {
                FinPosId = link.TransactionId,
                AfstemID = -link.LinkedTransactionIds.FirstOrDefault(),   
                AfstemningsNote = FixAfstemningsNote(systemSetting, link, systemSetting.AfstemTekst),
                AfstemtAf = user.UserInit,
                AfstemtDen = DateTime.Now
            };
            if (link.Ignore)
            {
                finPos.AfstemID = -1;
                finPos.AfstemningsNote = FixAfstemningsNote(systemSetting, link, systemSetting.IkkeAfstemTekst);
            }

            if (link.IsTilbageFoert)
            {
                finPos.AfstemID = -1;
                finPos.AfstemningsNote = FixAfstemningsNote(systemSetting, link, systemSetting.TilbageforTekst);
            }

            return finPos;
        }



        /// <summary>
        /// Passes straight through to UpdateExternalTransactionsMapped with the same arguments.
        /// </summary>
        public virtual void UpdateExternalTransactions(User user, SystemSettings systemSetting,
            string tableName, string linkTableName, bool reread = true)
        {
            UpdateExternalTransactionsMapped(user, systemSetting, tableName, linkTableName, reread);
        }

        /// <summary>
        /// Deletes from DSFinancialTransaction the rows whose Finposid matches an item that is both
        /// dirty and flagged Delete; the items themselves stay in the list. AcceptChanges then runs
        /// on every item, whether or not anything was deleted.
        /// </summary>
        public void DeleteFromExternalTransactionList()
        {
            var dirtyTransactions = this.Where(t => t.IsDirty && t.Delete).ToList();
            if (dirtyTransactions.Any())
            {
                var ids = dirtyTransactions.Select(c => c.TransactionId.ToString());
                // The ids are joined into the IN list; for example, items 7 and 9 give "in (7,9)".
                var idString = string.Join(",", ids);
                var sqlString = "Delete from DSFinancialTransaction WHERE Finposid in ("+idString+") ";
                using (var conn = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    conn.Open();
                    try
                    {
                        using (var cmd = BaSqlCommand.GetSqlCommand(sqlString, conn))
                        {
                            cmd.ExecuteNonQuery();
                           
                        }
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
            ForEach(bt => { bt.AcceptChanges(); });
        }

        /// <summary>
        /// With showIgnored true, adds the account's postings in the date range whose link row has
        /// Ignore set, skipping any TransactionId already in the list. With false, it removes every
        /// item whose Ignore is true from the list without touching the database. accountId 0 does
        /// nothing either way.
        /// </summary>
        private void ToggleIgnoredTransactions(int accountId, bool showIgnored, DateTime fromDate, DateTime toDate, bool benytValuta,
            string tableName, string linkTableName)
        {
            if (accountId == 0)
                return;

            if (showIgnored)
            {
                try
                {
                    using (var conn = new SqlConnection(_valdafenDb.Connectionstring))
                    {
                        var sbSql = new StringBuilder();
                        sbSql.AppendLine("SELECT fp.finposid, ");
                        sbSql.AppendLine("       ck.checkkontoid, ");
                        sbSql.AppendLine("       fp.bogforingsdato, ");
                        sbSql.AppendLine("       fp.bilagsnr, ");
                        sbSql.AppendLine("       fp.oprettetdato, ");
                        sbSql.AppendLine("       fp.valutaenhed, ");
                        sbSql.AppendLine("       fp.Tekst, ");
                        sbSql.AppendLine("       det.UserMessage,");
                        sbSql.AppendLine("       fp.AfstemningsNote, ");
                        sbSql.AppendLine("       fp.AfstemtJN, ");
                        sbSql.AppendLine("       fp.AfstemtAf, ");
                        sbSql.AppendLine("       fp.AfstemtDen, ");
                        // Belob or BelobVal is aliased as Belob, so ReadTransaction sees one name
                        // either way.
                        sbSql.AppendLine("     fp.Belob" + (benytValuta ? "Val" : "") + " as Belob,");
                        sbSql.AppendLine("       COALESCE(det.ignore, 0) AS Ignore, ");
                        sbSql.AppendLine("       COALESCE(det.ismapped, 0) AS IsMapped, ");
                        sbSql.AppendLine("       COALESCE(det.IsTilbageFoert, 0) AS IsTilbageFoert, ");
                        // FOR XML PATH('') concatenates ",id" for each mapping row of the posting,
                        // and SUBSTRING from position 2 drops the leading comma: ids 12 and 15
                        // give ",12,15" and then "12,15". With no mapping rows, the subquery and
                        // IdList are NULL.
                        sbSql.AppendLine("       SUBSTRING(");
                        sbSql.AppendLine("(");
                        sbSql.AppendLine("    SELECT ',' + CAST(DSM.DSBankTransactionId AS VARCHAR(20))");
                        sbSql.AppendLine("    FROM DSTransactionMapping DSM(NOLOCK)");
                        sbSql.AppendLine("    WHERE dsm.DSExternTransactionId = fp.FinPosId FOR XML PATH('')");
                        sbSql.AppendLine("), 2, 1000000) AS IdList");
                        sbSql.AppendLine("FROM CheckKonto CK (NOLOCK)");
                        sbSql.AppendLine("     JOIN " + tableName + " FP (NOLOCK) ON(ck.FinSelskabNr = fp.FinSelskabNr");
                        sbSql.AppendLine("                                   AND ck.Art = fp.Art)");
                        // The LEFT JOIN matches only link rows with Ignore = 1, and the WHERE on
                        // Ignore then drops postings without such a row, so the result holds only
                        // ignored postings.
                        sbSql.AppendLine("     LEFT JOIN " + linkTableName + " det (NOLOCK) ON(det.finposid = fp.finposid AND det.Ignore = 1)");
                        sbSql.AppendLine("WHERE 1=1");
                        sbSql.AppendLine($"      AND ck.CheckKontoId = {accountId}");
                        sbSql.AppendLine("      AND Ignore = 1 ");
                        // The date range is inclusive at both ends, as with BETWEEN in
                        // GetExternalTransactionsSql.
                        sbSql.AppendLine(" and bogforingsdato between " + SqlHelper.ConvertToSqlString(fromDate) + " and " + SqlHelper.ConvertToSqlString(toDate));
                        var cmd = BaSqlCommand.GetSqlCommand(sbSql.ToString(), conn);
                        conn.Open();
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var itm = ReadTransaction(reader);
                                // An item already in the list is kept as it is, including any
                                // unsaved edits, and the freshly read copy is discarded.
                                if (TrueForAll(i => i.TransactionId != itm.TransactionId))
                                    Add(itm);
                            }
                            conn.Close();
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    throw;
                }
            }
            else
            {
                // Hiding works only on the local list; any item with Ignore true is dropped,
                // whichever query loaded it.
                this.RemoveAll(et => et.Ignore);
            }
        }

        /// <summary>
        /// Same pattern as ToggleIgnoredTransactions, for postings whose link row has IsMapped set,
        /// with the SQL text logged at debug level before the query and a log line after it. It has
        /// no early return for accountId 0.
        /// </summary>
        private void ToggleMappedTransactions(int accountId, bool showMapped, DateTime fromDate, DateTime toDate, bool benytValuta,
  string tableName, string linkTableName)
        {
            if (showMapped)
            {
                try
                {
                    using (var conn = new SqlConnection(_valdafenDb.Connectionstring))
                    {
                        var sbSql = new StringBuilder();
                        sbSql.AppendLine("SELECT fp.finposid, ");
                        sbSql.AppendLine("       ck.checkkontoid, ");
                        sbSql.AppendLine("       fp.bogforingsdato, ");
                        sbSql.AppendLine("       fp.bilagsnr, ");
                        sbSql.AppendLine("       fp.oprettetdato, ");
                        sbSql.AppendLine("       fp.valutaenhed, ");
                        sbSql.AppendLine("       fp.Tekst, ");
                        sbSql.AppendLine("       det.UserMessage,");
                        sbSql.AppendLine("       fp.AfstemningsNote, ");
                        sbSql.AppendLine("       fp.AfstemtJN, ");
                        sbSql.AppendLine("       fp.AfstemtAf, ");
                        sbSql.AppendLine("       fp.AfstemtDen, ");
                        sbSql.AppendLine("     fp.Belob" + (benytValuta ? "Val" : "") + " as Belob,");
                        sbSql.AppendLine("       COALESCE(det.ignore, 0) AS Ignore, ");
                        sbSql.AppendLine("       COALESCE(det.ismapped, 0) AS IsMapped, ");
                        sbSql.AppendLine("       COALESCE(det.IsTilbageFoert, 0) AS IsTilbageFoert, ");
                        sbSql.AppendLine("       SUBSTRING(");
                        sbSql.AppendLine("(");
                        sbSql.AppendLine("    SELECT ',' + CAST(DSM.DSBankTransactionId AS VARCHAR(20))");
                        sbSql.AppendLine("    FROM DSTransactionMapping DSM (NOLOCK)");
                        sbSql.AppendLine("    WHERE dsm.DSExternTransactionId = fp.FinPosId FOR XML PATH('')");
                        sbSql.AppendLine("), 2, 1000000) AS IdList");
                        sbSql.AppendLine("FROM CheckKonto CK (NOLOCK)");
                        sbSql.AppendLine("     JOIN " + tableName + " FP (NOLOCK) ON(ck.FinSelskabNr = fp.FinSelskabNr");
                        sbSql.AppendLine("                                   AND ck.Art = fp.Art)");
                        // Joining only on IsMapped = 1 rows, plus the WHERE below, restricts the
                        // result to mapped postings, whose IdList then supplies the linked bank
                        // ids.
                        sbSql.AppendLine("     LEFT JOIN " + linkTableName + " det (NOLOCK) ON(det.finposid = fp.finposid AND det.IsMapped = 1)");
                        sbSql.AppendLine("WHERE 1=1");
                        sbSql.AppendLine($"      AND ck.CheckKontoId = {accountId}");
                        sbSql.AppendLine("      AND IsMapped = 1 ");
                        sbSql.AppendLine(" and bogforingsdato between " + SqlHelper.ConvertToSqlString(fromDate) + " and " + SqlHelper.ConvertToSqlString(toDate));
                        var cmd = BaSqlCommand.GetSqlCommand(sbSql.ToString(), conn);
                        SystemData.Instance.LogHandler.LogDebug("ToggleMappedTransactionsFinpos start: " + sbSql);
                        conn.Open();
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var itm = ReadTransaction(reader);
                                if (TrueForAll(i => i.TransactionId != itm.TransactionId))
                                    Add(itm);
                            }
                            conn.Close();
                        }

                        SystemData.Instance.LogHandler.LogDebug("ToggleMappedTransactionsFinpos slut ");
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    throw;
                }
            }
            else
            {
                // Removes every item with IsMapped true from the local list only.
                this.RemoveAll(et => et.IsMapped);
            }
        }

        /// <summary>
        /// Applies the three show/hide choices in turn: reversed, then ignored, then mapped. Later
        /// steps win where flags overlap. For example, a posting that is both ignored and mapped is
        /// removed when ignored rows are hidden, but read again from the database when mapped rows
        /// are shown, because the mapped query does not look at Ignore.
        /// </summary>
        public void ToggleTransactions(int accountId,bool afstemte, bool ignorerede, bool tilbageforte,  DateTime from,
            DateTime to, bool benytValuta,
            string tableName, string linkTableName)
        {
            ToggleIsTilbageFoertTransactions(accountId, tilbageforte, from, to, benytValuta, tableName, linkTableName);
            ToggleIgnoredTransactions(accountId, ignorerede,from,to,benytValuta,tableName, linkTableName);
            ToggleMappedTransactions(accountId, afstemte, from, to, benytValuta, tableName, linkTableName);
        }

        /// <summary>
        /// Same pattern for postings whose link row has IsTilbageFoert set; accountId 0 does
        /// nothing, and hiding removes every item with IsTilbageFoert true from the local list.
        /// </summary>
        private void ToggleIsTilbageFoertTransactions(int accountId, bool showTilbageFoerte, DateTime fromDate, DateTime toDate, bool benytValuta,
            string tableName, string linkTableName)
        {
            if (accountId == 0)
                return;

            if (showTilbageFoerte)
            {
                try
                {
                    using (var conn = new SqlConnection(_valdafenDb.Connectionstring))
                    {
                        var sbSql = new StringBuilder();
                        sbSql.AppendLine("SELECT fp.finposid, ");
                        sbSql.AppendLine("       ck.checkkontoid, ");
                        sbSql.AppendLine("       fp.bogforingsdato, ");
                        sbSql.AppendLine("       fp.bilagsnr, ");
                        sbSql.AppendLine("       fp.oprettetdato, ");
                        sbSql.AppendLine("       fp.valutaenhed, ");
                        sbSql.AppendLine("       fp.Tekst, ");
                        sbSql.AppendLine("       det.UserMessage,");
                        sbSql.AppendLine("       fp.AfstemningsNote, ");
                        sbSql.AppendLine("       fp.AfstemtJN, ");
                        sbSql.AppendLine("       fp.AfstemtAf, ");
                        sbSql.AppendLine("       fp.AfstemtDen, ");
                        sbSql.AppendLine("     fp.Belob" + (benytValuta ? "Val" : "") + " as Belob,");
                        sbSql.AppendLine("       COALESCE(det.ignore, 0) AS Ignore, ");
                        sbSql.AppendLine("       COALESCE(det.ismapped, 0) AS IsMapped, ");
                        sbSql.AppendLine("       COALESCE(det.IsTilbageFoert, 0) AS IsTilbageFoert, ");
                        sbSql.AppendLine("       SUBSTRING(");
                        sbSql.AppendLine("(");
                        sbSql.AppendLine("    SELECT ',' + CAST(DSM.DSBankTransactionId AS VARCHAR(20))");
                        sbSql.AppendLine("    FROM DSTransactionMapping DSM(NOLOCK)");
                        sbSql.AppendLine("    WHERE dsm.DSExternTransactionId = fp.FinPosId FOR XML PATH('')");
                        sbSql.AppendLine("), 2, 1000000) AS IdList");
                        sbSql.AppendLine("FROM CheckKonto CK (NOLOCK)");
                        sbSql.AppendLine("     JOIN " + tableName + " FP (NOLOCK) ON(ck.FinSelskabNr = fp.FinSelskabNr");
                        sbSql.AppendLine("                                   AND ck.Art = fp.Art)");
                        sbSql.AppendLine("     LEFT JOIN " + linkTableName + " det (NOLOCK) ON(det.finposid = fp.finposid AND det.IsTilbageFoert = 1)");
                        sbSql.AppendLine("WHERE 1=1");
                        sbSql.AppendLine($"      AND ck.CheckKontoId = {accountId}");
                        sbSql.AppendLine("      AND IsTilbageFoert = 1 ");
                        sbSql.AppendLine(" and bogforingsdato between " + SqlHelper.ConvertToSqlString(fromDate) + " and " + SqlHelper.ConvertToSqlString(toDate));
                        var cmd = BaSqlCommand.GetSqlCommand(sbSql.ToString(), conn);
                        SystemData.Instance.LogHandler.LogDebug("Finpos start: " + sbSql);
                        conn.Open();
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var itm = ReadTransaction(reader);
                                if (TrueForAll(i => i.TransactionId != itm.TransactionId))
                                    Add(itm);
                            }
                            conn.Close();
                        }

                        SystemData.Instance.LogHandler.LogDebug("Finpos slut: ");
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    throw;
                }
            }
            else
            {
                this.RemoveAll(et => et.IsTilbageFoert);
            }
        }
        
        /// <summary>
        /// Reads the postings linked through DSTransactionMapping to any of the bank ids in baid.
        /// Every row found goes into the returned list; with addtoList, rows whose TransactionId is
        /// not yet in this list are also added to it. The returned objects are freshly read, not
        /// the instances the list already holds.
        /// </summary>
        public List<ExternalTransaction> LoadFromBankTransactionId(List<int> baid, bool addtoList, bool benytValuta, string tableName, string linkTableName)
        {
            var transactions = new List<ExternalTransaction>();
            try
            {
                using (var conn = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    var sbSql = new StringBuilder();
                    sbSql.AppendLine("SELECT fp.finposid, ");
                    sbSql.AppendLine("       ck.checkkontoid, ");
                    sbSql.AppendLine("       fp.bogforingsdato, ");
                    sbSql.AppendLine("       fp.bilagsnr, ");
                    sbSql.AppendLine("       fp.oprettetdato, ");
                    sbSql.AppendLine("       fp.valutaenhed, ");
                    sbSql.AppendLine("       fp.Tekst, ");
                    sbSql.AppendLine("       det.UserMessage,");
                    sbSql.AppendLine("       fp.AfstemningsNote, ");
                    sbSql.AppendLine("       fp.AfstemtJN, ");
                    sbSql.AppendLine("       fp.AfstemtAf, ");
                    sbSql.AppendLine("       fp.AfstemtDen, ");
                    sbSql.AppendLine("     fp.Belob" + (benytValuta ? "Val" : "") + " as Belob,");
                    sbSql.AppendLine("       COALESCE(det.ignore, 0) AS Ignore, ");
                    sbSql.AppendLine("       COALESCE(det.ismapped, 0) AS IsMapped, ");
                    sbSql.AppendLine("       COALESCE(det.IsTilbageFoert, 0) AS IsTilbageFoert, ");
                    sbSql.AppendLine("       SUBSTRING(");
                    sbSql.AppendLine("(");
                    sbSql.AppendLine("    SELECT ',' + CAST(DSM.DSBankTransactionId AS VARCHAR(20))");
                    sbSql.AppendLine("    FROM DSTransactionMapping DSM (NOLOCK)");
                    sbSql.AppendLine("    WHERE dsm.DSExternTransactionId = fp.FinPosId FOR XML PATH('')");
                    sbSql.AppendLine("), 2, 1000000) AS IdList");
                    sbSql.AppendLine("FROM CheckKonto CK (NOLOCK)");
                    sbSql.AppendLine("     JOIN " + tableName + " FP (NOLOCK) ON(ck.FinSelskabNr = fp.FinSelskabNr");
                    sbSql.AppendLine("                                   AND ck.Art = fp.Art)");
                    sbSql.AppendLine("     LEFT JOIN " + linkTableName + " det (NOLOCK) ON(det.finposid = fp.finposid)");
                    sbSql.AppendLine("  where fp.finposid IN");
                    sbSql.AppendLine("(");
                    sbSql.AppendLine("    SELECT D1.DSExternTransactionId");
                    sbSql.AppendLine("    FROM DSTransactionMapping D1 (NOLOCK)");
                    // The bank ids are joined into the IN list; for example, 12 and 15 give "in
                    // (12,15)", which selects every posting with a mapping row to either id.
                    sbSql.AppendLine("    WHERE D1.DSBankTransactionId in (" + string.Join(",", baid) + ")");
                    sbSql.AppendLine(");");
                    var cmd = BaSqlCommand.GetSqlCommand(sbSql.ToString(), conn);

                    conn.Open();
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var itm = ReadTransaction(reader);
                            // Both branches add to the returned list; the check only decides
                            // whether this list gets the row too, so duplicates are kept out of
                            // this list but not out of the result.
                            if ( TrueForAll(i => i.TransactionId != itm.TransactionId))
                            {
                                if (addtoList)
                                    Add(itm);
                                transactions.Add(itm);
                            }
                            else
                            {
                                transactions.Add(itm);
                            }
                        }
                        conn.Close();
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }

            return transactions;
        }

        private string GetFinansEnhedsAfg(FindTransationsArgs args)
        {
            var finanseenhedssogning = new StringBuilder("");
            if (args.FinansEnhedsSearchType <= 0)
            {
                finanseenhedssogning.AppendLine("AND FP.FinselskabNr = @frafe");
            }

            if (args.FinansEnhedsSearchType == 1)
            {
                finanseenhedssogning.AppendLine("AND FP.FinselskabNr between @frafe and @tilfe");
            }

            return finanseenhedssogning.ToString();
        }

        /// <summary>
        /// Adds joins to the check account, and through LinkedAccountId to DSBankAccount, when
        /// SearchInMappedAccount is set or either search type is 0 or more. These are inner joins,
        /// so they also keep only postings whose company and account belong to a check account
        /// linked to a bank account. Only part one of NearBySql uses them.
        /// </summary>
        private string GetJoinAccountSql(FindTransationsArgs args)
        {
            var sb = new StringBuilder();
            if (args.SearchInMappedAccount || args.FinansEnhedsSearchType >= 0 || args.AccountSearchType >= 0)
            {
                sb.AppendLine(" JOIN Checkkonto  chk (NOLOCK) ON (chk.Finselskabnr = fp.Finselskabnr and chk.Art = fp.Art) ");
                sb.AppendLine(" JOIN DSBankAccount dsba (NOLOCK) ON (dsba.LinkedAccountId = chk.CheckKontoId) ");
            }
            return sb.ToString();
        }
        private string GetAccountSql(FindTransationsArgs args)
        {
            var sb = new StringBuilder();
            switch (args.AccountSearchType)
            {
                case 1:
                    sb.AppendLine("AND FP.Art between @konto and @tilkonto");
                    break;
                case 2:
                    break;
                default:
                    sb.AppendLine("AND FP.Art = @konto");
                    break;
            }
            return sb.ToString();
        }
        private string GetWhereAccountSql(FindTransationsArgs args)
        {
            var sb = new StringBuilder();
            sb.AppendLine(GetAccountSql(args));
            sb.AppendLine(GetFinansEnhedsAfg(args));
            return sb.ToString();
        }
        private string NearBySql(FindTransationsArgs args, string tableName, string linkTableName)
        {
            var sb = new StringBuilder();
            sb.AppendLine("SELECT " + args.GetTopString() + "  * from ( ");
            sb.AppendLine("SELECT ");
            // The ¤ marker becomes "Val" when UseValuta is set, so Belob¤ turns into BelobVal and
            // the currency amount is returned as Amount.
            sb.AppendLine(BtFieldNear.Replace("¤", args.UseValuta ? "Val" : ""));
            // The CASE takes the first true branch. With @fraAmount 100: amount 100 or -100 gives
            // 0; amount 300 gives 1, since 300 % 100 = 0; amount 25 gives 2, since 25 % 100 is 25
            // but 100 % 25 = 0; a row passing only the dsfn_SumDigitsAcross test gives 3.
            sb.AppendLine(", case");
            sb.AppendLine(" when (Belob" + (args.UseValuta ? "Val" : "") + " = @fraAmount) or (-Belob" + (args.UseValuta ? "Val" : "") + " = @fraAmount)  then 0  ");
            sb.AppendLine(" when (Belob" + (args.UseValuta ? "Val" : "") + " % @fraAmount) = 0 then 1  ");
            sb.AppendLine(" when (@fraAmount % Belob" + (args.UseValuta ? "Val" : "") + ")  = 0 then 2  ");
            sb.AppendLine(" when dbo.dsfn_SumDigitsAcross(Belob" + (args.UseValuta ? "Val" : "") + " , @fraAmount) = 9 then 3  ");
            sb.AppendLine(" else  0");
            sb.AppendLine(" end matchtype, UserMessage");
            sb.AppendLine("     From " + tableName + " FP (NOLOCK)");
            sb.AppendLine(" LEFT JOIN " + linkTableName + " det(NOLOCK) ON(det.finposid = fp.finposid) ");
            sb.AppendLine(GetJoinAccountSql(args));
            sb.AppendLine("WHERE 1=1");

                sb.AppendLine(GetWhereAccountSql(args));

            // Exact matches pass this filter too, since an amount equal to ±@fraAmount leaves no
            // remainder; the CASE above labels them 0 rather than 1.
            sb.AppendLine("AND (((Belob" + (args.UseValuta ? "Val" : "") + " % @fraAmount) = 0)");
            sb.AppendLine("OR ((@fraAmount % Belob" + (args.UseValuta ? "Val" : "") + ") = 0)");
            sb.AppendLine("OR (dbo.dsfn_SumDigitsAcross(Belob" + (args.UseValuta ? "Val" : "") + " , @fraAmount) = 9))");
            sb.AppendLine(GetTextAfg(args.Text));
            sb.AppendLine(GetAfstemtDatoDatoAfg(args.AfstemDateSearchType));
            sb.AppendLine(GetAfstemNoteTextAfg(args.AfstemNoteText));
            sb.AppendLine(GetAfstemtAfTextAfg(args.AfstemtAfText));
            sb.AppendLine(GetPosteringsNoteTextAfg(args.PosteringsNoteText));
            sb.AppendLine(GetDatoAfg(args.DateSearchType));
            sb.AppendLine("union all");

            sb.AppendLine("select ");
            // BtSumFields has no ¤ marker, so this Replace changes nothing; the inner query below
            // already sums Belob or BelobVal and names the sum Belob.
            sb.AppendLine(BtSumFields.Replace("¤", args.UseValuta ? "Val" : ""));

            sb.AppendLine(" from (");
            // Groups postings by company, account and booking date, and Tekst becomes the count,
            // for example "3 post(er)" for three postings.
            sb.AppendLine("select FinselskabNr, Art, Bogforingsdato, SUM(Belob" + (args.UseValuta ? "Val" : "") + ") Belob, cast(COUNT(*) as varchar(20))+' post(er)' as  Tekst from " + tableName + " FP (NOLOCK)");
            sb.AppendLine(" LEFT JOIN " + linkTableName + "  det(NOLOCK) ON(det.finposid = fp.finposid) ");

            sb.AppendLine("WHERE 1=1");

            sb.AppendLine(GetWhereAccountSql(args));

            sb.AppendLine(GetDatoAfg(args.DateSearchType));
            sb.AppendLine(GetTextAfg(args.Text));
            sb.AppendLine(GetAfstemtDatoDatoAfg(args.AfstemDateSearchType));
            sb.AppendLine(GetAfstemNoteTextAfg(args.AfstemNoteText));
            sb.AppendLine(GetAfstemtAfTextAfg(args.AfstemtAfText));
            sb.AppendLine(GetPosteringsNoteTextAfg(args.PosteringsNoteText));
            sb.AppendLine("group by FinselskabNr, Art, Bogforingsdato");
            // Only groups with more than one posting are kept, so a single posting never appears
            // here and can only come from part one.
            sb.AppendLine("having COUNT(*) > 1");
            sb.AppendLine(") tmp");
            // A group is returned when its sum equals @fraAmount or its negation: postings of 40,
            // 35 and 25 on one day sum to 100 and match @fraAmount 100 or -100.
            sb.AppendLine("where ((Belob = @fraAmount) or (-Belob = @fraAmount))");
            sb.AppendLine(") mdl where 1 = 1 ");
            return sb.ToString();
        }

        private string BetweenSql(FindTransationsArgs args, string tableName, string linkTableName)
        {
            var sb = new StringBuilder();
            sb.AppendLine("SELECT " + args.GetTopString() + " ");
            sb.AppendLine(BtFields.Replace("¤", args.UseValuta ? "Val" : ""));
            sb.AppendLine("     From " + tableName + " FP (NOLOCK)");
            sb.AppendLine(" LEFT JOIN " + linkTableName + " det(NOLOCK) ON(det.finposid = fp.finposid) ");
            sb.AppendLine("WHERE 1=1");
            if (args.AccountSearchType <= 0) sb.AppendLine("AND FP.Art = @konto");
            if (args.AccountSearchType == 1)sb.AppendLine("AND FP.Art between @konto and @tilkonto");

            sb.AppendLine(GetFinansEnhedsAfg(args));
            sb.AppendLine("    AND   (Belob" + (args.UseValuta ? "Val" : "") + " >= @fraAmount");
            sb.AppendLine("      AND Belob" + (args.UseValuta ? "Val" : "") + " <= @tilAmount)");
            sb.AppendLine(GetDatoAfg(args.DateSearchType));
            sb.AppendLine(GetTextAfg(args.Text));
            sb.AppendLine(GetAfstemtDatoDatoAfg(args.AfstemDateSearchType));
            sb.AppendLine(GetAfstemNoteTextAfg(args.AfstemNoteText));
            sb.AppendLine(GetAfstemtAfTextAfg(args.AfstemtAfText));
            sb.AppendLine(GetPosteringsNoteTextAfg(args.PosteringsNoteText));
            return sb.ToString();
        }

        private string GetDatoAfg(int datosogning)
        {
            var datoSogning = new StringBuilder("");
            switch (datosogning)
            {
                case 0: //fra dato
                    datoSogning.AppendLine("AND Bogforingsdato >= @fradato");
                    break;
                case 1:
                    datoSogning.AppendLine("AND Bogforingsdato <= @fradato");
                    break;
                default:
                    datoSogning.AppendLine("AND Bogforingsdato >= @fradato");
                    datoSogning.AppendLine("AND Bogforingsdato <= @tildato");

                    break;
            }

            return datoSogning.ToString();
        }

        /// <summary>
        /// Adds a LIKE on Tekst only when the text is not blank; the text is passed unchanged, so
        /// any % wildcards must be in the caller's value.
        /// </summary>
        private string GetTextAfg(string tekstEditValue)
        {
            var sbTextTest = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(tekstEditValue))
            {
                sbTextTest.AppendLine("  AND Tekst like @Text ");
            }

            return sbTextTest.ToString();
        }
        /// <summary>
        /// Same as GetTextAfg, for the link table's UserMessage through the det alias, so it only
        /// matches postings that have a link row.
        /// </summary>
        private string GetPosteringsNoteTextAfg(string posteringsNoteText)
        {
            var sb= new StringBuilder();
            if (!string.IsNullOrWhiteSpace(posteringsNoteText))
            {
                sb.AppendLine("  AND det.UserMessage like @PosteringsNoteText ");
            }

            return sb.ToString();
        }

        private string GetAfstemtDatoDatoAfg(int datosogning)
        {
            var afstemtdatoDatoSogning = new StringBuilder("");
            switch (datosogning)
            {
                case 0: //fra dato
                    afstemtdatoDatoSogning.AppendLine("AND (AfstemtDen is not null AND AfstemtDen >= @afstemfradato)");
                    break;
                case 1:
                    afstemtdatoDatoSogning.AppendLine("AND (AfstemtDen is not null AND  AfstemtDen <= @afstemfradato)");

                    break;
                case -1:
                    break;
                default:
                    afstemtdatoDatoSogning.AppendLine("AND (AfstemtDen is not null AND AfstemtDen >= @afstemfradato");
                    afstemtdatoDatoSogning.AppendLine("AND AfstemtDen <= @afstemtildato)");
                    break;
            }

            return afstemtdatoDatoSogning.ToString();
        }

        /// <summary>
        /// LIKE filter on the posting's AfstemtAf, added only when the text is not blank.
        /// </summary>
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
        /// LIKE filter on the posting's AfstemningsNote, added only when the text is not blank.
        /// </summary>
        private string GetAfstemNoteTextAfg(string afstemtNoteText)
        {
            var sb = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(afstemtNoteText))
            {
                sb.AppendLine("  AND Fp.AfstemningsNote like @AfstemNoteText ");
            }

            return sb.ToString();
        }

        private string ExactSql(FindTransationsArgs args, string tableName, string linkTableName)
        {
            var sb = new StringBuilder();
            sb.AppendLine("SELECT " + args.GetTopString() + " ");
            sb.AppendLine(BtFields.Replace("¤", args.UseValuta ? "Val" : ""));
            sb.AppendLine("     From " + tableName + " FP (NOLOCK)");
            sb.AppendLine(" LEFT JOIN " + linkTableName + " det(NOLOCK) ON (det.finposid = fp.finposid) ");

            sb.AppendLine("WHERE 1=1");

            if (args.AccountSearchType <= 0) sb.AppendLine("AND FP.Art = @konto");
            if (args.AccountSearchType == 1) sb.AppendLine("AND FP.Art between @konto and @tilkonto");

            sb.AppendLine("AND (Belob" + (args.UseValuta ? "Val" : "") + " = @fraAmount");
            sb.AppendLine("or -Belob" + (args.UseValuta ? "Val" : "") + " = @fraAmount)");
            sb.AppendLine(GetFinansEnhedsAfg(args));
            sb.AppendLine(GetDatoAfg(args.DateSearchType));
            sb.AppendLine(GetTextAfg(args.Text));
            sb.AppendLine(GetAfstemtDatoDatoAfg(args.AfstemDateSearchType));
            sb.AppendLine(GetAfstemNoteTextAfg(args.AfstemNoteText));
            sb.AppendLine(GetAfstemtAfTextAfg(args.AfstemtAfText));
            sb.AppendLine(GetPosteringsNoteTextAfg(args.PosteringsNoteText));
            return sb.ToString();
        }

        /// <summary>
        /// Builds the search with no amount condition, keeping only the account, company, date and
        /// text filters.
        /// </summary>
        private string NoBelobSql(FindTransationsArgs args, string tableName, string linkTableName)
        {
            var sb = new StringBuilder();
            sb.AppendLine("SELECT " + args.GetTopString());
            sb.AppendLine(BtFields.Replace("¤", args.UseValuta ? "Val" : ""));
            sb.AppendLine("     From " + tableName + " FP (NOLOCK)");
            sb.AppendLine(" LEFT JOIN " + linkTableName + " det(NOLOCK) ON(det.finposid = fp.finposid) ");
            sb.AppendLine("WHERE 1=1");
            if (args.AccountSearchType <= 0) sb.AppendLine("AND FP.Art = @konto");
            if (args.AccountSearchType == 1) sb.AppendLine("AND FP.Art between @konto and @tilkonto");
            sb.AppendLine(GetFinansEnhedsAfg(args));
            sb.AppendLine(GetDatoAfg(args.DateSearchType));
            sb.AppendLine(GetTextAfg(args.Text));
            sb.AppendLine(GetAfstemtDatoDatoAfg(args.AfstemDateSearchType));
            sb.AppendLine(GetAfstemNoteTextAfg(args.AfstemNoteText));
            sb.AppendLine(GetAfstemtAfTextAfg(args.AfstemtAfText));
            sb.AppendLine(GetPosteringsNoteTextAfg(args.PosteringsNoteText));
            return sb.ToString();
        }

        /// <summary>
        /// Column list for part one of NearBySql, where matchtype and UserMessage are appended;
        /// Placering is a constant label taken from the resources, and ¤ marks where "Val" goes.
        /// </summary>
        private static string BtFieldNear
        {
            get
            {
                return "'" + Resource.ExternalTransactionList_BtFieldNear_Bogholderi + "'" +
                       " as Placering,fp.FinSelskabNr as FinSelskabNr, fp.Art as Art, " +
                       " fp.Finposid as PostId, Bogforingsdato as Date, fp.Tekst as Text, Belob¤ as Amount, " +
                       "IsTilbageFoert, Ignore, IsMapped";
            }
        }

        /// <summary>
        /// Column list for the exact, range and no-amount searches; matchtype is the constant 0,
        /// since these searches do not rank matches.
        /// </summary>
        private static string BtFields
        {
            get
            {
                return "'" + Resource.ExternalTransactionList_BtFieldNear_Bogholderi + "'" +
                       " as Placering, fp.FinSelskabNr as FinSelskabNr, " +
                       " fp.Art as Art, fp.Finposid as PostId, Bogforingsdato as Date, fp.Tekst as Text, Belob¤ as Amount," +
                       " IsTilbageFoert, Ignore, IsMapped, 0 matchtype";
            }
        }
        
        /// <summary>
        /// Column list for the summed groups in NearBySql: PostId and the three flags are null
        /// because a group is not one posting, and matchtype is 4.
        /// </summary>
        private static string BtSumFields
        {
            get
            {
                return "'" + Resource.ExternalTransactionList_BtFieldNear_Bogholderi + "'" + 
                       " as Placering, FinSelskabNr as FinSelskabNr, " + 
                       " Art as Art ,  null  PostId,"+
                       " Bogforingsdato as Date, Tekst as Text, Belob as Amount, null IsTilbageFoert, null Ignore, null IsMapped, 4 matchtype, " +
                       " null UserMessage";
            }
        }

        /// <summary>
        /// Runs one of four searches chosen by AmountSearchType (0 exact, 1 near, 2 range, anything
        /// else no amount) and returns the rows as QuickSearchResult without touching the list. The
        /// switches below add a parameter for each placeholder the chosen SQL can hold, following
        /// the builder methods' cases.
        /// </summary>
        public List<QuickSearchResult> FindTransaction(FindTransationsArgs args, string tableName, string linkTableName)
        {
            var qrTransactions = new List<QuickSearchResult>();
            try
            {
                using (var conn = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    var sql = new StringBuilder();
                    switch (args.AmountSearchType)
                    {
                        case 0:// exact
                            sql.Append(ExactSql(args, tableName, linkTableName));
                            break;
                        case 1:
                            sql.Append(NearBySql(args, tableName, linkTableName));
                            break;
                        case 2:
                            sql.Append(BetweenSql(args, tableName, linkTableName));
                            break;
                        default:
                            sql.Append(NoBelobSql(args, tableName, linkTableName));
                            break;
                    }

                    var cmd = BaSqlCommand.GetSqlCommand(sql.ToString(), conn);
                    cmd.Parameters.Clear();

                    // @konto is added for AccountSearchType 1 or below and @tilkonto only for 1,
                    // matching the inline filters and GetAccountSql for those values.
                    if (args.AccountSearchType <= 1)
                        cmd.Parameters.AddWithValue("@konto", args.Konto);
                    if (args.AccountSearchType == 1)
                        cmd.Parameters.AddWithValue("@tilkonto", args.TilKonto);

                    // Only the exact, near and range searches take amounts, and only the range
                    // search also needs @tilAmount.
                    switch (args.AmountSearchType)
                    {
                        case 0:// exact
                        case 1:
                            cmd.Parameters.Add("@fraAmount", SqlDbType.Decimal).Value = args.FraBelob;
                            break;
                        case 2:
                            cmd.Parameters.Add("@fraAmount", SqlDbType.Decimal).Value = args.FraBelob;
                            cmd.Parameters.Add("@tilAmount", SqlDbType.Decimal).Value = args.TilBelob;
                            break;
                    }
                    // 0 and -1 need only @frafe and 1 needs both bounds, matching
                    // GetFinansEnhedsAfg.
                    switch (args.FinansEnhedsSearchType)
                    {
                        case 0:
                        case -1:
                            cmd.Parameters.Add("@frafe", SqlDbType.Decimal).Value = args.FromFinansEnhed;
                            break;
                        case 1:
                            cmd.Parameters.Add("@frafe", SqlDbType.Decimal).Value = args.FromFinansEnhed;
                            cmd.Parameters.Add("@tilfe", SqlDbType.Decimal).Value = args.ToFinansEnhed;
                            break;
                    }
                    // @tildato is added only in the default case, the one where GetDatoAfg writes
                    // the closed range.
                    switch (args.DateSearchType)
                    {
                        case 0:
                        case 1:
                            cmd.Parameters.AddWithValue("@fradato", args.From);
                            break;
                        default:
                            cmd.Parameters.AddWithValue("@fradato", args.From);
                            cmd.Parameters.AddWithValue("@tildato", args.To);
                            break;
                    }

                    if (!string.IsNullOrWhiteSpace(args.Text))
                    {
                        cmd.Parameters.AddWithValue("@Text", args.Text);
                    }
                    switch (args.AfstemDateSearchType)
                    {
                        case 0:
                            cmd.Parameters.AddWithValue("@afstemfradato", args.AfstemFrom);
                            break;
                        case 1:
                            // For an "up to" reconciliation date, AfstemFrom is moved to one
                            // millisecond before the next midnight so the whole chosen day counts;
                            // a value at midnight becomes 23:59:59.999 of that day. A null
                            // AfstemFrom stays null through the ?. operator.
                            cmd.Parameters.AddWithValue("@afstemfradato", args.AfstemFrom?.AddDays(1).AddMilliseconds(-1));

                            break;
                        case -1:
                            break;
                        default:
                            cmd.Parameters.AddWithValue("@afstemfradato", args.AfstemFrom);
                            // The end of the range gets the same one-day-minus-a-millisecond shift
                            // so the last day counts in full, while the start is used as given.
                            cmd.Parameters.AddWithValue("@afstemtildato", args.AfstemTo?.AddDays(1).AddMilliseconds(-1));
                            break;
                    }

                    if (!string.IsNullOrWhiteSpace(args.AfstemtAfText))
                    {
                        cmd.Parameters.AddWithValue("@AfstemtAfText", args.AfstemtAfText);
                    }
                    if (!string.IsNullOrWhiteSpace(args.AfstemNoteText))
                    {
                        cmd.Parameters.AddWithValue("@AfstemNoteText", args.AfstemNoteText);
                    }
                    if (!string.IsNullOrWhiteSpace(args.PosteringsNoteText))
                    {
                        cmd.Parameters.AddWithValue("@PosteringsNoteText", args.PosteringsNoteText);
                    }
                    conn.Open();
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            qrTransactions.Add(BankTransactionList.ReadQrTransaction(reader, true));
                        }
                        conn.Close();
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
            return qrTransactions;
        }


        /// <summary>
        /// Reads the postings linked through DSTransactionMapping to the single bank id etid. It
        /// uses SELECT *, so ReadTransaction's columns come straight from the posting, link and
        /// check account tables: Amount is always Belob, and the flags are not wrapped in COALESCE.
        /// List handling matches LoadFromBankTransactionId.
        /// </summary>
        public List<ExternalTransaction> LoadFromExternalId(int etid, bool addtoList, string tableName, string linkTableName)
        {
            var transactions = new List<ExternalTransaction>();
            try
            {
                using (var conn = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    var sbSql = new StringBuilder();
                    sbSql.AppendLine("SELECT *, ");
                    // TjekKladdelinId is returned as NULL, and ReadTransaction does not read it.
                    sbSql.AppendLine("       NULL AS TjekKladdelinId,");
                    sbSql.AppendLine("       SUBSTRING(");
                    sbSql.AppendLine("(");
                    sbSql.AppendLine("    SELECT ',' + CAST(DSM.DSBankTransactionId AS VARCHAR(20))");
                    sbSql.AppendLine("    FROM DSTransactionMapping DSM(NOLOCK)");
                    sbSql.AppendLine("    WHERE dsm.DSExternTransactionId = dst.Finposid FOR XML PATH('')");
                    sbSql.AppendLine("), 2, 1000000) AS IdList");
                    sbSql.AppendLine("FROM " + tableName + "  DST (NOLOCK)");
                    sbSql.AppendLine(" LEFT JOIN " + linkTableName + " det (NOLOCK) ON (det.finposid = dst.finposid)");
                    sbSql.AppendLine("   join checkkonto chk (NOLOCK) on (dst.FinSelskabNr = chk.FinSelskabNr and dst.Art = chk.Art)");
                    sbSql.AppendLine("WHERE dst.FinposId IN");
                    sbSql.AppendLine("(");
                    sbSql.AppendLine("    SELECT D1.DSExternTransactionId");
                    sbSql.AppendLine("    FROM DSTransactionMapping D1 (NOLOCK)");
                    sbSql.AppendLine($"    WHERE DSBankTransactionId = {etid}");
                    sbSql.AppendLine(");");
                    var cmd = BaSqlCommand.GetSqlCommand(sbSql.ToString(), conn);

                    conn.Open();
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var itm = ReadTransaction(reader);
                            if (TrueForAll(i => i.TransactionId != itm.TransactionId))
                            {
                                if (addtoList)
                                    Add(itm);
                                transactions.Add(itm);
                            }
                            else
                            {
                                transactions.Add(itm);
                            }
                        }
                        conn.Close();
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }

            return transactions;
        }


        /// <summary>
        /// Reads the postings whose FinposId is in etid, with the same SELECT * column set as
        /// LoadFromExternalId. Every row goes into the returned list and nothing is added to this
        /// list, so no duplicate check is made.
        /// </summary>
        public List<ExternalTransaction> LoadFromExternalIds(List<int> etid, string tableName, string linkTableName)
        {
            var transactions = new List<ExternalTransaction>();
            try
            {
                using (var conn = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    var sbSql = new StringBuilder();
                    sbSql.AppendLine("SELECT *, ");
                    sbSql.AppendLine("       NULL AS TjekKladdelinId,");
                    sbSql.AppendLine("       SUBSTRING(");
                    sbSql.AppendLine("(");
                    sbSql.AppendLine("    SELECT ',' + CAST(DSM.DSBankTransactionId AS VARCHAR(20))");
                    sbSql.AppendLine("    FROM DSTransactionMapping DSM(NOLOCK)");
                    sbSql.AppendLine("    WHERE dsm.DSExternTransactionId = dst.Finposid FOR XML PATH('')");
                    sbSql.AppendLine("), 2, 1000000) AS IdList");
                    sbSql.AppendLine("FROM " + tableName + "  DST (NOLOCK)");
                    sbSql.AppendLine(" LEFT JOIN " + linkTableName + " det (NOLOCK) ON (det.finposid = dst.finposid)");
                    sbSql.AppendLine("   join checkkonto chk (NOLOCK) on (dst.FinSelskabNr = chk.FinSelskabNr and dst.Art = chk.Art)");
                    sbSql.AppendLine("WHERE dst.FinposId IN");
                    sbSql.AppendLine("(");
                    // The ids are joined into the IN list; for example, 7 and 9 give "7,9".
                    sbSql.AppendLine(string.Join(",",etid));
                    sbSql.AppendLine(");");
                    var cmd = BaSqlCommand.GetSqlCommand(sbSql.ToString(), conn);
                    conn.Open();
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var itm = ReadTransaction(reader);
                                transactions.Add(itm);
                        }
                        conn.Close();
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }

            return transactions;
        }

        /// <summary>
        /// Writes the posting's AfstemtJN as "J" or "N" and its note, both through parameters. A
        /// null transaction does nothing. A blank note is stored as NULL; other notes pass through
        /// SafeSubstring with start 0 and length 40.
        /// </summary>
        public void SaveFinposAfstemtInfo(ExternalTransaction externalTransaction, string tableName)
        {
            if (externalTransaction == null)
                return;

            var sb = new StringBuilder();
            sb.AppendLine("update " + tableName);
            sb.AppendLine("Set AfstemtJN = @afstemtJN ");
            sb.AppendLine(", AfstemningsNote = @AfstemningsNote ");
            sb.AppendLine(" where finposid = @finposid");

            using (var conn = new SqlConnection(_valdafenDb.Connectionstring))
            {
                conn.Open();
                try
                {
                    using (var cmd = BaSqlCommand.GetSqlCommand(sb.ToString(), conn))
                    {
                        cmd.Parameters.AddWithValue("@finposid", externalTransaction.TransactionId);
                        cmd.Parameters.AddWithValue("@afstemtJN", externalTransaction.Afstemt ? "J" : "N");
                        cmd.Parameters.AddWithValue("@AfstemningsNote", string.IsNullOrWhiteSpace(externalTransaction.AfstemtNote) ? (object)DBNull.Value : FileStringHelper.SafeSubstring(externalTransaction.AfstemtNote, 0, 40));
                        cmd.ExecuteNonQuery();
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Resets reconciliation fields for all listed postings in one UPDATE. Null or empty input,
        /// or both flags false, does nothing. resetflag sets AfstemtJN to 'N' and resetnote clears
        /// the note; with both, the SET clause becomes "Set AfstemtJN = 'N', AfstemningsNote =
        /// null".
        /// </summary>
        public void ResetFinposAfstemtInfo(List<ExternalTransaction> externalTransaction, bool resetnote, bool resetflag, string tableName)
        {
            if (externalTransaction == null)
                return;

            if (!externalTransaction.Any())
                return;

            if(!resetflag && !resetnote)
                return;

            var sb = new StringBuilder();
            sb.AppendLine("update " + tableName);
            if (resetflag)
                sb.AppendLine("Set AfstemtJN = 'N'  ");
            if (resetnote)
                sb.AppendLine(resetflag ? ", AfstemningsNote = null " : "Set AfstemningsNote = null " );

            sb.AppendLine(" where finposid in (");
            sb.AppendLine(string.Join(",", externalTransaction.Select(c => c.TransactionId.ToString())));
            sb.AppendLine(" )");
            using (var conn = new SqlConnection(_valdafenDb.Connectionstring))
            {
                conn.Open();
                try
                {
                    using (var cmd = BaSqlCommand.GetSqlCommand(sb.ToString(), conn))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Stores one UserMessage for all given postings. The insert adds a link row with all flags
        /// 0 for each posting that has none yet, and the update then sets the message on every
        /// listed posting's link row. The message is taken from the first row only, and a blank
        /// message is stored as NULL. An empty list does nothing.
        /// </summary>
        public void SaveTransactionsInfo(List<ExternalTransaction> rows, string tableName, string linkTableName)
        {
            if (!rows.Any())
                return;
            var sb = new StringBuilder();

            var tranlist = string.Join(",", rows.Select(b => b.TransactionId));
            
            sb.AppendLine("insert into " + linkTableName);
            sb.AppendLine("([FinPosId], [Ignore], [IsMapped], [IsTilbageFoert], [UserMessage])");
            sb.AppendLine("select fp.finposId, 0,0,0,@userMessage from " + tableName + " fp (NOLOCK)");
            sb.AppendLine("  left join "+ linkTableName + " d on (d.FinPosId = fp.Finposid) ");
            sb.AppendLine("where fp.finposid in ("+tranlist+")");
            // NOT EXISTS limits the insert to postings without a link row, so existing flags are
            // neither duplicated nor reset; the following UPDATE covers both new and old rows.
            sb.AppendLine("and not exists (select * from " + linkTableName + " d (NOLOCK) where d.FinPosId = fp.Finposid)");

            sb.AppendLine("Update " + linkTableName);
            sb.AppendLine("set UserMessage = @userMessage");
            sb.AppendLine("where finposid in (" + tranlist + ")");

            using (var conn = new SqlConnection(_valdafenDb.Connectionstring))
            {
                var cmd = BaSqlCommand.GetSqlCommand(sb.ToString(), conn);
                cmd.Parameters.AddWithValue("@userMessage", string.IsNullOrWhiteSpace(rows[0].UserMessage) ? (object)DBNull.Value : rows[0].UserMessage);
                conn.Open();
                try
                {
                    cmd.ExecuteNonQuery();
                    
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Marks each posting as reversed in the link table: a posting without a link row gets one
        /// with IsTilbageFoert 1 and the other flags 0, and otherwise only IsTilbageFoert is set.
        /// An empty list does nothing.
        /// </summary>
        public void UpdateTilbageforsel(List<ExternalTransaction> rows, string linkTableName)
        {
            if (!rows.Any())
                return;
            var sb = new StringBuilder();
            sb.AppendLine("IF NOT EXISTS");
            sb.AppendLine("(");
            sb.AppendLine("    select 1 where exists (SELECT *");
            sb.AppendLine("    FROM " + linkTableName + " (NOLOCK)");
            sb.AppendLine("    WHERE FinPosId = @FinPosId ) ");
            sb.AppendLine(")");
            sb.AppendLine("BEGIN");
            sb.AppendLine("        INSERT INTO " + linkTableName);
            sb.AppendLine("        ([FinPosId], [Ignore], [IsMapped], [IsTilbageFoert])");
            sb.AppendLine("        VALUES");
            sb.AppendLine("        (@FinPosId,0,0,1) ");
            sb.AppendLine("END");
            sb.AppendLine("ELSE");
            sb.AppendLine("BEGIN");
            sb.AppendLine(" Update " + linkTableName);
            sb.AppendLine(" set IsTilbageFoert = 1");
            sb.AppendLine(" where FinPosId = @FinPosId");
            sb.AppendLine("END");
            using (var conn = new SqlConnection(_valdafenDb.Connectionstring))
            {
                var cmd = BaSqlCommand.GetSqlCommand(sb.ToString(), conn);
                conn.Open();

                try
                {
                    cmd.Parameters.Clear();
                    // One command and one parameter are reused: the value is replaced and the
                    // statement executed once per row, on the same open connection.
                    var idParam = cmd.Parameters.Add("@FinPosId", SqlDbType.Int);
                foreach (var row in rows)
                {
                        idParam.Value = row.TransactionId;
                        cmd.ExecuteNonQuery();
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
        }
        /// <summary>
        /// Column map for inserting FinancialTransaction objects into DSFinancialTransaction; no
        /// column is marked as key.
        /// </summary>
        private FieldMappings GetMappings()
        {
            var mappings = new FieldMappings();

            mappings.Add(new FieldMap { ClassFieldname = "BilagsNr", DbFieldName = "BilagsNr" });
            mappings.Add(new FieldMap { ClassFieldname = "FinSelskabNr", DbFieldName = "FinSelskabNr" });
            mappings.Add(new FieldMap { ClassFieldname = "Art", DbFieldName = "Art" });
            mappings.Add(new FieldMap { ClassFieldname = "BogforingsDato", DbFieldName = "BogforingsDato" });
            mappings.Add(new FieldMap { ClassFieldname = "Tekst", DbFieldName = "Tekst" });
            mappings.Add(new FieldMap { ClassFieldname = "Belob", DbFieldName = "Belob" });
            mappings.Add(new FieldMap { ClassFieldname = "BelobVal", DbFieldName = "BelobVal" });
            mappings.Add(new FieldMap { ClassFieldname = "ExternId", DbFieldName = "ExternId" });
            mappings.Add(new FieldMap { ClassFieldname = "Dimension1", DbFieldName = "Dimension1" });
            mappings.Add(new FieldMap { ClassFieldname = "ValutaEnhed", DbFieldName = "ValutaEnhed" });
            mappings.Add(new FieldMap { ClassFieldname = "AfstemtAf", DbFieldName = "AfstemtAf" });
            mappings.Add(new FieldMap { ClassFieldname = "AfstemtDen", DbFieldName = "AfstemtDen" });
            mappings.Add(new FieldMap { ClassFieldname = "AfstemId", DbFieldName = "AfstemId" });
            mappings.Add(new FieldMap { ClassFieldname = "OprettetDato", DbFieldName = "OprettetDato" });
            mappings.Add(new FieldMap { ClassFieldname = "AfstemtJN", DbFieldName = "AfstemtJN" });
            mappings.Add(new FieldMap { ClassFieldname = "AfstemningsNote", DbFieldName = "AfstemningsNote" });

            return mappings;

        }
        /// <summary>
        /// Bulk-inserts the given FinancialTransaction objects into DSFinancialTransaction, with
        /// UseExists and InsertKeyfield both off. An empty list does nothing.
        /// </summary>
        public void SaveTransactions(List<FinancialTransaction> saveTransactions, bool doUpdate)
        {
            if (!saveTransactions.Any())
                return;

            var bi = new BulkInsertToSql<FinancialTransaction>
            {
                TableName = "DSFinancialTransaction",
                UseExists = false,
                InsertKeyfield = false,
                Mappings = GetMappings(),
                ConnectionString = _valdafenDb.Connectionstring
            };

            var bt = saveTransactions.ToDataTable(bi.Mappings);

            bi.BulkInsert(bt);
        }
    }
}
