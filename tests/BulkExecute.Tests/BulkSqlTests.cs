/*
 * Runs the bulk insert, update and delete helpers against an SQL server started in-process, then
 * checks the stored rows with plain ADO.NET. The constructor creates table Post, keyed on PostId,
 * and Dispose stops the server. Every helper gets the same mappings, with Id mapped to PostId as
 * the key. ReadPosts renders each stored row as one text line ordered by PostId, so whole table
 * contents can be compared in one assertion.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using BulkExecute;
using SqlServer;
using Xunit;

namespace BulkExecute.Tests {
    /// <summary>
    /// The bulk helpers against the SQL Server stand-in (stubs/SqlServer), started in-process.
    /// </summary>
    public class BulkSqlTests : IDisposable {
        public class Post {
            public int Id { get; set; }
            public string Tekst { get; set; }
            public decimal Beloeb { get; set; }
            public DateTime Dato { get; set; }
            public bool Afstemt { get; set; }
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own server and an
        /// empty Post table.
        /// </summary>
        private readonly SqlServerStandIn _server = SqlServerStandIn.Start();

        /// <summary>
        /// Id is the only KeyField; the other properties map to columns of the same name.
        /// </summary>
        private static readonly FieldMappings Mappings = new FieldMappings {
            new FieldMap { ClassFieldname = "Id", DbFieldName = "PostId", KeyField = true },
            new FieldMap { ClassFieldname = "Tekst", DbFieldName = "Tekst" },
            new FieldMap { ClassFieldname = "Beloeb", DbFieldName = "Beloeb" },
            new FieldMap { ClassFieldname = "Dato", DbFieldName = "Dato" },
            new FieldMap { ClassFieldname = "Afstemt", DbFieldName = "Afstemt" }
        };

        public BulkSqlTests() {
            // Afstemt is bit and Beloeb is decimal(15,2), so the values the helpers write read
            // back as booleans and two-decimal amounts.
            Execute("create table Post (PostId int not null primary key, Tekst nvarchar(40) null, Beloeb decimal(15,2) not null, Dato datetime not null, Afstemt bit not null)");
        }

        public void Dispose() => _server.Dispose();

        /// <summary>
        /// Opens a fresh connection for each statement; it is used for the table DDL and for
        /// seeding rows.
        /// </summary>
        private void Execute(string sql) {
            using (var conn = new SqlConnection(_server.ConnectionString)) {
                conn.Open();
                new SqlCommand(sql, conn).ExecuteNonQuery();
            }
        }

        private List<string> ReadPosts() {
            var rows = new List<string>();
            using (var conn = new SqlConnection(_server.ConnectionString)) {
                conn.Open();
                using (var reader = new SqlCommand("select PostId, Tekst, Beloeb, Dato, Afstemt from Post order by PostId", conn).ExecuteReader()) {
                    while (reader.Read()) {
                        // Each row becomes "id text amount date bool", with the amount formatted
                        // to two decimals and the date as yyyy-MM-dd, matching the expected
                        // strings.
                        rows.Add($"{reader.GetInt32(0)} {reader.GetString(1)} {reader.GetDecimal(2):0.00} {reader.GetDateTime(3):yyyy-MM-dd} {reader.GetBoolean(4)}");
                    }
                }
            }
            return rows;
        }

        /// <summary>
        /// With InsertKeyfield set, the tests expect the Id values given, or those from the
        /// numerator, to be written into PostId.
        /// </summary>
        private BulkInsertToSql<Post> Inserter() => new BulkInsertToSql<Post> {
            TableName = "Post", ConnectionString = _server.ConnectionString, Mappings = Mappings,
            KeyFields = new List<string> { "PostId" }, InsertKeyfield = true
        };

        /// <summary>
        /// Builds posts with a fixed date and Afstemt true, so the expected lines differ only in
        /// id, text and amount.
        /// </summary>
        private static List<Post> Posts(params (int id, string tekst, decimal beloeb)[] posts) =>
            posts.Select(p => new Post { Id = p.id, Tekst = p.tekst, Beloeb = p.beloeb, Dato = new DateTime(2024, 3, 5), Afstemt = true }).ToList();

        [Fact]
        public void BulkInsert_NumbersTheRowsFromSpGetNextIdAndStoresThem() {
            var insert = Inserter();
            // The numerator named Post fills Id, so the zeros given to Posts are replaced by 1 and
            // 2.
            insert.NumratorFields.Add(new Numratorfield { FieldName = "Id", NumratorName = "Post" });
            insert.InternalStore = Posts((0, "Husleje", 1250.50m), (0, "El", -310.75m));

            insert.Commit();

            Assert.Equal(new[] { "1 Husleje 1250.50 2024-03-05 True", "2 El -310.75 2024-03-05 True" }, ReadPosts());
            // After two ids have been taken, the next single id the numerator hands out is 3, so
            // it moved on by exactly the rows inserted.
            Assert.Equal(3, insert.GetNextId("Post", 1));
        }

        [Fact]
        public void BulkInsert_NumbersEachBatchFromItsOwnReservedIds() {
            var insert = Inserter();
            // A batch size of 1 commits each row on its own, yet the ids still come out as 1 and 2
            // with no gap.
            insert.CommitBatchSize = 1;
            insert.NumratorFields.Add(new Numratorfield { FieldName = "Id", NumratorName = "Post" });
            insert.InternalStore = Posts((0, "Husleje", 1250.50m), (0, "El", -310.75m));

            insert.Commit();

            Assert.Equal(new[] { "1 Husleje 1250.50 2024-03-05 True", "2 El -310.75 2024-03-05 True" }, ReadPosts());
        }

        [Fact]
        public void BulkInsert_WithUseExistsSkipsRowsWhoseKeyIsStored() {
            // Row 1 is stored beforehand with different values, so a skipped post stays visible.
            Execute("insert into Post values (1, 'Gammel', 5, '2024-01-01', 0)");
            var insert = Inserter();
            // UseExists makes the insert pass over post 1, whose key is already stored: row 1
            // keeps its old text, date and false, and only post 2 is added.
            insert.UseExists = true;
            insert.InternalStore = Posts((1, "Ny", 7m), (2, "Anden", 8m));

            insert.Commit();

            Assert.Equal(new[] { "1 Gammel 5.00 2024-01-01 False", "2 Anden 8.00 2024-03-05 True" }, ReadPosts());
        }

        [Fact]
        public void BulkUpdate_ChangesOnlyTheRowsWithMatchingKeys() {
            Execute("insert into Post values (1, 'a', 1, '2024-01-01', 0), (2, 'b', 2, '2024-01-02', 0)");
            var update = new BulkUpdateToSql<Post> {
                TableName = "Post", ConnectionString = _server.ConnectionString, Mappings = Mappings, KeyFields = new List<string> { "PostId" }
            };

            // Only the post with key 2 is passed. Row 1 must stay unchanged, while every mapped
            // column of row 2 is overwritten, date and Afstemt included.
            update.BulkUpdate(Posts((2, "B2", 22.22m)));

            Assert.Equal(new[] { "1 a 1.00 2024-01-01 False", "2 B2 22.22 2024-03-05 True" }, ReadPosts());
        }

        [Fact]
        public void BulkDelete_RemovesOnlyTheRowsWithMatchingKeys() {
            Execute("insert into Post values (1, 'a', 1, '2024-01-01', 0), (2, 'b', 2, '2024-01-02', 0), (3, 'c', 3, '2024-01-03', 0)");
            var delete = new BulkDeleteToSql<Post> {
                TableName = "Post", ConnectionString = _server.ConnectionString, Mappings = Mappings, KeyFields = new List<string> { "PostId" }
            };

            // Only the key values decide what is deleted; the text and amount of the passed posts
            // differ from the stored ones.
            delete.BulkDelete(Posts((1, "x", 0m), (3, "y", 0m)));

            Assert.Equal(new[] { "2 b 2.00 2024-01-02 False" }, ReadPosts());
        }
    }
}
