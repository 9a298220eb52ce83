/*
 * One message with a severity, a title, a text and an integer that defaults to 0.
 */
namespace BankFileParser.Models
{
    public class FileInfoMessage
    {
        public FileInfoMessageType InfoType { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public int MessageInt { get; set; }
    }
}
