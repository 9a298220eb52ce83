/*
 * A UserMessage pairs a message type with a title, a text, a number and a creation timestamp.
 * UserMessages collects them, offers one add helper per type and reports whether any error is
 * present. Only AddSucces stores the messageint argument; the other helpers leave MessageInt at 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KonvBririZaToolbox.Generel;
using InfoMessageType = BankFileParser.Models.FileInfoMessageType;

namespace BankAfstemning.Models
{
    public class UserMessage
    {
        public InfoMessageType InfoType { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public int MessageInt { get; set; }

        public DateTime TimeStamp { get; set; } = DateTime.Now;
    }

    public class UserMessages : List<UserMessage>
    {
        public void AddError(string title, string message, int messageint = -1)
        {
            Add(new UserMessage() { InfoType = InfoMessageType.Error, Title = title, Message = message });
        }

        public void AddWarning(string title, string message, int messageint = -1)
        {
            Add(new UserMessage() { InfoType = InfoMessageType.Warning, Title = title, Message = message });
        }

        public void AddInformation(string title, string message, int messageint = -1)
        {
            Add(new UserMessage() { InfoType = InfoMessageType.Information, Title = title, Message = message });
        }

        public void AddSucces(string title, string message, int messageint = -1)
        {
            Add(new UserMessage() { InfoType = InfoMessageType.Succes, Title = title, Message = message, MessageInt = messageint });
        }

        public bool HasError()
        {
            return this.Any(e => e.InfoType == InfoMessageType.Error);
        }
    }
}
