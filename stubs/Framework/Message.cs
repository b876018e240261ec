// Stand-in for the maker's Framework library: a business message and the list that carries them.
using System.Collections.Generic;

namespace Framework
{
    public class Message
    {
        public enum MessageSeverity
        {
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
        public void Add(Message.MessageSeverity severity, string text)
        {
            Add(new Message { Severity = severity, Text = text });
        }
    }
}
