/*
 * Checks how ToDataTable turns a list of objects into a DataTable. With FieldMappings, only mapped
 * properties that exist become columns: they come in mapping order, are named as written in
 * ClassFieldname, and are matched to properties regardless of case. Without mappings, every
 * property becomes a column in declaration order. Properties listed in boolToJnfields become
 * string columns, and nulls are stored as DBNull.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BulkExecute;
using Xunit;

namespace BulkExecute.Tests {
    public class BulkHelperTests {
        /// <summary>
        /// Has one property of each kind the conversion treats differently: int, nullable string,
        /// bool, nullable bool and nullable decimal.
        /// </summary>
        private class Row {
            public int Id { get; set; }
            public string Navn { get; set; }
            public bool Aktiv { get; set; }
            public bool? Afstemt { get; set; }
            public decimal? Beloeb { get; set; }
        }

        /// <summary>
        /// The second row holds null in every nullable property, so it shows how each kind of null
        /// is stored.
        /// </summary>
        private static readonly List<Row> Rows = new List<Row> {
            new Row { Id = 1, Navn = "a", Aktiv = true, Afstemt = true, Beloeb = 1.5m },
            new Row { Id = 2, Navn = null, Aktiv = false, Afstemt = null, Beloeb = null }
        };

        [Fact]
        public void MappedFieldsBecomeColumnsInMappingOrder() {
            // Beloeb comes first to show that column order follows the mappings, not the property
            // order. The mapping "aktiv" differs in case from the property, and "Mangler" matches
            // no property, so the expected column list drops it.
            var mappings = new FieldMappings {
                new FieldMap { ClassFieldname = "Beloeb", DbFieldName = "Amount" },
                new FieldMap { ClassFieldname = "Id", DbFieldName = "RecId", KeyField = true },
                new FieldMap { ClassFieldname = "aktiv", DbFieldName = "Active" },
                new FieldMap { ClassFieldname = "Afstemt", DbFieldName = "Done" },
                new FieldMap { ClassFieldname = "Mangler", DbFieldName = "Missing" }
            };

            // The J/N list is also matched regardless of case: "afstemt" still converts Afstemt.
            var table = Rows.ToDataTable(mappings, boolToJnfields: new List<string> { "Aktiv", "afstemt" });

            Assert.Equal(new[] { "Beloeb", "Id", "aktiv", "Afstemt" }, table.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
            // A decimal? property gives a plain decimal column, since DataColumn does not accept
            // Nullable types.
            Assert.Equal(typeof(decimal), table.Columns["Beloeb"].DataType);
            Assert.Equal(typeof(string), table.Columns["aktiv"].DataType);
            Assert.Equal(new object[] { 1.5m, 1, "J", "J" }, table.Rows[0].ItemArray);
            // A null Afstemt in the J/N list becomes "N" just like false, while a null Beloeb
            // becomes DBNull.Value.
            Assert.Equal(new object[] { DBNull.Value, 2, "N", "N" }, table.Rows[1].ItemArray);
        }

        [Fact]
        public void KeyFieldsAreLeftOutWhenAsked() {
            var mappings = new FieldMappings {
                new FieldMap { ClassFieldname = "Id", DbFieldName = "RecId", KeyField = true },
                new FieldMap { ClassFieldname = "Navn", DbFieldName = "Name" }
            };

            // The false passed after the mappings leaves out the KeyField mapping, so only Navn
            // remains.
            var table = Rows.ToDataTable(mappings, false);

            Assert.Equal("Navn", Assert.Single(table.Columns.Cast<System.Data.DataColumn>()).ColumnName);
            Assert.Equal(DBNull.Value, table.Rows[1]["Navn"]);
        }

        [Fact]
        public void WithoutMappingsEveryPropertyIsAColumn() {
            // The J/N list still applies without mappings, here given as lowercase "aktiv".
            var table = Rows.ToDataTable(boolToJnfields: new List<string> { "aktiv" });

            Assert.Equal(5, table.Columns.Count);
            Assert.Equal(new object[] { 2, DBNull.Value, "N", DBNull.Value, DBNull.Value }, table.Rows[1].ItemArray);
            // Afstemt is not in the J/N list here, so its bool? stays a bool column.
            Assert.Equal(typeof(bool), table.Columns["Afstemt"].DataType);
        }
    }
}
