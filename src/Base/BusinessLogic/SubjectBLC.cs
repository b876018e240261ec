/*
 * Loads, changes, saves and imports subjects with their attributes. A subject from Get carries
 * only its valid attributes, each marked as stored. UpdateAttribute and AddAttribute change
 * attributes only in memory, through the IsValid, IsModified and IsStored flags. Save then writes
 * the subject row and the flagged attributes in one transaction, drops ended attributes and resets
 * the flags. Import builds an unsaved subject from a CRM record through the same UpdateAttribute
 * path, and UpdateSubject merges such a subject into a loaded one before Save.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Crm;
using Mono.Data.Sqlite;
using SubjectDirectory.Model;
using Attribute = SubjectDirectory.Model.Attribute;

namespace SubjectDirectory.Base.BusinessLogic
{
    public class SubjectBLC
    {
        public static readonly SubjectBLC Instance = new SubjectBLC();

        /// <summary>
        /// Get parses and Save formats StatusDate and ValidTo with this invariant pattern, so text
        /// written by Save parses back exactly; a stored value in another form makes ParseExact
        /// throw.
        /// </summary>
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        private SubjectBLC() { }

        /// <summary>
        /// The stored subject with its valid attributes, or null.
        /// </summary>
        public Subject Get(int id)
        {
            // SQL NULL comes back as DBNull, which is why the text columns use as string and the
            // nullable columns test is string before converting.
            List<object[]> rows = WorkDB.Query("SELECT Id, Code, Name, Status, StatusDate, SubjectTypeCode FROM Subject WHERE Id = @p0", id);
            if (rows.Count == 0)
            {
                return null;
            }

            object[] row = rows[0];
            // The subject type is read by a separate query, and a code with no SubjectType row
            // gives null.
            Subject subject = new Subject
            {
                Id = Convert.ToInt32(row[0]),
                Code = row[1] as string,
                Name = row[2] as string,
                Status = row[3] as string,
                StatusDate = row[4] is string ? DateTime.ParseExact((string)row[4], DateFormat, CultureInfo.InvariantCulture) : (DateTime?)null,
                SubjectType = row[5] is string ? SubjectTypeBLC.Instance.Get((string)row[5]) : null
            };

            // Only valid rows are loaded, in Id order, and each is flagged as stored so that Save
            // updates it rather than inserting it. Columns 0 to 3 match the layout
            // AttributeBLC.Read expects, so the row is passed to it in a one-item list; columns 4
            // and 5 hold the row's own Id and Value.
            foreach (object[] attributeRow in WorkDB.Query("SELECT a.Id, a.Code, a.Name, a.ValidatorRegex, sa.Id, sa.Value FROM SubjectAttribute sa JOIN Attribute a ON a.Id = sa.AttributeId WHERE sa.SubjectId = @p0 AND sa.IsValid = 1 ORDER BY sa.Id", subject.Id))
            {
                subject.Attributes.Add(new SubjectAttribute
                {
                    Id = Convert.ToInt32(attributeRow[4]),
                    Attribute = AttributeBLC.Read(new List<object[]> { attributeRow })[0],
                    Value = (string)attributeRow[5],
                    IsStored = true
                });
            }
            return subject;
        }

        /// <summary>
        /// The subject that has the identifier attribute (Source is its code) with that value, or
        /// null. With onlyValid false an ended identifier finds its subject too.
        /// </summary>
        public Subject GetBySubjectIdentifier(SubjectIdentifier identifier, bool onlyValid)
        {
            // With onlyValid false, ended values match too, and the ordering puts a valid row
            // first, then the newest by Id. For example, an ended row with Id 9 and a valid row
            // with Id 4 holding the same value give the subject of row 4.
            List<object[]> rows = WorkDB.Query("SELECT sa.SubjectId FROM SubjectAttribute sa JOIN Attribute a ON a.Id = sa.AttributeId WHERE a.Code = @p0 AND sa.Value = @p1 AND (sa.IsValid = 1 OR @p2 = 0) ORDER BY sa.IsValid DESC, sa.Id DESC LIMIT 1",
                identifier.Source, identifier.Value, onlyValid);
            // The subject is loaded in full by Get, so it carries only its valid attributes even
            // when an ended identifier found it.
            return rows.Count > 0 ? Get(Convert.ToInt32(rows[0][0])) : null;
        }

        /// <summary>
        /// The subject known to the external system under that identifier.
        /// </summary>
        public Subject GetByExternalIdentifier(ExternalSystem externalSystem, string identifier)
        {
            // An external system with code ABC is looked up through the attribute
            // SubjectIdentifier.ABC, and only valid values match.
            return GetBySubjectIdentifier(new SubjectIdentifier { Source = "SubjectIdentifier." + externalSystem.Code, Value = identifier }, true);
        }

        /// <summary>
        /// Sets the subject's valid attribute of that code to the value, adding one where there is
        /// none. An empty value ends the existing attribute.
        /// </summary>
        public void UpdateAttribute(Subject subject, Attribute attribute, string value)
        {
            // GetAttribute returns the first valid attribute of that code in list order, so if
            // several are valid, only that one is changed or ended.
            SubjectAttribute current = subject.GetAttribute(attribute.Code);
            // Null and empty both mean removal. A stored attribute is ended and marked modified,
            // so Save updates it and then drops it. An unsaved one is never inserted. With no
            // current attribute, nothing happens.
            if (String.IsNullOrEmpty(value))
            {
                if (current != null)
                {
                    current.IsValid = false;
                    current.ValidTo = DateTime.Now;
                    current.IsModified = true;
                }
            }
            else if (current == null)
            {
                // There is no valid attribute of that code yet, so a new unsaved one is added for
                // Save to insert.
                AddAttribute(subject, attribute, value);
            }
            else if (current.Value != value)
            {
                // Only a different value marks the attribute modified; the same value leaves it
                // untouched, so Save issues no update for it.
                current.Value = value;
                current.IsModified = true;
            }
        }

        public void AddAttribute(Subject subject, Attribute attribute, string value)
        {
            // There is no check for an existing valid attribute of the code, so direct calls can
            // leave several. The new attribute is valid by its constructor and has Id 0 and
            // IsStored false until Save inserts it.
            subject.Attributes.Add(new SubjectAttribute { Attribute = attribute, Value = value });
        }

        /// <summary>
        /// The subject's own attribute objects of the category.
        /// </summary>
        public List<SubjectAttribute> GetSubjectAttributeList(Subject subject, AttributeCategory category, bool onlyValid)
        {
            // Definitions are fetched with onlyValid false, so values of ended definitions are
            // still found; onlyValid here applies to the subject's attributes in the other
            // overload.
            List<Attribute> attributes = AttributeBLC.Instance.GetList(category, false);
            return GetSubjectAttributeList(subject, attributes.ConvertAll(attribute => attribute.Id), onlyValid);
        }

        /// <summary>
        /// The subject's own attribute objects of the given attributes.
        /// </summary>
        public List<SubjectAttribute> GetSubjectAttributeList(Subject subject, List<int> attributeIds, bool onlyValid)
        {
            // Returns a new list of the subject's own SubjectAttribute objects, so changes made
            // through it are seen by Save. With onlyValid false it also yields attributes ended
            // since the last Save.
            return subject.Attributes.FindAll(attribute => attributeIds.Contains(attribute.Attribute.Id) && (attribute.IsValid || !onlyValid));
        }

        public bool Save(Subject subject)
        {
            Framework.MessageList messages = null;
            return Save(subject, true, ref messages);
        }

        /// <summary>
        /// Stores a new subject (it gets its Id) or updates a stored one with its attributes: new
        /// ones are inserted, changed and ended ones updated. Ended attributes then leave the
        /// subject.
        /// </summary>
        public bool Save(Subject subject, bool ignoreWarning, ref Framework.MessageList messages)
        {
            // One connection runs every statement, so the transaction covers them all and
            // last_insert_rowid sees this connection's inserts; WorkDB.Query would open a
            // connection of its own. If a statement throws, the transaction is disposed without
            // Commit and rolled back.
            using (SqliteConnection connection = WorkDB.Open())
            using (SqliteTransaction transaction = connection.BeginTransaction())
            {
                // A missing StatusDate or SubjectType goes in as null, which WorkDB.Command binds
                // as SQL NULL.
                object statusDate = subject.StatusDate.HasValue ? subject.StatusDate.Value.ToString(DateFormat, CultureInfo.InvariantCulture) : null;
                object subjectType = subject.SubjectType != null ? subject.SubjectType.Code : null;
                // Id 0 marks an unsaved subject. The insert's rowid becomes its Id, which the
                // attribute inserts below need as SubjectId.
                if (subject.Id == 0)
                {
                    Execute(connection, "INSERT INTO Subject (Code, Name, Status, StatusDate, SubjectTypeCode) VALUES (@p0, @p1, @p2, @p3, @p4)",
                        subject.Code, subject.Name, subject.Status, statusDate, subjectType);
                    subject.Id = LastId(connection);
                }
                else
                {
                    Execute(connection, "UPDATE Subject SET Code = @p0, Name = @p1, Status = @p2, StatusDate = @p3, SubjectTypeCode = @p4 WHERE Id = @p5",
                        subject.Code, subject.Name, subject.Status, statusDate, subjectType, subject.Id);
                }

                foreach (SubjectAttribute attribute in subject.Attributes)
                {
                    object validTo = attribute.ValidTo.HasValue ? attribute.ValidTo.Value.ToString(DateFormat, CultureInfo.InvariantCulture) : null;
                    // There are four cases by the flags. An unsaved valid attribute is inserted.
                    // An unsaved ended one, added and then emptied before saving, is never
                    // written. A stored one that is changed or ended is updated. A stored
                    // unchanged one is left alone.
                    if (!attribute.IsStored && attribute.IsValid)
                    {
                        Execute(connection, "INSERT INTO SubjectAttribute (SubjectId, AttributeId, Value, IsValid, ValidTo) VALUES (@p0, @p1, @p2, 1, @p3)",
                            subject.Id, attribute.Attribute.Id, attribute.Value, validTo);
                        // The new row Id is kept, so a later Save of the same object updates this
                        // row instead of inserting another.
                        attribute.Id = LastId(connection);
                    }
                    else if (attribute.IsStored && (attribute.IsModified || !attribute.IsValid))
                    {
                        // IsValid is written too, so an ended attribute keeps its row with IsValid
                        // false and the ValidTo set by UpdateAttribute.
                        Execute(connection, "UPDATE SubjectAttribute SET Value = @p0, IsValid = @p1, ValidTo = @p2 WHERE Id = @p3",
                            attribute.Value, attribute.IsValid, validTo, attribute.Id);
                    }
                }
                transaction.Commit();
            }

            // This runs only after Commit. Ended attributes leave the list, and the rest become
            // stored and unmodified, so an immediate second Save rewrites only the Subject row.
            subject.Attributes.RemoveAll(attribute => !attribute.IsValid);
            foreach (SubjectAttribute attribute in subject.Attributes)
            {
                attribute.IsStored = true;
                attribute.IsModified = false;
            }
            return true;
        }

        /// <summary>
        /// The subject as the CRM knows it under the identifier of the given kind (an identifier
        /// attribute code), not stored; null when the CRM has no record.
        /// </summary>
        public Subject Import(string source, string identifier)
        {
            // The source is passed to the CRM as the identifier kind; no record gives null and
            // nothing is built.
            CrmRecord record = CrmService.Find(source, identifier);
            if (record == null)
            {
                return null;
            }

            // The subject is new, with Id 0 and the identifier as its Code; nothing is stored
            // until Save.
            Subject subject = new Subject { Code = identifier, Name = record.Name, Status = record.Status };
            foreach (KeyValuePair<string, string> value in record.Attributes)
            {
                // On this empty subject, UpdateAttribute adds nothing for an empty value and adds
                // a new unsaved attribute for any other value.
                UpdateAttribute(subject, AttributeBLC.Instance.Get(value.Key), value.Value);
            }
            return subject;
        }

        /// <summary>
        /// Takes over into the subject what the imported one brings and leaves the rest.
        /// </summary>
        public void UpdateSubject(Subject subject, Subject imported)
        {
            // A null from the import keeps the current value, while an empty string replaces it.
            // Code, StatusDate and SubjectType are not taken over.
            subject.Name = imported.Name ?? subject.Name;
            subject.Status = imported.Status ?? subject.Status;
            // A matching attribute changes only when the value differs, and a missing one is
            // added. Subject attributes absent from the import stay as they are.
            foreach (SubjectAttribute attribute in imported.Attributes)
            {
                UpdateAttribute(subject, attribute.Attribute, attribute.Value);
            }
        }

        private static void Execute(SqliteConnection connection, string sql, params object[] values)
        {
            // The command is disposed after running, while the connection stays open for the
            // caller.
            using (SqliteCommand command = WorkDB.Command(connection, sql, values))
            {
                command.ExecuteNonQuery();
            }
        }

        private static int LastId(SqliteConnection connection)
        {
            // Gives the rowid of the latest insert on this connection, a 64-bit value converted to
            // int.
            using (SqliteCommand command = WorkDB.Command(connection, "SELECT last_insert_rowid()"))
            {
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }
    }
}
