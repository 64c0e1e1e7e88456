// STAND-IN, not Oracle's client: no Oracle server can be had on these machines, so the members of
// Oracle.ManagedDataAccess.Client that the service calls are written here over SQLite
// (Mono.Data.Sqlite). The connection string's Data Source is the SQLite file. Parameters bind as
// Oracle's client binds them (by position unless BindByName; an empty string is NULL), and the
// Oracle built-ins that the service's SQL uses (DUAL, NVL, INITCAP, INSTR, SUBSTR, ROWNUM = 1) are
// given to SQLite.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleConnection : IDisposable
    {
        internal readonly SqliteConnection Inner;

        static OracleConnection()
        {
            SqliteFunction.RegisterFunction(typeof(Nvl));
            SqliteFunction.RegisterFunction(typeof(InitCap));
            SqliteFunction.RegisterFunction(typeof(Instr));
            SqliteFunction.RegisterFunction(typeof(Substr));
        }

        public OracleConnection(string connectionString)
        {
            var source = new SqliteConnectionStringBuilder(connectionString).DataSource;
            Inner = new SqliteConnection("Data Source=" + source + ";Version=3;Journal Mode=Wal");
        }

        public void Open()
        {
            Inner.Open();
            using (var command = new SqliteCommand("PRAGMA busy_timeout=5000; CREATE TEMP VIEW IF NOT EXISTS DUAL AS SELECT 'X' AS DUMMY", Inner))
            {
                command.ExecuteNonQuery();
            }
        }

        public void Close() => Inner.Close();

        public void Dispose() => Inner.Dispose();
    }

    public sealed class OracleParameter
    {
        public OracleParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public string ParameterName { get; }
        public object Value { get; }
    }

    public sealed class OracleParameterCollection : List<OracleParameter>
    {
        public OracleParameter Add(string parameterName, object value)
        {
            var parameter = new OracleParameter(parameterName, value);
            Add(parameter);
            return parameter;
        }
    }

    public sealed class OracleCommand : IDisposable
    {
        // Oracle's ROWNUM = 1 in a WHERE clause keeps the first row, which SQLite says with LIMIT 1.
        private static readonly Regex Rownum = new Regex(@"\s+AND\s+ROWNUM\s*=\s*1\b", RegexOptions.IgnoreCase);

        private readonly string commandText;
        private readonly OracleConnection connection;

        public OracleCommand(string commandText, OracleConnection connection)
        {
            this.commandText = commandText;
            this.connection = connection;
        }

        public OracleParameterCollection Parameters { get; } = new OracleParameterCollection();

        public bool BindByName { get; set; }

        public OracleDataReader ExecuteReader() => new OracleDataReader(Prepare().ExecuteReader());

        public int ExecuteNonQuery()
        {
            using (var command = Prepare())
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Dispose is empty in this stub, while Oracle's OracleCommand releases the command's
        /// resources when it is disposed.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Turns each :name placeholder outside a string literal into a SQLite parameter holding the
        /// value Oracle would bind to it.
        /// </summary>
        private SqliteCommand Prepare()
        {
            var sql = new StringBuilder();
            var command = new SqliteCommand(connection.Inner);
            int occurrence = 0;

            for (int i = 0; i < commandText.Length; i++)
            {
                char c = commandText[i];
                if (c == '\'')
                {
                    int end = commandText.IndexOf('\'', i + 1);
                    end = end < 0 ? commandText.Length - 1 : end;
                    sql.Append(commandText, i, end - i + 1);
                    i = end;
                }
                else if (c == ':' && i + 1 < commandText.Length && (char.IsLetter(commandText[i + 1]) || commandText[i + 1] == '_'))
                {
                    int start = i + 1;
                    while (i + 1 < commandText.Length && (char.IsLetterOrDigit(commandText[i + 1]) || commandText[i + 1] == '_'))
                    {
                        i++;
                    }
                    string name = commandText.Substring(start, i - start + 1);
                    OracleParameter parameter = BindByName
                        ? Parameters.FirstOrDefault(p => string.Equals(p.ParameterName.TrimStart(':'), name, StringComparison.OrdinalIgnoreCase))
                        : occurrence < Parameters.Count ? Parameters[occurrence] : null;
                    if (parameter == null)
                    {
                        // This stub throws InvalidOperationException carrying the ORA-01008 text,
                        // where Oracle's client raises an OracleException for an unbound variable.
                        throw new InvalidOperationException("ORA-01008: not all variables bound");
                    }
                    object value = parameter.Value is string text && text.Length == 0 ? null : parameter.Value;
                    command.Parameters.Add(new SqliteParameter("@p" + occurrence, value ?? DBNull.Value));
                    sql.Append("@p").Append(occurrence++);
                }
                else
                {
                    sql.Append(c);
                }
            }

            string statement = sql.ToString();
            if (Rownum.IsMatch(statement))
            {
                statement = Rownum.Replace(statement, "") + " LIMIT 1";
            }
            command.CommandText = statement;
            return command;
        }
    }

    public sealed class OracleDataReader : IDataReader
    {
        private readonly SqliteDataReader inner;

        internal OracleDataReader(SqliteDataReader inner)
        {
            this.inner = inner;
        }

        public object this[string name] => inner[name];
        public object this[int i] => inner[i];
        public int FieldCount => inner.FieldCount;
        public int Depth => inner.Depth;
        public bool IsClosed => inner.IsClosed;
        public int RecordsAffected => inner.RecordsAffected;
        public bool Read() => inner.Read();
        public bool NextResult() => inner.NextResult();
        public void Close() => inner.Close();
        public void Dispose() => inner.Dispose();
        public DataTable GetSchemaTable() => inner.GetSchemaTable();
        public string GetName(int i) => inner.GetName(i);
        public int GetOrdinal(string name) => inner.GetOrdinal(name);
        public object GetValue(int i) => inner.GetValue(i);
        public int GetValues(object[] values) => inner.GetValues(values);
        public bool IsDBNull(int i) => inner.IsDBNull(i);
        public string GetDataTypeName(int i) => inner.GetDataTypeName(i);
        public Type GetFieldType(int i) => inner.GetFieldType(i);
        public bool GetBoolean(int i) => inner.GetBoolean(i);
        public byte GetByte(int i) => inner.GetByte(i);
        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) => inner.GetBytes(i, fieldOffset, buffer, bufferoffset, length);
        public char GetChar(int i) => inner.GetChar(i);
        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) => inner.GetChars(i, fieldoffset, buffer, bufferoffset, length);
        public IDataReader GetData(int i) => ((IDataReader)inner).GetData(i);
        public DateTime GetDateTime(int i) => inner.GetDateTime(i);
        public decimal GetDecimal(int i) => inner.GetDecimal(i);
        public double GetDouble(int i) => inner.GetDouble(i);
        public float GetFloat(int i) => inner.GetFloat(i);
        public Guid GetGuid(int i) => inner.GetGuid(i);
        public short GetInt16(int i) => inner.GetInt16(i);
        public int GetInt32(int i) => inner.GetInt32(i);
        public long GetInt64(int i) => inner.GetInt64(i);
        public string GetString(int i) => inner.GetString(i);
    }

    /// <summary>NVL(a, b): b where a is null; Oracle holds an empty string as null.</summary>
    [SqliteFunction(Name = "NVL", Arguments = 2, FuncType = FunctionType.Scalar)]
    internal sealed class Nvl : SqliteFunction
    {
        public override object Invoke(object[] args) => IsNull(args[0]) ? args[1] : args[0];

        internal static bool IsNull(object value) => value == null || value is DBNull || value is string text && text.Length == 0;
    }

    [SqliteFunction(Name = "INITCAP", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal sealed class InitCap : SqliteFunction
    {
        public override object Invoke(object[] args) => Nvl.IsNull(args[0])
            ? (object)DBNull.Value
            : Regex.Replace(args[0].ToString().ToLowerInvariant(), @"(?<![\p{L}\p{N}])\p{L}", m => m.Value.ToUpperInvariant());
    }

    /// <summary>INSTR(text, search, start): 1-based position of search from start, 0 when absent.</summary>
    [SqliteFunction(Name = "INSTR", Arguments = 3, FuncType = FunctionType.Scalar)]
    internal sealed class Instr : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (Nvl.IsNull(args[0]) || Nvl.IsNull(args[1]))
            {
                return DBNull.Value;
            }
            // Only the three-argument form with a positive start is given here; Oracle's INSTR
            // also takes two or four arguments and reads a negative start as a search backward
            // from the end of the text.
            int start = Convert.ToInt32(args[2]);
            string text = args[0].ToString();
            return start > text.Length ? 0 : text.IndexOf(args[1].ToString(), start - 1, StringComparison.Ordinal) + 1;
        }
    }

    /// <summary>SUBSTR(text, start, length): null for a length under 1, as in Oracle.</summary>
    [SqliteFunction(Name = "SUBSTR", Arguments = 3, FuncType = FunctionType.Scalar)]
    internal sealed class Substr : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (Nvl.IsNull(args[0]) || Convert.ToInt32(args[2]) < 1)
            {
                return DBNull.Value;
            }
            string text = args[0].ToString();
            // Any start below 1 counts as 1 here, whereas Oracle's SUBSTR treats 0 as 1 but counts
            // a negative start back from the end of the text; the length argument is required here
            // and optional in Oracle.
            int start = Math.Max(Convert.ToInt32(args[1]), 1) - 1;
            return start >= text.Length ? (object)DBNull.Value : text.Substring(start, Math.Min(Convert.ToInt32(args[2]), text.Length - start));
        }
    }
}
