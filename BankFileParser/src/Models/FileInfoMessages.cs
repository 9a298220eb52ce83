/*
 * List of parse messages with one helper per severity; Execute uses it to report per-account
 * success and read errors.
 */
using System.Collections.Generic;

namespace BankFileParser.Models
{
    public class FileInfoMessages : List<FileInfoMessage>
    {
        /// <summary>
        /// Only AddSucces copies messageint into MessageInt. This helper and the warning and
        /// information helpers accept the argument but leave MessageInt at 0.
        /// </summary>
        public void AddError(string title, string message, int messageint = -1)
        {
            Add(new FileInfoMessage()
            {
                InfoType = FileInfoMessageType.ImtError,
                Title = title,
                Message = message
            });
        }
        public void AddWarning(string title, string message, int messageint = -1)
        {
            Add(new FileInfoMessage()
            {
                InfoType = FileInfoMessageType.ImtWarning,
                Title = title,
                Message = message
            });
        }
        public void AddInformation(string title, string message, int messageint = -1)
        {
            Add(new FileInfoMessage()
            {
                InfoType = FileInfoMessageType.ImtInformation,
                Title = title,
                Message = message
            });
        }
        public void AddSucces(string title, string message, int messageint = -1)
        {
            Add(new FileInfoMessage()
            {
                InfoType = FileInfoMessageType.ImtSucces,
                Title = title,
                Message = message,
                MessageInt = messageint
            });
        }

        /// <summary>
        /// True when at least one message is an error; successes, warnings and information messages
        /// do not count.
        /// </summary>
        public bool HasError()
        {
            return Exists(e => e.InfoType == FileInfoMessageType.ImtError);
        }
    }
}
