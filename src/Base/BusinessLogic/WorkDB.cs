/*
 * Opens connections to the work database and runs parameterized SQL for the business logic
 * classes. Query opens, reads and closes a connection on each call and returns all rows as object
 * arrays. Open and Command let SubjectBLC.Save run several statements on one connection inside a
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using Mono.Data.Sqlite;

namespace SubjectDirectory.Base.BusinessLogic
{
    /// <summary>
    /// The work database, named by the connection string "WorkDB". Values go in as parameters
    /// @p0, @p1, ... in their order.
    /// </summary>
    internal static class WorkDB
    {
        internal static SqliteConnection Open()
        {
            SqliteConnection connection = new SqliteConnection(ConfigurationManager.ConnectionStrings["WorkDB"].ConnectionString);
            connection.Open();
            return connection;
        }

        internal static SqliteCommand Command(SqliteConnection connection, string sql, params object[] values)
        {
            SqliteCommand command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                // Names follow argument position, so values ("A", null) bind @p0 to A and @p1 to
                // SQL NULL through DBNull.Value.
                command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            }
            return command;
        }

        /// <summary>
        /// Each call uses its own connection, so its statements fall outside any transaction that
        /// Save has open.
        /// </summary>
        internal static List<object[]> Query(string sql, params object[] values)
        {
            List<object[]> rows = new List<object[]>();
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = Command(connection, sql, values))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // Rows are copied into arrays before the connection closes, so they stay
                    // usable afterwards; SQL NULL arrives as DBNull.Value, not null.
                    object[] row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
            }
            return rows;
        }
    }
}
