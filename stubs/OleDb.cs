// Stand-in for System.Data.OleDb, whose constructors all throw under Mono. It holds only the
// members that DataAccessUtility and the pages call and hands the work on to MySqlConnector:
// stored procedures run against the MariaDB database that stands in for the Oracle schema.
// As OLE DB does, parameters bind by position: each takes the name of the procedure's
// parameter in its place, and an empty string arrives as NULL, as Oracle reads it.
// An adapter made from a query and a Jet text connection string, as parseCsvFileToDataTableObject
// makes it, reads the delimited file itself: "SELECT * FROM [file]" in the folder that Data
// Source names gives the file's lines as rows with columns F1, F2, ...
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace System.Data.OleDb
{
    public enum OleDbType
    {
        VarChar
    }

    public sealed class OleDbConnection : IDisposable
    {
        internal readonly MySqlConnection Inner;

        public OleDbConnection(string connectionString)
        {
            Inner = new MySqlConnection(connectionString);
        }

        public void Open()
        {
            Inner.Open();
        }

        public void Close()
        {
            Inner.Close();
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }

    public sealed class OleDbParameter
    {
        public OleDbParameter(string name, object value)
        {
            ParameterName = name;
            Value = value;
            Direction = ParameterDirection.Input;
        }

        public string ParameterName { get; set; }
        public object Value { get; set; }
        public ParameterDirection Direction { get; set; }
    }

    public sealed class OleDbParameterCollection : List<OleDbParameter>
    {
        public new OleDbParameter Add(OleDbParameter parameter)
        {
            base.Add(parameter);
            return parameter;
        }

        // The procedure's declaration gives the parameter its type and size.
        public OleDbParameter Add(string name, OleDbType type, int size)
        {
            // The type and size go unused in this stub, unlike System.Data.OleDb, which sets them
            // as the parameter's OleDbType and Size.
            return Add(new OleDbParameter(name, null));
        }

        public OleDbParameter AddWithValue(string name, object value)
        {
            return Add(new OleDbParameter(name, value));
        }

        public OleDbParameter this[string name]
        {
            // A name that is not in the collection gives null in this stub, unlike
            // System.Data.OleDb, which throws IndexOutOfRangeException.
            get { return Find(p => string.Equals(p.ParameterName, name, StringComparison.OrdinalIgnoreCase)); }
        }
    }

    public sealed class OleDbCommand : IDisposable
    {
        private static readonly ConcurrentDictionary<string, List<string>> ProcedureParameters = new ConcurrentDictionary<string, List<string>>();

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
            CommandType = CommandType.Text;
            Parameters = new OleDbParameterCollection();
        }

        public string CommandText { get; set; }
        public CommandType CommandType { get; set; }
        public OleDbConnection Connection { get; set; }
        public OleDbParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            MySqlCommand command = Build();
            int count = command.ExecuteNonQuery();
            ReturnOutputs(command);
            return count;
        }

        public object ExecuteScalar()
        {
            MySqlCommand command = Build();
            object value = command.ExecuteScalar();
            ReturnOutputs(command);
            return value;
        }

        internal MySqlCommand Build()
        {
            MySqlCommand command = new MySqlCommand(CommandText, Connection.Inner);
            command.CommandType = CommandType;
            List<string> names = CommandType == CommandType.StoredProcedure ? NamesOf(CommandText) : new List<string>();
            for (int i = 0; i < Parameters.Count; i++)
            {
                OleDbParameter parameter = Parameters[i];
                object value = parameter.Direction == ParameterDirection.Input ? parameter.Value : null;
                if (value == null || (value is string && (string)value == ""))
                {
                    value = DBNull.Value;
                }
                MySqlParameter inner = new MySqlParameter(i < names.Count ? names[i] : parameter.ParameterName, value);
                inner.Direction = parameter.Direction;
                command.Parameters.Add(inner);
            }
            return command;
        }

        internal void ReturnOutputs(MySqlCommand command)
        {
            for (int i = 0; i < Parameters.Count; i++)
            {
                if (Parameters[i].Direction != ParameterDirection.Input)
                {
                    Parameters[i].Value = command.Parameters[i].Value;
                }
            }
        }

        // The procedure's parameter names in their order, read once from the database.
        private List<string> NamesOf(string procedure)
        {
            return ProcedureParameters.GetOrAdd(procedure.ToUpperInvariant(), key =>
            {
                string[] parts = procedure.Split('.');
                List<string> names = new List<string>();
                using (MySqlCommand query = new MySqlCommand(
                    "SELECT PARAMETER_NAME FROM information_schema.PARAMETERS WHERE SPECIFIC_SCHEMA = IFNULL(@schema, DATABASE()) " +
                    "AND SPECIFIC_NAME = @name AND ROUTINE_TYPE = 'PROCEDURE' AND ORDINAL_POSITION > 0 ORDER BY ORDINAL_POSITION", Connection.Inner))
                {
                    query.Parameters.AddWithValue("@schema", parts.Length > 1 ? (object)parts[0] : DBNull.Value);
                    query.Parameters.AddWithValue("@name", parts[parts.Length - 1]);
                    using (MySqlDataReader reader = query.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            names.Add(reader.GetString(0));
                        }
                    }
                }
                return names;
            });
        }

        public void Dispose()
        {
        }
    }

    public sealed class OleDbDataAdapter : IDisposable
    {
        private readonly string textConnection;

        public OleDbDataAdapter()
        {
        }

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public OleDbDataAdapter(string selectCommandText, string connectionString)
        {
            SelectCommand = new OleDbCommand(selectCommandText, null);
            // Any connection string given here is kept as a text-file source, so Fill(DataTable)
            // always reads a file; System.Data.OleDb would instead open a connection with that
            // string and run the query.
            textConnection = connectionString;
        }

        public OleDbCommand SelectCommand { get; set; }

        public int Fill(DataSet dataSet)
        {
            MySqlCommand command = SelectCommand.Build();
            int count = new MySqlDataAdapter(command).Fill(dataSet);
            SelectCommand.ReturnOutputs(command);
            return count;
        }

        public int Fill(DataTable dataTable)
        {
            if (textConnection != null)
            {
                return FillFromText(dataTable);
            }
            MySqlCommand command = SelectCommand.Build();
            int count = new MySqlDataAdapter(command).Fill(dataTable);
            SelectCommand.ReturnOutputs(command);
            return count;
        }

        // The Jet text provider with HDR=No: Data Source is the folder, the bracketed table name
        // the file, and every line a row.
        private int FillFromText(DataTable dataTable)
        {
            string folder = Regex.Match(textConnection, "Data Source=\"?([^\";]*)").Groups[1].Value.TrimEnd('\\', '/');
            string file = Regex.Match(SelectCommand.CommandText, "\\[([^\\]]+)\\]").Groups[1].Value;
            int count = 0;
            foreach (string line in File.ReadAllLines(Path.Combine(folder, file)))
            {
                if (line.Length == 0)
                {
                    continue;
                }
                List<string> fields = SplitDelimited(line);
                while (dataTable.Columns.Count < fields.Count)
                {
                    // Columns are added as strings in this stub, where the Jet text driver picks
                    // each column's type from the file's values.
                    dataTable.Columns.Add("F" + (dataTable.Columns.Count + 1));
                }
                dataTable.Rows.Add(fields.ToArray());
                count++;
            }
            return count;
        }

        // One line of comma-delimited fields; a quoted field may hold commas and doubled quotes.
        private static List<string> SplitDelimited(string line)
        {
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (c == ',' && !quoted)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                {
                    field.Append(c);
                }
            }
            fields.Add(field.ToString());
            return fields;
        }

        public void Dispose()
        {
        }
    }
}
