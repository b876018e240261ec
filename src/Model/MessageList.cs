/*
 * Holds messages with a severity, code and text, plus a list type with helpers to add a message
 * and to filter by severity.
 */
using System.Collections.Generic;

namespace SubjectDirectory.Model
{
    public class Message
    {
        public enum MessageSeverity
        {
            /// <summary>
            /// Error is the first member and so the default: a Message built without a Severity
            /// counts as an error.
            /// </summary>
            Error,
            Warning,
            Information
        }

        public MessageSeverity Severity { get; set; }
        public string Code { get; set; }
        public string Text { get; set; }
    }

    public class MessageList : List<Message>
    {
        public void Add(Message.MessageSeverity severity, string code, string text)
        {
            Add(new Message { Severity = severity, Code = code, Text = text });
        }

        /// <summary>
        /// Errors and Warnings each return a new list in insertion order; Information messages
        /// appear in neither.
        /// </summary>
        public List<Message> Errors()
        {
            return FindAll(message => message.Severity == Message.MessageSeverity.Error);
        }

        public List<Message> Warnings()
        {
            return FindAll(message => message.Severity == Message.MessageSeverity.Warning);
        }
    }
}
