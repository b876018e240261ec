/*
 * Lists the items of simple code tables that have Code, Name and IsValid columns, as CodebookItem
 * objects sorted by name. The abstract base holds the table name and builds the query. Each
 * subclass is a singleton whose private constructor passes one fixed table name, so a new codebook
 * needs only a new subclass naming its table.
 */
using System.Collections.Generic;
using SubjectDirectory.Model;

namespace SubjectDirectory.Base.BusinessLogic
{
    /// <summary>
    /// A codebook table of the work database: Code, Name and IsValid.
    /// </summary>
    public abstract class CodebookBLC
    {
        /// <summary>
        /// Joined into the SQL text, because a table name cannot be a query parameter; only the
        /// subclass constructors set it.
        /// </summary>
        private readonly string table;

        protected CodebookBLC(string table)
        {
            this.table = table;
        }

        public List<CodebookItem> GetList(bool onlyValid)
        {
            // With onlyValid false, @p0 = 0 is true for every row, so ended items are listed too.
            return WorkDB.Query("SELECT Code, Name FROM " + table + " WHERE IsValid = 1 OR @p0 = 0 ORDER BY Name", onlyValid)
                .ConvertAll(row => new CodebookItem { Code = (string)row[0], Name = (string)row[1] });
        }
    }

    public class CountryBLC : CodebookBLC
    {
        public static readonly CountryBLC Instance = new CountryBLC();

        private CountryBLC() : base("Country") { }
    }

    public class CreditRiskStatusBLC : CodebookBLC
    {
        public static readonly CreditRiskStatusBLC Instance = new CreditRiskStatusBLC();

        private CreditRiskStatusBLC() : base("CreditRiskStatus") { }
    }

    public class LegalFormBLC : CodebookBLC
    {
        public static readonly LegalFormBLC Instance = new LegalFormBLC();

        private LegalFormBLC() : base("LegalForm") { }
    }

    public class RegistrationCourtBLC : CodebookBLC
    {
        public static readonly RegistrationCourtBLC Instance = new RegistrationCourtBLC();

        private RegistrationCourtBLC() : base("RegistrationCourt") { }
    }
}
