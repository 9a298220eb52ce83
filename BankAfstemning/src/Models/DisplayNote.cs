/*
 * Holds one note row for display, with DisplayName attributes giving Danish column captions. Id
 * and NoteDataType have no caption attribute, so a bound view shows their property names.
 */
using System;
using System.ComponentModel;

namespace BankAfstemning.Models
{
    public class DisplayNote
    {
        public int Id { get; set; }

        [DisplayName("Type")]
        public string NoteType { get; set; }

        [DisplayName("Dato")]
        public DateTime Dato { get; set; }

        [DisplayName("Bemærkning")]
        public string Bemaerkning { get; set; }

        [DisplayName("Tekst")]
        public string Tekst { get; set; }

        public int NoteDataType { get; set; }

        [DisplayName("Filtype")]
        public string FileType { get; set; }
    }
}
