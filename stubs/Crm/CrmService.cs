// Stand-in for the CRM that subjects are imported from: its records, read from the external
// stand-in database (connection string "ExternalDB"), tables CrmRecord and CrmRecordAttribute.
using System.Collections.Generic;
using System.Configuration;
using Mono.Data.Sqlite;

namespace Crm
{
    public class CrmRecord
    {
        public CrmRecord()
        {
            Attributes = new Dictionary<string, string>();
        }

        public string Name { get; set; }
        public string Status { get; set; }

        /// <summary>
        /// Attribute values by attribute code.
        /// </summary>
        public Dictionary<string, string> Attributes { get; private set; }
    }

    public static class CrmService
    {
        /// <summary>
        /// The record known under the identifier of the given kind, or null when the CRM has none.
        /// </summary>
        public static CrmRecord Find(string identifierCode, string identifier)
        {
            using (SqliteConnection connection = new SqliteConnection(ConfigurationManager.ConnectionStrings["ExternalDB"].ConnectionString))
            {
                connection.Open();
                CrmRecord record = null;
                long id = 0;
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT Id, Name, Status FROM CrmRecord WHERE IdentifierCode = @code AND Identifier = @identifier";
                    command.Parameters.AddWithValue("@code", identifierCode);
                    command.Parameters.AddWithValue("@identifier", identifier);
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            id = reader.GetInt64(0);
                            record = new CrmRecord { Name = reader[1] as string, Status = reader[2] as string };
                        }
                    }
                }
                if (record != null)
                {
                    using (SqliteCommand command = connection.CreateCommand())
                    {
                        command.CommandText = "SELECT AttributeCode, Value FROM CrmRecordAttribute WHERE RecordId = @id";
                        command.Parameters.AddWithValue("@id", id);
                        using (SqliteDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                record.Attributes[reader.GetString(0)] = reader.GetString(1);
                            }
                        }
                    }
                }
                return record;
            }
        }
    }
}
