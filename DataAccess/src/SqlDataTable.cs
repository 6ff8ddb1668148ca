using System.Collections.Generic;

namespace DataAccess
{
    /// <summary>
    /// The rows that DataAccessUtility's SqlClient readers return: each row holds its cells in
    /// column order, and each cell its column name, the provider's type name and its value as text.
    /// </summary>
    public class SqlDataTable
    {
        public List<SqlDataRow> DataRows { get; set; }
    }

    public class SqlDataRow
    {
        public List<SqlDataCell> DataCells { get; set; }
    }

    public class SqlDataCell
    {
        public string ColumnName { get; set; }
        public string DataType { get; set; }
        public string Value { get; set; }
    }
}
