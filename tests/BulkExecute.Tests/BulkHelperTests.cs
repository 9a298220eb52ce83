using System.Collections.Generic;
using BulkExecute;
using Xunit;

namespace BulkExecute.Tests {
    public class BulkHelperTests {
        private class Row {
            public int Id { get; set; }
            public string Navn { get; set; }
            public bool Aktiv { get; set; }
        }

        [Fact]
        public void ToDataTableWithoutMappings() {
            var table = new List<Row> { new Row { Id = 1, Navn = "a", Aktiv = true } }.ToDataTable(boolToJnfields: new List<string> { "aktiv" });
            Assert.Equal("J", table.Rows[0]["Aktiv"]);
        }
    }
}
