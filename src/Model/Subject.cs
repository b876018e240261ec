using System;
using System.Collections.Generic;
using Framework.Common;

namespace SubjectDirectory.Model
{
    /// <summary>
    /// A client of the bank (company, person, bank) with its attributes.
    /// </summary>
    public class Subject
    {
        public Subject()
        {
            Attributes = new SubjectAttributeCollection();
        }

        /// <summary>
        /// 0 until the subject is stored.
        /// </summary>
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Status { get; set; }
        public DateTime? StatusDate { get; set; }
        public SubjectType SubjectType { get; set; }
        public SubjectAttributeCollection Attributes { get; private set; }

        /// <summary>
        /// The valid attribute of that code, or null.
        /// </summary>
        public SubjectAttribute GetAttribute(string code)
        {
            IList<SubjectAttribute> attributes = Attributes[code];
            return attributes != null ? attributes[0] : null;
        }

        public string GetAttributeValue(string code)
        {
            SubjectAttribute attribute = GetAttribute(code);
            return attribute != null ? attribute.Value : null;
        }

        /// <summary>
        /// The value deserialized from its XML, or null when there is none.
        /// </summary>
        public T GetAttributeValue<T>(string code)
        {
            string value = GetAttributeValue(code);
            return value != null ? Utils.DeserializeFromXmlString<T>(value) : default(T);
        }
    }

    public class SubjectAttributeCollection : List<SubjectAttribute>
    {
        /// <summary>
        /// The valid attributes of that code, or null when there are none.
        /// </summary>
        public IList<SubjectAttribute> this[string code]
        {
            get
            {
                List<SubjectAttribute> found = FindAll(attribute => attribute.IsValid && attribute.Attribute.Code == code);
                return found.Count > 0 ? found : null;
            }
        }
    }

    /// <summary>
    /// One value of an attribute of a subject. Ending it (IsValid false) keeps it until the subject
    /// is saved.
    /// </summary>
    public class SubjectAttribute
    {
        public SubjectAttribute()
        {
            IsValid = true;
        }

        public int Id { get; set; }
        public Attribute Attribute { get; set; }
        public string Value { get; set; }
        public bool IsValid { get; set; }
        public DateTime? ValidTo { get; set; }
        public bool IsStored { get; set; }
        public bool IsModified { get; set; }
    }
}
