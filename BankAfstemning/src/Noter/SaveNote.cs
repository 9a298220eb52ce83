/*
 * Pairs a note with the table name and record id it will reference.
 */
using KonvBririZaToolbox.Note;

namespace BankAfstemning.Noter
{
    internal class SaveNote
    {
        public Note NoteRef { get; set; }
        public string RefTable { get; set; }
        public int RefId { get; set; }
    }
}
