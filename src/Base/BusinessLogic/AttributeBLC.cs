/*
 * Reads attribute definitions, attribute categories, subject types and external systems from the
 * work database into model objects. Each class is a singleton with a private constructor, reached
 * through Instance. Each Get and GetList runs one WorkDB.Query, which opens and closes its own
 * connection, and then maps the returned object arrays by column position. Lookups by code give
 * the first mapped row, or null when none matches. AttributeBLC.Read is internal so that
 * SubjectBLC can map attribute columns the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SubjectDirectory.Model;
using Attribute = SubjectDirectory.Model.Attribute;

namespace SubjectDirectory.Base.BusinessLogic
{
    public class AttributeBLC
    {
        public static readonly AttributeBLC Instance = new AttributeBLC();

        /// <summary>
        /// Read depends on this column order, Id, Code, Name and ValidatorRegex at indexes 0 to 3;
        /// the trailing space lets a WHERE clause be appended directly.
        /// </summary>
        private const string Select = "SELECT Id, Code, Name, ValidatorRegex FROM Attribute ";

        private AttributeBLC() { }

        /// <summary>
        /// The attribute of that code, or null.
        /// </summary>
        public Attribute Get(string code)
        {
            // If several rows share the code, the first one SQLite returns is taken, since no
            // ORDER BY is given; no match gives null.
            return Read(WorkDB.Query(Select + "WHERE Code = @p0", code)).FirstOrDefault();
        }

        public List<Attribute> GetList(bool onlyValid)
        {
            // With onlyValid true only rows with IsValid = 1 come back; with false the @p0 = 0
            // test holds for every row, so ended attributes are listed too.
            return Read(WorkDB.Query(Select + "WHERE IsValid = 1 OR @p0 = 0 ORDER BY Name", onlyValid));
        }

        public List<Attribute> GetList(AttributeCategory category, bool onlyValid)
        {
            // The parentheses keep the validity test inside the category filter; without them,
            // onlyValid false would return attributes of every category.
            return Read(WorkDB.Query(Select + "WHERE CategoryId = @p0 AND (IsValid = 1 OR @p1 = 0) ORDER BY Name", category.Id, onlyValid));
        }

        /// <summary>
        /// Attributes from rows that start with Id, Code, Name and ValidatorRegex.
        /// </summary>
        internal static List<Attribute> Read(List<object[]> rows)
        {
            // Maps by position, so callers may pass rows with more columns after these four, as
            // SubjectBLC.Get does. Each attribute gets its own Regex object built from the stored
            // pattern.
            return rows.ConvertAll(row => new Attribute
            {
                Id = Convert.ToInt32(row[0]),
                Code = (string)row[1],
                Name = (string)row[2],
                ValidatorRegex = new Regex((string)row[3])
            });
        }
    }

    public class AttributeCategoryBLC
    {
        public static readonly AttributeCategoryBLC Instance = new AttributeCategoryBLC();

        private AttributeCategoryBLC() { }

        public AttributeCategory Get(string code)
        {
            return WorkDB.Query("SELECT Id, Code, Name FROM AttributeCategory WHERE Code = @p0", code)
                .ConvertAll(row => new AttributeCategory { Id = Convert.ToInt32(row[0]), Code = (string)row[1], Name = (string)row[2] })
                .FirstOrDefault();
        }
    }

    public class SubjectTypeBLC
    {
        public static readonly SubjectTypeBLC Instance = new SubjectTypeBLC();

        private SubjectTypeBLC() { }

        public SubjectType Get(string code)
        {
            return Read(WorkDB.Query("SELECT Code, Name FROM SubjectType WHERE Code = @p0", code)).FirstOrDefault();
        }

        public List<SubjectType> GetList(bool onlyValid)
        {
            // Sorted by rowid, SQLite's row key, rather than by name as the other lists are.
            return Read(WorkDB.Query("SELECT Code, Name FROM SubjectType WHERE IsValid = 1 OR @p0 = 0 ORDER BY rowid", onlyValid));
        }

        private static List<SubjectType> Read(List<object[]> rows)
        {
            return rows.ConvertAll(row => new SubjectType { Code = (string)row[0], Name = (string)row[1] });
        }
    }

    public class ExternalSystemBLC
    {
        public static readonly ExternalSystemBLC Instance = new ExternalSystemBLC();

        private ExternalSystemBLC() { }

        public ExternalSystem Get(string code)
        {
            return WorkDB.Query("SELECT Code, Name FROM ExternalSystem WHERE Code = @p0", code)
                .ConvertAll(row => new ExternalSystem { Code = (string)row[0], Name = (string)row[1] })
                .FirstOrDefault();
        }
    }
}
