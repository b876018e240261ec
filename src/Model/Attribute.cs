using System.Text.RegularExpressions;
using Framework.Model;

namespace SubjectDirectory.Model
{
    public class Attribute
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public Regex ValidatorRegex { get; set; }
    }

    public class AttributeCategory
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }

    public class SubjectType
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// A system that knows subjects under its own identifier, the attribute
    /// "SubjectIdentifier.{Code}".
    /// </summary>
    public class ExternalSystem
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Source is an identifier attribute code, "LOCAL", or empty for the internal id.
    /// </summary>
    public class SubjectIdentifier
    {
        public string Source { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// An item of a codebook: countries, credit risk statuses, legal forms, registration courts.
    /// </summary>
    public class CodebookItem : ICodebookItem
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
