/*
 * Keeps one shared in-memory list of DsRecordTag rows and syncs it with the DsRecordTag table.
 * Load fills the list from the table. Save treats the sign of each DsRecordTagId as an edit
 * marker: negative means delete, zero means insert and positive means update. It then clears the
 * list and reloads it. The bulk insert and update helpers are built on first use from the database
 * that Save stores, so they are only read inside Save.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using BulkExecute;
using KonvBririZaToolbox.Db;

namespace BankAfstemning.Models
{
    public class DsRecordTags : List<DsRecordTag>
    {
        /// <summary>
        /// Created on first read of Instance; the private constructor makes this the only way to
        /// get a DsRecordTags.
        /// </summary>
        private static DsRecordTags _instance;
        private BulkInsertToSql<DsRecordTag> _dsRecordTagBulkInsert;
        private BulkUpdateToSql<DsRecordTag> _dsRecordTagBulkUpdate;
        /// <summary>
        /// Set by Save and read when the bulk helpers are first built, which gives them their
        /// connection string.
        /// </summary>
        private BririZaDatabase _valdafenDb;

        public static DsRecordTags Instance => _instance ?? (_instance = new DsRecordTags());

        private DsRecordTags()
        {
        }

        public new void Clear()
        {
            base.Clear();
        }


        /// <summary>
        /// Returns at once, with no query, when the list already holds any tag, so a re-read from
        /// the database needs Clear first, as Save does. Each row becomes one DsRecordTag, with the
        /// stored TagType integer cast to the enum.
        /// </summary>
        public DsRecordTags Load(BririZaDatabase valdafenDb)
        {
            if (this.Any())
            {
                return _instance;
            }

            this.Clear();
            try
            {
                using (var conn = new SqlConnection(valdafenDb.Connectionstring))
                {
                    var sql = new StringBuilder();
                    sql.AppendLine("select * from DsRecordTag (NOLOCK) ");
                    conn.Open();
                    using (var command = BaSqlCommand.GetSqlCommand(sql.ToString(), conn))
                    {

                        var reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            var p = new DsRecordTag
                            {
                                DsRecordTagId = reader.SafeGet<int>("DsRecordTagID"),
                                Title = reader.SafeGet<string>("Title"),
                                TagType = (TagType)reader.SafeGet<int>("TagType"),
                                Formula = reader.SafeGet<string>("Formula")
                            };
                            this.Add(p);
                        }

                        conn.Close();
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is written to the console and rethrown with its original stack, so
                // the caller still sees the failure.
                Console.WriteLine(e);
                throw;
            }

            return this;
        }


        /// <summary>
        /// Built once and cached. DsRecordTagID is left out of the mappings and InsertKeyfield is
        /// false, so new rows get their key from the database. The connection string is captured at
        /// first build, so a later Save with another database still uses the first one here.
        /// </summary>
        BulkInsertToSql<DsRecordTag> DsRecordTagBulkInsert
        {
            get
            {
                if (_dsRecordTagBulkInsert != null)
                {
                    return _dsRecordTagBulkInsert;
                }

                var mappings = new FieldMappings
                 { new FieldMap { ClassFieldname = "Title", DbFieldName = "Title" },
                     new FieldMap { ClassFieldname = "TagType", DbFieldName = "TagType" },
                     new FieldMap { ClassFieldname = "Formula", DbFieldName = "Formula" },
                 };
                _dsRecordTagBulkInsert = new BulkInsertToSql<DsRecordTag>
                {
                    TableName = "DsRecordTag",
                    InsertKeyfield = false,
                    Mappings = mappings,
                    ConnectionString = _valdafenDb.Connectionstring
                };
                return _dsRecordTagBulkInsert;
            }
        }
        /// <summary>
        /// Built once and cached. DsRecordTagID is both the key field and a mapped column, and
        /// UpdateKeyfield is false, so the key finds each row without being written back.
        /// </summary>
        BulkUpdateToSql<DsRecordTag> DsRecordTagBulkUpdate
        {
            get
            {
                if (_dsRecordTagBulkUpdate != null)
                {
                    return _dsRecordTagBulkUpdate;
                }

                var mappings = new FieldMappings
                 { new FieldMap { ClassFieldname = "DsRecordTagID", DbFieldName = "DsRecordTagID", KeyField = true },
                     new FieldMap { ClassFieldname = "Title", DbFieldName = "Title" },
                     new FieldMap { ClassFieldname = "TagType", DbFieldName = "TagType" },
                     new FieldMap { ClassFieldname = "Formula", DbFieldName = "Formula" },
                 };

                _dsRecordTagBulkUpdate = new BulkUpdateToSql<DsRecordTag>();
                _dsRecordTagBulkUpdate.KeyFields.Add("DsRecordTagID");
                _dsRecordTagBulkUpdate.TableName = "DsRecordTag";
                _dsRecordTagBulkUpdate.UpdateKeyfield = false;
                _dsRecordTagBulkUpdate.Mappings = mappings;
                _dsRecordTagBulkUpdate.ConnectionString = _valdafenDb.Connectionstring;

                return _dsRecordTagBulkUpdate;
            }
        }

        /// <summary>
        /// Given ids -7, 0 and 12, Save deletes row 7, inserts the id-0 tag and updates row 12. It
        /// then reloads the list, so the inserted tag comes back with its database-assigned id.
        /// </summary>
        public void Save(BririZaDatabase valdafenDb)
        {
            try
            {
                // This has to be set before the bulk helper properties are first read, because
                // they take the connection string from it.
                _valdafenDb = valdafenDb;
                // Math.Abs turns the delete marker back into the real key, for example -7 into 7.
                var deleteIdList = this.Where(t => t.DsRecordTagId < 0).ToList().Where(c => c.DsRecordTagId < 0).Select(n => Math.Abs(n.DsRecordTagId)).ToList();
                Delete(valdafenDb, deleteIdList);
                // Negative ids match neither the insert filter (== 0) nor the update filter (> 0),
                // so this only drops the deleted tags from memory.
                RemoveAll(t => t.DsRecordTagId < 0);
                // The data table is built from the helper's own mappings, so its columns line up
                // with the bulk insert.
                var dt = BulklHelper.ToDataTable(this.Where(t => t.DsRecordTagId == 0).ToList(), DsRecordTagBulkInsert.Mappings);
                DsRecordTagBulkInsert.BulkInsert(dt);
                dt = BulklHelper.ToDataTable(this.Where(t => t.DsRecordTagId > 0).ToList(), DsRecordTagBulkUpdate.Mappings);
                DsRecordTagBulkUpdate.BulkUpdate(dt);
                // Clearing first is required, because Load returns without querying while the list
                // holds any tag.
                this.Clear();
                this.Load(valdafenDb);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns when the list is empty, so no "in ()" clause is ever sent. Both deletes run as
        /// one batch on one connection, with the reference rows removed before the tags. The ids
        /// are integers joined with commas, for example "3,9".
        /// </summary>
        public void Delete(BririZaDatabase bririZaDatabase, List<int> idList)
        {
            if (!idList.Any())
            {
                return;
            }

            try
            {
                using (var conn = new SqlConnection(bririZaDatabase.Connectionstring))
                {
                    var sql = new StringBuilder();
                    sql.AppendLine("delete from DsRecordTagReference where DsRecordTagId in (" + string.Join(",", idList) + ")");
                    sql.AppendLine("delete from DsRecordTag where DsRecordTagId in (" + string.Join(",", idList) + ")");
                    conn.Open();
                    try
                    {
                        using (var command = BaSqlCommand.GetSqlCommand(sql.ToString(), conn))
                        {
                            command.ExecuteNonQuery();
                        }
                    }
                    finally
                    {
                        // The finally block closes the connection even when the command fails; the
                        // exception still reaches the caller.
                        conn.Close();
                    }
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
