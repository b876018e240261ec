/*
 * Plain classes for structured attribute values that are stored as XML strings and read back by
 * Subject.GetAttributeValue<T> through XmlSerializer, which relies on their public parameterless
 * constructors and read-write properties.
 */
namespace SubjectDirectory.Base.BusinessLogic.DataType
{
    // Attribute values kept as XML in the subject's attributes.

    public class Address
    {
        public string Street { get; set; }
        public string HouseNumber { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }
        public string CountryCode { get; set; }
    }

    public class FileCover
    {
        public string Section { get; set; }
        public string Number { get; set; }
    }

    public class Document
    {
        public string Type { get; set; }
        public string Number { get; set; }
        /// <summary>
        /// Kept as text; nothing here parses it.
        /// </summary>
        public string ValidTo { get; set; }
        public bool Primary { get; set; }
    }

    public class Employee
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
