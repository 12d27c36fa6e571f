// Replacement of the office service (stubs/InspectionServer): its data. One SQLite file made from
// the schema that 008 ships (TELNORO.Mobile.Inspection/Schema/schema.sql, copied beside the
// program) when the file does not exist yet, and the folder that uploaded documents are kept in.
// Values keep the client's conventions (007 SQLite/SQLiteCommand.cs): dates are stored as
// "yyyy-MM-dd HH:mm:ss" text, and rows are read back with numbers as decimals and text in either
// date form as dates.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json.Linq;

namespace InspectionServer
{
    public class Store
    {
        private static readonly string[] _DateFormats = { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-ddTHH:mm:ss" };

        public string DatabaseFile { get; }
        public string DocumentFolder { get; }

        public Store(string data_folder)
        {
            DatabaseFile = Path.Combine(data_folder, "inspection.db");
            DocumentFolder = Path.Combine(data_folder, "documents");
            Directory.CreateDirectory(DocumentFolder);

            if (!File.Exists(DatabaseFile))
            {
                using SqliteConnection connection = Open();
                using SqliteCommand command = connection.CreateCommand();
                command.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql"));
                command.ExecuteNonQuery();
            }
        }

        public SqliteConnection Open()
        {
            SqliteConnection connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = DatabaseFile }.ToString());
            connection.Open();
            return connection;
        }

        public static void Bind(SqliteCommand command, string name, object value)
        {
            if (value is DateTime date)
                value = date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            else if (value is decimal || value is float)
                value = Convert.ToDouble(value, CultureInfo.InvariantCulture);

            command.Parameters.AddWithValue(name, value ?? DBNull.Value);
        }

        public static List<Dictionary<string, object>> Query(SqliteCommand command)
        {
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            using SqliteDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                Dictionary<string, object> row = new Dictionary<string, object>();
                for (int i = 0; i < reader.FieldCount; i++)
                    row[reader.GetName(i)] = Read(reader.IsDBNull(i) ? null : reader.GetValue(i));
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>
        /// The values are bound as @P0, @P1, ...
        /// </summary>
        public static List<Dictionary<string, object>> Query(SqliteConnection connection, string sql, params object[] values)
        {
            using SqliteCommand command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
                Bind(command, "@P" + i, values[i]);
            return Query(command);
        }

        private static object Read(object value)
        {
            switch (value)
            {
                case long number:
                    return (decimal)number;
                case double number:
                    return (decimal)number;
                case string text when DateTime.TryParseExact(text, _DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date):
                    return date;
                default:
                    return value;
            }
        }

        /// <summary>
        /// Writes each row (a JSON object of column: value) by the key: the row with the same key
        /// values is updated, or a new one is inserted, so sending the same rows again changes
        /// nothing. Names that are not columns of the table (values the client joins in from other
        /// tables) are left out. Returns the number of rows written.
        /// </summary>
        public static int Upsert(SqliteConnection connection, SqliteTransaction transaction, string table, string[] keys, JArray rows)
        {
            Dictionary<string, string> columns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            using (SqliteCommand info = connection.CreateCommand())
            {
                info.Transaction = transaction;
                info.CommandText = $"PRAGMA table_info({table})";
                foreach (Dictionary<string, object> column in Query(info))
                    columns[(string)column["name"]] = (string)column["name"];
            }

            foreach (JToken token in rows)
            {
                if (token is not JObject row)
                    throw new InvalidDataException($"A row of {table} is not a JSON object.");

                Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                foreach (JProperty property in row.Properties().Where(x => columns.ContainsKey(x.Name)))
                    values[columns[property.Name]] = property.Value is JValue value ? value.Value : property.Value.ToString();

                string missing = keys.FirstOrDefault(x => !values.ContainsKey(x));
                if (missing != null)
                    throw new InvalidDataException($"A row of {table} has no {missing}.");

                List<string> names = values.Keys.ToList();
                using SqliteCommand command = connection.CreateCommand();
                command.Transaction = transaction;
                for (int i = 0; i < names.Count; i++)
                    Bind(command, "@P" + i, values[names[i]]);

                command.CommandText = $"UPDATE {table} SET {string.Join(", ", names.Select((x, i) => $"{x} = @P{i}"))} " +
                    $"WHERE {string.Join(" AND ", keys.Select(x => $"{x} IS @P{names.FindIndex(n => string.Equals(n, x, StringComparison.OrdinalIgnoreCase))}"))}";
                if (command.ExecuteNonQuery() == 0)
                {
                    command.CommandText = $"INSERT INTO {table} ({string.Join(", ", names)}) VALUES ({string.Join(", ", names.Select((x, i) => "@P" + i))})";
                    command.ExecuteNonQuery();
                }
            }

            return rows.Count;
        }
    }
}
