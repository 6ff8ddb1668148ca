/*
 * Checks DataAccessUtility through its public calls: reading a CSV file into a DataTable, the
 * contact statement built from appSettings, the int, float and decimal cell parsers, and turning a
 * SqlDataTable into table rows. The CSV test writes its own temporary file and deletes it in a
 * finally block, so the file is gone even when an assertion fails. The encoding test sits in the
 * System.Web collection, which is declared with parallelization disabled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using DataAccess;
using Xunit;

namespace VMT.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void ReadsACsvFileWithItsFirstLineAsData()
        {
            // A new GUID in the name gives every run its own file. The second line quotes a field
            // that holds a comma, so it only stays one cell if quotes are honoured.
            string file = Path.Combine(Path.GetTempPath(), "LibraryTests " + Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllText(file, "Name,Miles\n\"Smith, J\",\"3.5\"\n");
            try
            {
                DataTable table = DataAccessUtility.parseCsvFileToDataTableObject(file);
                // Columns are named F1, F2 and so on instead of taking names from the header, so
                // the header line comes back as row 0.
                Assert.Equal(new[] { "F1", "F2" }, new[] { table.Columns[0].ColumnName, table.Columns[1].ColumnName });
                Assert.Equal("Name", table.Rows[0]["F1"]);
                Assert.Equal("Smith, J", table.Rows[1]["F1"]);
                Assert.Equal("3.5", table.Rows[1]["F2"]);
            }
            finally
            {
                File.Delete(file);
            }
            // This runs after the finally block has deleted the file, so it pins that a missing
            // file gives null and does not throw.
            Assert.Null(DataAccessUtility.parseCsvFileToDataTableObject(file));
        }

        [Fact]
        public void ContactStatementLeavesAMissingSettingEmpty()
        {
            // App.config sets the name and e-mail but not the phone.
            Assert.Equal("For assistance: Please contact this application's technical expert, Pat Expert either via email at pat@example.com or via phone at .",
                DataAccessUtility.TechExpertContactStatement());
        }

        [Fact]
        public void IntParsingTruncatesDecimalsAndGivesZeroForBlankOrText()
        {
            // Worked values: "12.7" gives 12 and "-3.9" gives -3, so decimals are cut toward zero.
            // A blank and a non-numeric string both give 0, while null throws.
            Assert.Equal(new[] { 0, 12, 12, -3, 0 }, new[] { " ", "12", "12.7", "-3.9", "abc" }.Select(DataAccessUtility.parseDataCellValueToInt));
            Assert.Throws<NullReferenceException>(() => DataAccessUtility.parseDataCellValueToInt(null));
        }

        [Fact]
        public void FloatParsingGivesZeroForBlankOrText()
        {
            Assert.Equal(new[] { 0f, 1.5f, 0f }, new[] { "", "1.5", "x" }.Select(DataAccessUtility.parseDataCellValueToFloat));
        }

        [Fact]
        public void DecimalParsingRoundsToEvenCentsAndGivesZeroForBlankOrText()
        {
            // Ties round to the even cent: 2.345 lies halfway between 2.34 and 2.35 and goes to
            // the even 2.34, and 2.355 goes to the even 2.36. Blank or non-numeric text gives 0.
            Assert.Equal(new[] { 2.34m, 2.36m, 0m, 0m }, new[] { "2.345", "2.355", "", "x" }.Select(DataAccessUtility.parseDataCellValueDecimal));
        }
    }

    /// <summary>
    /// Under Mono, System.Web's encoder, once used, puts the web configuration in place of this
    /// assembly's App.config, so the tests that read appSettings would find none: these tests run
    /// after all others.
    /// </summary>
    [CollectionDefinition("System.Web", DisableParallelization = true)]
    public class SystemWebCollection
    {
    }

    [Collection("System.Web")]
    public class HtmlEncodingTests
    {
        [Fact]
        public void TableRowsShowStoredTextAsText()
        {
            SqlDataCell cell = new SqlDataCell { Value = "Span < 10 ft & brush" };
            SqlDataTable table = new SqlDataTable { DataRows = new List<SqlDataRow> { new SqlDataRow { DataCells = new List<SqlDataCell> { cell } } } };

            // Both < and & come back as entities, so stored text is shown as text in the grid and
            // never read as markup.
            Assert.Equal("Span &lt; 10 ft &amp; brush", DataAccessUtility.convertSqlDataTableToListOfTableRows(table)[0].Cells[0].Text);
        }
    }
}
