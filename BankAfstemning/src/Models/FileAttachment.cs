/*
 * Pairs a file name, set in the constructor, with a CreatedId.
 */
namespace BankAfstemning.Models
{
    public class FileAttachment
    {
        public FileAttachment(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; set; }

        public int CreatedId { get; set; }   
    }
}
