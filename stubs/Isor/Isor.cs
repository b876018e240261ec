// Stand-in for the ISOR pieces (cz.belletix.*, NORSATIX.*): the beneficial owners that ISOR keeps
// for a subject, read from the external stand-in database (connection string "ExternalDB").
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using Mono.Data.Sqlite;

namespace cz.belletix.isor.Frame
{
    public static class Db
    {
        public static IDbConnection GetConnectionDB()
        {
            return new SqliteConnection(ConfigurationManager.ConnectionStrings["ExternalDB"].ConnectionString);
        }
    }
}

namespace cz.belletix.ISRCorporateBase
{
    public class BeneficialOwnerDetail
    {
        public int PartyID { get; set; }
        public string SubjectName { get; set; }
        public string SubjectIcRc { get; set; }
    }
}

namespace NORSATIX.Isor.Common.Services
{
    public class PartnerRelation
    {
        public int PartyId { get; set; }
        public string Name { get; set; }
        public string Ident { get; set; }
    }

    public static class SubjectDirectory
    {
        /// <summary>
        /// The owners recorded for the subject known under the given source system.
        /// </summary>
        public static List<PartnerRelation> GetBeneficialOwnerPersons(IDbConnection connection, int subjectId, string source)
        {
            List<PartnerRelation> result = new List<PartnerRelation>();
            using (connection)
            using (IDbCommand command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = "SELECT PartyId, Name, Ident FROM BeneficialOwner WHERE SubjectId = @subjectId AND Source = @source ORDER BY PartyId";
                AddParameter(command, "@subjectId", subjectId);
                AddParameter(command, "@source", source);
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        result.Add(new PartnerRelation { PartyId = Convert.ToInt32(reader[0]), Name = reader[1] as string, Ident = reader[2] as string });
                    }
                }
            }
            return result;
        }

        private static void AddParameter(IDbCommand command, string name, object value)
        {
            IDbDataParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value;
            command.Parameters.Add(parameter);
        }
    }
}
